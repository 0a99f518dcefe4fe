/*
 * Decrypts a byte array in one call by writing it through a CryptoStream, built from a
 * DecryptTransformer for the chosen algorithm, into a memory buffer and returning the buffer's
 * contents.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace CalnoRix.Crypto
{
	public class Decryptor
	{
		private DecryptTransformer transformer;

		private byte[] initVec;

		public byte[] IV
		{
			set
			{
				initVec = value;
			}
		}

		public Decryptor(EncryptionAlgorithm algId)
		{
			transformer = new DecryptTransformer(algId);
		}

		public byte[] Decrypt(byte[] bytesData, byte[] bytesKey, byte[] initVec)
		{
			MemoryStream memoryStream = new MemoryStream();
			transformer.SetIV(initVec);
			ICryptoTransform transform = transformer.GetCryptoServiceProvider(bytesKey, initVec);
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			try
			{
				cryptoStream.Write(bytesData, 0, bytesData.Length);
			}
			catch (Exception ex)
			{
				// The rethrow keeps only the inner message, not the original exception object.
				throw new Exception("Decrypting data failed.\r\n" + ex.Message);
			}
			// Emits the last buffered block, so skipping it would leave the tail of the plaintext
			// out of the result.
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();
			byte[] result = memoryStream.ToArray();
			return result;
		}
	}
}
