/*
 * Cuts visible redraw work while a form changes size. When the form is asked for its size limits,
 * the main panel is hidden. On any of several later messages the panel is shown again while the
 * form's redrawing is switched off, and the form is then repainted in one pass. MessageRecivied
 * takes the form's messages and picks between BeforeResize and AfterResize. AfterResize brackets
 * the panel's Show with FreezePainting, whose counter lets freeze requests nest so that only the
 * outermost pair sends WM_SETREDRAW. All of this is skipped when the process name is devenv.
 */
#region Using directives

using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;

#endregion

namespace CalnoRix.Controls
{
	public class sxAntiFlicker
	{
		/// <summary>
		/// Win32 window message identifiers. FreezePainting sends WM_SETREDRAW, and MessageRecivied
		/// matches the decimal forms of six of these. Some names share a value, such as WM_KEYDOWN
		/// and WM_KEYFIRST, so only one name per value could serve as a case label.
		/// </summary>
		private const int WM_ACTIVATE						= 0x0006;
		private const int WM_ACTIVATEAPP					= 0x001C;
		private const int WM_AFXFIRST						= 0x0360;
		private const int WM_AFXLAST						= 0x037F;
		private const int WM_APP							= 0x8000;
		private const int WM_ASKCBFORMATNAME				= 0x030C;
		private const int WM_CANCELJOURNAL					= 0x004B;
		private const int WM_CANCELMODE					= 0x001F;
		private const int WM_CAPTURECHANGED				= 0x0215;
		private const int WM_CHANGECBCHAIN					= 0x030D;
		private const int WM_CHANGEUISTATE					= 0x0127;
		private const int WM_CHAR							= 0x0102;
		private const int WM_CHARTOITEM					= 0x002F;
		private const int WM_CHILDACTIVATE					= 0x0022;
		private const int WM_CLEAR							= 0x0303;
		private const int WM_CLOSE							= 0x0010;
		private const int WM_COMMAND						= 0x0111;
		private const int WM_COMPACTING					= 0x0041;
		private const int WM_COMPAREITEM					= 0x0039;
		private const int WM_CONTEXTMENU					= 0x007B;
		private const int WM_COPY							= 0x0301;
		private const int WM_COPYDATA						= 0x004A;
		private const int WM_CREATE						= 0x0001;
		private const int WM_CTLCOLORBTN					= 0x0135;
		private const int WM_CTLCOLORDLG					= 0x0136;
		private const int WM_CTLCOLOREDIT					= 0x0133;
		private const int WM_CTLCOLORLISTBOX				= 0x0134;
		private const int WM_CTLCOLORMSGBOX				= 0x0132;
		private const int WM_CTLCOLORSCROLLBAR				= 0x0137;
		private const int WM_CTLCOLORSTATIC				= 0x0138;
		private const int WM_CUT							= 0x0300;
		private const int WM_DEADCHAR						= 0x0103;
		private const int WM_DELETEITEM					= 0x002D;
		private const int WM_DESTROY						= 0x0002;
		private const int WM_DESTROYCLIPBOARD				= 0x0307;
		private const int WM_DEVICECHANGE					= 0x0219;
		private const int WM_DEVMODECHANGE					= 0x001B;
		private const int WM_DISPLAYCHANGE					= 0x007E;
		private const int WM_DRAWCLIPBOARD					= 0x0308;
		private const int WM_DRAWITEM						= 0x002B;
		private const int WM_DROPFILES						= 0x0233;
		private const int WM_ENABLE						= 0x000A;
		private const int WM_ENDSESSION					= 0x0016;
		private const int WM_ENTERIDLE						= 0x0121;
		private const int WM_ENTERMENULOOP					= 0x0211;
		private const int WM_ENTERSIZEMOVE					= 0x0231;
		private const int WM_ERASEBKGND					= 0x0014;
		private const int WM_EXITMENULOOP					= 0x0212;
		private const int WM_EXITSIZEMOVE					= 0x0232;
		private const int WM_FONTCHANGE					= 0x001D;
		private const int WM_GETDLGCODE					= 0x0087;
		private const int WM_GETFONT						= 0x0031;
		private const int WM_GETHOTKEY						= 0x0033;
		private const int WM_GETICON						= 0x007F;
		private const int WM_GETMINMAXINFO					= 0x0024;
		private const int WM_GETOBJECT						= 0x003D;
		private const int WM_GETTEXT						= 0x000D;
		private const int WM_GETTEXTLENGTH					= 0x000E;
		private const int WM_HANDHELDFIRST					= 0x0358;
		private const int WM_HANDHELDLAST					= 0x035F;
		private const int WM_HELP							= 0x0053;
		private const int WM_HOTKEY						= 0x0312;
		private const int WM_HSCROLL						= 0x0114;
		private const int WM_HSCROLLCLIPBOARD				= 0x030E;
		private const int WM_ICONERASEBKGND				= 0x0027;
		private const int WM_IME_CHAR						= 0x0286;
		private const int WM_IME_COMPOSITION				= 0x010F;
		private const int WM_IME_COMPOSITIONFULL			= 0x0284;
		private const int WM_IME_CONTROL					= 0x0283;
		private const int WM_IME_ENDCOMPOSITION			= 0x010E;
		private const int WM_IME_KEYDOWN					= 0x0290;
		private const int WM_IME_KEYLAST					= 0x010F;
		private const int WM_IME_KEYUP						= 0x0291;
		private const int WM_IME_NOTIFY					= 0x0282;
		private const int WM_IME_REQUEST					= 0x0288;
		private const int WM_IME_SELECT					= 0x0285;
		private const int WM_IME_SETCONTEXT				= 0x0281;
		private const int WM_IME_STARTCOMPOSITION			= 0x010D;
		private const int WM_INITDIALOG					= 0x0110;
		private const int WM_INITMENU						= 0x0116;
		private const int WM_INITMENUPOPUP					= 0x0117;
		private const int WM_INPUTLANGCHANGE				= 0x0051;
		private const int WM_INPUTLANGCHANGEREQUEST		= 0x0050;
		private const int WM_KEYDOWN						= 0x0100;
		private const int WM_KEYFIRST						= 0x0100;
		private const int WM_KEYLAST						= 0x0108;
		private const int WM_KEYUP							= 0x0101;
		private const int WM_KILLFOCUS						= 0x0008;
		private const int WM_LBUTTONDBLCLK					= 0x0203;
		private const int WM_LBUTTONDOWN					= 0x0201;
		private const int WM_LBUTTONUP						= 0x0202;
		private const int WM_MBUTTONDBLCLK					= 0x0209;
		private const int WM_MBUTTONDOWN					= 0x0207;
		private const int WM_MBUTTONUP						= 0x0208;
		private const int WM_MDIACTIVATE					= 0x0222;
		private const int WM_MDICASCADE					= 0x0227;
		private const int WM_MDICREATE						= 0x0220;
		private const int WM_MDIDESTROY					= 0x0221;
		private const int WM_MDIGETACTIVE					= 0x0229;
		private const int WM_MDIICONARRANGE				= 0x0228;
		private const int WM_MDIMAXIMIZE					= 0x0225;
		private const int WM_MDINEXT						= 0x0224;
		private const int WM_MDIREFRESHMENU				= 0x0234;
		private const int WM_MDIRESTORE					= 0x0223;
		private const int WM_MDISETMENU					= 0x0230;
		private const int WM_MDITILE						= 0x0226;
		private const int WM_MEASUREITEM					= 0x002C;
		private const int WM_MENUCHAR						= 0x0120;
		private const int WM_MENUCOMMAND					= 0x0126;
		private const int WM_MENUDRAG						= 0x0123;
		private const int WM_MENUGETOBJECT					= 0x0124;
		private const int WM_MENURBUTTONUP					= 0x0122;
		private const int WM_MENUSELECT					= 0x011F;
		private const int WM_MOUSEACTIVATE					= 0x0021;
		private const int WM_MOUSEFIRST					= 0x0200;
		private const int WM_MOUSEHOVER					= 0x02A1;
		private const int WM_MOUSELAST						= 0x020D;
		private const int WM_MOUSELEAVE					= 0x02A3;
		private const int WM_MOUSEMOVE						= 0x0200;
		private const int WM_MOUSEWHEEL					= 0x020A;
		private const int WM_MOUSEHWHEEL					= 0x020E;
		private const int WM_MOVE							= 0x0003;
		private const int WM_MOVING						= 0x0216;
		private const int WM_NCACTIVATE					= 0x0086;
		private const int WM_NCCALCSIZE					= 0x0083;
		private const int WM_NCCREATE						= 0x0081;
		private const int WM_NCDESTROY						= 0x0082;
		private const int WM_NCHITTEST						= 0x0084;
		private const int WM_NCLBUTTONDBLCLK				= 0x00A3;
		private const int WM_NCLBUTTONDOWN					= 0x00A1;
		private const int WM_NCLBUTTONUP					= 0x00A2;
		private const int WM_NCMBUTTONDBLCLK				= 0x00A9;
		private const int WM_NCMBUTTONDOWN					= 0x00A7;
		private const int WM_NCMBUTTONUP					= 0x00A8;
		private const int WM_NCMOUSEMOVE					= 0x00A0;
		private const int WM_NCPAINT						= 0x0085;
		private const int WM_NCRBUTTONDBLCLK				= 0x00A6;
		private const int WM_NCRBUTTONDOWN					= 0x00A4;
		private const int WM_NCRBUTTONUP					= 0x00A5;
		private const int WM_NEXTDLGCTL					= 0x0028;
		private const int WM_NEXTMENU						= 0x0213;
		private const int WM_NOTIFY						= 0x004E;
		private const int WM_NOTIFYFORMAT					= 0x0055;
		private const int WM_NULL							= 0x0000;
		private const int WM_PAINT							= 0x000F;
		private const int WM_PAINTCLIPBOARD				= 0x0309;
		private const int WM_PAINTICON						= 0x0026;
		private const int WM_PALETTECHANGED				= 0x0311;
		private const int WM_PALETTEISCHANGING				= 0x0310;
		private const int WM_PARENTNOTIFY					= 0x0210;
		private const int WM_PASTE							= 0x0302;
		private const int WM_PENWINFIRST					= 0x0380;
		private const int WM_PENWINLAST					= 0x038F;
		private const int WM_POWER							= 0x0048;
		private const int WM_POWERBROADCAST				= 0x0218;
		private const int WM_PRINT							= 0x0317;
		private const int WM_PRINTCLIENT					= 0x0318;
		private const int WM_QUERYDRAGICON					= 0x0037;
		private const int WM_QUERYENDSESSION				= 0x0011;
		private const int WM_QUERYNEWPALETTE				= 0x030F;
		private const int WM_QUERYOPEN						= 0x0013;
		private const int WM_QUEUESYNC						= 0x0023;
		private const int WM_QUIT							= 0x0012;
		private const int WM_RBUTTONDBLCLK					= 0x0206;
		private const int WM_RBUTTONDOWN					= 0x0204;
		private const int WM_RBUTTONUP						= 0x0205;
		private const int WM_RENDERALLFORMATS				= 0x0306;
		private const int WM_RENDERFORMAT					= 0x0305;
		private const int WM_SETCURSOR						= 0x0020;
		private const int WM_SETFOCUS						= 0x0007;
		private const int WM_SETFONT						= 0x0030;
		private const int WM_SETHOTKEY						= 0x0032;
		private const int WM_SETICON						= 0x0080;
		private const int WM_SETREDRAW						= 0x000B;
		private const int WM_SETTEXT						= 0x000C;
		private const int WM_SETTINGCHANGE					= 0x001A;
		private const int WM_SHOWWINDOW					= 0x0018;
		private const int WM_SIZE							= 0x0005;
		private const int WM_SIZECLIPBOARD					= 0x030B;
		private const int WM_SIZING						= 0x0214;
		private const int WM_SPOOLERSTATUS					= 0x002A;
		private const int WM_STYLECHANGED					= 0x007D;
		private const int WM_STYLECHANGING					= 0x007C;
		private const int WM_SYNCPAINT						= 0x0088;
		private const int WM_SYSCHAR						= 0x0106;
		private const int WM_SYSCOLORCHANGE				= 0x0015;
		private const int WM_SYSCOMMAND					= 0x0112;
		private const int WM_SYSDEADCHAR					= 0x0107;
		private const int WM_SYSKEYDOWN					= 0x0104;
		private const int WM_SYSKEYUP						= 0x0105;
		private const int WM_TCARD							= 0x0052;
		private const int WM_TIMECHANGE					= 0x001E;
		private const int WM_TIMER							= 0x0113;
		private const int WM_UNDO							= 0x0304;
		private const int WM_UNINITMENUPOPUP				= 0x0125;
		private const int WM_USER							= 0x0400;
		private const int WM_USERCHANGED					= 0x0054;
		private const int WM_VKEYTOITEM					= 0x002E;
		private const int WM_VSCROLL						= 0x0115;
		private const int WM_VSCROLLCLIPBOARD				= 0x030A;
		private const int WM_WINDOWPOSCHANGED				= 0x0047;
		private const int WM_WINDOWPOSCHANGING				= 0x0046;
		private const int WM_WININICHANGE					= 0x001A;
		private const int WM_XBUTTONDBLCLK					= 0x020D;
		private const int WM_XBUTTONDOWN					= 0x020B;
		private const int WM_XBUTTONUP						= 0x020C;

		/// <summary>
		/// Nesting depth of freezes, above zero while redrawing is off. Example: two set-true calls
		/// raise it from 0 to 2 but send WM_SETREDRAW only on the first. The first set-false drops
		/// it to 1 and does nothing; the second drops it to 0 and turns drawing back on.
		/// </summary>
		private int paintFrozen = 0;

		/// <summary>
		/// The result of each WM_SETREDRAW send below is not checked.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32")]
		private static extern bool SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// The form whose drawing is frozen. FreezePainting reads its handle and visibility, so it
		/// must be non-null before that property is set.
		/// </summary>
		private Form _frm = null;
		/// <summary>
		/// The control hidden before a resize and shown again by AfterResize.
		/// </summary>
		private Control _oMainPanel = null;
		/// <summary>
		/// Lower-cased process name, read on first use by IsInDesigner and cached afterwards.
		/// </summary>
		private string _sProcName = null;

		/// <summary>
		/// Reading it tells whether any freeze is outstanding. Setting it true adds a level and
		/// setting it false removes one; the steps to and from zero switch the form's drawing off
		/// and on.
		/// </summary>
		public bool FreezePainting
		{
			get
			{
				return paintFrozen > 0;
			}
			set
			{
				// A freeze is counted only when the form has a handle and is visible, because
				// WM_SETREDRAW needs a window. On a hidden form set-true does nothing, and a later
				// set-false finds the counter at zero unless another freeze is outstanding.
				if (value && this._frm.IsHandleCreated && this._frm.Visible)
					if (0 == paintFrozen++)
					{
						// paintFrozen++ compares the old value, so the message is sent only on the
						// step from 0 to 1; wParam 0 stops the window from redrawing.
						SendMessage(_frm.Handle, WM_SETREDRAW, 0, 0);
					}

				// A set-false with the counter already at zero returns at once, so extra unfreezes
				// cannot push the count below zero.
				if (false == value)
					if (0 == paintFrozen) return;
					else if (0 == (--paintFrozen))
					{
						// wParam 1 turns redrawing back on, but the window does not repaint what
						// changed in the meantime, so Invalidate(true) marks the form and all its
						// child controls for repainting.
						SendMessage(_frm.Handle, WM_SETREDRAW, 1, 0);
						this._frm.Invalidate(true);
					}
			}
		}
		/// <summary>
		/// Only stores the form and the panel; nothing is sent until FreezePainting is set or
		/// MessageRecivied runs.
		/// </summary>
		public sxAntiFlicker(Form oForm, Control oMainPanel)
		{
			_frm = oForm;
			this._oMainPanel = oMainPanel;
		}
		/// <summary>
		/// True when the cached process name equals devenv; MessageRecivied then ignores every
		/// message.
		/// </summary>
		private bool IsInDesigner
		{	get
			{
				if (_sProcName == null) _sProcName = Process.GetCurrentProcess().ProcessName.ToLower();
				return (_sProcName == "devenv");
			}
		}

		/// <summary>
		/// A hidden panel is not painted, so its contents stay out of the repaints while the size
		/// changes, until AfterResize shows it again.
		/// </summary>
		private void BeforeResize()
		{
			this._oMainPanel.Hide();
		}
		/// <summary>
		/// Lets callers show the panel without waiting for one of the messages MessageRecivied
		/// reacts to.
		/// </summary>
		public void ShowScreenContentNow() { AfterResize(); }
		/// <summary>
		/// Show runs while drawing is frozen, so the panel's layout stays off screen until the
		/// unfreeze invalidates the form once. On a hidden form or a form without a handle the
		/// freeze is skipped, and Show paints as usual.
		/// </summary>
		private void AfterResize()
		{
			this.FreezePainting = true;
			this._oMainPanel.Show();
			this.FreezePainting = false;
		}

		/// <summary>
		/// Reads only m.Msg and never changes m. Each matching message triggers one of BeforeResize
		/// or AfterResize.
		/// </summary>
		public void MessageRecivied(ref System.Windows.Forms.Message m)
		{
			if (IsInDesigner) return;
			switch (m.Msg)
			{
				// WM_GETMINMAXINFO arrives when the window's size or position is about to change,
				// so the panel is hidden before the new size is applied.
				case 36:			//WM_GETMINMAXINFO	= 0x0024;
					BeforeResize();
					break;
				// Each of these five messages shows the panel through AfterResize. Even when the
				// panel is already visible, the call still ends by invalidating the form whenever
				// the freeze was counted.
				case 24:			//WM_SHOWWINDOW		= 0x0018;
				case 28:			//WM_ACTIVATEAPP	= 0x001C;
				case 274:			//WM_SYSCOMMAND		= 0x0112;
				case 537:			//WM_DEVICECHANGE	= 0x0219;
				case 675:			//WM_MOUSELEAVE		= 0x02A3;
					AfterResize();
					break;
			}
		}
	}
}
