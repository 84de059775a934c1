using System;

namespace CALVADOR.Library.API
{
  /// <summary>
  /// Windows 常量(菜单操作相关).
  /// </summary>
  public class APIsEnums
  {
    /// <summary>
    /// MF_ flags: how a menu item is found, and its type and state.
    /// </summary>
    [Flags]
    public enum MenuItemFlags : uint
    {
      MF_BYCOMMAND = 0x00000000,
      MF_STRING = 0x00000000,
      MF_ENABLED = 0x00000000,
      MF_UNCHECKED = 0x00000000,
      MF_GRAYED = 0x00000001,
      MF_DISABLED = 0x00000002,
      MF_BITMAP = 0x00000004,
      MF_CHECKED = 0x00000008,
      MF_POPUP = 0x00000010,
      MF_MENUBARBREAK = 0x00000020,
      MF_MENUBREAK = 0x00000040,
      MF_HILITE = 0x00000080,
      MF_OWNERDRAW = 0x00000100,
      MF_BYPOSITION = 0x00000400,
      MF_SEPARATOR = 0x00000800,
      MF_DEFAULT = 0x00001000,
      MF_RIGHTJUSTIFY = 0x00004000
    }

    /// <summary>
    /// TPM_ flags: where a shortcut menu appears and how it is tracked.
    /// </summary>
    [Flags]
    public enum TrackPopupMenuFlags : uint
    {
      TPM_LEFTBUTTON = 0x0000,
      TPM_LEFTALIGN = 0x0000,
      TPM_TOPALIGN = 0x0000,
      TPM_HORIZONTAL = 0x0000,
      TPM_RIGHTBUTTON = 0x0002,
      TPM_CENTERALIGN = 0x0004,
      TPM_RIGHTALIGN = 0x0008,
      TPM_VCENTERALIGN = 0x0010,
      TPM_BOTTOMALIGN = 0x0020,
      TPM_VERTICAL = 0x0040,
      TPM_NONOTIFY = 0x0080,
      TPM_RETURNCMD = 0x0100,
      TPM_RECURSE = 0x0001
    }
  }
}
