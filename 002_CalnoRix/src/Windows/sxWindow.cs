using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using CalnoRix.Controls;

namespace CalnoRix.Windows{
    /// <summary>
    /// Represents a windows window.
    /// </summary>
    public class sxWindow : PureComponents.TreeView.Node, IComparable<sxWindow>, IEquatable<sxWindow>{
        private nint _hWnd;
        private string _sWindowTitle;
        private string _sModule;
        private Icon _oLargeIcon;
        private Icon _oSmallIcon;

        /// <summary>
        /// Wrapper for WIN32 API function ShowWindowAsync.
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd [in]
        ///     Handle of the window to show
        /// nCmdShow [in]
        ///     Specifies the command for show window
        /// 
        /// Returns:
        /// TRUE, if successfull
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(nint hWnd, int nCmdShow);

        /// <summary>
        /// Wrapper for WIN32 API function SetForegroundWindow.
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd [in]
        ///     Handle of the window to bring to front
        /// 
        /// Returns:
        /// TRUE, if successfull
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(nint hWnd);

        [DllImport("user32.dll")]
        public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);


        /// <summary>
        /// Wrapper for WIN32 API function IsIconic
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd [in]
        ///     Handle of the window to check
        /// 
        /// Returns:
        /// Whether specified window minimised or not.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool IsIconic(nint hWnd);

        /// <summary>
        /// Wrapper for WIN32 API function IsZoomed
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd [in]
        ///     Handle of the window to check
        /// 
        /// Returns:
        /// Whether specified window maximized or not.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool IsZoomed(nint hWnd);

        /// <summary>
        /// Wrapper for WIN32 API function GetForegroundWindow
        /// lib: user32.dll
        /// 
        /// Returns:
        /// Handle of the currently active window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern nint GetForegroundWindow();

        /// <summary>
        /// Wrapper for WIN32 API function GetWindowThreadProcessId
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window whose thread generated has to be found.
        /// 
        /// ProcesId : OUT
        ///         Process id of the thread that created window hWnd.
        /// 
        /// Returns:
        /// id of the thread created the window or 0, if fails.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern nint GetWindowThreadProcessId(nint hWnd, nint ProcessId);

        /// <summary>
        /// Wrapper for WIN32 API function AttachThreadInput
        /// lib: user32.dll
        /// 
        /// Params:
        /// idAttach : IN
        ///         Thread id that is to be attached.
        /// 
        /// idAttachTo : IN
        ///         Thread id to attach to.
        /// 
        /// Returns:
        /// True or False.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern nint AttachThreadInput(nint idAttach, nint idAttachTo, int fAttach);

        /// <summary>
        /// Wrapper for WIN32 API function SendMessageTimeout
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window.
        /// 
        /// uMsg : IN
        ///         Message identifier.
        /// 
        /// wParam : IN
        ///         first message parameter.
        /// 
        /// lParam : IN
        ///         second message parameter.
        /// 
        /// fuFlags : IN
        ///         How to send fMessage.
        /// 
        /// uTimeout : IN
        ///         Timeout duration in milliseconds.
        /// 
        /// lpdwResult : OUT
        ///         Result of  the message processing.
        /// 
        /// Returns:
        /// True or False.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessageTimeout(nint hWnd, int uMsg, int wParam, int lParam, int fuFlags, int uTimeout, out int lpdwResult);

        [DllImport("User32.dll", EntryPoint = "SendMessageTimeout")]
        private static extern nint SendMessageTimeoutPtr(nint hWnd, int uMsg, nint wParam, nint lParam, int fuFlags, int uTimeout, out nint lpdwResult);

        /// <summary>
        /// Wrapper for WIN32 API function GetClassLong
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window for the 32 bit class value to be retrived.
        /// 
        /// index : IN
        ///         Integer.
        /// 
        /// Returns:
        /// reuqested class value.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int GetClassLong(nint hWnd, int index);

        /// <summary>
        /// Wrapper for WIN32 API function GetWindowText
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window.
        /// 
        /// title : OUT
        ///         Title of the window.
        /// 
        /// size : IN
        ///         Title max size.
        /// 
        /// Returns:
        /// True or False.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowText(nint hWnd, StringBuilder title, int size);

        /// <summary>
        /// Wrapper for WIN32 API function GetWindowModuleFileName
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window.
        /// 
        /// title : OUT
        ///         Module of the window.
        /// 
        /// size : IN
        ///         Module max size.
        /// 
        /// Returns:
        /// True or False.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowModuleFileName(nint hWnd, StringBuilder title, int size);

        /// <summary>
        /// Wrapper for WIN32 API function EnumWindows
        /// lib: user32.dll
        /// 
        /// Params:
        /// ewp : IN
        ///         Dlg to collect the window to.
        /// 
        /// lParam : IN
        ///         App-defined value to be passed to the callback function.
        /// 
        /// Returns:
        /// True or False.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int EnumWindows(_dlgEnumWindowsProc ewp, int lParam);

        /// <summary>
        /// Wrapper for WIN32 API function IsWindowVisible
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window.
        /// 
        /// Returns:
        /// is visible
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(nint hWnd);

        /// <summary>
        /// Wrapper for WIN32 API function GetWindowThreadProcessId
        /// lib: user32.dll
        /// 
        /// Params:
        /// hWnd : IN
        ///         Handle to the window whose thread generated has to be found.
        /// 
        /// ProcesId : OUT
        ///         Process id of the thread that created window hWnd.
        /// 
        /// Returns:
        /// id of the thread created the window or 0, if fails.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(nint hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Wrapper for WIN32 API function FindWindow
        /// lib: user32.dll
        /// 
        /// Params:
        /// lpClassName : IN
        ///         Class name.
        /// 
        /// lpWindowName : IN
        ///         Window name.
        /// 
        /// Returns:
        /// handle.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern nint FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Wrapper for WIN32 API function FindWindow
        /// lib: user32.dll
        /// 
        /// Params:
        /// ZeroOnly : IN
        ///         set ZeroOnly=0.
        /// 
        /// lpWindowName : IN
        ///         Window name.
        /// 
        /// Returns:
        /// handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern nint FindWindowByCaption(int ZeroOnly, string lpWindowName);

        /// <summary>
        /// Window Handle.
        /// </summary>
        public nint hWnd{
            get { return _hWnd; }
        }

        /// <summary>
        /// Module name.
        /// </summary>
        public string sModule{
            get { return _sModule; }
        }

        /// <summary>
        /// Hosting process.
        /// </summary>
        public Process oProcess{
            get { return _oProcess; }
        }

        /// <summary>
        /// Window title.
        /// </summary>
        public string sWindowTitle{
            get { return _sWindowTitle; }
        }

        private bool _bVisible = true;
        private bool _bWasMax = false;
        /// <summary>
        /// Stays null if the handle is zero, because GetWindowParams returns before it is set.
        /// </summary>
        private Process _oProcess = null;
        /// <summary>
        /// Sets or Gets visibility of the window.
        /// </summary>
        public bool bVisible{
            // This is a cached value, read at construction and updated only by the setter, so
            // changes made to the window by other programs are not seen.
            get { return _bVisible; }
            set{
                if (value){
                    if (_bWasMax){
                        // The show command is async and returns at once; _bVisible changes only
                        // when the call reports success.
                        if (ShowWindowAsync(_hWnd, (int)3)) //SW_MAXIMIZE
                            _bVisible = true;
                    }
                    else{
                        if (ShowWindowAsync(_hWnd, (int)1)) //SW_SHOWNORMAL
                            _bVisible = true;
                    }
                }
                if (!value){
                    // The maximized state is saved before hiding, so that showing the window again
                    // can restore it maximized.
                    _bWasMax = IsZoomed(_hWnd);
                    //SW_HIDE
                    if (ShowWindowAsync(_hWnd, (int)0))
                        _bVisible = false;
                }
            }
        }

        /// <summary>
        /// Window's large icon.
        /// </summary>
        public Icon oLargeIcon{
            get { return _oLargeIcon; }
        }

        /// <summary>
        /// Window's small icon.
        /// </summary>
        public Icon oSmallIcon{
            get { return _oSmallIcon; }
        }

        /// <summary>
        /// Checks whether a window with the given caption exists.
        /// </summary>
        /// <param name="sCaption">Caption of window to search for.</param>
        /// <returns>Returns nullif window not found, sxWindow otherwise.</returns>
        public static sxWindow IsWindowExists(string sCaption){
            // Matches on the exact caption, with any window class.
            nint handle = FindWindow(null, sCaption);
            if (handle == IntPtr.Zero)
                return null;
            return new sxWindow(handle);
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="hWnd">window handle to create the object for.</param>
        public sxWindow(nint hWnd){
            // The image list has to exist before SetNodeProperties, because that method falls back
            // to its first image.
            InitializeComponent();
            _hWnd = hWnd;
            // Text is cleared before the window details are read, so a zero handle ends up as a
            // node with an empty Text.
            Text = string.Empty;
            GetWindowParams();
            SetNodeProperties();
        }

        /// <summary>
        /// Overriden method.
        /// </summary>
        /// <returns>returns window title if exists, module name otherwise.</returns>
        public override string ToString(){
            // A null title, as when the object was made with a zero handle, falls back to the
            // module name.
            if (!string.IsNullOrEmpty(_sWindowTitle)){
                return _sWindowTitle;
            }
            else{
                return _sModule;
            }
        }

        /// <summary>
        /// Brings the window to the front.
        /// </summary>
        public void BringToFront() {
            SetForegroundWindow(_hWnd);
        }

        /// <summary>
        /// Size to bring the window to the front in.
        /// </summary>
        public enum e_BringToFrontWindowSize { 
            NORMAL = 0, 
            MAXIMIZED = 1 }
        /// <summary>
        /// Brings the window to the front.
        /// </summary>
        /// <param name="bForce">Whether to force, if window is not in foereground or not working.</param>
        /// <param name="eSize">Size to bring window in.</param>
        public void BringToFront(bool bForce, e_BringToFrontWindowSize eSize){
            if (bForce){
                // Sets the foreground lock timeout to zero, so that SetForegroundWindow can take
                // focus from another process. The flags write the setting to the user profile and
                // broadcast the change.
                SystemParametersInfo((uint)0x2001, 0, 0, (uint)0x3); //SPI_SETFOREGROUNDLOCKTIMEOUT,0,0,SPIF_SENDWININICHANGE | SPIF_UPDATEINIFILE
                if (eSize == e_BringToFrontWindowSize.MAXIMIZED)
                    ShowWindowAsync(_hWnd, 3);
                else if (eSize == e_BringToFrontWindowSize.NORMAL)
                    ShowWindowAsync(_hWnd, 1);
                SetForegroundWindow(_hWnd);
                // Puts the foreground lock timeout back to a fixed 200000 ms instead of the value
                // it had before, and saves that to the profile as well.
                SystemParametersInfo((uint)0x2001, 200000, 200000, (uint)0x3); //SPI_SETFOREGROUNDLOCKTIMEOUT,200000,200000,SPIF_SENDWININICHANGE | SPIF_UPDATEINIFILE
            }
            else SetForegroundWindow(_hWnd);
        }
        /// <summary>
        /// For sorting.
        /// </summary>
        public int CompareTo(sxWindow oWindow){
            // The argument is compared to this object, not the other way round, so sorting puts
            // titles in descending order.
            return oWindow.sWindowTitle.CompareTo(sWindowTitle);
        }

        /// <summary>
        /// For equality checking.
        /// </summary>
        public bool Equals(sxWindow oWindow){
            // Windows are equal when their titles match, so two different windows with the same
            // title count as equal.
            return oWindow.sWindowTitle == sWindowTitle;
        }

        #region Private Methods

        private Icon GetWindowSmallIcon(nint hWnd){
            Icon oico;
            try{
                int hIcon;
                // Each query times out after 1000 ms and gives up if the target window is hung, so
                // a frozen application cannot block the UI for long.
                SendMessageTimeoutPtr(hWnd, WM_GETICON, ICON_SMALL, 0, SMTO_ABORTIFHUNG, 1000, out nint ptr);

                // The lookups go from most to least specific: the icon set on the window, then the
                // class small icon, then the drag icon.
                if (ptr == IntPtr.Zero){
                    // GetClassLong returns 32 bits, so any handle beyond 32 bits is cut off.
                    hIcon = GetClassLong(hWnd, GCL_HICONSM);
                    ptr = new IntPtr(hIcon);
                }
                if (ptr == IntPtr.Zero){
                    SendMessageTimeoutPtr(hWnd, WM_QUERYDRAGICON, 0, 0, SMTO_ABORTIFHUNG, 1000, out ptr);
                }
                if (ptr == IntPtr.Zero){
                    oico = null;
                }
                else{
                    // Icon.FromHandle does not take ownership of the handle, so the icon stays
                    // owned by the other process.
                    oico = System.Drawing.Icon.FromHandle(ptr);
                }
            }
            catch (Exception){
                oico = null;
            }
            return oico;
        }

        private Icon GetWindowBigIcon(nint hWnd){
            Icon oico;
            try{
                int hIcon;
                SendMessageTimeoutPtr(hWnd, WM_GETICON, ICON_BIG, 0, SMTO_ABORTIFHUNG, 1000, out nint ptr);

                if (ptr == IntPtr.Zero){
                    // This uses the same fallback order as the small icon, with the class large
                    // icon instead.
                    hIcon = GetClassLong(hWnd, GCL_HICON);
                    ptr = new IntPtr(hIcon);
                }
                if (ptr == IntPtr.Zero){
                    SendMessageTimeoutPtr(hWnd, WM_QUERYDRAGICON, 0, 0, SMTO_ABORTIFHUNG, 1000, out ptr);
                }
                if (ptr == IntPtr.Zero){
                    oico = null;
                }
                else{
                    oico = System.Drawing.Icon.FromHandle(ptr);
                }
            }
            catch (Exception){
                oico = null;
            }
            return oico;
        }

        private void GetWindowParams(){
            if (_hWnd == IntPtr.Zero)
                return;

            // Titles and module paths longer than 255 characters are cut off.
            StringBuilder sbTitle = new StringBuilder(256);
            StringBuilder sbModule = new StringBuilder(256);
            uint processId = 0;

            GetWindowModuleFileName(_hWnd, sbModule, 256);
            GetWindowText(_hWnd, sbTitle, 256);
            GetWindowThreadProcessId(_hWnd, out processId);

            _sWindowTitle = sbTitle.ToString();
            _sModule = sbModule.ToString();
            // Throws ArgumentException if the process has already exited, which would stop the
            // constructor.
            _oProcess = Process.GetProcessById((Int32)processId);
            _oLargeIcon = GetWindowBigIcon(_hWnd);
            _oSmallIcon = GetWindowSmallIcon(_hWnd);
            // Records the actual visibility, overwriting the default of true.
            _bVisible = IsWindowVisible(_hWnd);
        }

        private void SetNodeProperties(){
            // Windows with no usable icon get the generic image from the image list.
            if (_oSmallIcon != null && _oSmallIcon.Width > 0 && _oSmallIcon.Height > 0)
                this.Image = _oSmallIcon.ToBitmap();
            else
                this.Image = imageList1.Images[0];
            // ToInt32 throws OverflowException on a 64-bit handle that does not fit in 32 bits.
            this.Tag = ((IntPtr)_hWnd).ToInt32().ToString();
            this.ShowPlusMinus = false;

            if (_sWindowTitle == null || _sWindowTitle == string.Empty)
                this.Text = _sModule;
            else
                this.Text = _sWindowTitle.Replace("#", "\\Sharp");

            // The key is the title, so two windows with the same title share a key.
            Key = _sWindowTitle;
        }

        #endregion

        

        private delegate bool _dlgEnumWindowsProc(int hWnd, int lParam);
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;

        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(sxWindow));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "App_16.png");

        }

        private const int SW_HIDE = 0;                      // WIN32 SHOW COMMAND: SW_HIDE, To hide the window.
        private const int SW_SHOWNORMAL = 1;                // WIN32 SHOW COMMAND: SW_SHOWNORMAL, To normal the window.
        private const int SW_SHOWMINIMIZED = 2;             // WIN32 SHOW COMMAND: SW_SHOWMINIMIZED, To minimize the window.
        private const int SW_SHOWMAXIMIZED = 3;             // WIN32 SHOW COMMAND: SW_SHOWMAXIMIZED, To maximize the window.
        private const int SW_SHOWNOACTIVATE = 4;            // WIN32 SHOW COMMAND: SW_SHOWNOACTIVATE, To show the window with its current attribute.
        private const int SW_RESTORE = 9;                   // WIN32 SHOW COMMAND: SW_RESTORE, To restore the window
        private const int SW_SHOWDEFAULT = 10;              // WIN32 SHOW COMMAND: SW_SHOWDEFAULT, To default the window.

        private const int WM_GETICON = 0x007F;              // WIN32 Windows Manager command GET, to fetch icon
        private const int WM_QUERYDRAGICON = 0x0037;        // WIN32 Windows Manager command Drop, to fetch icon
        private const int WM_SETICON = 0x0080;              // WIN32 Windows Manager command SET, to set the icon
        private const int ICON_SMALL = 0;                   // WIN32 Windows ICON command SIZE, to fetch small icon
        private const int ICON_BIG = 1;                     // WIN32 Windows ICON command SIZE, to fetch big icon
        private const int SMTO_ABORTIFHUNG = 0x0002;        // WIN32 Windows MESSAGE controller ABORT, to abort the request in hung situation
        private const int GCL_HICONSM = (-34);              // WIN32 Windows Class Control: ICON, to handle the icon
        private const int GCL_HICON = (-14);                // WIN32 Windows Class Control: ICON, to handle the icon

    }
}
