/*
 * Mirrors part of an Active Directory hierarchy as an in-memory tree of nodes, and reports each
 * node that appears or disappears through one event on the tree. sxADTree holds the root entries
 * keyed by name; adding one loads its children two levels deep through sxADNode.GetChildren. Each
 * node runs a one-level DirectorySearcher query with the tree's shared filter. It matches the
 * results to its known children by objectGuid and raises removed and added notifications through
 * the tree. Refresh walks down from the roots and re-runs that query on every node that has
 * already loaded its children.
 */
using System;
using System.DirectoryServices;
using System.Collections.Generic;

namespace CalnoRix.Controls.DS.dsTreeBrowser
{
    /// <summary>
    /// Root container of the tree. Every node's search reads the filter held here, so changing
    /// oFilter affects the next GetChildren or Refresh anywhere in the tree.
    /// </summary>
    public class sxADTree
    {
        /// <summary>
        /// benachrichtigt, dass sich Nodes verändert haben (kommen/gehen)
        /// !dies geschieht erst, wenn man auf das im Tree darunterliegende Kind zugreift!
        /// </summary>
        public event ADTreeNodesChangedEventHandler evntNodesChanged;
        /// <summary>
        /// Nodes call this for all their add and remove notifications, so one subscription on the
        /// tree sees changes at any depth.
        /// </summary>
        internal void FireNodesChanged(ADTreeNodesChangedEventArgs e)
        {
            if (evntNodesChanged != null)
                evntNodesChanged(this, e);
        }

        /// <summary>
        /// alle Kinder vom Root weg
        /// </summary>
        public Dictionary<String, sxADNode> Nodes
        {
            get
            {
                // Returns the live map, not a copy, so callers also see roots added later.
                return dictChildrenByName;
            }
        }
        private Dictionary<String, sxADNode> dictChildrenByName = new Dictionary<string, sxADNode>();

        /// <summary>
        /// erstellt einen neuen Baum,
        /// ohne Filter
        /// </summary>
        public sxADTree()
        {
            // The parameterless constructor still creates a filter because GetChildren reads
            // oFilter.LDAPFilter without a null check.
            _oFilter = new dsADSearchFilter();
        }
        public sxADTree(dsADSearchFilter oFilter)
        {
            _oFilter = oFilter;
        }
        
        /// <summary>
        /// holt den Rootnode
        /// und gibt die Kinder der zweiten Ebene aus
        /// </summary>
        public void Add(DirectoryEntry oDe)
        {
            //Hole die Gruppe
            sxADNode oNode = new sxADNode(oDe, this);
            // Roots are matched by name only; a second entry with the same name is ignored and
            // fires nothing.
            if (dictChildrenByName.ContainsKey(oNode.sName)) return;
            dictChildrenByName.Add(oNode.sName, oNode);
            FireNodesChanged(new ADTreeNodesChangedEventArgs(oNode, true));
            // Two levels means the root's direct children plus the children of each child that is
            // a container or OU. GetChildren(1) on such a child stops there, because recursion
            // needs iLevels > 1.
            oNode.GetChildren(2);
        }
        private dsADSearchFilter _oFilter;
        public dsADSearchFilter oFilter
        { 
            get
            {
                return _oFilter;
            }
            set
            {
                _oFilter = value;
            }
        }
        /// <summary>
        /// Only nodes whose children were loaded at least once are queried again; see
        /// sxADNode.Refresh.
        /// </summary>
        public void Refresh()
        {
            foreach (sxADNode oNode in Nodes.Values)
                oNode.Refresh();
        }
    }
    /// <summary>
    /// One directory entry with its identity data and its loaded children. Children are indexed
    /// twice, by objectGuid and by name, and the code keeps both maps holding the same nodes.
    /// </summary>
    public class sxADNode
    {
        private String _sName;
        public String sName
        {
            get
            {
                return _sName;
            }
        }

        private String _sADPath;
        public String sADsPath
        {
            get
            {
                return _sADPath;
            }
        }

        private Guid _oGuid;
        private String _sObjectClass;
        /// <summary>
        /// Derived from the last objectClass value in Init; bIsContainter, bIsOU and bIsDomain all
        /// read it.
        /// </summary>
        private CalnoRix.DS.e_ADType _eType;

        private sxADTree _oTree;
        public sxADTree oTree
        {
            get
            {
                return _oTree;
            }
        }

        /// <summary>
        /// Null for roots created through the public constructor; set only for nodes built from
        /// search results.
        /// </summary>
        private sxADNode _oParent;
        
        private String _sDistinguishedName;
        public String sDistinguishedName
        {
            get
            {
                return _sDistinguishedName;
            }
        }

        /// <summary>
        /// The GUID index is the identity used to tell kept, new and vanished children apart across
        /// searches. It is also the lock object guarding both maps.
        /// </summary>
        private Dictionary<Guid, sxADNode> dictChildrenByGuid = new Dictionary<Guid, sxADNode>();
        private Dictionary<String, sxADNode> dictChildrenByName = new Dictionary<string, sxADNode>();
        public Dictionary<String, sxADNode> Nodes
        {
            get
            {
                return dictChildrenByName;
            }
        }
        
        /// <summary>
        /// Erstellt einen neuen Node
        /// aus einem Directoryentry
        /// </summary>
        public sxADNode(DirectoryEntry oDE, sxADTree oTree)
        {
            _oTree = oTree;
            Init(oDE);
        }
        /// <summary>
        /// Erstellt einen neuen Node
        /// aus einem Searchresult
        /// </summary>
        private sxADNode(SearchResult oSR, sxADNode Parent, sxADTree oTree)
        {
            _oTree = oTree;
            _oParent = Parent;
            Init(oSR);
        }
        /// <summary>
        /// Each read indexes the value collection directly, so an entry with no value for name,
        /// objectGuid, objectClass or distinguishedName causes an exception here.
        /// </summary>
        private void Init(DirectoryEntry oDE)
        {
            _sName = Convert.ToString(oDE.Properties["name"][0]);
            _oGuid = new Guid((byte[])oDE.Properties["objectGuid"][0]);
            _sADPath = oDE.Path;
            PropertyValueCollection oValueCollection = oDE.Properties["objectClass"];
            _sObjectClass = Convert.ToString(oValueCollection[oValueCollection.Count - 1]);
            _eType = CalnoRix.DS.dsHelper.GetADType(_sObjectClass);

            _sDistinguishedName = Convert.ToString(oDE.Properties["distinguishedName"][0]);
        }
        /// <summary>
        /// Erstellt einen neuen Node
        /// aus einem Searchresult
        /// </summary>
        private void Init(SearchResult oSR)
        {
            _sName = Convert.ToString(oSR.Properties["name"][0]);
            _oGuid = new Guid((byte[])oSR.Properties["objectGuid"][0]);
            _sADPath = oSR.Path;
            ResultPropertyValueCollection oValueCollection = oSR.Properties["objectClass"];
            _sObjectClass = Convert.ToString(oValueCollection[oValueCollection.Count - 1]);
            _eType = CalnoRix.DS.dsHelper.GetADType(_sObjectClass);

            _sDistinguishedName = Convert.ToString(oSR.Properties["distinguishedName"][0]);
        }

        /// <summary>
        /// holt die Kinder eines Nodes
        /// </summary>
        internal void GetChildren(int iLevels)
        {
            // A depth of zero or less loads nothing and leaves _bExpanded unchanged.
            if (iLevels <= 0) return;
            try
            {
                //Kopie erstellen zum heraussuchen
                //was alles schon da ist und nicht mehr erwünscht ist       
                Dictionary<Guid, sxADNode> dictNodesToRemove = null;
                lock (dictChildrenByGuid)
                {
                    // The snapshot starts with every known child, and each child found again is
                    // struck off. Whatever remains after the search has vanished from the
                    // directory.
                    dictNodesToRemove = CopyDictionary(dictChildrenByGuid);
                }
                //zu durchsuchenden Zweig
                using (DirectoryEntry deToSearch = new DirectoryEntry(_sADPath))
                {
                    //alle Elemente dort
                    string[] SearchFor = new String[] { "name", "objectGuid", "objectClass", "distinguishedName" };
                    // Requests only the four attributes that Init(SearchResult) reads, restricted
                    // by the tree's shared LDAP filter.
                    using (DirectorySearcher directorySearcher = new DirectorySearcher(deToSearch, _oTree.oFilter.LDAPFilter, SearchFor))
                    {
                        // nur erste Ebene, keine weiteren Zweige
                        directorySearcher.SearchScope = SearchScope.OneLevel;
                        // Zugriff durchführen
                        using (SearchResultCollection searchResultCollection = directorySearcher.FindAll())
                        {
                            //durchlaufen, was den Kriterien entspricht
                            foreach (SearchResult oSR in searchResultCollection)
                            {
                                // A node is built for every result but kept only when its GUID is
                                // new. For a known GUID the existing node stays, together with its
                                // loaded children, and this one is discarded.
                                sxADNode oChild = new sxADNode(oSR, this, _oTree);

                                //wenn wir es schon haben...
                                if (dictChildrenByGuid.ContainsKey(oChild._oGuid))
                                {
                                    //...müssen wir es nicht kopieren
                                    dictNodesToRemove.Remove(oChild._oGuid);
                                }
                                //wenn wir es noch nicht haben, dann halt hinzufügen...
                                else
                                {
                                    // Example: child "Sales" with GUID A was deleted, and a new
                                    // "Sales" with GUID B exists. B is unknown and A is still in
                                    // dictNodesToRemove, so A leaves both maps and the snapshot.
                                    // Removed then fires for A, and added fires for B. Without
                                    // this step, the name map's Add would throw on the duplicate
                                    // key.
                                    sxADNode oOld = null;
                                    lock (dictChildrenByGuid)
                                    {
                                        // A vanished entry whose name is taken by a new one leaves
                                        // both indexes before the new entry goes in.
                                        if (dictChildrenByName.TryGetValue(oChild._sName, out oOld) && dictNodesToRemove.ContainsKey(oOld._oGuid))
                                        {
                                            dictChildrenByGuid.Remove(oOld._oGuid);
                                            dictChildrenByName.Remove(oOld._sName);
                                            dictNodesToRemove.Remove(oOld._oGuid);
                                        }
                                        else
                                            oOld = null;
                                        // Both maps are written inside the same lock, so code
                                        // holding that lock never sees one index updated without
                                        // the other.
                                        dictChildrenByGuid.Add(oChild._oGuid, oChild);
                                        dictChildrenByName.Add(oChild._sName, oChild);
                                    }
                                    // Events fire after the lock is released, with the removal
                                    // first, so a subscriber sees the old node go before its
                                    // namesake arrives.
                                    if (oOld != null)
                                        FireADNodeRemoved(oOld);
                                    // Only newly added containers and OUs are searched deeper.
                                    // Children that were already known are not searched again
                                    // here; Refresh does that.
                                    FireADNodeAdded(oChild);
                                    //...und die Kinder holen
                                    if (iLevels > 1
                                        && (oChild.bIsContainter || oChild.bIsOU))
                                        //aber nur, falls es ein Ordner ist
                                        oChild.GetChildren(iLevels - 1);
                                }
                            }
                        }
                    }
                }
                //was noch da steht wird gekillt
                foreach (Guid oGuidToRemove in dictNodesToRemove.Keys)
                {
                    // The loop iterates the snapshot, so it can delete from the live maps without
                    // changing the collection being enumerated.
                    sxADNode oChild = null;
                    lock (dictChildrenByGuid)
                    {
                        oChild = dictChildrenByGuid[oGuidToRemove];
                        dictChildrenByGuid.Remove(oGuidToRemove);
                        dictChildrenByName.Remove(oChild._sName);
                    }
                    FireADNodeRemoved(oChild);
                }
                // Set only after the search and all removals finish. An exception leaves the flag
                // as it was, so Refresh skips a node whose first load failed.
                _bExpanded = true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private void FireADNodeRemoved(sxADNode oChild)
        {
            _oTree.FireNodesChanged(new ADTreeNodesChangedEventArgs(oChild, false));
        }
        private void FireADNodeAdded(sxADNode oChild)
        {
            _oTree.FireNodesChanged(new ADTreeNodesChangedEventArgs(oChild, true));
        }

        /// <summary>
        /// Shallow copy: keys and node references are shared, and only the copy's membership can
        /// change independently.
        /// </summary>
        private Dictionary<Guid, sxADNode> CopyDictionary(Dictionary<Guid, sxADNode> dict)
        {
            Dictionary<Guid, sxADNode> dictCopy = new Dictionary<Guid, sxADNode>();
            foreach (Guid oKey in dict.Keys)
                dictCopy.Add(oKey, dict[oKey]);
            return dictCopy;
        }

        /// <summary>
        /// Marks that this node's children have been loaded at least once; Refresh uses it to
        /// decide which branches to query again.
        /// </summary>
        private bool _bExpanded = false;

        /// <summary>
        /// GetChildren descends only into nodes for which this or bIsOU is true; domains are not
        /// included.
        /// </summary>
        public bool bIsContainter
        {
            get
            {
                return _eType == CalnoRix.DS.e_ADType.Container;
            }
        }

        public bool bIsOU
        {
            get
            {
                return _eType == CalnoRix.DS.e_ADType.OrganisationalUnit;
            }
        }

        public bool bIsDomain
        {
            get
            {
                return _eType == CalnoRix.DS.e_ADType.Domain;
            }
        }

        /// <summary>
        /// Free slot for callers; nothing in these classes reads it.
        /// </summary>
        private object _oTag;
        public object Tag
        {
            get
            {
                return _oTag;
            }
            set
            {
                _oTag = value;
            }
        }
        public sxADNode oParentNode
        {
            get
            {
                return _oParent;
            }
        }
        /// <summary>
        /// Recursion stops at nodes that were never expanded, so a refresh does not load branches
        /// that were never opened. New children found by GetChildren(1) start unexpanded, and the
        /// loop below skips them.
        /// </summary>
        public void Refresh()
        {
            if (_bExpanded)
            {
                GetChildren(1);
                lock (dictChildrenByGuid)
                {
                    // The lock is held while each child refreshes, including that child's own
                    // search and the events it raises. Each child locks its own map, not this one.
                    foreach (sxADNode oChild in dictChildrenByGuid.Values)
                        oChild.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Carried by evntNodesChanged. bAdded is true for a node that appeared and false for one that
    /// was removed, and oNode is that node itself.
    /// </summary>
    public class ADTreeNodesChangedEventArgs : EventArgs
    {
        public readonly sxADNode oNode;
        public readonly bool bAdded;
        internal ADTreeNodesChangedEventArgs(sxADNode oNode, bool bAdded)
        {
            this.oNode = oNode;
            this.bAdded = bAdded;
        }
    }
}
