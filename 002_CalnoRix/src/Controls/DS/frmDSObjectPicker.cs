/*
 * A modal dialog for picking Active Directory objects. It wraps the ucDSObjectPicker control, with
 * a status bar that holds the OK and Cancel buttons. The constructor configures the picker and
 * subscribes to its init and search events. Each event updates the status bar through BeginInvoke,
 * so the update runs on the form's thread. The static SearchAD methods build the form, show it
 * modally and hand back the picker's result list only when OK closed it. On closing, the form
 * stops the busy indicator, closes the picker and detaches the search handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using CalnoRix.DS;

using System.Collections;
using System.Drawing;



namespace CalnoRix.Controls.DS
{
    public class frmDSObjectPicker : Office2007Form
    {

        #region Variables
        /// <summary>
        /// Records which button closed the dialog. Only btnOK_Click and btnCancel_Click set it, so
        /// closing through the window's close box leaves it at the default DialogResult.None.
        /// </summary>
        private System.Windows.Forms.DialogResult _drResults;
        private sxStatusBar sxStatusBar1;
        private ucDSObjectPicker ucDSObjectPicker1;
        private DevComponents.DotNetBar.ButtonItem btnOK;
        private DevComponents.DotNetBar.ButtonItem btnCancel;
        private System.ComponentModel.IContainer components = null;
        #endregion Variables
        #region Properties
        public System.Windows.Forms.DialogResult drResults
        {
            get { return _drResults;}
        }
        /// <summary>
        /// Reads the picker's arlSearchResults at the moment it is called, so its content reflects
        /// whatever the embedded control holds by then.
        /// </summary>
        public ArrayList arlResults
        {
            get 
            {
                return ucDSObjectPicker1.arlSearchResults; 
            }
        }
        #endregion Properties
        #region Constructors       
        /// <summary>
        /// Keeps the designer defaults from InitializeComponent: multi-select on, all types enabled
        /// and none checked. Init is never called on this path, and no search events are wired.
        /// </summary>
        public frmDSObjectPicker()
        {
            InitializeComponent();
            

        }        
        public frmDSObjectPicker(dsDomain[] arrDomains,
                                 e_ADType eEnabledObjectTypes, e_ADType eSelectedObjectTypes,
                                 bool bMultiSelect, bool bHideDisabledTypes)
        {
            InitializeComponent();           
            #region Init UserControl
            // A null domain list means the picker must find domains itself. The form therefore
            // waits for evntInitDone and shows a busy status until then. When domains are given,
            // it reports ready at once.
            if (arrDomains == null)
            {
                ucDSObjectPicker1.evntInitDone +=new ucDSObjectPicker.dlgInitDone(ucDSObjectPicker1_evntInitDone);
                sxStatusBar1.StartWaiting("Initializing...");               
            }
            else
            {
                sxStatusBar1.StatusMessage = "Ready...";
            }
            // The init-done handler is subscribed before Init runs, so the event is not missed if
            // Init raises it straight away.
            ucDSObjectPicker1.Init(eEnabledObjectTypes, eSelectedObjectTypes, arrDomains, bMultiSelect, bHideDisabledTypes);
            ucDSObjectPicker1.evntSearchStarted += new ucDSObjectPicker.dlgSearchStarted(ucDSObjectPicker1_evntSearchStarted);
            ucDSObjectPicker1.evntSearchCompleted += new dsADSearcher.dlgSearchCompleted(ucDSObjectPicker1_evntSearchCompleted);
            ucDSObjectPicker1.evntSearchAborted += new ucDSObjectPicker.dlgSearchAborted(ucDSObjectPicker1_evntSearchAborted);
            #endregion
        }        
        #endregion Constructors
        #region Events Handlers

        /// <summary>
        /// Both outcomes stop the waiting indicator, and bSuccess chooses between the ready text
        /// and the no-domains error. The handle check skips the update when the form has no window
        /// handle, since BeginInvoke cannot be used without one.
        /// </summary>
        private void ucDSObjectPicker1_evntInitDone(bool bSuccess)
        {
            if (bSuccess)
            {
                if (FindForm() != null && FindForm().IsHandleCreated)
                {
                    base.BeginInvoke(new dlgStopWaiting(sxStatusBar1.StopWaiting), new object[] { "Ready...", true });                    
                }
            }
            else
            {
                if (FindForm() != null && FindForm().IsHandleCreated)
                {
                    base.BeginInvoke(new dlgStopWaiting(sxStatusBar1.StopWaiting), new object[] { "Error! No domains are found.", false });
                }
            }
        }
        private void ucDSObjectPicker1_evntSearchAborted()
        {
            if (FindForm() != null && FindForm().IsHandleCreated)
            {
                base.BeginInvoke(new dlgStopWaiting(sxStatusBar1.StopWaiting), new object[] { "Search Aborted by User.", true });
            }
        }
        /// <summary>
        /// Blocks the raising thread for 500 ms, then puts the picker's nTotalResults into the
        /// status text, e.g. "Search Completed. Total items found: 12".
        /// </summary>
        private void ucDSObjectPicker1_evntSearchCompleted(bool bSuccess)
        {
            System.Threading.Thread.Sleep(500);

            if (FindForm() != null && FindForm().IsHandleCreated)
            {
                base.BeginInvoke(new dlgStopWaiting(sxStatusBar1.StopWaiting), new object[] { "Search Completed. Total items found: " + ucDSObjectPicker1.nTotalResults  , true });
            }
        }
        /// <summary>
        /// Queued with BeginInvoke so that StartWaiting runs on the form's thread, whichever thread
        /// raises the event.
        /// </summary>
        private void ucDSObjectPicker1_evntSearchStarted()
        {
            if (FindForm() != null && FindForm().IsHandleCreated)
            {
                base.BeginInvoke(new dlgStartWaiting(sxStatusBar1.StartWaiting), new object[] { "Fetching Active Directory..." });
            }
        }       
        #endregion Events Handlers
        #region Methods
        #region public Static Methods
        /// <summary>
        /// Shows a new picker form modally. The out list is first set to an empty ArrayList, so
        /// callers get an empty list on every path that does not end in OK.
        /// </summary>
        public static System.Windows.Forms.DialogResult SearchAD(dsDomain[] arrDomains, e_ADType eEnabledObjectTypes, e_ADType eSelectedObjectTypes, bool bMultiSelect, bool bHideDisabledTypes, out ArrayList arlSearchResults)
        {
            #region Show Search Dialog

            frmDSObjectPicker oDSObjectPickerFRM = new frmDSObjectPicker(arrDomains, eEnabledObjectTypes, eSelectedObjectTypes, bMultiSelect, bHideDisabledTypes);
            arlSearchResults = new ArrayList();

            oDSObjectPickerFRM.ShowDialog();
            // Only OK hands back the picker's result list; Cancel and the close box return Cancel.
            if (oDSObjectPickerFRM.drResults != DialogResult.OK)
                return System.Windows.Forms.DialogResult.Cancel;

            arlSearchResults = oDSObjectPickerFRM.arlResults;
            return System.Windows.Forms.DialogResult.OK;
            #endregion Show Search Dialog
        }

        /// <summary>
        /// Same flow as the other overload, but shows the dialog with oOwner as its owner. With
        /// StartPosition set to CenterParent, this centers the dialog over that window.
        /// </summary>
        public static System.Windows.Forms.DialogResult SearchAD(dsDomain[] arrDomains, e_ADType eEnabledObjectTypes, e_ADType eSelectedObjectTypes, bool bMultiSelect, bool bHideDisabledTypes, out ArrayList arlSearchResults, System.Windows.Forms.IWin32Window oOwner)
        {
            #region Show Search Dialog

            frmDSObjectPicker oDSObjectPickerFRM = new frmDSObjectPicker(arrDomains, eEnabledObjectTypes, eSelectedObjectTypes, bMultiSelect, bHideDisabledTypes);
            arlSearchResults = new ArrayList();

            oDSObjectPickerFRM.ShowDialog(oOwner);
            if (oDSObjectPickerFRM.drResults != DialogResult.OK)
                return System.Windows.Forms.DialogResult.Cancel;

            arlSearchResults = oDSObjectPickerFRM.arlResults;
            return System.Windows.Forms.DialogResult.OK;
            #endregion Show Search Dialog
        }   
        #endregion public Static Methods
        #region private Static Methods
        #endregion private Static Methods
        #region Private Methods
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDSObjectPicker));
            this.sxStatusBar1 = new sxStatusBar();
            this.btnOK = new DevComponents.DotNetBar.ButtonItem();
            this.btnCancel = new DevComponents.DotNetBar.ButtonItem();
            this.ucDSObjectPicker1 = new ucDSObjectPicker();
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // sxStatusBar1
            // 
            this.sxStatusBar1.AccessibleDescription = "DotNetBar Bar ()";
            this.sxStatusBar1.AccessibleName = "DotNetBar Bar";
            this.sxStatusBar1.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            this.sxStatusBar1.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.sxStatusBar1.bShowOpacitySlider = false;
            this.sxStatusBar1.bShowProgressBar = false;
            this.sxStatusBar1.bShowCalnoRixButton = false;
            this.sxStatusBar1.bShowThemChooser = false;
            this.sxStatusBar1.bShowWaitingPic = true;
            this.sxStatusBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sxStatusBar1.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.ResizeHandle;
            this.sxStatusBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnOK,
            this.btnCancel});
            this.sxStatusBar1.ItemSpacing = 5;
            this.sxStatusBar1.Location = new System.Drawing.Point(0, 422);
            this.sxStatusBar1.Name = "sxStatusBar1";
            this.sxStatusBar1.Size = new System.Drawing.Size(571, 33);
            this.sxStatusBar1.StatusMessage = "Ready...";
            this.sxStatusBar1.Stretch = true;
            this.sxStatusBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.sxStatusBar1.TabIndex = 0;
            this.sxStatusBar1.TabStop = false;
            this.sxStatusBar1.Text = "sxStatusBar1";
            // 
            // btnOK
            // 
            this.btnOK.Image = libCalnoRixCommon.Properties.Resources._24__Circle__Chrome__Blue__Check;
            this.btnOK.ImagePaddingHorizontal = 8;
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Tooltip = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = libCalnoRixCommon.Properties.Resources._24__Circle__Chrome__Red__X;
            this.btnCancel.ImagePaddingHorizontal = 8;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Tooltip = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ucDSObjectPicker1
            // 
            this.ucDSObjectPicker1.BackColor = System.Drawing.Color.Transparent;
            this.ucDSObjectPicker1.bHideDisabledTypes = false;
            this.ucDSObjectPicker1.bMultiSelect = true;
            this.ucDSObjectPicker1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDSObjectPicker1.eCheckedObjectTyps = e_ADType.None;
            this.ucDSObjectPicker1.eEnabledObjectTyps = e_ADType.All;
            this.ucDSObjectPicker1.Location = new System.Drawing.Point(0, 0);
            this.ucDSObjectPicker1.Name = "ucDSObjectPicker1";
            this.ucDSObjectPicker1.Size = new System.Drawing.Size(571, 422);
            this.ucDSObjectPicker1.TabIndex = 1;
            // 
            // frmDSObjectPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(571, 455);
            this.Controls.Add(this.ucDSObjectPicker1);
            this.Controls.Add(this.sxStatusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmDSObjectPicker";
            this.Text = "Active Directory Object Picker";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDSObjectPicker_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Private Methods
        #region Protected Methods
        /// <summary>
        /// components is never assigned in InitializeComponent, so here only the base disposal does
        /// any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion Protected Methods
        #endregion Methods

        /// <summary>
        /// These signatures match StartWaiting and StopWaiting, so those methods can be passed to
        /// BeginInvoke with an object array of arguments.
        /// </summary>
        private delegate void dlgStartWaiting(string sMessage);
        private delegate void dlgStopWaiting(string sMessage, bool bSuccess);
       #region UserEvents
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _drResults = DialogResult.Cancel;
            Close();
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            _drResults = DialogResult.OK;
            // Setting DialogResult on a form shown with ShowDialog already ends the modal loop;
            // Close is called as well.
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Runs on every close path. It clears the busy indicator, closes the picker and detaches
        /// the three search handlers, so late search events no longer queue status updates for this
        /// form.
        /// </summary>
        private void frmDSObjectPicker_FormClosing(object sender, FormClosingEventArgs e)
        {            
            sxStatusBar1.StopWaiting(null, false);
            ucDSObjectPicker1.Close();
            ucDSObjectPicker1.evntSearchStarted -= new ucDSObjectPicker.dlgSearchStarted(ucDSObjectPicker1_evntSearchStarted);
            ucDSObjectPicker1.evntSearchCompleted -= new dsADSearcher.dlgSearchCompleted(ucDSObjectPicker1_evntSearchCompleted);
            ucDSObjectPicker1.evntSearchAborted -= new ucDSObjectPicker.dlgSearchAborted(ucDSObjectPicker1_evntSearchAborted);
        }
        #region CustomFilters
        /// <summary>
        /// Passes straight through to the embedded picker's custom filter; the form itself stores
        /// nothing.
        /// </summary>
        public CalnoRix.Controls.DS.dsCustomADFilter oCustomFilter
        {
            get
            {
                return ucDSObjectPicker1.oCustomFilter;
            }
            set
            {
                ucDSObjectPicker1.oCustomFilter = value;
            }
        }
        #endregion CustomFilters
        #endregion UserEvents       
    }
}
