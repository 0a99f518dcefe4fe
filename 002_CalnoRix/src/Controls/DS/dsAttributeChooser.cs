/*
 * Wraps an attribute tree list with a text filter box, a filter drop-down of three check items and
 * an optional close button. Init or ReInit passes the domain or a class, plus the current check
 * states, to the list. Filter text and check toggles are then pushed to the list as they change.
 * When a node is selected, its text is looked up in the schema cache for the domain's forest, and
 * the resulting attribute is raised to subscribers.
 */
using System;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using CalnoRix.DS;
using CalnoRix.DS.Cache;

namespace CalnoRix.Controls.DS
{
    public partial class dsAttributeChooser : System.Windows.Forms.UserControl
    {
        public delegate void dlgAttributeSelected(dsAttribute oAttribute);
        public event dlgAttributeSelected evntAttributeSelected;
        /// <summary>
        /// Handlers are attached straight to the close button's Click, so the sender they receive
        /// is the button, not this control.
        /// </summary>
        public event EventHandler evntCloseButtonClicked
        {
            add
            {
                btnClose.Click += value;
            }

            remove
            {
                btnClose.Click -= value;
            }
        }

        [System.ComponentModel.Description("Gets or sets the visibility of the close button on top")]
        [System.ComponentModel.DefaultValue(false)]
        public bool bCloseButtonVissible
        {
            // Visibility is stored as the close panel's height: 22 means shown and 0 means hidden.
            // The designer starts it at 0.
            get
            {
                return !(panelClose.Size.Height == 0);
            }

            set
            {
                panelClose.Size = new System.Drawing.Size(panelClose.Size.Width, (value ? 22 : 0));
            }
        }

        private dsDomain _oDom;

        public dsAttributeChooser()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        public void ClearFilter() { txtTextFilter.Clear(); }
        public void SetFocusOnFilter() { txtTextFilter.Focus(); txtTextFilter.Select(); }
        
        /// <summary>
        /// Only the first call fills the list. Later calls just replace the stored domain, which
        /// selection lookups use.
        /// </summary>
        public void Init(dsDomain oDom)
        {
            _oDom = oDom;
            if (! atrlstAttributeList.bInitialized)
                atrlstAttributeList.Init(_oDom, this.chkHideSystem.Checked, this.chkHideMultyValues.Checked, this.chkShowOnlyStrings.Checked);
        }
        /// <summary>
        /// The list is filled from oClass. The domain is still stored because selection lookups
        /// need its forest name.
        /// </summary>
        public void Init(dsDomain oDom, dsClass oClass)
        {
            _oDom = oDom;
            if (! atrlstAttributeList.bInitialized)
                atrlstAttributeList.Init(oClass, this.chkHideSystem.Checked, this.chkHideMultyValues.Checked, this.chkShowOnlyStrings.Checked);
        }
        /// <summary>
        /// Always rebuilds the list, using the check states as they are now.
        /// </summary>
        public void ReInit(dsDomain oDom)
        {
            _oDom = oDom;
            atrlstAttributeList.Init(oDom, this.chkHideSystem.Checked, this.chkHideMultyValues.Checked, this.chkShowOnlyStrings.Checked);
        }

        public bool bInitialized { get { return atrlstAttributeList.bInitialized; } }

        /// <summary>
        /// Every text change is sent to the list as the new filter.
        /// </summary>
        private void txtTextFilter_TextChanged(object sender, System.EventArgs e)
        {
            atrlstAttributeList.sTextFilter = txtTextFilter.Text;
        }

        private void txtTextFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        public string SelectedAttribute
        {
            get
            {
                if (atrlstAttributeList.SelectedNode != null)
                    return atrlstAttributeList.SelectedNode.Text;
                return null;
            }
        }


        /// <summary>
        /// Each toggle copies its checked state to the list. The designer starts "hide system" and
        /// "only strings" checked.
        /// </summary>
        private void chkHideSystem_Click_1(object sender, System.EventArgs e)
        {
            atrlstAttributeList.bHideSystem = chkHideSystem.Checked;
        }



        private void chkHideMultyValues_Click(object sender, System.EventArgs e)
        {
            atrlstAttributeList.bHideMultiValues = chkHideMultyValues.Checked;
        }

        private void chkShowOnlyStrings_Click(object sender, System.EventArgs e)
        {
            atrlstAttributeList.bShowOnlyStrings = chkShowOnlyStrings.Checked;
        }

        private void atrlstAttributeList_AfterNodeSelect(PureComponents.TreeView.Node oNode)
        {
            if (evntAttributeSelected == null) return;
            if (atrlstAttributeList.SelectedNode == null) return;
            // _oDom must already be set by Init or ReInit, because its forest name selects the
            // cache entry.
            dsAttribute atr = dsCache.SchemeCache[_oDom.oForest.Name].Attributes[atrlstAttributeList.SelectedNode.Text];
            evntAttributeSelected(atr);
        }
    }
}
