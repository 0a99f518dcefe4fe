/*
 * Shows directory domains as root nodes of a tree view and lets the user select or check directory
 * objects beneath them. Domains come either from a caller-supplied array, with each one added on a
 * thread-pool worker, or from the shared domain cache, which calls AddSingleDomain as it finds
 * trusted domains. AddSingleDomain keys each root by its DirectoryEntry path in _dictNodes and
 * records the domain in _arrDomains, so RefreshNodes and the refresh button reuse existing roots
 * instead of adding new ones. Nodes reach the tree through AddNode, which first passes through
 * sxGeneralHelper.QueueSafeInvoke and applies preset check marks from _lInitializedDEs. Callers
 * read results through SelectedDE, CheckedNodes, CheckedNodesDEs, GetSelectedNodes or lDEs.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using sxADTreeNode = CalnoRix.Controls.DS.sxADTreeNode;
using PureComponents.TreeView;
using CalnoRix.General;
using System.DirectoryServices;
using CalnoRix.DS.Cache;
using CalnoRix.DS;
using System.Threading;

namespace CalnoRix.Controls.DS
{
    public partial class ucADTransparentTreeBrowser : UserControl
    {
        #region constructors

        public ucADTransparentTreeBrowser()
        {
            // The runtime license is set before InitializeComponent, which is where the tree view
            // is created.
            PureComponents.TreeView.Licensing.RunTimeLicenseKey = "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX";
            InitializeComponent();
        }

        #endregion

        #region delegates

        /// <summary>
        /// AddNode has this shape; AddSingleDomain passes it to each new sxADTreeNode, so nodes
        /// hand their children back through it.
        /// </summary>
        public delegate void dlgAddNode(sxADTreeNode oParentNode, sxADTreeNode oChildNode);
        public event dlgNodeSelected evntNodeSelected;
        public delegate void dlgNodeSelected(sxADTreeNode oNode);
        public event dlgWaiting evntWaiting;
        /// <summary>
        /// Raised with true before a node loads its children on expand and with false after the
        /// load returns.
        /// </summary>
        public delegate void dlgWaiting(bool bWaiting);
        public event dlgDomainFound evntDomainFound;
        public delegate void dlgDomainFound();
        public delegate void dlgRefreshNode(sxADTreeNode oNode);

        #endregion

        #region vars

        private dsADSearchFilter _oFilter = new dsADSearchFilter();
        /// <summary>
        /// Maps a domain's DirectoryEntry path to its root node; used to find an existing root
        /// instead of adding a second one.
        /// </summary>
        private Dictionary<string, sxADTreeNode> _dictNodes = new Dictionary<string, sxADTreeNode>();

        private bool _bCloseBtnVisible          = true;
        private bool _bPanelTopVisible          = true;
        private bool _bRefreshBtnVisible        = true;
        private bool _bDontSelectFirstLevelNodes = false;
        private bool _bAutoSelectNewNodes       = true;

        /// <summary>
        /// Filled lazily by the lDEs getter with the entries of every non-root node.
        /// </summary>
        private List<System.DirectoryServices.DirectoryEntry> _lDEs = new List<global::System.DirectoryServices.DirectoryEntry>();
        private List<sxADTreeNode> _lNodes = new List<sxADTreeNode>();

        /// <summary>
        /// Domains currently shown as roots; RefreshNodes walks this array.
        /// </summary>
        private dsDomain[] _arrDomains;
        /// <summary>
        /// Entries that should start checked; AddNode compares each new node's path against them.
        /// </summary>
        private List<DirectoryEntry> _lInitializedDEs;

        #endregion

        #region public methods

        /// <summary>
        /// No domain list given, so the tree is cleared and filled as the domain cache reports
        /// trusted domains.
        /// </summary>
        public void Go(dsADSearchFilter oFilter)
        {
            _oFilter = oFilter;

            InitDomainsAsync();
        }
        /// <summary>
        /// The preset entries are stored before FillTree so that AddNode can see them when the
        /// roots arrive.
        /// </summary>
        public void Go(dsADSearchFilter oFilter, dsDomain[] arrDomains, List<DirectoryEntry> arrData)
        {
            _lInitializedDEs = arrData;

            _oFilter = oFilter;

            FillTree(arrDomains);
        }
        public void Go(dsADSearchFilter oFilter, dsDomain[] arrDomains)
        {
            _oFilter = oFilter;

            FillTree(arrDomains);
        }
        public void Go(dsDomain[] arrDomains)
        {
            FillTree(arrDomains);
        }
        /// <summary>
        /// Only root nodes are checked; an expanded root reloads through its own Refresh, deeper
        /// expanded nodes are not visited directly.
        /// </summary>
        public void RefreshExpanded()
        {
            Node oNode;
            if (tvwBrowser.Nodes.Count == 0) return;

            foreach (Node node0 in tvwBrowser.Nodes)
            {
                oNode = (sxADTreeNode)node0;

                if (oNode.IsExpanded) ((sxADTreeNode)oNode).Refresh();
            }
        }
        /// <summary>
        /// Removes one AddSingleDomain handler from the domain cache; it should be called once for
        /// each Go that started async enumeration.
        /// </summary>
        public void Close()
        {
            try { CalnoRix.DS.Cache.dsCache.Domains.evntValidDomainFound -= new dsDomainsCache.dlgValidDomainFound(AddSingleDomain); }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
        }
        /// <summary>
        /// Runs on the calling thread; for each known domain AddSingleDomain finds the existing
        /// root by path and only reloads its children.
        /// </summary>
        public void RefreshNodes()
        {
            if (_arrDomains == null) return;
            dsDomain oDomain;

            foreach (dsDomain dom1 in _arrDomains)
            {
                oDomain = dom1;
                AddSingleDomain(oDomain);
            }
        }
        /// <summary>
        /// Unchecks every node at every depth, starting from each root.
        /// </summary>
        public void ClearSelection()
        {
            foreach (Node node1 in tvwBrowser.Nodes)
            {
                ClearSelection((sxADTreeNode)node1);
            }
        }
        private void ClearSelection(sxADTreeNode oNode)
        {
            sxADTreeNode oChildNode;
            oNode.Checked = false;

            if (oNode.Nodes != null)
            {
                foreach (Node node11 in oNode.Nodes)
                {
                    oChildNode = (sxADTreeNode)node11;
                    ClearSelection(oChildNode);
                }
            }
        }
        /// <summary>
        /// The domain array is left as is, so RefreshNodes still walks it after the tree has been
        /// emptied.
        /// </summary>
        public void ClearNodes()
        {
            // When QueueSafeInvoke returns true, this call returns without touching the tree.
            if (sxGeneralHelper.QueueSafeInvoke(this)) return;

            tvwBrowser.Nodes.Clear();
            _dictNodes.Clear();
        }
        /// <summary>
        /// Filter is a flag set: ecdy_none returns every checked node, otherwise a checked node is
        /// returned when its eObjectType shares at least one flag with Filter.
        /// </summary>
        public List<sxADTreeNode> GetSelectedNodes(e_ADType Filter)
        {
            List<sxADTreeNode> lst = new List<sxADTreeNode>();
            
            foreach (Node node0 in tvwBrowser.Nodes)
            {
                sxADTreeNode sxADRootNode = (sxADTreeNode)node0;
                GetSelectedNodes(lst, sxADRootNode, Filter);
            }

            return lst;
        }
        private void GetSelectedNodes(List<sxADTreeNode> lst, sxADTreeNode oNode, e_ADType Filter)
        {
            // Unlike CheckedNodes, the walk continues into the children of a checked node, so a
            // checked root and its checked children are all returned.
            if (oNode.Checked && (Filter == e_ADType.ecdy_none || (Filter & oNode.eObjectType) != e_ADType.ecdy_none)) lst.Add((sxADTreeNode)oNode);

            if (oNode.Nodes != null)
            {
                foreach (Node node1 in oNode.Nodes)
                {
                    sxADTreeNode sxADChildNode = (sxADTreeNode)node1;
                    GetSelectedNodes(lst, sxADChildNode, Filter);
                }
            }
        }

        #endregion

        public PureComponents.TreeView.BorderStyle eBorderStyle
        {
            get { return tvwBrowser.Style.BorderStyle; }
            // Choosing None also removes the background panel's border; other values leave the
            // panel border unchanged.
            set
            {
                if (value == PureComponents.TreeView.BorderStyle.None)  pnlBKG.Style.Border = DevComponents.DotNetBar.eBorderType.None;

                tvwBrowser.Style.BorderStyle = value;
            }
        }
        public DevComponents.DotNetBar.PanelEx BackgroundPanel
        {
            get { return pnlBKG;  }
            set { pnlBKG = value; }
        }

        #region public properties

        /// <summary>
        /// returns the DirectoryEntry of the first selected node
        /// </summary>
        public System.DirectoryServices.DirectoryEntry SelectedDE
        {
            get { return tvwBrowser.SelectedNode == null ? null : ((sxADTreeNode)tvwBrowser.SelectedNode).oDE; }
        }
        /// <summary>
        /// returns the first selected node
        /// </summary>
        public sxADTreeNode SelectedNode
        {
            get { return tvwBrowser.SelectedNode == null ? null : (sxADTreeNode)tvwBrowser.SelectedNode; }
        }
        public bool bMultiSelection
        {
            get { return tvwBrowser.CheckBoxes; }
            set { tvwBrowser.CheckBoxes = value; }
        }
        public dsADSearchFilter oFilter
        {
            get { return _oFilter;  }
        }

        public sxADTreeNode[] CheckedNodes
        {
            get
            {
                // Starts empty, so the result is an empty array, not null, when nothing is
                // checked.
                sxADTreeNode[] arrNodes = new sxADTreeNode[0];

                foreach (Node oNode in tvwBrowser.Nodes)
                {
                    GetCheckedNodesRecurse(ref arrNodes, oNode);
                }

                return arrNodes;
            }
        }
        public DirectoryEntry[] CheckedNodesDEs
        {
            get
            {
                DirectoryEntry[] arrDEs = new DirectoryEntry[0];

                foreach (Node oNode in tvwBrowser.Nodes)
                {
                    GetCheckedNodesRecurse(ref arrDEs, oNode);
                }

                return arrDEs;
            }
        }

        /// <summary>
        /// Stored here; no code in this class reads it.
        /// </summary>
        public bool   bDontSelectFirstLevelNodes
        {
            get { return _bDontSelectFirstLevelNodes; }
            set { _bDontSelectFirstLevelNodes = value; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool   bBtnCloseVisible
        {
            get { 
                return _bPanelTopVisible && _bCloseBtnVisible;
            }
            // Showing the button always makes the top panel visible; hiding it leaves the panel
            // visible only while the refresh picture is visible.
            set {
                if (value)
                {
                    panelTop.Visible = _bPanelTopVisible = true;
                    picClose.Visible = _bCloseBtnVisible = true;
                }
                else
                {
                    picClose.Visible = _bCloseBtnVisible = false;
                    panelTop.Visible = _bPanelTopVisible = picRefresh.Visible;
                }
            }
        }
                
        [DefaultValue(true)]
        [Browsable(true)]
        public bool bBtnRefreshVisible
        {
            get
            {
                return _bRefreshBtnVisible && _bPanelTopVisible;
            }
            // Mirrors bBtnCloseVisible: the top panel is hidden only when the close picture is
            // hidden as well.
            set
            {
                if (value)
                {
                    panelTop.Visible     = _bPanelTopVisible     = true;
                    picRefresh.Visible   = _bRefreshBtnVisible   = true;
                }
                else
                {
                    picRefresh.Visible = _bRefreshBtnVisible = false;
                    panelTop.Visible = _bPanelTopVisible = picClose.Visible;
                }
            }
        }

        /// <summary>
        /// Read when a root is created and when a node matches a preset entry in AddNode.
        /// </summary>
        [DefaultValue(true)]
        public bool bAutoSelectNewNodes
        {
            get { return _bAutoSelectNewNodes; }
            set { _bAutoSelectNewNodes = value; }
        }
        public PureComponents.TreeView.TreeView oTreeView
        {
            get { return tvwBrowser; }
            set { tvwBrowser  = value; }
        }

        #endregion

        #region events

        public event System.EventHandler evntBtnCloseClicked;
        protected virtual void OnBtnCloseClicked()
        {
            if (evntBtnCloseClicked != null) evntBtnCloseClicked(this, new EventArgs());
        }

        #endregion

        #region tree events

        private void tvwBrowser_AfterNodeSelect(PureComponents.TreeView.Node oNode)
        {
            if (evntNodeSelected != null) evntNodeSelected((sxADTreeNode)oNode);
        }
        /// <summary>
        /// Any exception during the load is swallowed so the expand goes on; the finally block
        /// always restores the form cursor.
        /// </summary>
        private void tvwBrowser_BeforeNodeExpand(Node oNode, System.ComponentModel.CancelEventArgs e) {
            try
            {
                this.FindForm().Cursor = Cursors.WaitCursor;

                if (evntWaiting != null) evntWaiting(true);

                    ((sxADTreeNode)oNode).BeforeExpand();

                if (evntWaiting != null) evntWaiting(false);

            }
            catch { }
            finally
            {
                this.FindForm().Cursor = Cursors.Default;
            }
        }
        private void tvwBrowser_AfterNodeCheck(Node oNode)
        {
            try
            {
                this.FindForm().Cursor = Cursors.WaitCursor;

                // Copies the new checked state to the direct children only.
                foreach (Node node11 in oNode.Nodes) node11.Checked = oNode.Checked;
            }
            catch { }
            finally
            {
                this.FindForm().Cursor = Cursors.Default;
            }
        }

        #endregion

        #region private methods

        private void BeginAddNode(sxADTreeNode oNode, sxADTreeNode oChildNode)
        {
            AddNode(oNode, oChildNode);
        }
        private void AddNode(sxADTreeNode oNode, sxADTreeNode oChildNode)
        {
            // When QueueSafeInvoke returns true, the call has been handed off with both nodes and
            // this pass ends.
            if (sxGeneralHelper.QueueSafeInvoke(this, oNode, oChildNode)) return;

            // A null parent means the child is a domain root and goes into the tree's own
            // collection.
            if (oNode == null)
            {
                if (_lInitializedDEs != null)
                {
                    foreach (DirectoryEntry oDE in _lInitializedDEs)
                    {
                        // A match sets Checked to bAutoSelectNewNodes, so with auto-select off a
                        // matching node is unchecked.
                        if (oDE.Path == oChildNode.oDE.Path)
                        {
                            oChildNode.Checked = bAutoSelectNewNodes;
                        }

                        if (oChildNode.Parent != null)
                        {
                            if (oChildNode.Parent.Checked) oChildNode.Checked = true;
                        }
                    }
                }

                tvwBrowser.Nodes.Add(oChildNode);
            }
            else
            {
                // Same preset rules as the root branch; only the target collection differs.
                if(_lInitializedDEs != null)
                {
                    foreach (DirectoryEntry oDE in _lInitializedDEs)
                    {
                        if (oDE.Path == oChildNode.oDE.Path)
                        {
                            oChildNode.Checked = bAutoSelectNewNodes;
                        }

                        if (oChildNode.Parent != null)
                        {
                            if (oChildNode.Parent.Checked) oChildNode.Checked = true;
                        }
                    }
                }

                // The child goes below its parent node instead of into the root collection.
                oNode.Nodes.Add(oChildNode);
            }
        }
        private void RefreshNode(sxADTreeNode oNode)
        {
            oNode.RefreshChilds();
        }

        /// <summary>
        /// Clears the roots before the cache starts reporting domains.
        /// </summary>
        private void InitDomainsAsync()
        {
            tvwBrowser.Nodes.Clear();

            // Each call adds one more handler to the domain cache. Close removes one.
            // Where no domain trust can be listed (no directory) the tree stays empty and no domain is found.
            try
            {
                CalnoRix.DS.Cache.dsCache.Domains.evntValidDomainFound += new dsDomainsCache.dlgValidDomainFound(AddSingleDomain);

                CalnoRix.DS.Cache.dsCache.Domains.EnumTrustedDomainsAsync();
            }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
        }

        private void AddSingleDomain(object state)
        {
            // Thread-pool entry point from FillTreeByDomains; any state that is not a dsDomain is
            // ignored.
            dsDomain oDomain = state as dsDomain;
            if (oDomain == null) return;

            AddSingleDomain(oDomain);
        }
        /// <summary>
        /// Runs on thread-pool workers, from the cache's event and from RefreshNodes.
        /// </summary>
        private void AddSingleDomain(CalnoRix.DS.dsDomain oDom)
        {
            sxADTreeNode oNode = null;

            try
            {
                // A domain whose path is already a root reuses that node, so it is neither rebuilt
                // nor inserted again.
                oNode = GetexistingNode(oDom.oDE);
                bool bNewNode = oNode == null;
                if (bNewNode)
                {
                    oNode = new sxADTreeNode(oDom.oDE, 1, _oFilter, this.AddNode);

                    // Workers may add domains at the same time; the lock keeps the dictionary and
                    // the array growth in step.
                    lock (_dictNodes)
                    {
                        if (!_dictNodes.ContainsKey(oDom.oDE.Path))
                        {
                            _dictNodes.Add(oDom.oDE.Path, oNode);

                            if (_arrDomains == null) _arrDomains = new dsDomain[0];
                            // Grows by one per new domain: an array of 2 becomes 3 and the new
                            // domain goes into index 2.
                            Array.Resize(ref _arrDomains, _arrDomains.Length + 1);
                            _arrDomains[_arrDomains.Length-1] = oDom;
                        }
                    }

                    // A new root starts checked only when checkboxes are shown and auto-select is
                    // on.
                    oNode.Checked = tvwBrowser.CheckBoxes && bAutoSelectNewNodes;
                }

                if (bNewNode) AddNode(null, oNode);

                // Runs for new and existing roots alike, so a repeated domain reloads its
                // children.
                oNode.RefreshChilds();
            }
            catch (Exception e) {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
            finally
            {
                // Raised once for every domain handled, even when adding it failed.
                if (evntDomainFound != null) evntDomainFound();
            }
        }
        /// <summary>
        /// Lookup by DirectoryEntry path; a null entry or an unknown path both return null.
        /// </summary>
        private sxADTreeNode GetexistingNode(System.DirectoryServices.DirectoryEntry directoryEntry)
        {
            if (directoryEntry == null) return null;

            if (!_dictNodes.ContainsKey(directoryEntry.Path)) return null;

            return _dictNodes[directoryEntry.Path];
        }
        /// <summary>
        /// Replaces the domain list and empties the tree and dictionary before adding roots.
        /// </summary>
        private void FillTree(dsDomain[] arrDomains)
        {
            _arrDomains = arrDomains;
            tvwBrowser.Nodes.Clear();
            _dictNodes.Clear();

            // A null array falls back to enumerating trusted domains through the cache.
            if (arrDomains == null) { InitDomainsAsync(); return; }

            FillTreeByDomains();
        }
        private void FillTreeByDomains()
        {
            foreach (dsDomain oDom in _arrDomains)
            {
                // Each domain is added on its own pool worker, so roots can appear in any order.
                ThreadPool.QueueUserWorkItem(new WaitCallback(AddSingleDomain), oDom);
            }
        }

        /// <summary>
        /// Built only while the list is empty; after that the same list is returned, even if the
        /// tree has changed since.
        /// </summary>
        public List<DirectoryEntry> lDEs
        {
            get
            {
                if (_lDEs.Count == 0)
                {
                    foreach (Node oRoot in tvwBrowser.Nodes)
                    {
                        GetAllNodesRecurse(oRoot);
                    }
                }

                return _lDEs;
            }
        }
        /// <summary>
        /// Collects only descendants of the node passed in, so roots themselves are not added; each
        /// node is also added to _lNodes.
        /// </summary>
        private void GetAllNodesRecurse(Node oNode)
        {
            if (oNode.Nodes.Count == 0) return;

            foreach (Node oN in oNode.Nodes)
            {
                sxADTreeNode oRealNode = oN as sxADTreeNode;
                _lNodes.Add(oRealNode);
                _lDEs.Add(oRealNode.oDE);
                GetAllNodesRecurse(oN);
            }
        }
        /// <summary>
        /// A checked node is taken without visiting its children; an unchecked one is searched
        /// deeper.
        /// </summary>
        private void GetCheckedNodesRecurse(ref sxADTreeNode[] arrNodes, Node oNode)
        {
            if (oNode.Checked)
            {
                if (arrNodes == null) arrNodes = new sxADTreeNode[0];

                // GetUpperBound is -1 on an empty array, so the first hit resizes to length 1 and
                // goes into index 0.
                int i = arrNodes.GetUpperBound(0) + 1;
                Array.Resize<sxADTreeNode>(ref arrNodes, i + 1);
                arrNodes[i] = (sxADTreeNode)oNode;
            }
            else
            {
                foreach (Node oN in oNode.Nodes)
                {
                    GetCheckedNodesRecurse(ref arrNodes, oN);
                }
            }
        }
        /// <summary>
        /// Same walk as the node overload, collecting each checked node's DirectoryEntry instead of
        /// the node.
        /// </summary>
        private void GetCheckedNodesRecurse(ref DirectoryEntry[] arrDEs, Node oNode)
        {
            if (oNode.Checked)
            {
                if (arrDEs == null) arrDEs = new DirectoryEntry[0];

                int i = arrDEs.GetUpperBound(0) + 1;
                Array.Resize<System.DirectoryServices.DirectoryEntry>(ref arrDEs, i + 1);
                arrDEs[i] = ((sxADTreeNode)oNode).oDE;
            }
            else
            {
                foreach (Node oN in oNode.Nodes)
                {
                    GetCheckedNodesRecurse(ref arrDEs, oN);
                }
            }
        }

        #endregion

        private void picClose_Click(object sender, EventArgs e)
        {
            OnBtnCloseClicked();
        }
        /// <summary>
        /// Reloads the roots of every known domain through RefreshNodes.
        /// </summary>
        private void picRefresh_Click(object sender, EventArgs e)
        {
            RefreshNodes();
        }

        /// <summary>
        /// Sets the entries that should start checked; only nodes added afterwards are matched
        /// against them.
        /// </summary>
        public void InitWithData(List<DirectoryEntry> arrData)
        {
            _lInitializedDEs = arrData;
        }
    }
}
