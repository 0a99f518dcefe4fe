/*
 * Shows a modal message box whose "Don't show this message again" choice is kept per user in the
 * registry under Software\CompanyName\ProductName. Each static ShowMessage overload first reads
 * the registry value named by sValue. If it is true, the box is skipped and a result is returned
 * right away: a fixed OK or Yes from the standard overloads, or the stored answer from the
 * remember overloads. Otherwise a new form is built, stored in the static _oMessageBox, given its
 * text, icon and runtime-created buttons, and shown with ShowDialog. The static _drPressed, set by
 * the click handlers, is then returned. Because the state is static, only one box at a time gives
 * a reliable result.
 */
using System;
using System.Windows.Forms;

namespace CalnoRix.Controls.Templates
{
    /// <summary>
    /// Form that holds the message label, icon, checkbox and a button row; the buttons are added in
    /// row 3 of tableLayoutPanel1 by the Show*Button(s) methods, not by the designer.
    /// </summary>
    public class sxMessageBox : DevComponents.DotNetBar.Office2007Form
    {
        #region "Controls definition"
        private CalnoRix.Controls.Transparent.TransparentTableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.LabelX lblMessage;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkImplementation;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        #endregion
        /// <summary>
        /// Name of the registry value for this box; SetValsInReg writes it as 1 and writes the
        /// answer under the same name plus "_DialogResult".
        /// </summary>
        private string _sRegistryVal;
        /// <summary>
        /// Written by the button click handlers and read after ShowDialog returns. Closing the box
        /// any other way leaves the Cancel set when the box was created.
        /// </summary>
        private static System.Windows.Forms.DialogResult _drPressed;
        /// <summary>
        /// Instance that SetIcon, SetButtons and the Show*Button(s) methods act on, so it must be
        /// assigned before they are called.
        /// </summary>
        private static sxMessageBox _oMessageBox;
        /// <summary>
        /// Built once, when the class is first used, from the application's company and product
        /// names; every box shares this one key.
        /// </summary>
        private static string _sREG = string.Format("Software\\{0}\\{1}\\", System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
        /// <summary>
        /// Stays Cancel in the overloads that take no eDefault, which puts No or Cancel first in
        /// tab order for the Yes/No layouts.
        /// </summary>
        private eDefaultButton _eDefaultButton = eDefaultButton.Cancel;
        public sxMessageBox()
        {
            InitializeComponent();
            // Reset here, before the box is shown, so that a button pressed in an earlier box
            // cannot leak into this one's result.
            _drPressed = System.Windows.Forms.DialogResult.Cancel;
        }

        #region "static MessageBox funcions"
        #region "Standard static MessageBox functions"
        /// <summary>
        /// Show a messagebox centered at Display
        /// </summary>
        /// <param name="sMessage">Message to display in the messagebox</param>
        /// <param name="sCaption">Caption text of the messagebox</param>
        /// <param name="sValue">RegistryValue which contains the current user decision on the option to not show the messagebox. </param>
        /// <param name="eButton">Type of the messagebox</param>
        /// <param name="eDefault">Default button of the box --> Cancel, Yes, No, OK</param>
        /// <param name="eIcon">Icon of the messagebox</param>
        /// <returns>Returns a DialogResult corresponding o the button pressed \n used to wait for the user response, an example is: \n
        ///         System.Windows.Forms.DialogResult.Yes - The Yes Button was pressed (User response was yes) \n
        ///         System.Windows.Forms.DialogResult.Cancel - The Cancel Button was pressed (User response for this call is Canceled)
        /// </returns>
        ///
        public static DialogResult ShowMessage(string sMessage, string sCaption, string sValue, eMessageButton eButton, eDefaultButton eDefault, eMessageIcon eIcon)
        {
            // OpenSubKey returns null when the key has never been created, so a first run always
            // shows the box.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_sREG);
            bool bDontShowAgain = false;
            // A missing value makes GetValue return null and Convert.ToBoolean give false; the
            // stored 1 converts to true.
            if (rkey != null) bDontShowAgain = Convert.ToBoolean(rkey.GetValue(sValue));
            if (bDontShowAgain)
            {
                // Suppressed boxes answer with the positive button for their layout, whatever the
                // user actually picked when ticking the checkbox.
                if (eButton == eMessageButton.OK || eButton == eMessageButton.OkCancel) return System.Windows.Forms.DialogResult.OK;
                if (eButton == eMessageButton.YesNo || eButton == eMessageButton.YesNoCancel) return System.Windows.Forms.DialogResult.Yes;
            }

            // Assigned before SetIcon and SetButtons because those methods work through
            // _oMessageBox rather than this.
            _oMessageBox = new sxMessageBox();
            _oMessageBox._eDefaultButton = eDefault; 
            _oMessageBox._sRegistryVal = sValue;
            _oMessageBox.lblMessage.Text = sMessage;
            _oMessageBox.Text = sCaption;

            _oMessageBox.SetIcon(eIcon);
            _oMessageBox.SetButtons(eButton);
            // Blocks until a handler calls Close; only then is _drPressed read.
            _oMessageBox.ShowDialog();
            return _drPressed;
        }

        /// <summary>
        /// Same flow as the overload above, but _eDefaultButton keeps its Cancel default.
        /// </summary>
        public static DialogResult ShowMessage(string sMessage, string sCaption, string sValue, eMessageButton eButton, eMessageIcon eIcon)
        {
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_sREG);
            bool bDontShowAgain = false;
            if (rkey != null) bDontShowAgain = Convert.ToBoolean(rkey.GetValue(sValue));
            if (bDontShowAgain)
            {
                if (eButton == eMessageButton.OK || eButton == eMessageButton.OkCancel) return System.Windows.Forms.DialogResult.OK;
                if (eButton == eMessageButton.YesNo || eButton == eMessageButton.YesNoCancel) return System.Windows.Forms.DialogResult.Yes;
            }

            _oMessageBox = new sxMessageBox();
            _oMessageBox._sRegistryVal = sValue;
            _oMessageBox.lblMessage.Text = sMessage;
            _oMessageBox.Text = sCaption;

            _oMessageBox.SetIcon(eIcon);
            _oMessageBox.SetButtons(eButton);
            _oMessageBox.ShowDialog();
            return _drPressed;
        }
        #endregion
        #region "Alternative: remember responses functions"
        /// <summary>
        /// Show a messagebox centered at Display but asign the response for the next messagebox call, doesn't show messagebox if was the same question asked.
        /// </summary>
        /// <param name="sMessage">Message to display in the messagebox</param>
        /// <param name="sCaption">Caption text of the messagebox</param>
        /// <param name="sValue">RegistryValue which contains the current user decision on the option to not show the messagebox. </param>
        /// <param name="bRememberAnswer">Not used; the answer is saved when the user checks the option to not show the messagebox again</param>
        /// <param name="eButton">Type of the messagebox</param>
        /// <param name="eDefault">Default button of the box -- > Cancel, Yes, No, OK</param>
        /// <param name="eIcon">Icon of the messagebox</param>
        /// <returns>Returns a DialogResult corresponding o the button pressed \n used to wait for the user response, an example is: \n
        ///         System.Windows.Forms.DialogResult.Yes - The Yes Button was pressed (User response was yes) \n
        ///         System.Windows.Forms.DialogResult.Cancel - The Cancel Button was pressed (User response for this call is Canceled)
        /// </returns>
        public static DialogResult ShowMessage(string sMessage, string sCaption, string sValue, bool bRememberAnswer, eMessageButton eButton, eDefaultButton eDefault, eMessageIcon eIcon)
        {
            // bRememberAnswer is not read; the stored answer is used whenever the "don't show"
            // value is true.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_sREG);
            bool bDontShowAgain = false;
            if (rkey != null) bDontShowAgain = Convert.ToBoolean(rkey.GetValue(sValue));
            if (bDontShowAgain)
            {
                // rkey cannot be null here, because bDontShowAgain is only true when the key
                // opened. If the "_DialogResult" value is missing, Convert.ToInt32(null) gives 0,
                // which casts to DialogResult.None.
                int i = Convert.ToInt32(rkey.GetValue(sValue + "_DialogResult"));
                return (DialogResult)i;
            }

            _oMessageBox = new sxMessageBox();
            _oMessageBox._eDefaultButton = eDefault;
            _oMessageBox._sRegistryVal = sValue;
            _oMessageBox.lblMessage.Text = sMessage;
            _oMessageBox.Text = sCaption;

            _oMessageBox.SetIcon(eIcon);
            _oMessageBox.SetButtons(eButton);
            _oMessageBox.ShowDialog();
            return _drPressed;
        }

        /// <summary>
        /// Show a messagebox centered at Display but asign the response for the next messagebox call, doesn't show messagebox if was the same question asked.
        /// </summary>
        /// <param name="sMessage">Message to display in the messagebox</param>
        /// <param name="sCaption">Caption text of the messagebox</param>
        /// <param name="sValue">RegistryValue which contains the current user decision on the option to not show the messagebox. </param>
        /// <param name="bRememberAnswer">Not used; the answer is saved when the user checks the option to not show the messagebox again</param>
        /// <param name="eButton">Type of the messagebox</param>
        /// <param name="eIcon">Icon of the messagebox</param>
        /// <returns>Returns a DialogResult corresponding o the button pressed \n used to wait for the user response, an example is: \n
        ///         System.Windows.Forms.DialogResult.Yes - The Yes Button was pressed (User response was yes) \n
        ///         System.Windows.Forms.DialogResult.Cancel - The Cancel Button was pressed (User response for this call is Canceled) </returns>
        public static DialogResult ShowMessage(string sMessage, string sCaption, string sValue, bool bRememberAnswer, eMessageButton eButton, eMessageIcon eIcon)
        {
            // Same as the overload above, without eDefault, so the default button stays Cancel.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_sREG);
            bool bDontShowAgain = false;
            if (rkey != null) bDontShowAgain = Convert.ToBoolean(rkey.GetValue(sValue));
            if (bDontShowAgain)
            {
                int i = Convert.ToInt32(rkey.GetValue(sValue + "_DialogResult"));
                return (DialogResult)i;
            }

            _oMessageBox = new sxMessageBox();
            _oMessageBox._sRegistryVal = sValue;
            _oMessageBox.lblMessage.Text = sMessage;
            _oMessageBox.Text = sCaption;

            _oMessageBox.SetIcon(eIcon);
            _oMessageBox.SetButtons(eButton);
            _oMessageBox.ShowDialog();
            return _drPressed;
        }
        #endregion

        #region "Private Functions"
        /// <summary>
        /// Called only from the Yes, No and OK handlers, after _drPressed is set. For example,
        /// pressing No with the box checked stores 1 and then 7 (DialogResult.No), and the remember
        /// overloads cast that 7 back.
        /// </summary>
        private void SetValsInReg()
        {
            // CreateSubKey opens the key or creates it if it is missing, so writing works on first
            // use.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_sREG);
            rkey.SetValue(_sRegistryVal, 1);
            // For an enum, GetHashCode yields its underlying integer value, stored as a DWORD for
            // the later Convert.ToInt32 cast.
            rkey.SetValue(_sRegistryVal + "_DialogResult", _drPressed.GetHashCode(), Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Button types not listed in the switch add no buttons, leaving the box with only the
        /// close control to dismiss it.
        /// </summary>
        private void SetButtons(eMessageButton eButton)
        {
            switch (eButton)
            {
                case eMessageButton.OK:
                    _oMessageBox.ShowOkButton();
                    break;
                case eMessageButton.OkCancel:
                    _oMessageBox.ShowOKCancelButtons();
                    break;
                case eMessageButton.YesNo:
                    _oMessageBox.ShowYesNoButtons();
                    break;
                case eMessageButton.YesNoCancel:
                    _oMessageBox.ShowYesNoCancelButtons();
                    break;
            }
        }

        /// <summary>
        /// Icon types not listed in the switch leave the picture empty.
        /// </summary>
        private void SetIcon(eMessageIcon eIcon)
        {
            switch (eIcon)
            {
                case eMessageIcon.Warning:
                    _oMessageBox.pictureBox1.Image = libCalnoRixCommon.Properties.Resources.Warning.ToBitmap();
                    break;
                case eMessageIcon.Error:
                    _oMessageBox.pictureBox1.Image = libCalnoRixCommon.Properties.Resources.Error.ToBitmap();
                    break;
                case eMessageIcon.Information:
                    _oMessageBox.pictureBox1.Image = libCalnoRixCommon.Properties.Resources.Information.ToBitmap();
                    break;
                case eMessageIcon.Question:
                    _oMessageBox.pictureBox1.Image = libCalnoRixCommon.Properties.Resources.Question.ToBitmap();
                    break;
            }
        }

        /// <summary>
        /// OK goes in column 2 and Cancel in column 3 of the button row. The table layout places
        /// controls by cell, so the Location values have no lasting effect.
        /// </summary>
        private void ShowOKCancelButtons()
        {
            #region "OK Button"
            DevComponents.DotNetBar.ButtonX oOKButton = new DevComponents.DotNetBar.ButtonX();
            oOKButton.AccessibleRole = AccessibleRole.PushButton;
            oOKButton.Location = new System.Drawing.Point(111, 120);
            oOKButton.Size = new System.Drawing.Size(75, 23);
            oOKButton.Text = "OK";
            // The handler is bound to this, which is the same instance as _oMessageBox when it is
            // called through SetButtons.
            oOKButton.Click += new System.EventHandler(this.btnOK_Click);
            _oMessageBox.tableLayoutPanel1.Controls.Add(oOKButton, 2, 3);
            #endregion
            #region "Cancel Button"
            DevComponents.DotNetBar.ButtonX oCancelButton = new DevComponents.DotNetBar.ButtonX();
            //set cancel button properties
            oCancelButton.Text = "Cancel";
            oCancelButton.Location = new System.Drawing.Point(206, 120);
            oCancelButton.Click += new System.EventHandler(this.btnCancel_Click);
            oCancelButton.Size = new System.Drawing.Size(75, 23);
            oCancelButton.AccessibleRole = AccessibleRole.PushButton;
            //Add cancel button to the form

            _oMessageBox.tableLayoutPanel1.Controls.Add(oCancelButton, 3, 3);
            #endregion
        }

        /// <summary>
        /// Single OK button in column 2, row 3; there is only one button, so no tab order needs to
        /// be set.
        /// </summary>
        private void ShowOkButton()
        {
            #region "OK Button"
            DevComponents.DotNetBar.ButtonX oOKButton = new DevComponents.DotNetBar.ButtonX();
            oOKButton.AccessibleRole = AccessibleRole.PushButton;
            oOKButton.Location = new System.Drawing.Point(111, 120);
            oOKButton.Size = new System.Drawing.Size(75, 23);
            oOKButton.Text = "OK";
            oOKButton.Click += new System.EventHandler(this.btnOK_Click);
            _oMessageBox.tableLayoutPanel1.Controls.Add(oOKButton, 2, 3);

            #endregion
        }

        /// <summary>
        /// Yes goes in column 2 and No in column 3; the tab order is then chosen from
        /// _eDefaultButton.
        /// </summary>
        private void ShowYesNoButtons()
        {
            #region "Yes button"
            DevComponents.DotNetBar.ButtonX oYesButton = new DevComponents.DotNetBar.ButtonX();
            oYesButton.AccessibleRole = AccessibleRole.PushButton;
            oYesButton.Location = new System.Drawing.Point(111, 120);
            oYesButton.Size = new System.Drawing.Size(75, 23);
            oYesButton.Text = "Yes";
            oYesButton.Click += new System.EventHandler(this.btnYes_Click);
            _oMessageBox.tableLayoutPanel1.Controls.Add(oYesButton, 2, 3);
            #endregion
            #region "No Button"
            DevComponents.DotNetBar.ButtonX oNoButton = new DevComponents.DotNetBar.ButtonX();
            oNoButton.AccessibleRole = AccessibleRole.PushButton;
            oNoButton.Location = new System.Drawing.Point(111, 120);
            oNoButton.Size = new System.Drawing.Size(75, 23);
            oNoButton.Text = "No";
            oNoButton.Click += new System.EventHandler(this.btnNo_Click);
            _oMessageBox.tableLayoutPanel1.Controls.Add(oNoButton, 3, 3);
            #endregion
            #region "Set Default Button (TabIndex)"
            // The button with TabIndex 0 comes first in tab order. With Yes, Yes leads; Cancel,
            // and any other value, falls to the default branch, where No leads.
            switch (_eDefaultButton)
            {
                case eDefaultButton.Yes:
                    oYesButton.TabIndex = 0;
                    oNoButton.TabIndex = 1;
                    break;
                case eDefaultButton.No:
                    oNoButton.TabIndex = 0;
                    oYesButton.TabIndex = 1;
                    break;
                default:
                    oNoButton.TabIndex = 0;
                    oYesButton.TabIndex = 1;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Builds Yes, No and Cancel buttons, then sets the final tab order from _eDefaultButton,
        /// which replaces the TabIndex values given earlier.
        /// </summary>
        private void ShowYesNoCancelButtons()
        {
            #region "Yes button"
            DevComponents.DotNetBar.ButtonX oYesButton = new DevComponents.DotNetBar.ButtonX();
            oYesButton.AccessibleRole = AccessibleRole.PushButton;
            oYesButton.Location = new System.Drawing.Point(111, 120);
            oYesButton.Size = new System.Drawing.Size(75, 23);
            oYesButton.Text = "Yes";
            oYesButton.Click += new System.EventHandler(this.btnYes_Click);
            oYesButton.TabStop = true;
            oYesButton.TabIndex = 2;
            _oMessageBox.tableLayoutPanel1.Controls.Add(oYesButton, 2, 3);
            #endregion
            #region "No Button"
            DevComponents.DotNetBar.ButtonX oNoButton = new DevComponents.DotNetBar.ButtonX();
            oNoButton.AccessibleRole = AccessibleRole.PushButton;
            oNoButton.Location = new System.Drawing.Point(111, 120);
            oNoButton.Size = new System.Drawing.Size(75, 23);
            oNoButton.Text = "No";
            oNoButton.Click += new System.EventHandler(this.btnNo_Click);
            oYesButton.TabStop = true;
            oYesButton.TabIndex = 1;
            _oMessageBox.tableLayoutPanel1.Controls.Add(oNoButton, 2, 3);
            #endregion
            #region "Cancel Button"
            DevComponents.DotNetBar.ButtonX oCancelButton = new DevComponents.DotNetBar.ButtonX();
            oCancelButton.AccessibleRole = AccessibleRole.PushButton;
            oCancelButton.Location = new System.Drawing.Point(111, 120);
            oCancelButton.Size = new System.Drawing.Size(75, 23);
            oCancelButton.Text = "Cancel";
            oCancelButton.Click += new System.EventHandler(this.btnCancel_Click);
            oYesButton.TabStop = true;
            oYesButton.TabIndex = 0;
            _oMessageBox.tableLayoutPanel1.Controls.Add(oCancelButton, 2, 3);
            #endregion
            #region "Set Default Button (TabIndex)"
            // With Yes the order is Yes, Cancel, No; with No it is No, Cancel, Yes; otherwise
            // Cancel, No, Yes.
            switch (_eDefaultButton)
            {
                case eDefaultButton.Yes:
                    oYesButton.TabIndex = 0;
                    oNoButton.TabIndex = 2;
                    oCancelButton.TabIndex = 1;
                    break;
                case eDefaultButton.No:
                    oNoButton.TabIndex = 0;
                    oCancelButton.TabIndex = 1;
                    oYesButton.TabIndex = 2;
                    break;
                default:
                    oCancelButton.TabIndex = 0;
                    oNoButton.TabIndex = 1;
                    oYesButton.TabIndex = 2;
                    break;
            }
            #endregion
        }
        #endregion


        #region "Private Events"
        /// <summary>
        /// Cancel never writes to the registry, even with the checkbox ticked, so cancelling never
        /// hides later boxes.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _drPressed = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Records No before SetValsInReg, so the stored answer is No.
        /// </summary>
        private void btnNo_Click(object sender, EventArgs e)
        {
            _drPressed = System.Windows.Forms.DialogResult.No;
            if (chkImplementation.Checked) SetValsInReg();
            this.Close();
        }

        /// <summary>
        /// Records Yes before SetValsInReg, so the stored answer is Yes.
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e)
        {
            _drPressed = System.Windows.Forms.DialogResult.Yes;
            if (chkImplementation.Checked) SetValsInReg();
            this.Close();
        }

        /// <summary>
        /// Records OK before SetValsInReg, so the stored answer is OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            _drPressed = System.Windows.Forms.DialogResult.OK;
            if (chkImplementation.Checked) SetValsInReg();
            this.Close();
        }
        #endregion

        #endregion


        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new CalnoRix.Controls.Transparent.TransparentTableLayoutPanel();
            this.lblMessage = new DevComponents.DotNetBar.LabelX();
            this.chkImplementation = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Controls.Add(this.lblMessage, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkImplementation, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(379, 163);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.lblMessage.BackgroundStyle.Class = "";
            this.lblMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel1.SetColumnSpan(this.lblMessage, 4);
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMessage.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblMessage.Location = new System.Drawing.Point(48, 3);
            this.lblMessage.Name = "lblMessage";
            this.tableLayoutPanel1.SetRowSpan(this.lblMessage, 2);
            this.lblMessage.SingleLineColor = System.Drawing.Color.Transparent;
            this.lblMessage.Size = new System.Drawing.Size(320, 88);
            this.lblMessage.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.lblMessage.TabIndex = 10;
            this.lblMessage.Text = "Message";
            this.lblMessage.WordWrap = true;
            // 
            // chkImplementation
            // 
            // 
            // 
            // 
            this.chkImplementation.BackgroundStyle.Class = "";
            this.chkImplementation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel1.SetColumnSpan(this.chkImplementation, 5);
            this.chkImplementation.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkImplementation.Location = new System.Drawing.Point(3, 97);
            this.chkImplementation.Name = "chkImplementation";
            this.chkImplementation.Size = new System.Drawing.Size(365, 23);
            this.chkImplementation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkImplementation.TabIndex = 5;
            this.chkImplementation.TabStop = false;
            this.chkImplementation.Text = "Don\'t show this message again";
            this.chkImplementation.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(3, 23);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(39, 68);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.tableLayoutPanel1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(379, 163);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // sxMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(379, 163);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "sxMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Stays null unless designer components are added, which is why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
