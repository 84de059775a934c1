/*
 * Encrypts and decrypts text with RijndaelManaged under its default settings. The caller's key
 * string becomes a 32-character, 256-bit key, and the shared Keys array is the initialization
 * vector. Encode turns UTF-8 text into Base64 ciphertext and Decode reverses it, so text can be
 * read back only with the same key string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace CALVADOR.Library.Utility
{
	/// <summary>AES加密算法。
	/// <remarks>
	/// 严格来讲,.NET framework并未实现出真正的AES加密算法,仅仅从RijndaelManaged类继承而已。
	/// 两者之间关系请参考<see cref="http://msdn.microsoft.com/msdnmag/issues/02/05/Crypto/">MSDN杂志的介绍</see>。
	/// </remarks>
	/// </summary>
	public class AES
	{
		/// <summary>
		/// Passed as the IV by both Encode and Decode, so the two directions must share it; its 16
		/// bytes match the default 128-bit block size.
		/// </summary>
		private static readonly byte[] Keys = {
												 0x00, 0x00, 0x00, 0x00,
												 0x00, 0x00, 0x00, 0x00,
												 0x00, 0x00, 0x00, 0x00,
												 0x00, 0x00, 0x00, 0x00
											 };

		/// <summary>加密字符串
		/// </summary>
		/// <param name="encryptString">要加密的字符串</param>
		/// <param name="encryptKey">用来加密的key字符串</param>
		/// <returns>加密后被base64编码后的密文</returns>
		/// <remarks>密钥长度256位</remarks>
		public static string Encode(string encryptString, string encryptKey)
		{
			encryptKey = Utils.GetSubString(encryptKey, 32, "");
			// Padding with spaces keeps Substring(0, 32) below in range for short keys: "abc"
			// becomes "abc" followed by 29 spaces.
			encryptKey = encryptKey.PadRight(32, ' ');

			RijndaelManaged rijndaelProvider = new RijndaelManaged();
			// The Key setter accepts only 16, 24 or 32 bytes, so a key whose characters UTF-8
			// encodes as several bytes each throws here.
			rijndaelProvider.Key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 32));
			rijndaelProvider.IV = Keys;
			ICryptoTransform rijndaelEncrypt = rijndaelProvider.CreateEncryptor();

			byte[] inputData = Encoding.UTF8.GetBytes(encryptString);
			// Default PKCS7 padding rounds the output up to whole 16-byte blocks: 5 input bytes
			// give 16, and exactly 16 give 32.
			byte[] encryptedData = rijndaelEncrypt.TransformFinalBlock(inputData, 0, inputData.Length);

			return Convert.ToBase64String(encryptedData);
		}


		/// <summary>解密字符串
		/// </summary>
		/// <param name="decryptString">要解密的字符串（base64编码文本）</param>
		/// <param name="decryptKey">解密算法的key</param>
		/// <returns>解密后的字符串</returns>
		/// <remarks>解密失败会返回空字符串</remarks>
		public static string Decode(string decryptString, string decryptKey)
		{
			// Non-Base64 text, padding that does not check out under this key, or a key of invalid
			// length all end in the catch, which returns "" just as an empty plaintext would.
			try
			{
				decryptKey = Utils.GetSubString(decryptKey, 32, "");
				decryptKey = decryptKey.PadRight(32, ' ');

				RijndaelManaged rijndaelProvider = new RijndaelManaged();
				rijndaelProvider.Key = Encoding.UTF8.GetBytes(decryptKey);
				rijndaelProvider.IV = Keys;
				ICryptoTransform rijndaelDecrypt = rijndaelProvider.CreateDecryptor();

				byte[] inputData = Convert.FromBase64String(decryptString);
				byte[] decryptedData = rijndaelDecrypt.TransformFinalBlock(inputData, 0, inputData.Length);

				return Encoding.UTF8.GetString(decryptedData);
			}
			catch
			{
				return "";
			}
		}
	}
}
