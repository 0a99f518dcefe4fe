using System.Security.Cryptography;

namespace CalnoRix.Crypto
{
    /// <summary>
    /// Builds the CBC decrypting transform of one algorithm (SsmpCryptoServiceClassFactory does
    /// the work).
    /// </summary>
    internal class DecryptTransformer
    {
        private EncryptionAlgorithm algorithmID;
        private byte[] initVec;

        internal DecryptTransformer(EncryptionAlgorithm deCryptId)
        {
            algorithmID = deCryptId;
        }

        internal void SetIV(byte[] initVec)
        {
            this.initVec = initVec;
        }

        internal ICryptoTransform GetCryptoServiceProvider(byte[] bytesKey, byte[] initVec)
        {
            return new SsmpCryptoServiceClassFactory(algorithmID).CreateCrypt(bytesKey, initVec ?? this.initVec);
        }
    }
}
