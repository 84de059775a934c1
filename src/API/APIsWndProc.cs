/*
 * Exposes user32 entry points for swapping a window's procedure and passing messages on. Three
 * SetWindowLong overloads share one entry point and accept either delegate type or a raw pointer.
 * GetWindowLong reads the current value, CallWindowProc forwards a message to a saved procedure
 * pointer, and DefWindowProc supplies default handling.
 */
using System;
using System.Runtime.InteropServices;

namespace CALVADOR.Library.API
{
	public class APIsWndProc
	{
		/// <summary>
		/// The marshalled delegate must stay referenced while installed, or garbage collection
		/// leaves Windows calling freed code.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern IntPtr SetWindowLong(IntPtr window, int index, WndProc value);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern IntPtr SetWindowLong(IntPtr window, int index, GetWndProc value);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern IntPtr SetWindowLong(IntPtr window, int index, IntPtr value);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		public static extern int GetWindowLong(IntPtr window, int index);

		[DllImport("user32.dll", EntryPoint = "CallWindowProc")]
		public static extern int CallWindowProc(IntPtr value, IntPtr Handle, int Msg, IntPtr WParam, IntPtr LParam);

		[DllImport("user32.dll", EntryPoint = "DefWindowProc")]
		public static extern int DefWindowProc(IntPtr Handle, int Msg, IntPtr WParam, IntPtr LParam);

		/// <summary>
		/// A window procedure: Windows calls it with the window, message and both parameters, and
		/// receives its return value.
		/// </summary>
		public delegate int WndProc(IntPtr hWnd, int Msg, IntPtr WParam, IntPtr LParam);
		
		public delegate int GetWndProc(IntPtr hWnd, int Msg, IntPtr WParam, IntPtr LParam);
	}
}
