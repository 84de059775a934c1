using System;
using System.Runtime.InteropServices;

namespace CALVADOR.Library.Utility
{
	struct RASDIALPARAMS
	{
		public int dwSize;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
		public string szEntryName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
		public string szPhoneNumber;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
		public string szCallbackNumber;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
		public string szUserName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
		public string szPassword;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string szDomain;
	}

	/// <summary>
	/// 拨号连接操作(rasapi32.dll)
	/// </summary>
	public class DialUpTools
	{
		private const int ERROR_BUFFER_TOO_SMALL = 603;

		[DllImport("rasapi32.dll")]
		private static extern int RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, ref int lpcConnections);

		[DllImport("rasapi32.dll")]
		private static extern int RasHangUp(IntPtr hrasconn);

		[DllImport("rasapi32.dll")]
		private static extern int RasDial(IntPtr lpRasDialExtensions, string lpszPhonebook, ref RASDIALPARAMS lpRasDialParams, int dwNotifierType, IntPtr lpvNotifier, ref IntPtr lphRasConn);

		/// <summary>
		/// 断开所有拨号连接
		/// </summary>
		public void Disconnect()
		{
			int nSize = Marshal.SizeOf(typeof(RASCONN));
			RASCONN[] conns = new RASCONN[1];
			conns[0].dwSize = nSize;
			int cb = nSize;
			int count = 0;
			if (RasEnumConnections(conns, ref cb, ref count) == ERROR_BUFFER_TOO_SMALL)
			{
				// cb now holds the size that all connections need.
				conns = new RASCONN[cb / nSize];
				for (int i = 0; i < conns.Length; i++)
				{
					conns[i].dwSize = nSize;
				}
				RasEnumConnections(conns, ref cb, ref count);
			}
			for (int i = 0; i < count; i++)
			{
				RasHangUp(conns[i].hrasconn);
			}
		}

		/// <summary>
		/// 按电话簿中的连接名称拨号
		/// </summary>
		/// <param name="entryName">连接名称</param>
		/// <returns>RasDial 的返回值,0 为成功</returns>
		public int Connect(string entryName)
		{
			RASDIALPARAMS param = new RASDIALPARAMS();
			param.dwSize = Marshal.SizeOf(typeof(RASDIALPARAMS));
			param.szEntryName = entryName;
			IntPtr hConn = IntPtr.Zero;
			return RasDial(IntPtr.Zero, null, ref param, 0, IntPtr.Zero, ref hConn);
		}
	}
}
