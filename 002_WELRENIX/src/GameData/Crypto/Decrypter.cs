/*
 * Reverses Encrypter. It builds a Rijndael ECB/PKCS7 decryptor from the UTF-8 bytes of Key._256
 * and applies it in one TransformFinalBlock call, to either a whole file or a base64 string.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace WELRENIX.GameData.Crypto
{
	// Provide a simple means of decrypting the data files for processing
	// by the game.
	public class Decrypter
	{
		/// <summary>
		/// A new RijndaelManaged and decryptor are made on every call. ECB uses no IV, so only the
		/// key has to match the one Encrypter used.
		/// </summary>
		private static ICryptoTransform getTransform()
		{
			// Reads in the actual key value
			byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes (Key._256);

			// Setup raw byte format of the encryption/decryption key and
			// encryption/decryption settings for ECB/PKCS7 transform 
			RijndaelManaged symmetricKey = new RijndaelManaged ();
			symmetricKey.Key = passwordBytes;
			symmetricKey.Mode = CipherMode.ECB;
			symmetricKey.Padding = PaddingMode.PKCS7;

			// Generate decryptor
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor ();    

			return decryptor;
		}

		// Provides decryption for serialized FileStreams
		public static MemoryStream Decrypt(FileStream stream, bool base64 = true)
		{
			ICryptoTransform decryptor = getTransform ();

			// Set up byte container and read file into it
			byte[] contents = new byte[stream.Length];
			// Reads the stream from its current position in a single Read, into an array sized to
			// its length.
			stream.Read(contents, 0, (int)stream.Length);

			// Base64 files hold their encrypted bytes as base64 text, as the string overload reads them
			if (base64)
				contents = Convert.FromBase64String (System.Text.Encoding.UTF8.GetString (contents));

			// PKCS7 padding is removed here. Input that is not a whole number of blocks, or that
			// has bad padding, raises a CryptographicException to the caller.
			byte[] decrypted = decryptor.TransformFinalBlock(contents, 0, contents.Length);

			// The stream passed in is closed here, so callers cannot read it again after this
			// returns.
			stream.Close ();

			return new MemoryStream(decrypted);
		}

		// Provides decryption of base64 encoded strings
		public static string Decrypt(string base64String)
		{
			ICryptoTransform decryptor = getTransform ();

			// Get data from base64 string
			byte[] bytes = Convert.FromBase64String (base64String);

			// Decrypt data using transform
			byte[] decrypted = decryptor.TransformFinalBlock (bytes, 0, bytes.Length);

			// The decrypted bytes are read back as UTF-8 text.
			return System.Text.Encoding.UTF8.GetString (decrypted);
		}

	}
}
