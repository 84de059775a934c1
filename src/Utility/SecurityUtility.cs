using System;
using System.Text;
using System.Security.Cryptography;

namespace CALVADOR.Library.Utility
{
	/// <summary>
	/// 安全相关方法
	/// </summary>
	public class SecurityUtility
	{
		/// <summary>
		/// 标准 MD5 加密
		/// </summary>
		/// <param name="strSource">要加密的字符串(UTF-8)</param>
		/// <returns>32 位十六进制小写密文</returns>
		public static string MD5StandEncrypt(string strSource)
		{
			byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strSource));
			StringBuilder sb = new StringBuilder(32);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
