using System;

namespace CALVADOR.Library.Utility
{
	/// <summary>
	/// 数学相关方法
	/// </summary>
	public class MathCoustem
	{
		private static readonly Random rnd = new Random();

		/// <summary>
		/// 取随机数
		/// </summary>
		/// <param name="nMin">最小值</param>
		/// <param name="nMax">最大值(包含)</param>
		/// <returns>nMin 与 nMax 之间的随机整数</returns>
		public static int RandomValue(int nMin, int nMax)
		{
			// Random is not thread safe; several threads may name files at once.
			lock (rnd)
			{
				return rnd.Next(nMin, nMax + 1);
			}
		}
	}
}
