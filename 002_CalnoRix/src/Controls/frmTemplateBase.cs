/*
 * Base window for the application: the designer builds a docked top panel holding a ribbon bar, a
 * fill background panel and a bottom status bar. The constructor attaches an anti-flicker helper
 * to the form and its background panel, switches the Office 2007 color table to Silver when it is
 * not already Silver, sets the title from the product name and version, and wires the status bar's
 * About button to open the product web page. Subclasses get protected access to the panels and a
 * counted FreezePainting switch that suspends redrawing in nested on/off pairs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using DevComponents.DotNetBar;
using CalnoRix.General;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Template for a base form that provides a boder and a background panel as well as a status bar. 
    /// </summary>
    public class frmTemplateBase : DevComponents.DotNetBar.Office2007Form
    {		
        /// <summary>
        /// The Win32 redraw message: wParam 0 turns drawing off and 1 turns it back on.
        /// </summary>
        private const int WM_SETREDRAW = 11;

        protected ButtonItem buttonItem1;
        protected RibbonTabItem ribbonTabItem2;
        protected RibbonTabItem ribbonTabItem1;
        protected Office2007StartButton office2007StartButton1;

        protected System.Windows.Forms.Panel pnlUpperBar;
        protected DevComponents.DotNetBar.RibbonBar ribBarUpper;

        protected sxStatusBar sxStatusBar1;

        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.Panel pnlBKG;

        /// <summary>
        /// Built in the constructor from this form and pnlBKG.
        /// </summary>
        private sxAntiFlicker _oAntiFlicker;		//Stores a reference to the object that takes care of antiflicker

        /// <summary>
        /// Exposed through bAntiFlicker; it starts as true.
        /// </summary>
        private bool _bAntiFlickerEnabled = true;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public frmTemplateBase()
        {
            // Must run first, because the anti-flicker helper below needs pnlBKG to exist.
            InitializeComponent();

            //Set antiflicker
            this._oAntiFlicker = new sxAntiFlicker(this, this.pnlBKG);

            // Any exception from the color-scheme switch is swallowed, so the form still
            // constructs.
            try
            {
                // The switch goes through the static RibbonPredefinedColorSchemes call rather than
                // a property of this form.
                if (base.Office2007ColorTable != DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver)
                {
                    RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver);
                }            
            }
            catch
            {
            }
            
            //Set apps title
            base.TitleText = Application.ProductName + " v" + Application.ProductVersion;

            // handles the click on the link on the statusbar
            sxStatusBar1.evntAboutButtonClicked += new sxStatusBar.dlgAboutButtonClicked(sxStatusBar1_evntAboutButtonClicked);
        }

        /// <summary>
        /// Overrides dispose.
        /// </summary>
        /// <param name="disposing">True iff disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Win32 SendMessage from User32, used only by FreezePainting to toggle redraw.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32", EntryPoint="SendMessage")]
        private static extern bool SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Number of outstanding freeze requests; redraw is off whenever it is above zero.
        /// </summary>
        private int paintFrozen;

        /// <summary>
        /// Stops paintings the form to reduce flicker when its contents are repainted.
        /// </summary>
        protected bool FreezePainting
        {
            get
            {
                return paintFrozen > 0;
            }
            set
            {
                // A request to freeze is ignored entirely when the handle is missing or the form
                // is hidden. Example: true, true, false, false sends redraw-off on the first call
                // (count 1, then 2), does nothing on the third (count 1), and on the fourth
                // reaches 0, sends redraw-on and repaints.
                if (value && IsHandleCreated && Visible)
                {
                    if (0 == paintFrozen++)
                    {
                        SendMessage(this.Handle, WM_SETREDRAW, 0, 0);
                    }
                }
                else if (!value)
                {
                    // Stops the count from going below zero when there are more unfreezes than
                    // counted freezes.
                    if (paintFrozen == 0)
                        return;
                    if (0 == --paintFrozen)
                    {
                        SendMessage(this.Handle, WM_SETREDRAW, 1, 0);
                        // The form and all its children are invalidated, because nothing was drawn
                        // while redraw was off.
                        this.Invalidate(true);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the given message to the debug output unless it is one of the frequent ones.
        /// </summary>
        private void PrintDBGInfo(Message m)
        {
            // Message.ToString includes the message name, so substring matching drops these
            // frequent messages; a pattern such as WM_ACTIVATE also matches any name that contains
            // it.
            if (!(m.ToString().Contains("WM_GETTEXT") ||
                    m.ToString().Contains("WM_STYLECHA") ||
                    m.ToString().Contains("WM_SETREDRAW") ||
                    m.ToString().Contains("WM_NCPAINT") ||
                    m.ToString().Contains("WM_WINDOWPOSCHA") ||
                    m.ToString().Contains("NCHITTEST") ||
                    m.ToString().Contains("NCMOUSEMOVE") ||
                    m.ToString().Contains("WM_ACTIVATE") ||
                    m.ToString().Contains("WM_NCACTIVATE") ||
                    m.ToString().Contains("WM_ERASE") ||
                    m.ToString().Contains("WM_SETCURSOR") ||
                    m.ToString().Contains("ACTIVATEAPP"))
                )
                Debug.WriteLine("DefWndProc: " + m.ToString());
        }

        /// <summary>
        /// Opens the product's web page.
        /// </summary>
        private void sxStatusBar1_evntAboutButtonClicked()
        {
            // Starts the program named "iexplore" with the URL from the shared resources as its
            // argument; no exception from Start is caught here.
            System.Diagnostics.Process _otProcess = new System.Diagnostics.Process();
            _otProcess.StartInfo.FileName = "iexplore";
            _otProcess.StartInfo.Arguments = libCalnoRixCommon.Properties.Resources.sURLCalnoRix;

            _otProcess.Start();
        }

        /// <summary>
        /// Make background hoverable.
        /// </summary>
        protected void MakeBackgroundHoverEnable()
        {
            // The designer sets this to false, so hover backgrounds appear only after a subclass
            // calls this method.
            ribBarUpper.BackgroundHoverEnabled = true;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTemplateBase));
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonTabItem2 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem1 = new DevComponents.DotNetBar.RibbonTabItem();
            this.pnlUpperBar = new System.Windows.Forms.Panel();
            this.ribBarUpper = new DevComponents.DotNetBar.RibbonBar();
            this.office2007StartButton1 = new DevComponents.DotNetBar.Office2007StartButton();
            this.pnlBKG = new System.Windows.Forms.Panel();
            this.sxStatusBar1 = new CalnoRix.Controls.sxStatusBar();
            this.pnlUpperBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonItem1
            // 
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ribbonTabItem2});
            this.buttonItem1.Text = "buttonItem1";
            // 
            // ribbonTabItem2
            // 
            this.ribbonTabItem2.ImagePaddingHorizontal = 8;
            this.ribbonTabItem2.Name = "ribbonTabItem2";
            this.ribbonTabItem2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ribbonTabItem1});
            this.ribbonTabItem2.Text = "ribbonTabItem2";
            // 
            // ribbonTabItem1
            // 
            this.ribbonTabItem1.Checked = true;
            this.ribbonTabItem1.ImagePaddingHorizontal = 8;
            this.ribbonTabItem1.Name = "ribbonTabItem1";
            this.ribbonTabItem1.Text = "ribbonTabItem1";
            // 
            // pnlUpperBar
            // 
            this.pnlUpperBar.Controls.Add(this.ribBarUpper);
            this.pnlUpperBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUpperBar.Location = new System.Drawing.Point(0, 0);
            this.pnlUpperBar.Name = "pnlUpperBar";
            this.pnlUpperBar.Padding = new System.Windows.Forms.Padding(3);
            this.pnlUpperBar.Size = new System.Drawing.Size(637, 96);
            this.pnlUpperBar.TabIndex = 7;
            // 
            // ribBarUpper
            // 
            this.ribBarUpper.AutoOverflowEnabled = true;
            this.ribBarUpper.BackgroundHoverEnabled = false;
            this.ribBarUpper.Dock = System.Windows.Forms.DockStyle.Top;
            this.ribBarUpper.ItemSpacing = 5;
            this.ribBarUpper.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribBarUpper.Location = new System.Drawing.Point(3, 3);
            this.ribBarUpper.Name = "ribBarUpper";
            this.ribBarUpper.Size = new System.Drawing.Size(631, 90);
            this.ribBarUpper.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribBarUpper.TabIndex = 7;
            this.ribBarUpper.ThemeAware = true;
            this.ribBarUpper.TitleVisible = false;
            // 
            // office2007StartButton1
            // 
            this.office2007StartButton1.AutoExpandOnClick = true;
            this.office2007StartButton1.CanCustomize = false;
            this.office2007StartButton1.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.office2007StartButton1.Image = ((System.Drawing.Image)(resources.GetObject("office2007StartButton1.Image")));
            this.office2007StartButton1.ImagePaddingHorizontal = 2;
            this.office2007StartButton1.ImagePaddingVertical = 2;
            this.office2007StartButton1.Name = "office2007StartButton1";
            this.office2007StartButton1.ShowSubItems = false;
            this.office2007StartButton1.Text = "&File";
            // 
            // pnlBKG
            // 
            this.pnlBKG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBKG.Location = new System.Drawing.Point(0, 96);
            this.pnlBKG.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.pnlBKG.Name = "pnlBKG";
            this.pnlBKG.Padding = new System.Windows.Forms.Padding(3);
            this.pnlBKG.Size = new System.Drawing.Size(637, 315);
            this.pnlBKG.TabIndex = 9;
            // 
            // sxStatusBar1
            // 
            this.sxStatusBar1.AccessibleDescription = "DotNetBar Bar ()";
            this.sxStatusBar1.AccessibleName = "DotNetBar Bar";
            this.sxStatusBar1.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            this.sxStatusBar1.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.sxStatusBar1.bShowOpacitySlider = true;
            this.sxStatusBar1.bShowProgressBar = true;
            this.sxStatusBar1.bShowCalnoRixButton = true;
            this.sxStatusBar1.bShowThemChooser = true;
            this.sxStatusBar1.bShowWaitingPic = true;
            this.sxStatusBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sxStatusBar1.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
            this.sxStatusBar1.ItemSpacing = 5;
            this.sxStatusBar1.Location = new System.Drawing.Point(0, 411);
            this.sxStatusBar1.Name = "sxStatusBar1";
            this.sxStatusBar1.Size = new System.Drawing.Size(637, 29);
            this.sxStatusBar1.Stretch = true;
            this.sxStatusBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.sxStatusBar1.TabIndex = 8;
            this.sxStatusBar1.TabStop = false;
            this.sxStatusBar1.Text = "sxStatusBar1";
            // 
            // frmTemplateBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(125)))), ((int)(((byte)(125)))));
            this.BottomLeftCornerSize = 1;
            this.BottomRightCornerSize = 1;
            this.ClientSize = new System.Drawing.Size(637, 440);
            this.Controls.Add(this.pnlBKG);
            this.Controls.Add(this.sxStatusBar1);
            this.Controls.Add(this.pnlUpperBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmTemplateBase";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Template Form";
            this.TopLeftCornerSize = 1;
            this.TopRightCornerSize = 1;
            this.pnlUpperBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Specifies whether antiflicker is enabled.
        /// </summary>
        public bool bAntiFlicker
        {
            // A plain stored flag; nothing else in this class reads it.
            get { return this._bAntiFlickerEnabled; }
            set { this._bAntiFlickerEnabled = value; }
        }
 

    }
}
