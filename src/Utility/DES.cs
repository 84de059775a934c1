/*
 * Encrypts and decrypts text with DES under its default settings, streaming through a CryptoStream
 * into a MemoryStream. The caller's key string becomes 8 characters, which gives the 8-byte key
 * DES needs, and the shared Keys array is the IV. Encode returns Base64 ciphertext, and Decode
 * accepts it back under the same key string.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace CALVADOR.Library.Utility
{
	/// <summary>
	/// des加密解密算法
	/// </summary>
	public class DES
	{
		/// <summary>
		/// Used as the IV by both methods; DES requires exactly 8 bytes here, one block.
		/// </summary>
		private static readonly byte[] Keys = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

		/// <summary>
		/// 用DES加密文本
		/// </summary>
		/// <param name="encryptString">要加密的字符串</param>
		/// <param name="encryptKey">加密用的字符串</param>
		/// <returns>加密后的base64编码的文本</returns>
		/// <remarks>密钥必须以每8字符形式存在</remarks>
		public static string Encode(string encryptString, string encryptKey)
		{
			encryptKey = Utils.GetSubString(encryptKey, 8, "");
			encryptKey = encryptKey.PadRight(8, ' ');
			// Padding to at least 8 characters and taking the first 8 yields 8 UTF-8 bytes only
			// for single-byte characters; any other length makes CreateEncryptor throw.
			byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
			byte[] rgbIV = Keys;
			byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
			MemoryStream mStream = new MemoryStream();
			using (DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider())
			using (ICryptoTransform transform = dCSP.CreateEncryptor(rgbKey, rgbIV))
			using (CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write))
			{
				cStream.Write(inputByteArray, 0, inputByteArray.Length);
				// FlushFinalBlock writes the last padded block before mStream is read; without it
				// the return would run before disposal flushes, and the tail would be missing.
				// Three input bytes come out as 8, which is 12 Base64 characters.
				cStream.FlushFinalBlock();
				return Convert.ToBase64String(mStream.ToArray());
			}
		}

		/// <summary>
		/// 用DES解密文本
		/// </summary>
		/// <param name="decryptString">被加密的字符串(base64编码)</param>
		/// <param name="decryptKey">加密用的字符串</param>
		/// <returns>解密后的文本</returns>
		public static string Decode(string decryptString, string decryptKey)
		{
			// A bad Base64 string, a wrong key or a key of invalid length throws inside the try,
			// and the method returns "" instead.
			try
			{
				decryptKey = Utils.GetSubString(decryptKey, 8, "");
				decryptKey = decryptKey.PadRight(8, ' ');
				byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
				byte[] rgbIV = Keys;
				byte[] inputByteArray = Convert.FromBase64String(decryptString);
				MemoryStream mStream = new MemoryStream();
				using (DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider())
				using (ICryptoTransform transform = DCSP.CreateDecryptor(rgbKey, rgbIV))
				using (CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write))
				{
					cStream.Write(inputByteArray, 0, inputByteArray.Length);
					// The padding is checked and stripped here, so the stream holds only the
					// plaintext bytes before ToArray reads it.
					cStream.FlushFinalBlock();
					return Encoding.UTF8.GetString(mStream.ToArray());
				}
			}
			catch
			{
				return "";
			}
		}
	}
}
