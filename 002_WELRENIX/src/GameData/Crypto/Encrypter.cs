/*
 * Encrypts a file's bytes or a byte array with a Rijndael ECB/PKCS7 transform keyed by the UTF-8
 * bytes of Key._256. It returns the ciphertext as base64 text, the form that Decrypter's string
 * overload and base64 file mode accept.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace WELRENIX.GameData.Crypto
{
	// Encrypts file for storage or transmission over insecure channels.
	public class Encrypter
	{
		public static string Encrypt(string path)
		{
			// FileMode.Open means a missing path throws instead of creating a file.
			using (FileStream stream = new FileStream(path, FileMode.Open)) {

				byte[] content = new byte[stream.Length];
				stream.Read (content, 0, (int)stream.Length);

				// Reads in the actual key value
				byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes (Key._256);

				// Sets up the file content encrypter
				RijndaelManaged symmetricKey = new RijndaelManaged ();
				symmetricKey.Key = passwordBytes;
				symmetricKey.Mode = CipherMode.ECB;
				symmetricKey.Padding = PaddingMode.PKCS7;
				ICryptoTransform encryptor = symmetricKey.CreateEncryptor ();       

				//Encrypt
				byte[] encrypted = encryptor.TransformFinalBlock(content, 0, content.Length);

				stream.Close ();

				// PKCS7 always adds padding, so the output rounds up to the next 16-byte block.
				// For example, a 20-byte file becomes 32 bytes, or 44 base64 characters.
				return Convert.ToBase64String (encrypted, 0, encrypted.Length);
			}
		}

		/// <summary>
		/// Same transform as the file overload, for data already in memory. An empty array still
		/// yields one padding block.
		/// </summary>
		public static string Encrypt(byte[] content)
		{
			// Reads in the actual key value
			byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes (Key._256);

			// Sets up the file content encrypter
			RijndaelManaged symmetricKey = new RijndaelManaged ();
			symmetricKey.Key = passwordBytes;
			symmetricKey.Mode = CipherMode.ECB;
			symmetricKey.Padding = PaddingMode.PKCS7;
			ICryptoTransform encryptor = symmetricKey.CreateEncryptor ();       

			//Encrypt
			byte[] encrypted = encryptor.TransformFinalBlock(content, 0, content.Length);

			return Convert.ToBase64String (encrypted, 0, encrypted.Length);
		}
	}
}
