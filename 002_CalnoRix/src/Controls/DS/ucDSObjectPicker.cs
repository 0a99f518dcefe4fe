/*
 * A WinForms picker that searches Active Directory and turns the chosen result rows into directory
 * objects. Init starts domain discovery in the tree browser and, when no root domains are given, a
 * timeout thread; whichever finishes first decides whether evntInitDone reports true or false. The
 * search button toggles between starting a search, which copies the options into the shared
 * _oSearcher and hands it to the grid, and aborting it. _bIsSearching holds that toggle state. The
 * searcher's completion event clears it and restores the button on the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.DirectoryServices;

using CalnoRix.DS;
using CalnoRix.DS.Cache;
using CalnoRix.General;

using DevComponents.DotNetBar;
using libCalnoRixCommon.Properties;

namespace CalnoRix.Controls.DS
{
    public partial class ucDSObjectPicker : CalnoRix.Controls.ucTemplate1
    {
        #region Events

        public event CalnoRix.Controls.DS.ucDSObjectPicker.dlgInitDone evntInitDone;
        public event dsADSearcher.dlgSearchCompleted evntSearchCompleted;
        public event CalnoRix.Controls.DS.ucDSObjectPicker.dlgSearchStarted evntSearchStarted;
        public event CalnoRix.Controls.DS.ucDSObjectPicker.dlgSearchAborted evntSearchAborted;

        #endregion

        private System.Threading.ManualResetEvent oInitEvent;

        public ucDSObjectPicker()
        {
            InitializeComponent();
            // Subscribed once here, so every search run through _oSearcher reports back to this
            // control.
            _oSearcher.evntSearchCompleted += _oSearcher_evntSearchCompleted;
        } // END CONSTRUCTOR

        public void Init(e_ADType eObjectTypesEnabled,
                         e_ADType eObjectTypesChecked,
                         dsDomain[] arrRootDomains,
                         bool bMultiSelect,
                         bool bHideDisabledTypes)
        {
            // The field is written directly rather than through bMultiSelect, and
            // SwitchMultiSelect is then called explicitly a few lines below.
            _bMultiSelect = bMultiSelect;

            this.spltSearchOptionsInner.Panel1Collapsed = dsHelper.IsSpecificType(eObjectTypesEnabled);

            SwitchMultiSelect();

            this.oInitEvent = new ManualResetEvent(false);

            // Only discovery without given roots is watched: with supplied domains no InitDone
            // handler or timeout is set up, so evntInitDone is not raised from this method.
            if (arrRootDomains == null)
            {
                this.ucADTransparentTreeBrowser1.evntDomainFound += InitDone;
                new System.Threading.Thread(InitTimeoutCounter).Start();
            }

            this.ucADTransparentTreeBrowser1.Go(new dsADSearchFilter(), arrRootDomains);

            // Enabled types go before checked types because the eEnabledObjectTyps setter reads
            // the current checked value. Example: with checked still CANCEL from the designer,
            // passing CANCEL as enabled sets checked to ALL and leaves enabled alone. The next
            // line then overwrites checked with the caller's value.
            eEnabledObjectTyps = eObjectTypesEnabled;
            eCheckedObjectTyps = eObjectTypesChecked;

            this.bHideDisabledTypes = bHideDisabledTypes;
        } // END METHOD Init

        public void Close()
        {
            _oSearcher.Abort();
            this.ucADTransparentTreeBrowser1.Close();
        } // END METHOD Close

        #region Init_1

        /// <summary>
        /// Runs on its own thread and waits TIMEOUT_DISCOVER_DOMAIN * 1000 = 20000 ms.
        /// evntInitDone(false) is raised on this worker thread, not the UI thread.
        /// </summary>
        private void InitTimeoutCounter()
        {
            System.Threading.Thread.Sleep(TIMEOUT_DISCOVER_DOMAIN * 1000);

            if (!_bDomainFound)
                if (evntInitDone != null)
                    evntInitDone(false);
        } // END INITIMEOUT

        /// <summary>
        /// The flag is set first so the timeout thread, if it wakes later, sees the domain as found
        /// and raises nothing.
        /// </summary>
        private void InitDone()
        {
            _bDomainFound = true;

            if (oInitEvent != null)
                this.oInitEvent.Set();

            if (this.InvokeRequired)
            {
                // Enabling the button touches a control, so it is marshalled to the UI thread once
                // the helper reports a window handle. If the helper reports no handle, the button
                // is not enabled.
                if (sxGeneralHelper.WaitForHandle(this, 3))
                    this.BeginInvoke(new dlgEnableSearchButton(EnableSearchNow));
            }
            else
                EnableSearchNow();

            if (evntInitDone != null)
                evntInitDone(true);

            // Unhooking after the first call means later domain discoveries do not raise
            // evntInitDone again.
            this.ucADTransparentTreeBrowser1.evntDomainFound -= InitDone;
        } // END INITDONE

        #endregion

        #region Search

        private void SearchCompleted(string sText, System.Drawing.Image img)
        {
            this.btnSearchNow.Text = sText;
            this.btnSearchNow.Image = img;
        } // END SEARCH COMPLETED

        private void _oSearcher_evntSearchCompleted(bool bSuccess)
        {
            // Cleared before subscribers run, so a handler that starts a new search through the
            // button is not treated as an abort.
            _bIsSearching = false;
            if (evntSearchCompleted != null)
                evntSearchCompleted(bSuccess);

            try
            {
                // BeginInvoke needs a created handle. Any exception from a closing or disposed
                // form is swallowed by the catch below, which also covers the error dialog.
                if ((this.FindForm() != null) && this.FindForm().IsHandleCreated)
                {
                    this.BeginInvoke(new dlgSearchCompleted(SearchCompleted), "Fetch", Resources.ADSearch_24);

                    if (!bSuccess)
                        DevComponents.DotNetBar.MessageBoxEx.Show("An error occured while searching Active Directory.\n" + _oSearcher.sLastError, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch { }
        } // END _oSearcher_evntSearchCompleted

        public void EnableSearchNow()
        {
            this.btnSearchNow.Enabled = true;
        } // END EnableSearchNow

        #endregion

        #region Events

        private void expnlSettings_ExpandedChanged(object sender, ExpandedChangeEventArgs e)
        {
            exSpliter.Visible = expnlSettings.Expanded;
        } // END expnlSettings_ExpandedChanged

        #endregion

        #region Helpers

        /// <summary>
        /// In single-select mode the checkbox column and the check toolbar are hidden.
        /// arlSearchResults then reads the grid's first selected row instead of the bSelected
        /// flags.
        /// </summary>
        private void SwitchMultiSelect()
        {
            this.sxSearchResultsGrid1.MultiSelect = _bMultiSelect;
            this.sxSearchResultsGrid1.Columns["colSelected"].Visible = _bMultiSelect;
            this.barSearchResults.Visible = _bMultiSelect;
        }

        /// <summary>
        /// Domain results are resolved from the existing entry through the domain cache. Every
        /// other type gets a fresh DirectoryEntry built from the result's path, and both OTHER and
        /// unknown types become dsOtherObject.
        /// </summary>
        private void Add2ArrayList(System.Collections.ArrayList arl, dsSearchResultItem oItem)
        {
            DirectoryEntry de = null;
            if (oItem.eObjectType != e_ADType.DOMAIN) // DOMAIN Does NOT have HTTP LDAP
                de = new DirectoryEntry(oItem.oDE.Path);

            switch (oItem.eObjectType)
            {
                case e_ADType.OTHER:
                    arl.Add(new dsOtherObject(de));
                    break;
                case e_ADType.DOMAIN:
                    arl.Add(dsCache.Domains.GetDomainFromAnyDE(oItem.oDE));
                    break;
                case e_ADType.GROUP:
                    arl.Add(new dsGroup(de));
                    break;
                case e_ADType.COMPUTER:
                    arl.Add(new dsComputer(de));
                    break;
                case e_ADType.OU:
                    arl.Add(new dsOU(de));
                    break;
                case e_ADType.USER:
                    arl.Add(new dsUser(de));
                    break;
                default:
                    arl.Add(new dsOtherObject(de));
                    break;
            } // END SWITCH
        } // END METHOD Add2ArrayList

        #endregion

        #region Bar

        private void btnCheckAll_Click(object sender, System.EventArgs e)
        {
            foreach (dsSearchResultItem item in this.sxSearchResultsGrid1.oBL)
            {
                item.bSelected = true;
            } // END FOREACH
        } // END btnCheckAll_Click

        private void btnUnCheckAll_Click(object sender, System.EventArgs e)
        {
            foreach (dsSearchResultItem item in this.sxSearchResultsGrid1.oBL)
            {
                item.bSelected = false;
            } // END FOREACH
        } // END btnUnCheckAll_Click

        private void btnInvertCheckState_Click(object sender, System.EventArgs e)
        {
            foreach (dsSearchResultItem item in this.sxSearchResultsGrid1.oBL)
            {
                item.bSelected = !item.bSelected;
            } // END FOREACH
        } // END btnInvertCheckState_Click

        /// <summary>
        /// Grid row Index is used directly as an index into oBL, so this relies on row order
        /// matching the bound list order.
        /// </summary>
        private void btnCheckSelected_Click(object sender, System.EventArgs e)
        {
            foreach (System.Windows.Forms.DataGridViewRow item in this.sxSearchResultsGrid1.Rows)
            {
                if (item.Selected)
                    this.sxSearchResultsGrid1.oBL[item.Index].bSelected = true;
            } // END FOREACH
        } // END btnCheckSelected_Click

        private void btnUncheckSelected_Click(object sender, System.EventArgs e)
        {
            foreach (System.Windows.Forms.DataGridViewRow item in this.sxSearchResultsGrid1.Rows)
            {
                if (item.Selected)
                    this.sxSearchResultsGrid1.oBL[item.Index].bSelected = false;
            } // END FOREACH
        } // END btnUncheckSelected_Click

        #endregion

        #region Events

        /// <summary>
        /// Enter behaves like clicking the button, so pressing it during a search aborts that
        /// search.
        /// </summary>
        private void txtSearchTerm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') btnSearchNow_Click(null, null);
        } // END txtSearcTerm_KeyPressed

        private void btnSearchNow_Click(object sender, System.EventArgs e)
        {
            // The button acts as a toggle: while a search runs, the same click aborts it instead.
            if (!_bIsSearching)
            {
                if (evntSearchStarted != null)
                    evntSearchStarted();

                // The checked locations, terms, types and exact-match flag are copied at click
                // time. Later changes to the options do not affect a search already running.
                _oSearcher.arrDEs = this.ucADTransparentTreeBrowser1.CheckedNodesDEs;
                _oSearcher.sSearchTerms = this.txtSearchTerm.Text;
                _oSearcher.eObjectTypes = this.ucObjectTypesSelection1.eTypesChecked;
                _oSearcher.bSearchExactTerm = this.chkExactTerm.Checked;

                _bIsSearching = true;
                this.sxSearchResultsGrid1.SearchNow(_oSearcher);

                this.btnSearchNow.Text = "Abort";
                this.btnSearchNow.Image = Resources.Stop_Hand_24;
            }
            else
            {
                // After an abort the button is restored here directly, without waiting for the
                // searcher's completion event.
                _oSearcher.Abort();
                _bIsSearching = false;
                SearchCompleted("Fetch", Resources.ADSearch_24);

                if (evntSearchAborted != null)
                    evntSearchAborted();
            } // END IF ELSE

            // A started search marks the control as searching before it begins, and an abort
            // clears it. The searcher's completion handler also clears it, so a completed
            // search leaves it false before the next click.
        } // END btnSearchNow_Click

        #endregion
    } // END CLASS ucDSObjectPicker
} // END NAMESPACE CalnoRix.Controls.DS
