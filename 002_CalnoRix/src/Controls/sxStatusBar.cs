/*
 * Provides a bottom-docked Office 2007 style status bar: a status label, a waiting animation and a
 * progress bar docked at the left, a theme chooser, an opacity slider and a logo button. Label and
 * animation methods come in direct forms, which must run on the UI thread, and forms that post
 * through BeginInvoke once the parent form has a handle. The label's left padding is recomputed
 * from the visible waiting picture and progress bar so that the text starts after them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;

namespace CalnoRix.Controls
{
    public class sxStatusBar : Bar
    {
        private sxWaitingPic oWaitingPic;
        private LabelItem lblStatus;
        private ButtonItem btnCalnoRix;
        private SliderItem oSlider;
        private ButtonItem btnThemeChooser;
        private ButtonItem btnThemeBlack;
        private ButtonItem btnThemeBlue;
        private ButtonItem btnThemeSilver;
        /// <summary>
        /// Exposed for callers to use directly. bShowProgressBar switches its visibility and
        /// updates the label padding.
        /// </summary>
        public ProgressBarX oProgressBar;

        /// <summary>
        /// Both start true, matching the controls InitializeComponent creates and docks.
        /// </summary>
        private bool _bShowWaitingPic = true, _bShowProgressBar = true;

        public sxStatusBar()
        {
            InitializeComponent();
            Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;//Set appearance to OFFICE2007
        }

        /// <summary>
        /// Hide Status label item
        /// </summary>
        public void HideStatusLabel()
        {
            // Clears the text instead of hiding the item, so the label keeps its place in the bar.
            lblStatus.Text = "";
        }

        #region waiting Properties
        /// <summary>
        /// Usefull to shide the progressbar
        /// </summary>
        public bool bShowProgressBar
        {
            get { return _bShowProgressBar; }
            set
            {
                _bShowProgressBar = value;
                oProgressBar.Visible = value;
                SetLabelPadding();
            }
        }
        #endregion

        #region Show Control Items
        /// <summary>
        /// Usefull to show/hide Opacity Window Slider Item
        /// </summary>
        public bool bShowOpacitySlider
        {
            get { return oSlider.Visible; }
            set { oSlider.Visible = value; }
        }
        /// <summary>
        /// Usefull to show/hide Theme Chooser Item
        /// </summary>
        public bool bShowThemChooser
        {
            get { return btnThemeChooser.Visible; }
            set { btnThemeChooser.Visible = value; }
        }
        /// <summary>
        /// Usefull to show/hide CalnoRix Button
        /// </summary>
        public bool bShowCalnoRixButton
        {
            get { return btnCalnoRix.Visible; }
            set { btnCalnoRix.Visible = value; }
        }
        /// <summary>
        /// Usefull to show/hide waiting pic
        /// </summary>
        public bool bShowWaitingPic
        {
            get { return _bShowWaitingPic; }
            set
            {
                _bShowWaitingPic = value;
                oWaitingPic.Visible = value;
                SetLabelPadding();
            }
        }
        #endregion

        #region Message Methods And Properties
        private delegate void _dlgSetMessage(string sMessage);
        /// <summary>
        /// Set message in Status Label
        /// </summary>
        public string StatusMessage
        {
            get { return lblStatus.Text; }
            set
            {
                // Once the form has a handle, the change is posted to the form's thread, so
                // reading StatusMessage right after setting it can still return the old text.
                // Before the handle exists, the label is written directly.
                if ((FindForm() != null && FindForm().IsHandleCreated))
                    FindForm().BeginInvoke(new _dlgSetMessage(SetStatusMessage), value);
                else
                    lblStatus.Text = value;
            }
        }
        public void SetStatusMessage(string sMessage)
        {
            lblStatus.Text = sMessage;
        }
        #endregion
        #region SetLabelPadding
        /// <summary>
        /// With both controls shown at their designed widths of 32 and 100, the padding is 8 + 32 +
        /// 100 = 140, the same value InitializeComponent sets.
        /// </summary>
        private void SetLabelPadding()
        {
            int iLPadding = 8;

            //See waiting pic
            if (bShowWaitingPic) iLPadding += oWaitingPic.Width;

            //See progress
            if (bShowProgressBar) iLPadding += oProgressBar.Width;
            //Set label padding
            lblStatus.PaddingLeft = iLPadding;
        }
        #endregion
        #region evntAboutButtonClicked Event
        public delegate void dlgAboutButtonClicked();
        public event dlgAboutButtonClicked evntAboutButtonClicked;
        #endregion
        #region Animation Sync Methods
        /// <summary>
        /// Sets the label directly, so it must be called on the UI thread.
        /// </summary>
        public void StartWaiting(string sMessage)
        {
            oWaitingPic.StartAnimation();
            SetLabelPadding();
            lblStatus.Text = sMessage;
        }

        public void StopWaiting(string sMessage)
        {
            StopWaiting();
            lblStatus.Text = sMessage;
        }

        public void StartWaiting()
        {
            oWaitingPic.StartAnimation();
            SetLabelPadding();
        }
        #region Private Async Call
        private delegate void _dlgStopWaiting(string sMessage, bool bSuccess);
        /// <summary>
        /// Posted to the form's thread by StopWaiting(string, bool); it does the same steps as
        /// StopWaitingSync.
        /// </summary>
        private void StopWaitingAsync(string sMessage, bool bSuccess)
        {
            SetLabelPadding();

            oWaitingPic.StopAnimation(bSuccess);
        
            lblStatus.Text = sMessage;
        }
        #endregion
        public void StopWaitingSync(string sMessage, bool bSuccess)
        {
            SetLabelPadding();

            oWaitingPic.StopAnimation(bSuccess);

            lblStatus.Text = sMessage;

        }


        /// <summary>
        /// Stops with success and leaves the label text unchanged.
        /// </summary>
        public void StopWaiting()
        {
            SetLabelPadding();
            oWaitingPic.StopAnimation(true);
        }

        /// <summary>
        /// Posts the stop to the form's thread. With no form or no handle the call does nothing,
        /// and the animation keeps running.
        /// </summary>
        public void StopWaiting(string sMessage, bool bSuccess)
        {
            if (FindForm() != null)
                if (FindForm().IsHandleCreated)
                    FindForm().BeginInvoke(new _dlgStopWaiting(StopWaitingAsync), sMessage, bSuccess);
        }

        /// <summary>
        /// Stops the animation as a success and ignores any exception from the picture control.
        /// </summary>
        public void StopAnimationSync()
        {
            try
            {
                oWaitingPic.StopAnimation(true);
            }
            catch{}
        }
        #endregion

        #region ButtonsEvent

        /// <summary>
        /// Starts an external browser process with the site URL from the shared resources. A
        /// failure to start is not caught here.
        /// </summary>
        private void AboutItem_Clicked(object sender, EventArgs e)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "iexplore";
            p.StartInfo.Arguments = libCalnoRixCommon.Properties.Resources.sURLCalnoRix;
            p.Start();
        }

        private delegate void _dlgChangeScheme(eOffice2007ColorScheme eSchem, Image img);

        /// <summary>
        /// Applies the color scheme to the whole application and ignores failures, then always
        /// swaps the logo. Black uses the dark-background logo; Blue and Silver use the bright one.
        /// </summary>
        private void ChangeScheme(eOffice2007ColorScheme eScheme, Image img)
        {
            try
            {
                RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(eScheme);
            }
            catch { }
            btnCalnoRix.Image = img;

        }

        /// <summary>
        /// Each theme button posts the change with BeginInvoke, so it runs after the click handler
        /// returns. Clicks made before the form has a handle are ignored.
        /// </summary>
        private void btnThemeBlack_Click(object sender, EventArgs e)
        {
            if ((FindForm() != null && FindForm().IsHandleCreated))
                BeginInvoke(new _dlgChangeScheme(ChangeScheme), eOffice2007ColorScheme.Black,
                              libCalnoRixCommon.Properties.Resources.Logo_No_Slogen_For_Black_BKG_82x20);
        }

        private void btnThemeBlue_Click(object sender, EventArgs e)
        {
            if ((FindForm() != null && FindForm().IsHandleCreated))
                BeginInvoke(new _dlgChangeScheme(ChangeScheme), eOffice2007ColorScheme.Blue,
                              libCalnoRixCommon.Properties.Resources.Logo_No_Slogen_For_Bright_BKG_82x20);
        }

        private void btnThemeSilver_Click(object sender, EventArgs e)
        {
            if ((FindForm() != null && FindForm().IsHandleCreated))
                BeginInvoke(new _dlgChangeScheme(ChangeScheme), eOffice2007ColorScheme.Silver,
                              libCalnoRixCommon.Properties.Resources.Logo_No_Slogen_For_Bright_BKG_82x20);
        }

        private void oSlider_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The slider minimum of 20 gives opacity 0.2 and the value 100 gives 1.0, so the
                // window never becomes fully transparent this way. Errors, such as having no
                // parent form, are ignored.
                FindForm().Opacity = (double)oSlider.Value / 100;
            }
            catch { }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// The waiting picture and progress bar are child controls docked left, while the label,
        /// theme chooser, slider and logo button are bar items in that order. The label starts with
        /// a padding of 140 to clear both docked controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(sxStatusBar));
            lblStatus = new LabelItem();
            oProgressBar = new ProgressBarX();
            btnThemeBlack = new ButtonItem();
            btnThemeBlue = new ButtonItem();
            btnThemeSilver = new ButtonItem();
            btnThemeChooser = new ButtonItem();
            oSlider = new SliderItem();
            btnCalnoRix = new ButtonItem();
            oWaitingPic = new sxWaitingPic();
            ((ISupportInitialize)oWaitingPic).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // lblStatus
            // 
            lblStatus.Name = "lblStatus";
            lblStatus.PaddingLeft = 140;
            lblStatus.Stretch = true;
            lblStatus.Text = "Ready...";
            // 
            // oProgressBar
            // 
            oProgressBar.BackColor = Color.Transparent;
            oProgressBar.BackgroundStyle.MarginBottom = 8;
            oProgressBar.BackgroundStyle.MarginLeft = 8;
            oProgressBar.BackgroundStyle.MarginTop = 8;
            oProgressBar.Dock = DockStyle.Left;
            oProgressBar.Location = new Point(32, 0);
            oProgressBar.Name = "oProgressBar";
            oProgressBar.Size = new Size(100, 17);
            oProgressBar.TabIndex = 0;
            // 
            // btnThemeBlack
            // 
            btnThemeBlack.Image = libCalnoRixCommon.Properties.Resources.Theme_Black_16;
            btnThemeBlack.ImagePaddingHorizontal = 8;
            btnThemeBlack.Name = "btnThemeBlack";
            btnThemeBlack.Text = "Black";
            btnThemeBlack.Click += new EventHandler(btnThemeBlack_Click);
            // 
            // btnThemeBlue
            // 
            btnThemeBlue.Image = libCalnoRixCommon.Properties.Resources.Theme_Blue_16;
            btnThemeBlue.ImagePaddingHorizontal = 8;
            btnThemeBlue.Name = "btnThemeBlue";
            btnThemeBlue.Text = "Blue";
            btnThemeBlue.Click += new EventHandler(btnThemeBlue_Click);
            // 
            // btnThemeSilver
            // 
            btnThemeSilver.Image = libCalnoRixCommon.Properties.Resources.Theme_Silver_16;
            btnThemeSilver.ImagePaddingHorizontal = 8;
            btnThemeSilver.Name = "btnThemeSilver";
            btnThemeSilver.Text = "Silver";
            btnThemeSilver.Click += new EventHandler(btnThemeSilver_Click);
            // 
            // btnThemeChooser
            // 
            btnThemeChooser.ButtonStyle = eButtonStyle.TextOnlyAlways;
            btnThemeChooser.ImagePaddingHorizontal = 8;
            btnThemeChooser.Name = "btnThemeChooser";
            btnThemeChooser.PopupSide = ePopupSide.Top;
            btnThemeChooser.SubItems.AddRange(new BaseItem[] {
                btnThemeBlack,
                btnThemeBlue,
                btnThemeSilver});
            // 
            // oSlider
            // 
            oSlider.LabelPosition = eSliderLabelPosition.Right;
            oSlider.LabelWidth = 5;
            oSlider.Minimum = 20;
            oSlider.Name = "oSlider";
            oSlider.Value = 100;
            oSlider.Width = 100;
            oSlider.ValueChanged += new EventHandler(oSlider_ValueChanged);
            // 
            // btnCalnoRix
            // 
            btnCalnoRix.Image = libCalnoRixCommon.Properties.Resources.Logo_No_Slogen_For_Black_BKG_82x20;
            btnCalnoRix.ImagePaddingHorizontal = 8;
            btnCalnoRix.Name = "btnCalnoRix";
            btnCalnoRix.Click += new EventHandler(AboutItem_Clicked);
            // 
            // oWaitingPic
            // 
            oWaitingPic.BackColor = Color.Transparent;
            oWaitingPic.Dock = DockStyle.Left;
            oWaitingPic.eAnimationType = sxWaitingPic.e_AnimationType.CountingHand;
            oWaitingPic.Image = (Image)resources.GetObject("oWaitingPic.Image");
            oWaitingPic.Location = new Point(0, 0);
            oWaitingPic.Name = "oWaitingPic";
            oWaitingPic.RunWithingCompiler = false;
            oWaitingPic.Size = new Size(32, 17);
            oWaitingPic.TabIndex = 1;
            oWaitingPic.TabStop = false;
            // 
            // sxStatusBar
            // 
            AccessibleDescription = "DotNetBar Bar (sxStatusBar)";
            AccessibleName = "DotNetBar Bar";
            AccessibleRole = AccessibleRole.StatusBar;
            BarType = eBarType.StatusBar;
            Controls.Add(oProgressBar);
            Controls.Add(oWaitingPic);
            Dock = DockStyle.Bottom;
            GrabHandleStyle = eGrabHandleStyle.ResizeHandle;
            Items.AddRange(new BaseItem[] {
                lblStatus,
                btnThemeChooser,
                oSlider,
                btnCalnoRix});
            ItemSpacing = 5;
            Size = new Size(0, 17);
            Stretch = true;
            Style = eDotNetBarStyle.Office2007;
            ((ISupportInitialize)oWaitingPic).EndInit();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
