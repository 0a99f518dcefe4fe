using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CalnoRix.General;
using EvlaRen;
using SecReportEnt.Install.Properties;

namespace SecReportEnt.Install
{
    /// <summary>
    /// The settings page CustomInstaller.Install shows: the IIS account, the folder for saving, the
    /// service timer and the web service URL. OK writes the folder into the web service's
    /// web.config (and the URL into the web site's, where it has one) and runs the post-install
    /// checks; the dialog closes with OK when they pass, or when the user continues past failed ones.
    /// </summary>
    public class ConfigurationWizard : Form
    {
        #region Fields Section

        private const string CONST_ServiceName = "CalnoRix.SecReport";
        private const string CONST_WebConfigFileName = "web.config";
        private const string CONST_DefaultWebServiceURL = "http://localhost/SecReport.WebService/SecReportWebSrv.asmx";

        private string _sWebServiceDir;
        private string _sWebSiteDir;
        private string _sWebServiceConfigPath;
        private string _sProductCode;
        private sxEventLog _oEventLog;

        private System.ComponentModel.IContainer components = null;
        private PictureBox picHeader;
        private Label lblIISUserName;
        private Label lblIISUserPassword;
        private Label lblPathForSaving;
        private Label lblServiceTimerInterval;
        private Label lblWebServiceURL;
        private TextBox txtIISUserName;
        private TextBox txtIISUserPassword;
        private TextBox txtPathForSaving;
        private NumericUpDown numServiceTimerInterval;
        private TextBox txtWebServiceURL;
        private Button btnBrowse;
        private RichTextBox rtbHelp;
        private ucPostCheckProgress ucChecks;
        private PictureBox picLoader;
        private PictureBox picStatus;
        private Button btnOK;
        private Button btnCancel;

        #endregion

        #region Constructor

        public ConfigurationWizard(string sPathForSaving, string sWebServiceDir, string sWebSiteDir, string sWebServiceConfigPath,
            string sServiceVersion, sxEventLog oEventLog, string sProductCode)
        {
            InitializeComponent();
            _sWebServiceDir = sWebServiceDir;
            _sWebSiteDir = sWebSiteDir;
            _sWebServiceConfigPath = sWebServiceConfigPath;
            _oEventLog = oEventLog;
            _sProductCode = sProductCode;
            this.Text = "SecReport Enterprise " + sServiceVersion + " Configuration";
            txtPathForSaving.Text = sPathForSaving;
            txtWebServiceURL.Text = CONST_DefaultWebServiceURL;
            rtbHelp.Rtf = Resources.RTFHelp;
        }

        #endregion

        #region Public properties

        public string Config_IISUserName
        {
            get { return txtIISUserName.Text; }
        }

        public string Config_IISUserPassword
        {
            get { return txtIISUserPassword.Text; }
        }

        public string Config_PathForSaving
        {
            get { return txtPathForSaving.Text; }
        }

        public int Config_ServiceTimerInterval
        {
            get { return (int)numServiceTimerInterval.Value; }
        }

        public string Config_WebServiceURL
        {
            get { return txtWebServiceURL.Text; }
        }

        #endregion

        #region Private methods

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            string sPath = new sxBrowseForFolderClass().BrowseForFolder("Select the folder for saving reports", this, _sWebServiceDir);
            if (!string.IsNullOrEmpty(sPath)) txtPathForSaving.Text = sPath;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                btnOK.Enabled = false;
                picLoader.Visible = true;
                picStatus.Image = null;
                SaveConfiguration();
                ucChecks.InitChecks(new sxPostCheck[] {
                    new sxPostCheck(sxPostCheck.e_CheckType.typWebService, "Web service", Config_WebServiceURL, "IsConnectedAndOnline"),
                    new sxPostCheck(sxPostCheck.e_CheckType.typWindowsService, "SecReport service", CONST_ServiceName, false),
                    new sxPostCheck(sxPostCheck.e_CheckType.typFolderPermission, "Folder for saving", Config_PathForSaving, sxPostCheck.e_CheckPermissionType.typReadWrite) },
                    _sProductCode);
            }
            catch (Exception ex)
            {
                string sMessage = "Failed to save the configuration.\n" + sxDebug.GetRecursiveException(ex);
                _oEventLog.Log(sMessage, EventLogEntryType.Error);
                MessageBox.Show(sMessage, "SecReport Instalation");
                picLoader.Visible = false;
                btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// Creates the folder for saving, puts the shipped configuration file there when it has none
        /// (the web service's online check looks for it), and writes the folder into the web
        /// service's web.config. A missing web service web.config throws.
        /// </summary>
        private void SaveConfiguration()
        {
            Directory.CreateDirectory(Config_PathForSaving);
            if (File.Exists(_sWebServiceConfigPath))
            {
                string sConfigCopy = Path.Combine(Config_PathForSaving, Path.GetFileName(_sWebServiceConfigPath));
                if (!File.Exists(sConfigCopy)) File.Copy(_sWebServiceConfigPath, sConfigCopy);
            }
            SetAppSetting(Path.Combine(_sWebServiceDir, CONST_WebConfigFileName), "PathForSaving", Config_PathForSaving);
            string sWebSiteConfig = Path.Combine(_sWebSiteDir, CONST_WebConfigFileName);
            if (File.Exists(sWebSiteConfig)) SetAppSetting(sWebSiteConfig, "WebServiceUrl", Config_WebServiceURL);
            _oEventLog.Log("Configuration saved: PathForSaving = " + Config_PathForSaving + ", WebServiceUrl = " + Config_WebServiceURL, EventLogEntryType.Information);
        }

        /// <summary>
        /// Sets the appSettings value of sKey, adding the entry when it is missing. An unchanged
        /// value leaves the file alone, so the web server does not restart the application.
        /// </summary>
        private static void SetAppSetting(string sConfigFile, string sKey, string sValue)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sConfigFile);
            XmlElement oAppSettings = (XmlElement)oDoc.SelectSingleNode("/configuration/appSettings");
            XmlElement oAdd = (XmlElement)oAppSettings.SelectSingleNode("add[@key='" + sKey + "']");
            if (oAdd == null)
            {
                oAdd = oDoc.CreateElement("add");
                oAdd.SetAttribute("key", sKey);
                oAppSettings.AppendChild(oAdd);
            }
            else if (oAdd.GetAttribute("value") == sValue) return;
            oAdd.SetAttribute("value", sValue);
            oDoc.Save(sConfigFile);
        }

        /// <summary>
        /// Raised on the progress control's waiting thread, so the result is moved onto the UI
        /// thread; a form already closed drops it.
        /// </summary>
        private void ucChecks_evtChecksFinished(ucPostCheckProgress.e_ChecksStatus eChecksStatus)
        {
            try
            {
                if (this.IsHandleCreated && !this.IsDisposed) this.BeginInvoke(new ucPostCheckProgress.dlgChecksFinished(ChecksFinished), eChecksStatus);
            }
            catch { }
        }

        private void ChecksFinished(ucPostCheckProgress.e_ChecksStatus eChecksStatus)
        {
            // Cancelled while the checks ran: nothing is left to decide.
            if (!this.Visible) return;
            picLoader.Visible = false;
            btnOK.Enabled = true;
            if (eChecksStatus == ucPostCheckProgress.e_ChecksStatus.Success)
            {
                picStatus.Image = Resources.ok;
                this.DialogResult = DialogResult.OK;
                return;
            }
            picStatus.Image = Resources.nok;
            string sFailed = string.Empty;
            foreach (sxPostCheck oCheck in ucChecks.lFailedChecks) sFailed += oCheck.sDisplayText + ": " + oCheck.sMessage + "\n";
            _oEventLog.Log("Post-install checks failed:\n" + sFailed, EventLogEntryType.Warning);
            if (MessageBox.Show("Some post-install checks failed:\n" + sFailed + "\nContinue the installation anyway?", "SecReport Instalation",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                this.DialogResult = DialogResult.OK;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picHeader = new PictureBox();
            this.lblIISUserName = new Label();
            this.lblIISUserPassword = new Label();
            this.lblPathForSaving = new Label();
            this.lblServiceTimerInterval = new Label();
            this.lblWebServiceURL = new Label();
            this.txtIISUserName = new TextBox();
            this.txtIISUserPassword = new TextBox();
            this.txtPathForSaving = new TextBox();
            this.numServiceTimerInterval = new NumericUpDown();
            this.txtWebServiceURL = new TextBox();
            this.btnBrowse = new Button();
            this.rtbHelp = new RichTextBox();
            this.ucChecks = new ucPostCheckProgress();
            this.picLoader = new PictureBox();
            this.picStatus = new PictureBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numServiceTimerInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // picHeader
            // 
            this.picHeader.Dock = DockStyle.Top;
            this.picHeader.Image = Resources.install;
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(632, 60);
            // 
            // labels
            // 
            this.lblIISUserName.Location = new System.Drawing.Point(12, 75);
            this.lblIISUserName.Size = new System.Drawing.Size(135, 20);
            this.lblIISUserName.Text = "IIS account:";
            this.lblIISUserPassword.Location = new System.Drawing.Point(12, 103);
            this.lblIISUserPassword.Size = new System.Drawing.Size(135, 20);
            this.lblIISUserPassword.Text = "IIS account password:";
            this.lblPathForSaving.Location = new System.Drawing.Point(12, 131);
            this.lblPathForSaving.Size = new System.Drawing.Size(135, 20);
            this.lblPathForSaving.Text = "Path for saving:";
            this.lblServiceTimerInterval.Location = new System.Drawing.Point(12, 159);
            this.lblServiceTimerInterval.Size = new System.Drawing.Size(135, 20);
            this.lblServiceTimerInterval.Text = "Service timer interval:";
            this.lblWebServiceURL.Location = new System.Drawing.Point(12, 187);
            this.lblWebServiceURL.Size = new System.Drawing.Size(135, 20);
            this.lblWebServiceURL.Text = "Web service URL:";
            // 
            // txtIISUserName
            // 
            this.txtIISUserName.Location = new System.Drawing.Point(150, 72);
            this.txtIISUserName.Name = "txtIISUserName";
            this.txtIISUserName.Size = new System.Drawing.Size(250, 20);
            this.txtIISUserName.TabIndex = 0;
            // 
            // txtIISUserPassword
            // 
            this.txtIISUserPassword.Location = new System.Drawing.Point(150, 100);
            this.txtIISUserPassword.Name = "txtIISUserPassword";
            this.txtIISUserPassword.PasswordChar = '*';
            this.txtIISUserPassword.Size = new System.Drawing.Size(250, 20);
            this.txtIISUserPassword.TabIndex = 1;
            // 
            // txtPathForSaving
            // 
            this.txtPathForSaving.Location = new System.Drawing.Point(150, 128);
            this.txtPathForSaving.Name = "txtPathForSaving";
            this.txtPathForSaving.Size = new System.Drawing.Size(220, 20);
            this.txtPathForSaving.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(374, 127);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(26, 22);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // numServiceTimerInterval
            // 
            this.numServiceTimerInterval.Location = new System.Drawing.Point(150, 156);
            this.numServiceTimerInterval.Maximum = 86400;
            this.numServiceTimerInterval.Minimum = 1;
            this.numServiceTimerInterval.Name = "numServiceTimerInterval";
            this.numServiceTimerInterval.Size = new System.Drawing.Size(80, 20);
            this.numServiceTimerInterval.TabIndex = 4;
            this.numServiceTimerInterval.Value = 60;
            // 
            // txtWebServiceURL
            // 
            this.txtWebServiceURL.Location = new System.Drawing.Point(150, 184);
            this.txtWebServiceURL.Name = "txtWebServiceURL";
            this.txtWebServiceURL.Size = new System.Drawing.Size(250, 20);
            this.txtWebServiceURL.TabIndex = 5;
            // 
            // rtbHelp
            // 
            this.rtbHelp.Location = new System.Drawing.Point(412, 72);
            this.rtbHelp.Name = "rtbHelp";
            this.rtbHelp.ReadOnly = true;
            this.rtbHelp.Size = new System.Drawing.Size(208, 134);
            this.rtbHelp.TabStop = false;
            // 
            // ucChecks
            // 
            this.ucChecks.Location = new System.Drawing.Point(12, 215);
            this.ucChecks.Name = "ucChecks";
            this.ucChecks.Size = new System.Drawing.Size(608, 200);
            this.ucChecks.evtChecksFinished += new ucPostCheckProgress.dlgChecksFinished(this.ucChecks_evtChecksFinished);
            // 
            // picLoader
            // 
            this.picLoader.Image = Resources.loader;
            this.picLoader.Location = new System.Drawing.Point(12, 428);
            this.picLoader.Name = "picLoader";
            this.picLoader.Size = new System.Drawing.Size(32, 32);
            this.picLoader.Visible = false;
            // 
            // picStatus
            // 
            this.picStatus.Location = new System.Drawing.Point(50, 428);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(32, 32);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(464, 432);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(545, 432);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // 
            // ConfigurationWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(632, 470);
            this.Controls.AddRange(new Control[] {
                this.picHeader, this.lblIISUserName, this.lblIISUserPassword, this.lblPathForSaving, this.lblServiceTimerInterval,
                this.lblWebServiceURL, this.txtIISUserName, this.txtIISUserPassword, this.txtPathForSaving, this.btnBrowse,
                this.numServiceTimerInterval, this.txtWebServiceURL, this.rtbHelp, this.ucChecks, this.picLoader, this.picStatus,
                this.btnOK, this.btnCancel});
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationWizard";
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.numServiceTimerInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
