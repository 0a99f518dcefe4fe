using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalnoRix.DS.Cache;
using CalnoRix.DS;

namespace CalnoRix.Controls.DS{
    /// <summary>
    /// User Control for Showing and Checking Domains.
    /// </summary>
    public partial class ucDomainSelectionBox : UserControl{
        /// <summary>
        /// Holds the domains returned by the last InitDomains call, and arrDomains reads from it,
        /// so it reflects the cache result even if no checkbox was built for it.
        /// </summary>
        private Dictionary<string, dsDomain> _dictDoms = new Dictionary<string, dsDomain>();
        /// <summary>
        /// Stays null until InitDomains succeeds, so SetCheckBox and the checked and unchecked
        /// properties throw a null reference if they are used before that.
        /// </summary>
        private sxSingleDomainCheckbox[] _arrChkDom;
        /// <summary>
        /// Constructor.
        /// </summary>
        public ucDomainSelectionBox(){
            InitializeComponent();
        }

        /// <summary>
        /// Raises when a domain is checked or un-checked.
        /// *** This Event Should Always Raise, Except Initialization.
        /// </summary>
        public event DomainCheckBoxCheckedChanged evntDomainCheckBoxCheckedChanged;
        private string _sLastDomainName = string.Empty;
        private bool _bLastChecked = false;

        /// <summary>
        /// Delegate of event "evntDomainCheckBoxCheckedChanged"
        /// </summary>
        /// <param name="sNewDomainName">Which domain name event raised for.</param>
        /// <param name="bNewChecked">Which domain checked state changed to.</param>
        /// <param name="sLastDomainName">Which domain name was checked last time.</param>
        /// <param name="bLastChecked">Which checked state was checked last time.</param>
        public delegate void DomainCheckBoxCheckedChanged(string sNewDomainName, bool bNewChecked, string sLastDomainName, bool bLastChecked);

        /// <summary>
        /// Adds available domains to the control.
        /// </summary>
        /// <param name="bSelectAll">True to select all domains. False otherwise.</param>
        public void InitDomains(bool bSelectAll){
            try{
                // Each call replaces the whole domain set, and the checkbox array is rebuilt
                // further down to match it.
                _dictDoms = dsCache.Domains.EnumTrustedDomains();
                // When the cache returns null, the previous checkboxes and the previous array are
                // kept, but _dictDoms is now null, so arrDomains will throw.
                if (_dictDoms == null) return;

                // The array is sized to the dictionary count, so index i stays in range for every
                // value in the loop.
                _arrChkDom = new sxSingleDomainCheckbox[_dictDoms.Count];
                flowLayoutPanel1.Controls.Clear();

                int i = 0;
                foreach (dsDomain oDom in _dictDoms.Values){
                    _arrChkDom[i] = new sxSingleDomainCheckbox(oDom, bSelectAll);
                    // Every checkbox forwards its change through this one handler, which fills in
                    // the last domain name and state before raising the public event.
                    _arrChkDom[i].evntSingleDomainCheckBoxCheckedChanged += new sxSingleDomainCheckbox.SingleDomainCheckBoxCheckedChanged(ucDomainSelectionBox_evntSingleDomainCheckBoxCheckedChanged);
                    flowLayoutPanel1.Controls.Add(_arrChkDom[i]);
                    i++;
                }
            }
            catch (Exception ex){
                // Only the message of the inner exception is kept, so its type and stack trace are
                // lost to the caller.
                throw new Exception("An error occured while initizling DomainSelectionBox.\n"
                    + ex.Message);
            }
        }

        /// <summary>
        /// Selects and checks the domain on UI. Does not throw error, if sDomain does not exists.
        /// Calls evntDomainCheckBoxCheckedChanged.
        /// </summary>
        /// <param name="sDomain">Name of the domain to select.</param>
        public void SelectDomain(string sDomain){
            try{
                foreach (sxSingleDomainCheckbox oChkDom in _arrChkDom){
                    // Names are compared without regard to case, and every match is checked, not
                    // just the first one.
                    if (sDomain.ToLower() == oChkDom.sDomainName.ToLower()){
                        // Setting bChecked is expected to raise the checkbox change event, which
                        // SelectDomain's summary relies on when it says the public event is
                        // called.
                        oChkDom.bChecked = true;
                    }
                }
            }
            catch { ;}
        }

        /// <summary>
        /// Returns an array of checked domains. If none, empty.
        /// </summary>
        public dsDomain[] arrCheckedDomains{
            get{
                dsDomain[] arrDoms = new dsDomain[0];

                int i = 0;
                foreach (sxSingleDomainCheckbox oDomChk in _arrChkDom){
                    if (oDomChk.bChecked){
                        // The array grows by one for each checked box, so n checked domains cost n
                        // copies; with 3 checked, the sizes go 1, 2, 3.
                        Array.Resize<dsDomain>(ref arrDoms, i + 1);
                        arrDoms[i] = oDomChk.oDom;
                        i++;
                    }
                }
                return arrDoms;
            }
        }

        /// <summary>
        /// Returns an array of unchecked domains. If none, empty.
        /// </summary>
        public dsDomain[] arrUnChckedDomains{
            get{
                dsDomain[] arrDoms = new dsDomain[0];

                int i = 0;
                foreach (sxSingleDomainCheckbox oDomChk in _arrChkDom){
                    if (!oDomChk.bChecked){
                        // This uses the same grow-by-one pattern as arrCheckedDomains, so the
                        // results keep the on-screen order of the checkboxes.
                        Array.Resize<dsDomain>(ref arrDoms, i + 1);
                        arrDoms[i] = oDomChk.oDom;
                        i++;
                    }
                }
                return arrDoms;
            }
        }

        /// <summary>
        /// Returns list of domains available on UI.
        /// *** Can be an inefficient call.
        /// </summary>
        public dsDomain[] arrDomains{
            get{
                // A fresh copy is built on every get, which is why the summary warns about cost.
                dsDomain[] arrDoms = new dsDomain[_dictDoms.Count];

                int i = 0;
                foreach (dsDomain oDom in _dictDoms.Values){
                    arrDoms[i] = oDom;
                    i++;
                }

                return arrDoms;
            }
        }

        /// <summary>
        /// Checks or UnChecks a domain.
        /// </summary>
        /// <param name="sDomainName">Domain name to Check Or Uncheck.</param>
        /// <param name="bVal">Value to set check box to.</param>
        public void SetCheckBox(string sDomainName, bool bVal){
            foreach (sxSingleDomainCheckbox oChkBox in _arrChkDom){
                // This match is case sensitive, unlike SelectDomain, and it stops at the first
                // match.
                if (oChkBox.sDomainName == sDomainName){
                    oChkBox.bChecked = bVal;
                    return;
                }
            }
        }

        #region Event Handlers

        private void ucDomainSelectionBox_evntSingleDomainCheckBoxCheckedChanged(string sDomainName, bool bChecked){
            // The last name and state are only updated while someone is subscribed, so changes
            // made with no listener are never remembered as the last one.
            if (evntDomainCheckBoxCheckedChanged != null){
                // The listener gets the values from before this change; the fields are updated
                // only afterwards.
                evntDomainCheckBoxCheckedChanged(sDomainName, bChecked, _sLastDomainName, _bLastChecked);
                _sLastDomainName = sDomainName;
                _bLastChecked = bChecked;
            }
        }
        #endregion
    }
}
