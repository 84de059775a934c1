using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using APIsEnums = CALVADOR.Library.API.APIsEnums;
using APIsStructs = CALVADOR.Library.API.APIsStructs;

namespace CALVADOR.Library.API
{
  /// <summary>
  /// 操作菜单(Menu操作相关APIs).
  /// </summary>
  public class APIsMenu
  {
    /// <summary>
    /// Retrieves information about the specified menu item.
    /// </summary>
    /// <param name="hMenu">Handle to the menu.</param>
    /// <param name="itemID">Specifies the menu item. </param>
    /// <param name="uFlag">Specifies description of the item to get information about</param>
    /// <returns>Specifies the state of the menu item.</returns>
    [DllImport("user32.dll")]
    public static extern APIsEnums.MenuItemFlags GetMenuState(
        IntPtr hMenu,
        int itemID,
        APIsEnums.MenuItemFlags uFlag);

    /// <summary>
    /// Copies the text string of the specified menu item into the specified buffer.
    /// </summary>
    /// <param name="hMenu">Handle to the menu.</param>
    /// <param name="itemID">Specifies the menu item.</param>
    /// <param name="lpString">
    /// Pointer to the buffer that receives the string. The buffer must be big enough to hold the string and the terminating null character.
    /// </param>
    /// <param name="maxlen">
    /// Specifies the maximum length, in OLECHARs, of the string to be copied to the buffer pointed to by lpString.
    /// The string is truncated if it is longer than the number of characters specified in this parameter.
    /// </param>
    /// <param name="uFlag">
    /// Specifies a flag that determines how the item is found. This parameter must be MF_BYCOMMAND or MF_BYPOSITION.
    /// </param>
    /// <returns>Specifies whether the function was successful.</returns>
    [DllImport("user32.dll")]
    public static extern bool GetMenuString(
        IntPtr hMenu,
        int itemID,
        StringBuilder lpString,
        int maxlen,
        APIsEnums.MenuItemFlags uFlag
        );

    /// <summary>
    /// Retrieves information about a menu item.
    /// </summary>
    /// <param name="hMenu">Handle to the menu that contains the item.</param>
    /// <param name="itemindex">Identifier or position of the menu item.</param>
    /// <param name="fByPosition">Whether the itemindex is a position or an identifier.</param>
    /// <param name="infos">Structure containing information about the menu.</param>
    /// <returns>If true the item menu was retrieved, otherwise false.</returns>
    [DllImport("user32.dll")]
    public static extern int GetMenuItemInfo(
      IntPtr hMenu,
      int itemindex,
      bool fByPosition,
      ref APIsStructs.MENUITMEINFO infos
      );
    
    /// <summary>
    /// Get the menu item identifier for a menu item located at a specified position in a menu.
    /// </summary>
    /// <param name="hMenu">Handle to the menu.</param>
    /// <param name="index">Menu item position.</param>
    /// <returns>Value that represents the veru id, or (UINT)-1 if the specified item does not open a submenu.</returns>
    [DllImport("user32.dll")]
    public static extern int GetMenuItemID(
      IntPtr hMenu,
      int index
      );

    /// <summary>
    /// Inserts a new menu item at the position in a menu.
    /// </summary>
    /// <param name="hMenu">Handle to the menu.</param>
    /// <param name="itemindex">Position of the new menu item.</param>
    /// <param name="fByPosition">False if itemindex is an item ID.</param>
    /// <param name="infos">Structure containing information about the menu.</param>
    /// <returns>If function successed returns true, otherwise false.</returns>
    [DllImport("user32.dll")]
    public static extern bool InsertMenuItem(
      IntPtr hMenu,
      int itemindex,
      bool fByPosition,
      ref APIsStructs.MENUITMEINFO infos
      );

    /// <summary>
    /// Determines the number of items in the specified menu.
    /// </summary>
    /// <param name="hMenu">Handle to the menu.</param>
    /// <returns>
    /// If successful, returns the item count of the menu. 
    /// -1 if the specified menu handle (hMenu) is not valid.</returns>
    [DllImport("user32.dll")]
    public static extern int GetMenuItemCount(
      IntPtr hMenu
      );

    /// <summary>
    /// Creates a drop-down menu, submenu, or shortcut menu. The menu is initially empty. 
    /// You can insert or append menu items by using the InsertMenuItem function.
    /// </summary>
    /// <returns>
    /// If the function succeeds, the return value is the handle to the newly created menu.
    /// If the function fails, the return value is NULL.
    ///</returns>
    [DllImport("user32.dll")]
    public static extern IntPtr CreatePopupMenu();

    /// <summary>
    /// Destroys the specified menu and frees any memory that the menu occupies.
    /// </summary>
    /// <param name="hMenu">
    /// Handle to the menu to be destroyed. If the menu is not assigned to a window, 
    /// the function destroys the menu and frees any memory the menu occupies. 
    /// If the menu is assigned to a window, the application must set the value of 
    /// the window's GWL_MENU property to NULL prior to destroying the window's menu.
    /// </param>
    /// <returns>
    /// If the function succeeds, the return value is true.
    /// If the function fails, the return value is false.
    /// </returns>
    [DllImport("user32.dll")]
    public static extern bool DestroyMenu(
      IntPtr hMenu
      );

    /// <summary>
    /// Deletes an item from the specified menu. 
    /// If the menu item opens a menu or submenu, this function destroys the handle to the menu or submenu 
    /// and frees the memory used by the menu or submenu.
    /// </summary>
    /// <param name="hMenu">Handle to the menu to be changed.</param>
    /// <param name="index">
    /// Specifies the menu item to be deleted, as determined by the uFlag parameter.
    /// </param>
    /// <param name="uFlag">Specifies how the uItem parameter is interpreted.</param>
    /// <returns>
    /// If the function succeeds, the return value is true.
    /// If the function fails, the return value is false.
    /// </returns>
    [DllImport("user32.dll")]
    public static extern bool DeleteMenu(
        IntPtr hMenu,
        int index,
        APIsEnums.MenuItemFlags uFlag
        );


    /// <summary>
    /// Displays a shortcut menu at the specified location and tracks the selection 
    /// of items on the menu. The shortcut menu can appear anywhere on the screen.
    /// </summary>
    /// <param name="hmenu">Handle to the shortcut menu to be displayed.</param>
    /// <param name="fuFlags">Specifies which function to use to determine horizontal position of the shortcut menu.</param>
    /// <param name="x">Specifies the horizontal location of the shortcut menu, in screen coordinates.</param>
    /// <param name="y">Specifies the vertical location of the menu,in screen coordinates.</param>
    /// <param name="res">Reserved; must be zero.</param>
    /// <param name="hwnd">
    /// Handle to the window that owns the shortcut menu. 
    /// This window receives all messages from the menu. 
    /// The WM_COMMAND message is not sent until the function returns.
    /// </param>
    /// <param name="rect">Ignored.</param>
    /// <returns>The result of the menu tracking.</returns>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern int TrackPopupMenu(
        IntPtr hmenu,
        APIsEnums.TrackPopupMenuFlags fuFlags,
        int x,
        int y,
        int res,
        IntPtr hwnd,
        IntPtr rect);
    
  }
}
