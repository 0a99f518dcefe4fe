using System;
using System.Security.Cryptography;
using System.Text;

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
            using (Rijndael oRijndael = Rijndael.Create())
            using (ICryptoTransform oEncryptor = oRijndael.CreateEncryptor(_arrKey, _arrIV))
            {
                byte[] arrData = Encoding.UTF8.GetBytes(sText);
                return Convert.ToBase64String(oEncryptor.TransformFinalBlock(arrData, 0, arrData.Length));
            }
        }

        /// <summary>
        /// Reverses Encrypt with the same Key and IV.
        /// </summary>
        public string Decrypt(string sEncrypted)
        {
            using (Rijndael oRijndael = Rijndael.Create())
            using (ICryptoTransform oDecryptor = oRijndael.CreateDecryptor(_arrKey, _arrIV))
            {
                byte[] arrData = Convert.FromBase64String(sEncrypted);
                return Encoding.UTF8.GetString(oDecryptor.TransformFinalBlock(arrData, 0, arrData.Length));
            }
        }
    }
}
