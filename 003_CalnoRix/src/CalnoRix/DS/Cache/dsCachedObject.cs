using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// The edit a dsCachedProperty reports.
    /// </summary>
    public enum e_PropertyOperation
    {
        VALUE_ADDED,
        VALUE_REMOVED,
        VALUE_SET,
        VALUES_CLEARED,
        VALUES_REVERTED
    }

    /// <summary>
    /// A property edit of one cached object.
    /// </summary>
    public class dsCachedObjectChangedEventArgs : dsCachedPropertyChangedEventArgs
    {
        private dsCachedObject _oCachedObject;

        public dsCachedObject oCachedObject
        {
            get { return _oCachedObject; }
        }

        public dsCachedObjectChangedEventArgs(dsCachedObject oCachedObject, dsCachedPropertyChangedEventArgs oPropertyEA)
            : base(oPropertyEA)
        {
            _oCachedObject = oCachedObject;
        }

        public dsCachedObjectChangedEventArgs(dsCachedObjectChangedEventArgs oCachedObjectEA)
            : base(oCachedObjectEA)
        {
            _oCachedObject = oCachedObjectEA._oCachedObject;
        }
    }

    /// <summary>
    /// A cached object whose changes were written to the directory.
    /// </summary>
    public class dsChachedObjectFlushedEventArgs : EventArgs
    {
        private dsCachedObject _oCachedObject;

        public dsCachedObject oCachedObject
        {
            get { return _oCachedObject; }
        }

        public dsChachedObjectFlushedEventArgs(dsCachedObject oCachedObject)
        {
            _oCachedObject = oCachedObject;
        }
    }

    /// <summary>
    /// Local copy of one directory object: its attributes as dsCachedProperty, found by name
    /// without regard to case, and the key it is cached under. Edits are held until Flush writes
    /// them to the directory, or Revert drops them.
    /// </summary>
    public class dsCachedObject
    {
        #region Events
        public delegate void dlgCacheObjectChanged(dsCachedObjectChangedEventArgs oArgs);
        public delegate void dlgCachedObjectFlushed(dsChachedObjectFlushedEventArgs oArgs);
        internal delegate void m(dsChachedObjectFlushedEventArgs e);

        public event dlgCacheObjectChanged evntCacheObjectChanged;
        public event dlgCachedObjectFlushed evntCachedObjectFlushed;
        /// <summary>
        /// Raised to the properties of this object before evntCachedObjectFlushed.
        /// </summary>
        internal event m SJoIH92s0;
        #endregion

        #region Members
        private string _sIndexProp;
        private string _sIndexValue;
        private string _sPath;
        private SearchResult _oSR;
        private DirectoryEntry _oDE;
        private bool _bOwnsDE;
        private bool _bHasChanged;
        private Dictionary<string, dsCachedProperty> _dictProperties =
            new Dictionary<string, dsCachedProperty>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Constructors
        /// <summary>
        /// Takes every loaded attribute of the search result. With a key generator the key is
        /// generated, else it is the first value of the index attribute.
        /// </summary>
        public dsCachedObject(string sIndexProp, SearchResult oSR, dsCacheKeyGenerator oKeyGen)
        {
            _sIndexProp = sIndexProp;
            _oSR = oSR;
            _sPath = oSR.Path;
            foreach (string sName in oSR.Properties.PropertyNames)
            {
                bool bIsIndex = string.Equals(sName, sIndexProp, StringComparison.OrdinalIgnoreCase);
                AddProperty(new dsCachedProperty(this, sName, oSR.Properties[sName], bIsIndex));
            }
            if (oKeyGen != null)
                _sIndexValue = oKeyGen.GenerateKey(this);
            else if (this[sIndexProp] != null && this[sIndexProp].lstValues.Count > 0)
                _sIndexValue = this[sIndexProp].lstValues[0];
        }

        /// <summary>
        /// For an entry the caller made itself: the index value is given, the other attributes
        /// named are read from the entry.
        /// </summary>
        public dsCachedObject(string sIndexProp, DirectoryEntry oDE, string[] arrProps, string sIndexValue)
        {
            _sIndexProp = sIndexProp;
            _oDE = oDE;
            _sPath = oDE.Path;
            _sIndexValue = sIndexValue;
            AddProperty(new dsCachedProperty(this, sIndexProp, new string[] { sIndexValue }, true));
            if (arrProps == null) return;
            foreach (string sName in arrProps)
            {
                if (_dictProperties.ContainsKey(sName)) continue;
                AddProperty(new dsCachedProperty(this, sName, oDE.Properties[sName]));
            }
        }
        #endregion

        #region Properties
        public string sIndexValue
        {
            get { return _sIndexValue; }
        }

        public string sIndexProp
        {
            get { return _sIndexProp; }
        }

        public bool bHasChaned
        {
            get { return _bHasChanged; }
        }

        /// <summary>
        /// The attribute of that name, or null when it is not cached.
        /// </summary>
        public dsCachedProperty this[string sAttribute]
        {
            get
            {
                dsCachedProperty oProperty;
                return (sAttribute != null && _dictProperties.TryGetValue(sAttribute, out oProperty)) ? oProperty : null;
            }
        }

        public DirectoryEntry oDE
        {
            get
            {
                if (_oDE == null && _oSR != null)
                {
                    _oDE = _oSR.GetDirectoryEntry();
                    _bOwnsDE = true;
                }
                return _oDE;
            }
        }
        #endregion

        #region Methods
        private void AddProperty(dsCachedProperty oProperty)
        {
            _dictProperties[oProperty.sName] = oProperty;
            oProperty.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(dsCachedPropertyChangedEventArgs e)
        {
            _bHasChanged = true;
            if (evntCacheObjectChanged != null)
                evntCacheObjectChanged(new dsCachedObjectChangedEventArgs(this, e));
        }

        /// <summary>
        /// Takes the key from the index attribute after it was edited.
        /// </summary>
        internal void SetIndex(dsCachedProperty oProperty)
        {
            _sIndexValue = oProperty.lstValues.Count > 0 ? oProperty.lstValues[0] : null;
        }

        /// <summary>
        /// Writes the edited attributes to the directory entry (committed when bCommit) and marks
        /// the object unchanged.
        /// </summary>
        public dsChachedObjectFlushedEventArgs Flush(bool bCommit)
        {
            DirectoryEntry oEntry = oDE;
            if (oEntry == null)
                throw new Exception("Cached object '" + this + "' has no directory entry to flush to.");
            foreach (dsCachedProperty oProperty in _dictProperties.Values)
            {
                if (!oProperty.bHasChanged || oProperty.bVirtual) continue;
                PropertyValueCollection oValues = oEntry.Properties[oProperty.sName];
                oValues.Clear();
                if (oProperty.lstValues.Count > 0)
                    oValues.AddRange(oProperty.arrValues);
            }
            if (bCommit)
                oEntry.CommitChanges();

            dsChachedObjectFlushedEventArgs oArgs = new dsChachedObjectFlushedEventArgs(this);
            if (SJoIH92s0 != null)
                SJoIH92s0(oArgs);
            _bHasChanged = false;
            if (evntCachedObjectFlushed != null)
                evntCachedObjectFlushed(oArgs);
            return oArgs;
        }

        /// <summary>
        /// Drops every edit since load or the last flush.
        /// </summary>
        public void Revert()
        {
            foreach (dsCachedProperty oProperty in new List<dsCachedProperty>(_dictProperties.Values))
                oProperty.Revert();
            _bHasChanged = false;
        }

        public void Dispose(bool bDisposing)
        {
            foreach (dsCachedProperty oProperty in _dictProperties.Values)
            {
                oProperty.PropertyChanged -= OnPropertyChanged;
                oProperty.Dispose();
            }
            _dictProperties.Clear();
            if (bDisposing && _bOwnsDE && _oDE != null)
                _oDE.Dispose();
        }

        public override string ToString()
        {
            return _sPath ?? _sIndexValue;
        }
        #endregion
    }
}
