/*
 * Builds a tree node for an Active Directory object from a path, a DirectoryEntry or a
 * SearchResult, and stores its path, distinguished name, type and icon. Objects of class
 * container, domainDNS or organizationalUnit can load their children with a one-level search using
 * the node's dsADSearchFilter, going down as many levels as the retrieve count allows. Children
 * are never added to Nodes here: each new node is handed, with its parent, to the add-node
 * delegate. RefreshChilds later reconciles the existing children with a fresh search, and renames
 * and removals are posted to the tree view's thread with BeginInvoke.
 */
using System;
using System.DirectoryServices;
using CalnoRix.DS;
using System.Drawing;
using System.Collections.Generic;
using PureComponents.TreeView;
using System.Windows.Forms;

namespace CalnoRix.Controls.DS
{
    /// <summary>
    /// object represnting a node in ad tree browser
    /// </summary>
    public class sxADTreeNode : Node
    {
        /// <summary>
        /// AD type from dsHelper; it also picks the node image and decides which children
        /// BeforeExpand reloads.
        /// </summary>
        private e_ADType _eObjectType;
        /// <summary>
        /// Number of levels RetrieveChilds loads below this node. Each container child gets one
        /// less, so a value of 2 loads children and grandchildren and stops when a child reaches 0.
        /// </summary>
        private int _iChildLevel;
        private string _sPath;
        /// <summary>
        /// Reset to null at the start of Init(DirectoryEntry) and filled with a message when
        /// reading the name, distinguished name or type fails, instead of throwing.
        /// </summary>
        private string _sLastError;
        /// <summary>
        /// Receives (parent, new child) for every node this node builds, and the caller attaches
        /// the child. The same delegate is passed on to every descendant.
        /// </summary>
        private ucADTransparentTreeBrowser.dlgAddNode _dlgAddNode;
        private string _sDistinguishedName;
        /// <summary>
        /// The path and DirectoryEntry constructors replace this default with the filter they are
        /// given and pass it on to their descendants. The SearchResult constructor keeps the
        /// default.
        /// </summary>
        private dsADSearchFilter _oFilter = new dsADSearchFilter();

        #region Constructors
        public sxADTreeNode()
        {
        }

        /// <summary>
        /// Throws when the path is null or empty. The schema class is compared in lower case, so
        /// "organizationalUnit" matches, and children are loaded right away only when
        /// iRetrieveChilds is above zero.
        /// </summary>
        public sxADTreeNode(string sDistinguishedName, int iRetrieveChilds, dsADSearchFilter oFilter, ucADTransparentTreeBrowser.dlgAddNode AddNodeDelegate)
        {
            _dlgAddNode = AddNodeDelegate;
            DirectoryEntry oEntry;
            if (sDistinguishedName == null || sDistinguishedName == "")
                throw new Exception("DistinguishedName is Null/Empty");
            try
            {
                oEntry = new DirectoryEntry(sDistinguishedName);
                if (oEntry != null) Init(oEntry);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Both fields must be set before RetrieveChilds, which reads the level and the filter.
            _iChildLevel = iRetrieveChilds;
            _oFilter = oFilter;
            //only containers can hold childs
            if ((oEntry.SchemaClassName.ToLower() == "container" ||
                 oEntry.SchemaClassName.ToLower() == "domaindns" ||
                 oEntry.SchemaClassName.ToLower() == "organizationalunit") &&
                iRetrieveChilds > 0)
                RetrieveChilds();
        }

        /// <summary>
        /// Works like the path constructor, but every failure, including a null entry, is wrapped
        /// in a new Exception whose message includes the original message.
        /// </summary>
        public sxADTreeNode(DirectoryEntry oDE, int iRetrieveChilds, dsADSearchFilter oFilter, ucADTransparentTreeBrowser.dlgAddNode AddNodeDelegate)
        {
            try
            {
                _dlgAddNode = AddNodeDelegate;
                if (oDE == null)
                    throw new Exception("Directory Entry is null");
                Init(oDE);
                _iChildLevel = iRetrieveChilds;
                _oFilter = oFilter;
                //only containers can hold childs
                if ((oDE.SchemaClassName.ToLower() == "container" ||
                     oDE.SchemaClassName.ToLower() == "domaindns" ||
                     oDE.SchemaClassName.ToLower() == "organizationalunit") &&
                    iRetrieveChilds > 0)
                    RetrieveChilds();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occured in sxADTreeNode initialization.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Does not load children and leaves the child level at zero, so only a later Refresh or
        /// RefreshChilds fills in this node's children.
        /// </summary>
        public sxADTreeNode(SearchResult oSR, ucADTransparentTreeBrowser.dlgAddNode AddNodeDelegate)
        {
            _dlgAddNode = AddNodeDelegate;
            Init(oSR);
        }
        #endregion

        #region GetDistinguishedName Method
        /// <summary>
        /// Binds a temporary entry for the path and reads distinguishedName. Any failure returns an
        /// empty string, and the entry is disposed in both cases.
        /// </summary>
        private string GetDestinguishedName(string sPath)
        {
            string sValue = string.Empty;
            DirectoryEntry de = null;
            try
            {
                de = new DirectoryEntry(sPath);
                sValue = (string)de.InvokeGet("distinguishedName");
            }
            catch
            {
                //return empty string
            }
            finally
            {
                if (de != null) de.Dispose();
            }
            return sValue;
        }
        #endregion

        #region SetMandatoryProps Method
        /// <summary>
        /// Derives the AD type from the entry and sets the node image to the icon dsHelper returns
        /// for that type.
        /// </summary>
        private void SetMandatoryProps(DirectoryEntry de)
        {
            _eObjectType = dsHelper.GetADType(de);
            Image = (Image)dsHelper.GetImage(_eObjectType);
        }
        #endregion

        #region Init Methods
        /// <summary>
        /// The path is stored before the try, so it survives a failure reading the name. A missing
        /// name makes Value null, and the resulting exception lands in the catch.
        /// </summary>
        private void Init(DirectoryEntry oDE)
        {
            _sLastError = null;
            _sPath = oDE.Path;//Path

            try
            {
                Text = oDE.Properties["name"].Value.ToString();//set Name as a Node text
                _sDistinguishedName = (string)oDE.InvokeGet("distinguishedName");
                SetMandatoryProps(oDE);
            }
            catch (Exception ex)
            {
                _sLastError = "An unexpected has error occured while initializing AD Tree Node object.\n" + ex.Message;
            }
        }

        /// <summary>
        /// Nothing here is caught, so a result with no name value throws. The distinguished name is
        /// read by binding to the path, and comes back empty if that fails.
        /// </summary>
        private void Init(SearchResult oSR)
        {
            Text = oSR.Properties["name"][0].ToString();
            _eObjectType = dsHelper.GetADType(oSR);
            Image = (Image)dsHelper.GetImage(_eObjectType);
            _sPath = oSR.Path;//get Path
            _sDistinguishedName = GetDestinguishedName(_sPath);
        }
        #endregion
        //Sub Node Builder
        //this method build all sub nodes
        private void RetrieveChilds()
        {
            // Runs a one-level search under this node's path with the node's filter, asking only
            // for name and objectClass. Any error is swallowed, and the children delivered before
            // it stay in place.
            try
            {
                DirectoryEntry oChildsDE = new DirectoryEntry(_sPath);
                string sFilter = _oFilter.LDAPFilter;
                DirectorySearcher searcher = new DirectorySearcher(
                                      oChildsDE,
                                      sFilter,
                                      new string[] { "name", "objectClass" });
                searcher.SearchScope = SearchScope.OneLevel;
                SearchResultCollection oResult = searcher.FindAll();

                foreach (SearchResult oSearchResult in oResult)
                {
                    // Compared in lower case, like the constructors (AD reports e.g. "organizationalUnit").
                    string sSchemaClassName = 
                                oSearchResult.GetDirectoryEntry().SchemaClassName.ToLower();
                    // Container-like results are rebuilt from their path and recurse with one
                    // level less. For example, with _iChildLevel 1 a child OU gets 0 and loads
                    // nothing. Other results become SearchResult nodes without children.
                    if (
                        sSchemaClassName == "container" ||
                        sSchemaClassName == "domaindns" ||
                        sSchemaClassName == "organizationalunit")
                    {
                        //go Invoke AddNodeDelegate
                        _dlgAddNode.Invoke(this, new sxADTreeNode(oSearchResult.Path,
                                                             _iChildLevel - 1, 
                                                             _oFilter,
                                                             _dlgAddNode));
                    }
                    else
                    {
                        //go Invoke AddNodeDelegate
                        _dlgAddNode.Invoke(this, new sxADTreeNode(oSearchResult, _dlgAddNode));
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Clears the children and reloads two levels, the children and their children. A failed
        /// search is swallowed and leaves the node empty.
        /// </summary>
        public void Refresh()
        {
            try
            {
                if (Nodes == null) return;
                Nodes.Clear();
                _iChildLevel = 2;
                RetrieveChilds();
            }
            catch
            { }
        }

        /// <summary>
        /// Reloads every child that is a domain or organizational unit, so that expanding this node
        /// shows their current children; plain containers and leaves are left alone. Each child
        /// must be an sxADTreeNode for the casts to work.
        /// </summary>
        public void BeforeExpand()
        {
            foreach (Node oNode in Nodes)
            {
                if (((sxADTreeNode)oNode).eObjectType == e_ADType.eDomain ||
                    ((sxADTreeNode)oNode).eObjectType == e_ADType.eOrgUnit)
                    ((sxADTreeNode)oNode).Refresh();
            }
        }

        /// <summary>
        /// Reconciles the children with a fresh one-level search, matched by distinguished name.
        /// Existing container-like children are renamed if needed and refreshed recursively, new
        /// objects go through the delegate, and children no longer found are removed on the UI
        /// thread. Any error ends the pass silently.
        /// </summary>
        public void RefreshChilds()
        {
            try
            {
                // Snapshot of the current children, keyed by distinguished name. Every key seen in
                // the search is dropped later, so whatever is left is what gets removed.
                Dictionary<string, sxADTreeNode> oNodeSave = new Dictionary<string, sxADTreeNode>();
                List<string> oDNList = new List<string>();
                
                foreach (sxADTreeNode oNode in this.Nodes)
                    oNodeSave.Add(oNode.sDestinguishedName, oNode);

                DirectoryEntry oChildsDE = new DirectoryEntry(_sPath);
                string sFilter = _oFilter.LDAPFilter;

                //seleting objec, convert result object in AD Type and name
                DirectorySearcher searcher = new DirectorySearcher(
                                      oChildsDE,
                                      sFilter,
                                      new string[] { "name","objectClass","distinguishedName" });
                searcher.SearchScope = SearchScope.OneLevel;
                SearchResultCollection oResult = searcher.FindAll();
                
                //See all object found
                foreach(SearchResult oSearchResult in oResult)
                {
                    string sName = oSearchResult.Properties["name"][0].ToString(),
                           sDN = oSearchResult.Properties["distinguishedName"][0].ToString();
                    oDNList.Add(sDN);
                    // eCont ORs the three container flags, so (eType & eCont) == eType holds when
                    // eType uses only those bits. For example, eOrgUnit & eCont returns eOrgUnit.
                    // New containers are built with a child level of 1, so their own children load
                    // at once.
                    e_ADType eType = dsHelper.GetADType(oSearchResult),
                              eCont = e_ADType.eContainer |
                                      e_ADType.eDomain |
                                      e_ADType.eOrgUnit;
                    //object can be container
                    if ((eType & eCont) == eType)
                    {
                        //we know that's object can also contain other object
                        //we can check if is already present
                        if (oNodeSave.ContainsKey(sDN))
                        {
                            //Already exist
                            //Now check if we need a rename
                            if(sName != oNodeSave[sDN].Text) oNodeSave[sDN].RenameNode(sName);
                            //Refresh this child
                            oNodeSave[sDN].RefreshChilds();
                        }
                        else//this object must be added
                            _dlgAddNode.Invoke(this, new sxADTreeNode(oSearchResult.Path, 
                                                                         1,       
                                                                         _oFilter, 
                                                                         _dlgAddNode));
                    }
                    else
                    {
                        //this object don't contain child
                        //maybe we need to add it
                        //if not already present
                        if (!oNodeSave.ContainsKey(sDN))
                            _dlgAddNode.Invoke(this, new sxADTreeNode(oSearchResult, _dlgAddNode));
                    }
                    
                }

                //Remove all items that exist in Distinghuisched Name List
                foreach (string oKey in oDNList)
                    if (oNodeSave.ContainsKey(oKey))
                        oNodeSave.Remove(oKey);

                //All remaining node must be removed
                foreach (sxADTreeNode oNode in oNodeSave.Values)
                    RemoveUnnsessaryNode(oNode);
            }
            catch
            { }
        }

        private delegate void dlgRemoveNode(sxADTreeNode oNode);
        /// <summary>
        /// Queues the removal on the tree view's thread. Without a tree view, or before its handle
        /// exists, the node is not removed.
        /// </summary>
        private void RemoveUnnsessaryNode(sxADTreeNode oNode)
        {
            if (TreeView != null && TreeView.IsHandleCreated)
                TreeView.BeginInvoke(new dlgRemoveNode(BeginRemoveNode), oNode);
        }

        /// <summary>
        /// Runs on the UI thread and removes the node from whichever parent holds it at that
        /// moment. A node that is already detached is ignored.
        /// </summary>
        private void BeginRemoveNode(sxADTreeNode oNode)
        {
            if(oNode.Parent != null)oNode.Parent.Nodes.Remove(oNode);
        }

        private delegate void dlgRenameNode(string sNewName);
        /// <summary>
        /// Posts the new text to the tree view's thread; it is dropped when the tree view has no
        /// handle.
        /// </summary>
        private void RenameNode(string sNameFound)
        {
            if (TreeView != null && TreeView.IsHandleCreated)
                TreeView.BeginInvoke(new dlgRenameNode(BeginRenameNode), sNameFound);
        }

        private void BeginRenameNode(string sNewName)
        {
            Text = sNewName;//Update name
        }

        #region Properties
        /// <summary>
        /// True when any ancestor is checked; the node itself is not tested, because the walk steps
        /// to the parent before each check, up to the root.
        /// </summary>
        public bool bIsParentChecked
        {
            get
            {
                Node oNode = this;
                while (oNode != null)
                {
                    oNode = oNode.Parent;
                    if (oNode != null && oNode.Checked) return true;
                }
                return false;
            }
        }

        public e_ADType eObjectType
        {
            get { return _eObjectType; }
        }

        /// <summary>
        /// Each read creates a separate DirectoryEntry for the stored path, which this node does
        /// not keep.
        /// </summary>
        public DirectoryEntry oDE
        {
            get { return new DirectoryEntry(_sPath); }
        }

        public dsADSearchFilter oFilter
        {
            get { return _oFilter; }
        }

        public string sPath
        {
            get { return _sPath; }
        }

        /// <summary>
        /// Empty when binding the SearchResult path failed, and null when Init(DirectoryEntry)
        /// failed before reading it.
        /// </summary>
        public string sDestinguishedName
        {
            get { return _sDistinguishedName; }
        }
        #endregion
    }
}
