using System;
using System.Security.Cryptography;
using System.Text;
using CalnoRix.Crypto;

namespace SecReportEnt.Install
{
    /// <summary>
    /// A Rijndael key and IV pair. GenKey replaces both with new random values; until then both
    /// are null unless they were given to the constructor. Encrypt and Decrypt use the pair.
    /// </summary>
    public class RijndaelCryptography
    {
        private byte[] _arrKey = null;
        private byte[] _arrIV = null;

        public RijndaelCryptography()
        {
        }

        /// <summary>
        /// Uses a pair saved earlier, such as the one Install keeps in the install state.
        /// </summary>
        public RijndaelCryptography(byte[] arrKey, byte[] arrIV)
        {
            _arrKey = arrKey;
            _arrIV = arrIV;
        }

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

        /// <summary>
        /// Returns the UTF-8 text encrypted with Key and IV, as Base64.
        /// </summary>
        public string Encrypt(string sText)
        {
            return Convert.ToBase64String(new Encryptor(EncryptionAlgorithm.Rijndael).Encrypt(Encoding.UTF8.GetBytes(sText), _arrKey, _arrIV));
        }

        /// <summary>
        /// Reverses Encrypt with the same Key and IV.
        /// </summary>
        public string Decrypt(string sEncrypted)
        {
            return Encoding.UTF8.GetString(new Decryptor(EncryptionAlgorithm.Rijndael).Decrypt(Convert.FromBase64String(sEncrypted), _arrKey, _arrIV));
        }
    }
}
