using System;
using System.Collections;

namespace CalnoRix.Collections
{
    /// <summary>
    /// A list of items of one type; sxExpressions.ApplyFilter moves the items a filter rejects
    /// into the hidden store WjipsaQHw (the name its obfuscated caller uses).
    /// </summary>
    public class sxCustomCollection : CollectionBase
    {
        private Type _oItemType;
        private ArrayList _lstHidden = new ArrayList();

        public sxCustomCollection(Type oItemType)
        {
            _oItemType = oItemType;
        }

        public Type ItemType
        {
            get { return _oItemType; }
        }

        public ArrayList WjipsaQHw
        {
            get { return _lstHidden; }
        }

        public object this[int iIndex]
        {
            get { return List[iIndex]; }
            set { List[iIndex] = value; }
        }

        public int Add(object oItem)
        {
            return List.Add(oItem);
        }

        public void Remove(object oItem)
        {
            List.Remove(oItem);
        }
    }
}
