using System;
using System.Runtime.InteropServices;

namespace CALVADOR.Library.API
{
  /// <summary>
  /// Windows 结构(按 Windows 的内存布局声明).
  /// </summary>
  public class APIsStructs
  {
    /// <summary>
    /// Receives DLL-specific version information (DllGetVersion).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DLLVERSIONINFO
    {
      public int cbSize;
      public int dwMajorVersion;
      public int dwMinorVersion;
      public int dwBuildNumber;
      public int dwPlatformID;
    }

    /// <summary>
    /// DLLVERSIONINFO followed by the flags and the packed version; the DLL fills this form when
    /// info1.cbSize holds its full size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DLLVERSIONINFO2
    {
      public DLLVERSIONINFO info1;
      public int dwFlags;
      public ulong ullVersion;
    }

    /// <summary>
    /// Information about a menu item (MENUITEMINFO); fMask tells which members are set or wanted.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MENUITMEINFO
    {
      public int cbSize;
      public int fMask;
      public int fType;
      public int fState;
      public int wID;
      public IntPtr hSubMenu;
      public IntPtr hbmpChecked;
      public IntPtr hbmpUnchecked;
      public IntPtr dwItemData;
      public string dwTypeData;
      public int cch;
      public IntPtr hbmpItem;
    }
  }
}
