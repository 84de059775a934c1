/*
 * Declares a file-or-cookie cache selector and a RASCONN structure marshalled with fixed inline
 * string buffers.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace CALVADOR.Library.Utility
{
	enum DEL_CACHE_TYPE
	{
		File,
		Cookie
	}

	struct RASCONN
	{
		public int dwSize;
		public IntPtr hrasconn;
		/// <summary>
		/// SizeConst includes the terminating null, so names hold at most 256 characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
		public string szEntryName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
		public string szDeviceType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
		public string szDeviceName;
	}
}
