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
        public void StringEncryptor_RoundTripsWithTheConfigurationKeys()
        {
            // The key and vector are built as SecReportConfiguration builds them.
            StringEncryptor oEnc = new StringEncryptor(EncryptionAlgorithm.TripleDes);
            oEnc.sKey = "Company" + "SecReport".Replace("e", "<KEY_PART>");
            oEnc.sVector = "SecReport" + "Company".Replace("t", "<VECTOR_PART>");
            string sCipher = oEnc.Encrypt("p@ss wörd");
            Assert.NotEqual("p@ss wörd", sCipher);
            Assert.Equal("p@ss wörd", oEnc.Decrypt(sCipher));

            StringEncryptor oOther = new StringEncryptor(EncryptionAlgorithm.TripleDes);
            oOther.sKey = "another key";
            oOther.sVector = oEnc.sVector;
            string sResult = null;
            try { sResult = oOther.Decrypt(sCipher); }
            catch (CryptographicException) { }
            Assert.NotEqual("p@ss wörd", sResult);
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
