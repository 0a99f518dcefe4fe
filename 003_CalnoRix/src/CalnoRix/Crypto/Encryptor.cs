/*
 * Encrypts a byte array with an EncryptTransformer chosen by algorithm id. The data is written
 * through a CryptoStream into a memory buffer, and those bytes are returned. After each call, Key
 * holds the transformer's Key as read during that call.
 */
using System;
using System.Security.Cryptography;

namespace CalnoRix.Crypto
{
	public class Encryptor
	{
		private EncryptTransformer encryptionAlgorithm;
		private byte[] vector;
		private byte[] key;

		public Encryptor(EncryptionAlgorithm algId) 
		{
			this.encryptionAlgorithm = new EncryptTransformer(algId);
		}

		public byte[] Encrypt(byte[] bytesData, byte[] bytesKey, byte[] initVec)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			this.encryptionAlgorithm.IV = initVec;
			ICryptoTransform transformer = this.encryptionAlgorithm.GetCryptoServiceProvider(bytesKey, initVec);
			CryptoStream encryptStream = new CryptoStream(stream, transformer, CryptoStreamMode.Write);
			try 
			{
				encryptStream.Write(bytesData, 0, bytesData.Length);
			} 
			catch (Exception e) 
			{
                throw new Exception("An error occured while trying to encrypt data: " + e.Message);
			}

			this.key = this.encryptionAlgorithm.Key;

			// FlushFinalBlock must run before the buffer is read, otherwise the last block and its
			// padding would be missing from the returned bytes.
			encryptStream.FlushFinalBlock();
			encryptStream.Close();

			byte[] encryptedData = stream.ToArray();

			return encryptedData;
		}
		public byte[] IV
		{
			get
			{
				return this.vector;
			}
			set
			{
				this.vector = value;
			}
		}

		public byte[] Key
		{
			get
			{
				return this.key;
			}
		}
	}

}
