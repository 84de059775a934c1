using System;
using System.Diagnostics;

namespace CALVADOR.Library.Utility
{
	/// <summary>
	/// 公用方法
	/// </summary>
	public class Utils
	{
		/// <summary>
		/// 输出调试信息(带时间)
		/// </summary>
		/// <param name="strMessage">调试信息</param>
		public static void DebugDump(string strMessage)
		{
			Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, strMessage));
		}

		/// <summary>
		/// 取字符串的前 p_Length 个字符,截断时加上 p_TailString
		/// </summary>
		/// <param name="p_SrcString">要截取的字符串</param>
		/// <param name="p_Length">截取长度</param>
		/// <param name="p_TailString">截断后附加的字符串</param>
		/// <returns>截取后的字符串</returns>
		public static string GetSubString(string p_SrcString, int p_Length, string p_TailString)
		{
			if (p_SrcString.Length <= p_Length)
			{
				return p_SrcString;
			}
			return p_SrcString.Substring(0, p_Length) + p_TailString;
		}
	}
}
