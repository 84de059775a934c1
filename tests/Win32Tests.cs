/*
 * Runs xUnit checks against the library's Win32 wrappers: the comctl32 version, building a popup
 * menu and reading it back, swapping a form's window procedure, and dial-up connect and reset. The
 * menu test depends on the order of its insertions, because later assertions check positions and
 * IDs that follow from that order. The dial-up test relies on connection state carrying over
 * between calls, so its steps must stay in sequence.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using CALVADOR.Library.API;
using CALVADOR.Library.Utility;
using Xunit;
using MenuItemFlags = CALVADOR.Library.API.APIsEnums.MenuItemFlags;

namespace CALVADOR.Library.Tests
{
    public class Win32Tests
    {
        /// <summary>
        /// Mask bits that tell InsertMenuItem and GetMenuItemInfo which MENUITEMINFO fields to read
        /// or fill.
        /// </summary>
        private const int MIIM_STATE = 0x1, MIIM_ID = 0x2, MIIM_SUBMENU = 0x4, MIIM_STRING = 0x40;

        [Fact]
        public void GetMajorVersionReadsComctl32()
        {
            // Passes only when the comctl32 loaded into the test process reports major version 6.
            Assert.Equal(6, APIsComctl32.GetMajorVersion());
        }

        /// <summary>
        /// Only the fields named in mask are used. When byPosition is true, item is a zero-based
        /// position and -1 appends; otherwise item is the command ID to insert before. cbSize must
        /// hold the marshalled size.
        /// </summary>
        private static bool Insert(IntPtr menu, int item, bool byPosition, int mask, int id, string text, int state, IntPtr sub)
        {
            APIsStructs.MENUITMEINFO info = new APIsStructs.MENUITMEINFO();
            info.cbSize = Marshal.SizeOf(typeof(APIsStructs.MENUITMEINFO));
            info.fMask = mask;
            info.wID = id;
            info.dwTypeData = text;
            info.fState = state;
            info.hSubMenu = sub;
            return APIsMenu.InsertMenuItem(menu, item, byPosition, ref info);
        }

        [Fact]
        public void PopupMenuIsBuiltReadBackAndDestroyed()
        {
            IntPtr menu = APIsMenu.CreatePopupMenu();
            IntPtr sub = APIsMenu.CreatePopupMenu();
            // Trace: append Open(100), append checked Save(101), put Close(102) before ID 101,
            // then put Recent at position 0, giving Recent, Open, Close, Save.
            Assert.True(Insert(menu, -1, true, MIIM_ID | MIIM_STRING, 100, "Open", 0, IntPtr.Zero));
            Assert.True(Insert(menu, -1, true, MIIM_ID | MIIM_STRING | MIIM_STATE, 101, "Save", (int)MenuItemFlags.MF_CHECKED, IntPtr.Zero));
            Assert.True(Insert(menu, 101, false, MIIM_ID | MIIM_STRING, 102, "Close", 0, IntPtr.Zero));
            Assert.True(Insert(menu, 0, true, MIIM_STRING | MIIM_SUBMENU, 0, "Recent", 0, sub));
            // No item has ID 999, so there is nothing to insert before.
            Assert.False(Insert(menu, 999, false, MIIM_ID, 103, null, 0, IntPtr.Zero));

            Assert.Equal(4, APIsMenu.GetMenuItemCount(menu));
            // The Recent item opens a submenu and has no command ID, so it reads -1, as does
            // position 4, which is past the end.
            Assert.Equal(new[] { -1, 100, 102, 101 }, new[] {
                APIsMenu.GetMenuItemID(menu, 0), APIsMenu.GetMenuItemID(menu, 1),
                APIsMenu.GetMenuItemID(menu, 2), APIsMenu.GetMenuItemID(menu, 3) });
            Assert.Equal(-1, APIsMenu.GetMenuItemID(menu, 4));

            // One 32-character buffer is reused; each call overwrites it.
            StringBuilder text = new StringBuilder(32);
            Assert.True(APIsMenu.GetMenuString(menu, 102, text, text.Capacity, MenuItemFlags.MF_BYCOMMAND));
            Assert.Equal("Close", text.ToString());
            Assert.True(APIsMenu.GetMenuString(menu, 0, text, text.Capacity, MenuItemFlags.MF_BYPOSITION));
            Assert.Equal("Recent", text.ToString());

            Assert.Equal(MenuItemFlags.MF_CHECKED, APIsMenu.GetMenuState(menu, 101, MenuItemFlags.MF_BYCOMMAND));
            // sub is empty, so the submenu item count in the high byte is zero and only MF_POPUP
            // remains.
            Assert.Equal(MenuItemFlags.MF_POPUP, APIsMenu.GetMenuState(menu, 0, MenuItemFlags.MF_BYPOSITION));
            Assert.Equal(unchecked((MenuItemFlags)(-1)), APIsMenu.GetMenuState(menu, 999, MenuItemFlags.MF_BYCOMMAND));

            APIsStructs.MENUITMEINFO info = new APIsStructs.MENUITMEINFO();
            info.cbSize = Marshal.SizeOf(typeof(APIsStructs.MENUITMEINFO));
            info.fMask = MIIM_ID | MIIM_STRING | MIIM_STATE;
            // The preset 32-character string and cch give the call a buffer to fill; on return cch
            // holds the length of "Save", which is 4.
            info.dwTypeData = new string(' ', 32);
            info.cch = 32;
            Assert.Equal(1, APIsMenu.GetMenuItemInfo(menu, 3, true, ref info));
            Assert.Equal(101, info.wID);
            Assert.Equal("Save", info.dwTypeData);
            Assert.Equal(4, info.cch);
            Assert.Equal((int)MenuItemFlags.MF_CHECKED, info.fState);

            // TPM_RETURNCMD makes the result the chosen command ID; no owner window is passed and
            // 0 is expected.
            Assert.Equal(0, APIsMenu.TrackPopupMenu(menu, APIsEnums.TrackPopupMenuFlags.TPM_RETURNCMD, 0, 0, 0, IntPtr.Zero, IntPtr.Zero));

            Assert.True(APIsMenu.DeleteMenu(menu, 102, MenuItemFlags.MF_BYCOMMAND));
            // ID 102 is already gone, so the second delete fails.
            Assert.False(APIsMenu.DeleteMenu(menu, 102, MenuItemFlags.MF_BYCOMMAND));
            // Position 0 is Recent, so the 4 items drop to 2.
            Assert.True(APIsMenu.DeleteMenu(menu, 0, MenuItemFlags.MF_BYPOSITION));
            Assert.Equal(2, APIsMenu.GetMenuItemCount(menu));
            // Deleting the submenu's item destroyed the submenu too.
            Assert.Equal(-1, APIsMenu.GetMenuItemCount(sub));

            Assert.True(APIsMenu.DestroyMenu(menu));
            // Once destroyed, the handle is no longer a menu, so the count is -1.
            Assert.Equal(-1, APIsMenu.GetMenuItemCount(menu));
        }

        [Fact]
        public void WindowProcedureIsReplacedCalledAndRestored()
        {
            const int GWL_WNDPROC = -4;
            using (Form form = new Form())
            {
                int seen = 0;
                // Records the last message and returns 42, so the test can tell that this delegate
                // ran.
                APIsWndProc.GetWndProc proc = delegate(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
                {
                    seen = msg;
                    return 42;
                };
                IntPtr pointer = Marshal.GetFunctionPointerForDelegate(proc);

                // The previous procedure is kept so it can be put back.
                IntPtr old = APIsWndProc.SetWindowLong(form.Handle, GWL_WNDPROC, proc);
                Assert.Equal(42, APIsWndProc.CallWindowProc(pointer, form.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero));
                Assert.Equal(0x0010, seen);
                Assert.Equal(0, APIsWndProc.DefWindowProc(form.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero));

                // Restoring returns the value it replaced, which is the pointer installed above.
                Assert.Equal(pointer, APIsWndProc.SetWindowLong(form.Handle, GWL_WNDPROC, old));
                Assert.Equal(old.ToInt32(), APIsWndProc.GetWindowLong(form.Handle, GWL_WNDPROC));
                // Keeps the delegate reachable, so its native pointer stays valid while installed.
                GC.KeepAlive(proc);

                // A WndProc is called the same way, with all four arguments.
                APIsWndProc.WndProc handler = delegate(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam) { return msg + 1; };
                old = APIsWndProc.SetWindowLong(form.Handle, GWL_WNDPROC, handler);
                // The inner call restores old and returns the handler's pointer, so CallWindowProc
                // runs the handler: 0x0010 + 1 = 0x0011.
                Assert.Equal(0x0011, APIsWndProc.CallWindowProc(APIsWndProc.SetWindowLong(form.Handle, GWL_WNDPROC, old), form.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero));
                GC.KeepAlive(handler);
            }
        }

        [Fact]
        public void ResetDialUpHangsUpEveryConnectionThenRedials()
        {
            DialUpTools dial = new DialUpTools();
            // Starts from no open connections, so the first Connect succeeds.
            dial.Disconnect();
            Assert.Equal(0, dial.Connect("ADSL"));
            // Dialing an entry that is already connected gives 602 instead of 0.
            Assert.Equal(602, dial.Connect("ADSL"));
            Assert.Equal(0, dial.Connect("VPN"));

            Assert.Equal(0, UtilityTool.ResetDialUp());
            // VPN was hung up with ADSL, so it dials again.
            Assert.Equal(0, dial.Connect("VPN"));
            // Leaves no connection open after the test.
            dial.Disconnect();
        }
    }
}
