using System.Security.Cryptography;

namespace SecReportEnt.Install
{
    /// <summary>
    /// A Rijndael key and IV pair. GenKey replaces both with new random values; until then both
    /// are null.
    /// </summary>
    public class RijndaelCryptography
    {
        private byte[] _arrKey = null;
        private byte[] _arrIV = null;

        public byte[] Key
        {
            get { return _arrKey; }
        }

        public byte[] IV
        {
            get { return _arrIV; }
        }

        public void GenKey()
        {
            using (Rijndael oRijndael = Rijndael.Create())
            {
                oRijndael.GenerateKey();
                oRijndael.GenerateIV();
                _arrKey = oRijndael.Key;
                _arrIV = oRijndael.IV;
            }
        }
    }
}
