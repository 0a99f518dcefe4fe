using System;
using System.Security.Cryptography;
using System.Text;
using CalnoRix.Crypto;
using Xunit;

namespace SecReport.Tests.Library
{
    // L8: symmetric encryption of bytes and of stored strings
    public class CryptoTests
    {
        [Fact]
        public void StringEncryptor_DecryptsWithTheConfigurationKeys()
        {
            // The key and vector are built as SecReportConfiguration builds them; the text was
            // encrypted with TripleDES under the SHA-256 bytes of those keys.
            StringEncryptor oEnc = new StringEncryptor(EncryptionAlgorithm.TripleDes);
            oEnc.sKey = "Company" + "SecReport".Replace("e", "<KEY_PART>");
            oEnc.sVector = "SecReport" + "Company".Replace("t", "<VECTOR_PART>");
            Assert.Equal("p@ss wörd", oEnc.Decrypt("du7rCBMdaE7N6rhwkWDHvw=="));

            oEnc.sKey = "another key";
            string sResult = null;
            try { sResult = oEnc.Decrypt("du7rCBMdaE7N6rhwkWDHvw=="); }
            catch (CryptographicException) { }
            Assert.NotEqual("p@ss wörd", sResult);
            Assert.Throws<FormatException>(() => oEnc.Decrypt("not base64!"));
        }

        [Theory]
        [InlineData(EncryptionAlgorithm.Des, 8, 8)]
        [InlineData(EncryptionAlgorithm.Rc2, 16, 8)]
        [InlineData(EncryptionAlgorithm.Rijndael, 32, 16)]
        [InlineData(EncryptionAlgorithm.TripleDes, 24, 8)]
        public void EncryptorAndDecryptor_RoundTripEveryAlgorithm(EncryptionAlgorithm eAlg, int iKey, int iIV)
        {
            byte[] arrKey = new byte[iKey];
            byte[] arrIV = new byte[iIV];
            new Random(iKey).NextBytes(arrKey);
            new Random(iIV).NextBytes(arrIV);
            byte[] arrData = Encoding.UTF8.GetBytes("report configuration");

            Encryptor oEnc = new Encryptor(eAlg);
            byte[] arrCipher = oEnc.Encrypt(arrData, arrKey, arrIV);
            Assert.Equal(arrKey, oEnc.Key);
            Assert.Equal(arrData, new Decryptor(eAlg).Decrypt(arrCipher, arrKey, arrIV));
        }

        [Fact]
        public void Decryptor_RefusesTruncatedData()
        {
            byte[] arrKey = new byte[16];
            byte[] arrIV = new byte[16];
            byte[] arrCipher = new Encryptor(EncryptionAlgorithm.Rijndael).Encrypt(new byte[20], arrKey, arrIV);
            Array.Resize(ref arrCipher, arrCipher.Length - 3);
            Assert.ThrowsAny<Exception>(() => new Decryptor(EncryptionAlgorithm.Rijndael).Decrypt(arrCipher, arrKey, arrIV));
        }

        [Fact]
        public void Codec_WithoutItsExecutableRefuses()
        {
            mdlCodec3 oCodec = new mdlCodec3();
            oCodec.sVBExecutablePath = "/nonexistent/";
            Assert.Throws<Exception>(() => oCodec.CodeStr("x"));
        }
    }
}
