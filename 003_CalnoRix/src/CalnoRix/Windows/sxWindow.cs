/*
 * Captures a snapshot of one top-level window from its handle: the constructor calls
 * InitNewWindow, which reads the title, module file name, owning process id, visibility and both
 * icons once through user32 calls, and the getters return those stored values. The static
 * IsWindowExists finds a window by title and builds an instance from the handle. The bVisible
 * setter and the BringToFront overloads act on the live window through ShowWindowAsync and
 * SetForegroundWindow, and the setter keeps isVisible and the remembered maximized state in step.
 * Ordering and equality work on the stored title only.
 */
using System.Diagnostics;
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1812
namespace CalnoRix.Windows
{
    /// <summary>
    /// Comparisons use only the title captured at construction, so renaming the window later
    /// changes neither its sort position nor its equality.
    /// </summary>
    public class sxWindow : IComparable<sxWindow>, IEquatable<sxWindow>
    {
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_MAXIMIZE = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        private const int WM_GETICON = 127;
        private const int WINDOW_ICON_MIN_DEFAULT = 55;
        private const int WS_MAXIMIZE = 128;
        private const int ICON_SMALL = 0;
        private const int ICON_BIG = 1;
        private const int ICON_SMALL2 = 2;
        private const int GCL_HICONSM = -34;
        private const int GCL_HICON = -14;
        /// <summary>
        /// Fixed at construction; the fields below are all read from it once, in InitNewWindow.
        /// </summary>
        private IntPtr hWindHandle;
        /// <summary>
        /// Starts as the IsWindowVisible result and afterwards changes only through the bVisible
        /// setter, so it does not follow changes other code makes to the window.
        /// </summary>
        private bool isVisible;
        private string sWindowCaption;
        private string sWindowModule;
        /// <summary>
        /// Recorded when the window is hidden through bVisible, so showing it again can restore the
        /// maximized state instead of a normal size.
        /// </summary>
        private bool bWasMaximized;
        private int iWindowProcessID;
        private Icon oWindowLargeIcon;
        private Icon oWindowSmallIcon;

        /// <summary>
        /// Bring to front window size
        /// </summary>
        public enum e_BringToFrontWindowSize
        {
            NORMAL = 0,
            MAXIMIZED = 1,
        }

        /// <summary>
        /// Windows Handle
        /// </summary>
        public IntPtr hWnd
        {
            get
            {
                return hWindHandle;
            }
        }
        /// <summary>
        /// Module
        /// </summary>
        public string sModule
        {
            get
            {
                return sWindowModule;
            }
        }
        /// <summary>
        /// Process identifer for this Window Instance
        /// </summary>
        public int iPID
        {
            get
            {
                return iWindowProcessID;
            }
        }
        /// <summary>
        /// Window Title
        /// </summary>
        public string sWindowTitle
        {
            get
            {
                return sWindowCaption;
            }
        }
        /// <summary>
        /// Windows visibility state
        /// </summary>
        public bool bVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // The maximized state is read before SW_HIDE is sent, so the later show can choose
                // between maximizing and a normal size.
                if (value == false)
                {   // hide window
                    // check for maximized
                    bWasMaximized = IsZoomed(this.hWindHandle);
                    // isVisible changes only when ShowWindowAsync returns true; on false the
                    // stored state stays as it was.
                    if (ShowWindowAsync(this.hWindHandle, SW_HIDE))
                        isVisible = false;
                }
                else
                {
                    // Example: hiding a maximized window stores true, so setting bVisible back to
                    // true sends SW_MAXIMIZE; a window that was not maximized, or never hidden
                    // through this setter, gets SW_SHOWNORMAL.
                    if (bWasMaximized)
                    {
                        if (ShowWindowAsync(this.hWindHandle, SW_MAXIMIZE))
                            isVisible = true;
                    }
                    else
                    {
                        if (ShowWindowAsync(this.hWindHandle, SW_SHOWNORMAL))
                            isVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Large icon of the window
        /// </summary>
        public Icon oLargeIcon
        {
            // Null when none of the lookups in GetLargeIconFromHandle produced a handle or the
            // window handle was zero; the same holds for the small icon.
            get
            {
                return oWindowLargeIcon;
            }
        }
        /// <summary>
        /// Small icon of the window
        /// </summary>
        public Icon oSmallIcon
        {
            get
            {
                return oWindowSmallIcon;
            }
        }

        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Public, unlike the other imports, so other code can call it directly.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        public static extern bool SystemParametersInfo(
            uint uiAction, uint uiParam, uint pvParam, uint fWinIni);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "IsZoomed")]
        static extern bool IsZoomed(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        static extern IntPtr GetForeground();

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        [DllImport("user32.dll", EntryPoint = "AttachThreadInput")]
        static extern IntPtr AttachThreadInput(IntPtr idAttach, IntPtr idAttachTo, int fAttach);

        [DllImport("User32.dll", EntryPoint = "SendMessageTimeout")]
        static extern int SendMessageTimeout(IntPtr hwnd, int Msg, int wParam, int lParam,
            int fuFlags, int uTImeout, out int lpdwResult);

        [DllImport("User32.dll", EntryPoint = "GetClassLong")]
        static extern int GetClassLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowModuleFileName")]
        static extern int GetWindowModuleFileName(IntPtr hWnd, StringBuilder text, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        private static extern int EnumWindows(
            dlgEnumWindow callback, int lParam);
        private delegate bool dlgEnumWindow(int hdc, int lParam);
        [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
        static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWindow, out uint lpdwProcessId);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindow(int zero,
           string lpWindowName);

        /// <summary>
        /// FindWindow with a null class name matches top-level windows by title only; the result is
        /// null when nothing matches, otherwise a new snapshot of the handle found.
        /// </summary>
        public static sxWindow IsWindowExists(string sCaption)
        {
            var oHandle = FindWindow(null, sCaption);
            if (oHandle == IntPtr.Zero) return null;

            return new sxWindow(oHandle);
        }

        /// <summary>
        /// Any handle is accepted; with zero, InitNewWindow returns early, leaving title, module
        /// and icons null and bVisible true.
        /// </summary>
        public sxWindow(IntPtr hWnd)
        {
            isVisible = true;
            bWasMaximized = false;
            this.hWindHandle = hWnd;
            InitNewWindow();
        }

        /// <summary>
        /// Untitled windows fall back to their module file name, e.g. a window with an empty
        /// caption shows its module path.
        /// </summary>
        public override string ToString()
        {
            if (sWindowTitle.Length > 0)
                return sWindowTitle;
            else
                return sWindowModule;

        }
        public void BringToFront()
        {
            SetForegroundWindow(this.hWindHandle);
        }
        /// <summary>
        /// With bForce false this acts like the parameterless overload and eSize is ignored; with
        /// bForce true a SystemParametersInfo call with zero parameters comes before the show and
        /// foreground calls, and the same call with 200000 comes after them.
        /// </summary>
        public void BringToFront(bool bForce, e_BringToFrontWindowSize eSize)
        {
            if (bForce)
            {
                SystemParametersInfo(0x2001, 0, 0, 0x0001 | 0x0002);
                if (eSize == e_BringToFrontWindowSize.MAXIMIZED)
                {
                    // ShowWindowAsync only posts the show request, so the size change may still be
                    // pending when SetForegroundWindow runs.
                    ShowWindowAsync(this.hWindHandle, sxWindow.SW_MAXIMIZE);
                }
                else if (eSize == e_BringToFrontWindowSize.NORMAL)
                {
                    ShowWindowAsync(this.hWindHandle, sxWindow.SW_SHOWNORMAL);
                }
                SetForegroundWindow(this.hWindHandle);
                // timeout to activate default beviour (like focus follow mouse..)
                SystemParametersInfo(0x2001, 200000, 200000, 0x0001 | 0x0002);
            }
            else
            {
                SetForegroundWindow(this.hWindHandle);
            }
        }
        /// <summary>
        /// Compares the window titles
        /// </summary>
        /// <param name="oWindow"></param>
        /// <returns></returns>
        public int CompareTo(sxWindow oWindow)
        {
            // The argument is compared against this instance, so sorting orders titles descending:
            // with titles "A" and "B", A.CompareTo(B) evaluates "B".CompareTo("A"), which is
            // positive, and A sorts after B; a null argument throws NullReferenceException.
            return oWindow.sWindowTitle.CompareTo(sWindowTitle);
        }

        /// <summary>
        /// Checks the window titles for equality
        /// </summary>
        /// <param name="oWindow"></param>
        /// <returns></returns>
        public bool Equals(sxWindow oWindow)
        {
            // Two distinct windows with the same title count as equal, and the argument must not
            // be null.
            return oWindow.sWindowTitle == sWindowTitle;
        }


        /// <summary>
        /// Try retrieve the large icon by calling the "getClassIcon" function found in the 
        /// window class
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        private Icon GetLargeIconFromHandle(IntPtr hwnd)
        {
            int iconHandle = 0;
            IntPtr ret = IntPtr.Zero;

            try
            {
                // Three sources are tried in turn until one yields a nonzero handle: the
                // WM_GETICON reply for ICON_BIG, the class icon under GCL_HICON, then the
                // WINDOW_ICON_MIN_DEFAULT message; each message send waits at most its 1000 ms
                // timeout.
                SendMessageTimeout(
                    hwnd, WM_GETICON, ICON_BIG, 0, 2, 1000, out iconHandle);

                ret = new IntPtr(iconHandle);

                if (ret == IntPtr.Zero)
                {
                    iconHandle = GetClassLong(
                        hwnd, GCL_HICON);
                    ret = new IntPtr(iconHandle);
                }

                if (ret == IntPtr.Zero)
                {
                    SendMessageTimeout(
                    hwnd, WINDOW_ICON_MIN_DEFAULT, 0, 0, 2, 1000, out iconHandle);
                    ret = new IntPtr(iconHandle);
                }

                if (ret == IntPtr.Zero) return null;
                
                // Icon.FromHandle wraps the handle without taking ownership of it; the icon stays
                // owned by the window or its class.
                return Icon.FromHandle(ret);
            }
            catch (Exception)
            {
            }
            // Any exception during the lookups gives null instead of propagating out of the
            // constructor.
            return null;
        }
        /// <summary>
        /// Try retrieve the small icon by calling the "getClassIcon" function found in the
        /// window class
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        private Icon GetSmallIconFromHandle(IntPtr hwnd)
        {
            int iconHandle = 0;
            IntPtr ret = IntPtr.Zero;

            try
            {
                // Same three-step fallback as the large icon, asking for ICON_SMALL and the class
                // icon under GCL_HICONSM; the last step sends the same message as the large-icon
                // lookup, so both properties can end up with the same handle.
                SendMessageTimeout(
                    hwnd, WM_GETICON, ICON_SMALL, 0, 2, 1000, out iconHandle);

                ret = new IntPtr(iconHandle);

                if (ret == IntPtr.Zero)
                {
                    iconHandle = GetClassLong(
                        hwnd, GCL_HICONSM);
                    ret = new IntPtr(iconHandle);
                }

                if (ret == IntPtr.Zero)
                {
                    SendMessageTimeout(
                    hwnd, WINDOW_ICON_MIN_DEFAULT, 0, 0, 2, 1000, out iconHandle);
                    ret = new IntPtr(iconHandle);
                }

                if (ret == IntPtr.Zero) return null;

                return Icon.FromHandle(ret);
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Call Win32 API to retrieve the window's informations
        /// </summary>
        private void InitNewWindow()
        {
            uint pid;
            StringBuilder buf;
            StringBuilder modl;

            // A zero handle skips every lookup.
            if (this.hWindHandle == IntPtr.Zero) return;

            // Each buffer holds 256 characters and the calls are given that size, so a title or
            // module path longer than 255 characters is cut off; return values go unchecked, so a
            // failed call leaves an empty string.
            buf = new StringBuilder(256);
            modl = new StringBuilder(256);
            pid = 0;
            GetWindowModuleFileName(this.hWindHandle, modl, 256);
            GetWindowText(this.hWindHandle, buf, 256);
            // Only the process id is kept; the thread id that is returned is discarded.
            GetWindowThreadProcessId(this.hWindHandle, out pid);
            // Convert.ToInt32 throws OverflowException for a uint above int.MaxValue.
            this.iWindowProcessID = System.Convert.ToInt32(pid);

            sWindowCaption = buf.ToString();
            sWindowModule = modl.ToString();
            // get the window's icon
            oWindowLargeIcon = GetLargeIconFromHandle(this.hWindHandle);
            oWindowSmallIcon = GetSmallIconFromHandle(this.hWindHandle);
            // Replaces the true set in the constructor, so the initial bVisible reflects the
            // window's actual state.
            isVisible = IsWindowVisible(this.hWindHandle);

        }
    }
}
