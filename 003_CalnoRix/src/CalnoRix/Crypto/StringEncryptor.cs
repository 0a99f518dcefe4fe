using System;
using System.Security.Cryptography;
using System.Text;

namespace CalnoRix.Crypto
{
    /// <summary>
    /// Encrypts strings to Base64 text and back, with a key and IV taken from the sKey and
    /// sVector texts (the first bytes of the SHA-256 hash of their UTF-8 text).
    /// </summary>
    public class StringEncryptor
    {
        private EncryptionAlgorithm _eAlgorithm;
        private string _sKey;
        private string _sVector;

        public StringEncryptor(EncryptionAlgorithm eAlgorithm)
        {
            _eAlgorithm = eAlgorithm;
        }

        public string sKey
        {
            get { return _sKey; }
            set { _sKey = value; }
        }

        public string sVector
        {
            get { return _sVector; }
            set { _sVector = value; }
        }

        public string Encrypt(string sPlain)
        {
            Encryptor oEnc = new Encryptor(_eAlgorithm);
            return Convert.ToBase64String(oEnc.Encrypt(Encoding.UTF8.GetBytes(sPlain), GetKey(), GetIV()));
        }

        public string Decrypt(string sEncrypted)
        {
            Decryptor oDec = new Decryptor(_eAlgorithm);
            return Encoding.UTF8.GetString(oDec.Decrypt(Convert.FromBase64String(sEncrypted), GetKey(), GetIV()));
        }

        private byte[] GetKey()
        {
            // DES 8 bytes, RC2 and Rijndael 16, TripleDES 24.
            int iLen = _eAlgorithm == EncryptionAlgorithm.Des ? 8 : (_eAlgorithm == EncryptionAlgorithm.TripleDes ? 24 : 16);
            return GetBytes(_sKey, iLen);
        }

        private byte[] GetIV()
        {
            return GetBytes(_sVector, _eAlgorithm == EncryptionAlgorithm.Rijndael ? 16 : 8);
        }

        private static byte[] GetBytes(string sValue, int iLen)
        {
            byte[] arr = new byte[iLen];
            using (SHA256 oSha = SHA256.Create())
                Array.Copy(oSha.ComputeHash(Encoding.UTF8.GetBytes(sValue ?? string.Empty)), arr, iLen);
            return arr;
        }
    }
}
