// Stands in for the Mono.Security.Protocol.Tls types that Mono 6 no longer has and that Debian's xsp4 (4.2) still
// names (see ../xsp4.sh). Only plain HTTP is served: an HTTPS start fails at SslServerStream.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Mono.Security.Protocol.Tls
{
    [Flags]
    public enum SecurityProtocolType { Default = -1073741824, Ssl2 = 12, Ssl3 = 48, Tls = 192 }
    public delegate AsymmetricAlgorithm PrivateKeySelectionCallback(X509Certificate certificate, string targetHost);
    public delegate bool CertificateValidationCallback(X509Certificate certificate, int[] certificateErrors);

    public abstract class SslStreamBase : MemoryStream
    {
        public int CipherStrength { get { return 0; } }
        public int KeyExchangeStrength { get { return 0; } }
    }

    public class SslServerStream : SslStreamBase
    {
        public SslServerStream(Stream stream, X509Certificate certificate, bool clientCertificateRequired, bool ownsStream)
        {
            throw new NotSupportedException("HTTPS is not served by this xsp4.");
        }
        public PrivateKeySelectionCallback PrivateKeyCertSelectionDelegate { get; set; }
        public CertificateValidationCallback ClientCertValidationDelegate { get; set; }
    }
}
