/*
 * Supplies the fixed string whose UTF-8 bytes serve as the Rijndael key for both Encrypter and
 * Decrypter.
 */
namespace WELRENIX.GameData.Crypto
{
	// Contains the cryptographic key for the game (this is stored plaintext.
	// This is a bare minimum security measure to prevent accidental viewing.
	class Key
	{
		internal static string _256 {
			get {
				return "PLACEHOLDER_KEY_0123456789ABCDEF";
			}
		}
	}
}
