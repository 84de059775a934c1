using System;

namespace CALVADOR.Library.Utility
{

	/// <summary>
	/// 该异常组件定义的异常代码说明0000的是公有的异常代码
	///	其余异常代码 1 是 通用代码 2 是单据代码 3 生产代码 4 销售代码 
	///	9 系统代码  最后一位代码 1000(1) 代表通用异常代码  
	/// 		2000(2) 代表参数异常代码 例如对空引用的异常
	///		3000(3) 代表数据操作异常代码 当数据操作失败时抛出
	///		4000(4) 代表数据校验异常代码 当数据无法通过验证测试时抛出
	///		5000(5) 代表数据溢出异常代码 当数据溢出时抛出
	///		9000(9) 代表未知异常代码 使用
	/// </summary>
	public class GeneralException : Exception
	{
#region 通用异常代码
		/// <summary>
		/// Shared code for data initialization failures.
		/// </summary>
		public const string DataInitializationException		= "EX01000001";
#endregion 通用异常代码
		
		private string strExCode;

		/// <summary>
		/// The code is stored exactly as passed and is never checked against the constants.
		/// </summary>
		public GeneralException(string exCode, string exMsg) : base(exMsg)
		{
			strExCode = exCode;
		}

		public string ExceptionCode
		{
			get{return strExCode;}
		}
	}
}
