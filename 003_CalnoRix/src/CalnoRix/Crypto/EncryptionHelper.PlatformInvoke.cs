using System.Security.Cryptography;

namespace CalnoRix.Crypto
{
    /// <summary>
    /// Factory class for creating symmetric decryption transforms.
    /// </summary>
    /// <remarks>
    /// This class accepts a specific encryption method in its constructor. Its <see cref="CreateCrypt"/> method checks the current encryption method and takes a key and IV as byte arrays, which it uses to return a decrypting ICryptoTransform for that encryption method.
    /// </remarks>
    internal class SsmpCryptoServiceClassFactory
    {
        /// <summary>
        /// Keeps track of what encryption method we are using.
        /// </summary>
        private EncryptionAlgorithm _EncryptionMethod;
        /// <summary>
        /// Default key used by the encryption method class.
        /// </summary>
        private byte[] m_DefaultKey;

        /// <summary>
        /// Sets the default key.
        /// </summary>
        internal byte[] DefaultKey
        {
            // Write-only; CreateCrypt always uses the key passed to it, never this value.
            set { m_DefaultKey = value; }
        }

        /// <summary>
        /// Create a new instance of SsmpCryptoServiceClassFactory using a specific EncryptionMethod as one of the parameters.
        /// </summary>
        /// <param name="Method">The EncryptionMethod to initialize this class with.</param>
        public SsmpCryptoServiceClassFactory(EncryptionAlgorithm Method)
        {
            // The algorithm is fixed for the lifetime of the instance; CreateCrypt reads it on
            // every call.
            this._EncryptionMethod = Method;
        }

        /// <summary>
        /// Creates a decryptor using the EncryptionMethod passed into the constructor and using a key and IV passed into the method.
        /// </summary>
        /// <param name="key">Key to use.</param>
        /// <param name="IV">Initialization Vector to use.</param>
        /// <returns>The decrypting ICryptoTransform which corresponds to the EncryptionMethod given in the SsmpCryptoServiceClassFactory.</returns>
        public ICryptoTransform CreateCrypt(byte[] key, byte[] IV)
        {
            DES des_trans;
            TripleDES tdes_trans;
            RC2 rc2_trans;
            Rijndael rijndael_trans;
            ICryptoTransform transform;
            switch (this._EncryptionMethod)
            {
                case EncryptionAlgorithm.Des:
                    des_trans = new DESCryptoServiceProvider();
                    // Every branch sets CBC, so the IV must match the one used when encrypting or
                    // the first block will not decrypt correctly.
                    des_trans.Mode = CipherMode.CBC;
                    // DES is the only branch that assigns Key and IV to the provider before
                    // creating the transform; the other branches pass them to CreateDecryptor
                    // directly.
                    des_trans.Key = key;
                    des_trans.IV = IV;
                    transform = des_trans.CreateDecryptor();
                    break;
                case EncryptionAlgorithm.TripleDes:
                    tdes_trans = new TripleDESCryptoServiceProvider();
                    tdes_trans.Mode = CipherMode.CBC;
                    transform= tdes_trans.CreateDecryptor(key, IV);
                    break;
                case EncryptionAlgorithm.Rc2:
                    rc2_trans = new RC2CryptoServiceProvider();
                    rc2_trans.Mode = CipherMode.CBC;
                    transform= rc2_trans.CreateDecryptor(key, IV);
                    break;
                case EncryptionAlgorithm.Rijndael:
                    rijndael_trans = new RijndaelManaged();
                    rijndael_trans.Mode = CipherMode.CBC;
                    transform= rijndael_trans.CreateDecryptor(key, IV);
                    break;
                default:
                    // Any EncryptionAlgorithm value without a case here, including values added to
                    // the enum later, fails at decrypt time rather than at construction.
                    throw new CryptographicException("The Encryption type specified [" + this._EncryptionMethod + "] is not a valid type.");
            }
            // Only a decryptor is ever returned; no branch builds an encryptor, so callers needing
            // encryption must look elsewhere.
            return transform;
        }
    }
}
