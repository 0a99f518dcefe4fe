/*
 * Wraps one DirectoryEntry, whose schema class must be the property keyword, as a typed value
 * under a parent dsDirectoryKey. The value's type is read once, at construction, from the entry's
 * schema-class property. Reads go through a lazily built list of strings taken from the value
 * property collection, which is then converted according to that type. Writes check the type,
 * change the value property, commit, and call RefreshCache, which re-fetches the collection and
 * drops the cached list. CreateValue either returns an existing value by name or adds a new child
 * entry, stores the type name, and wraps it.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace CalnoRix.DS
{
    public class dsDirectoryValue : dsDirectoryItem
    {
        #region Member

        private dsDirectoryKey oKey;
        /// <summary>
        /// Set only by UpdateType during construction, so it stays fixed for the object's life;
        /// Data and every typed SetData overload dispatch on it.
        /// </summary>
        private e_DirectoryValueType nType;
        /// <summary>
        /// Cached string form of the entries, built on the first read of RawData; RefreshCache sets
        /// it back to null so the next read rebuilds it.
        /// </summary>
        private List<string> lstValues;
        private PropertyValueCollection oPVC;

        /// <summary>
        /// CreateValue stores a member's name, such as "TYPE_INT", in the new entry's schema-class
        /// property.
        /// </summary>
        public enum e_DirectoryValueType 
        {
            TYPE_UNKOWN      = 0,
            TYPE_STRING      = 1,
            TYPE_INT         = 2,
            TYPE_DATETIME    = 3,
            TYPE_MULTI_STRING = 4,
            TYPE_MULTI_INT     = 5,
            TYPE_MULTI_DATETIME = 6
        }
        
        #endregion Member


        #region Properties
        
        /// <summary>
        /// Converts each entry of oPVC with ToString on first access and keeps the result until
        /// RefreshCache clears it; an empty collection gives an empty list.
        /// </summary>
        private List<string> RawData
        {
            get
            {
                if (lstValues == null)
                {
                    lstValues = new List<string>();
                    foreach (object oTmp in oPVC)
                    {
                        lstValues.Add(oTmp.ToString());
                    }
                }
                return lstValues;
            }
        }
        
        /// <summary>
        /// Each missing level (the property or its value) leaves sType empty, which falls to the
        /// default branch and gives TYPE_UNKOWN, as does any string that matches none of the
        /// keywords.
        /// </summary>
        private void UpdateType()
        {
            string sType = "";
            if (_oDE.Properties[xNET.sConstLibrary.sDirectory_SchemaClassNameKeyword] != null)
                if (_oDE.Properties[xNET.sConstLibrary.sDirectory_SchemaClassNameKeyword].Value != null)
                    sType = _oDE.Properties[xNET.sConstLibrary.sDirectory_SchemaClassNameKeyword].Value.ToString();

            switch (sType)
            {
                case xNET.sConstLibrary.sDirectory_StringTypeKeyword: nType = e_DirectoryValueType.TYPE_STRING; break;
                case xNET.sConstLibrary.sDirectory_IntTypeKeyword: nType = e_DirectoryValueType.TYPE_INT; break;
                case xNET.sConstLibrary.sDirectory_DateTimeTypeKeyword: nType = e_DirectoryValueType.TYPE_DATETIME; break;
                case xNET.sConstLibrary.sDirectory_MultiStringTypeKeyword: nType = e_DirectoryValueType.TYPE_MULTI_STRING; break;
                case xNET.sConstLibrary.sDirectory_MultiIntTypeKeyword: nType = e_DirectoryValueType.TYPE_MULTI_INT; break;
                case xNET.sConstLibrary.sDirectory_MultiDateTimeTypeKeyword: nType = e_DirectoryValueType.TYPE_MULTI_DATETIME; break;
                default: nType = e_DirectoryValueType.TYPE_UNKOWN; break;
            }
        }

        /// <summary>
        /// For an unknown type the raw string list is returned unchanged, so callers may receive a
        /// List&lt;string&gt;, a scalar, or, for an empty multi-date value, null.
        /// </summary>
        public object Data
        {
            get 
            {
                object oRetData = null;
                
                switch (nType)
                {
                    case e_DirectoryValueType.TYPE_INT :      oRetData = GetData_Int(); break;
                    case e_DirectoryValueType.TYPE_STRING :   oRetData = GetData_String(); break;
                    case e_DirectoryValueType.TYPE_DATETIME : oRetData = GetData_DateTime(); break;
                    case e_DirectoryValueType.TYPE_MULTI_STRING : oRetData = GetData_MultiString(); break;
                    case e_DirectoryValueType.TYPE_MULTI_INT : oRetData = GetData_MultiInt(); break;
                    case e_DirectoryValueType.TYPE_MULTI_DATETIME : oRetData = GetData_MultiDateTime(); break;
                    default : oRetData = RawData; break;
                }

                return oRetData;
            }
        }

        public override string Path
        {
            // The parent's path and Name are joined with no separator added here.
            get { return oKey.Path + Name; }
        }
        
        public e_DirectoryValueType eType
        {
            get { return this.nType; }
        }

        public dsDirectoryKey Parent
        {
            get { return this.oKey; }
        }

        #endregion Properties


        #region Constructor
        
        public dsDirectoryValue(dsDirectoryKey oDKey, DirectoryEntry oDE) : base(oDE)
        {
            this.nType = e_DirectoryValueType.TYPE_UNKOWN;
            this.lstValues = null;
            this.oKey = oDKey;
            
            // The lowercased schema class name is compared with the constant, so the check only
            // passes if the constant is itself lowercase.
            if (oDE.SchemaClassName.ToLower() != xNET.sConstLibrary.sDirectory_PropertySchemaClassNameKeyword)
            {
                throw new Exception("Under a 'ValueItem' there can only lie more 'ValueItems'");
            }

            // RefreshCache must run before UpdateType so that oPVC is loaded; it also throws when
            // the value attribute is absent, which aborts construction.
            RefreshCache();

            UpdateType();
        }
        
        #endregion Constructor


        #region Methods

        /// <summary>
        /// Reloads the entry from the directory and re-reads the value collection. Because
        /// lstValues is reset, later reads of Data reflect the committed state and not the old
        /// cached list. It does nothing when _oDE is null.
        /// </summary>
        public void RefreshCache()
        {
            if (this._oDE != null)
            {
                _oDE.RefreshCache();
                oPVC = _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword];
                if (oPVC == null)
                    throw new Exception("The value '" + this.Path + "' is empty because it has no '" +
                                        xNET.sConstLibrary.sDirectory_ValueKeyword + "' attribute");

                this.lstValues = null;
            }
        }

        #region Set Data
        
        /// <summary>
        /// Has no type check of its own. Null and empty strings both end up clearing the property
        /// (Convert.ToString(null) gives ""), anything else replaces it with a single string. Any
        /// failure, including the commit, is rethrown with the original exception as the inner one.
        /// </summary>
        public void SetData(Object oData)
        {
            try
            {
                string sData = Convert.ToString(oData);

                if (string.IsNullOrEmpty(sData))
                {
                    _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword].Clear();
                }
                else
                {
                    _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword].Value = sData;
                }
                _oDE.CommitChanges();
                
                this.RefreshCache();
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to set the value of '" + this.Name + "': ", e);
            }
        }
        
        /// <summary>
        /// Each typed scalar overload refuses data that does not match nType and then delegates to
        /// the untyped SetData, so the write, commit and refresh happen in one place.
        /// </summary>
        public void SetData(string sData)
        {
            if (this.nType != e_DirectoryValueType.TYPE_STRING)
                throw new Exception("Type check of data does not match actual type of this 'ValueItem'");

            this.SetData((Object) sData);
        }
        
        public void SetData(int iData)
        {
            if (this.nType != e_DirectoryValueType.TYPE_INT)
                throw new Exception("Type check of data does not match actual type of this 'ValueItem'");

            this.SetData((Object) iData);
        }

        public void SetData(DateTime dtData)
        {
            if (this.nType != e_DirectoryValueType.TYPE_DATETIME)
                throw new Exception("Type check of data does not match actual type of this 'ValueItem'");
            
            // Dates are stored as text in the shared format so that GetData_DateTime can parse
            // them back with TryParseExact using the same format.
            this.SetData((Object) dtData.ToString(xNET.sConstLibrary.sGenerell_DataTimeFormat));
        }

        /// <summary>
        /// ClearData commits and refreshes on its own, so the old entries are already removed
        /// before the new ones are added and committed a second time. If a later step fails, the
        /// value is left cleared.
        /// </summary>
        public void SetData(List<string> lstData)
        {
            if (this.nType != e_DirectoryValueType.TYPE_MULTI_STRING)
                throw new Exception("Type check of data does not match actual type of this 'ValueItem'");
            
            try
            {
                // For an empty lstData the result is a value with no entries.
                ClearData();
                foreach (string sData in lstData)
                {
                    _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword].Add(sData);
                }
                _oDE.CommitChanges();
                
                this.RefreshCache();
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to set the value of '" + this.Name + "': ", e);
            }
        }
        
        public void SetData(List<int> lstData)
        {
            if (this.nType != e_DirectoryValueType.TYPE_MULTI_INT)
                throw new Exception("Type check of data does not match actual type of this 'ValueItem'");
            
            try
            {
                ClearData();
                foreach (int nData in lstData)
                {
                    _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword].Add(nData);
                }
                _oDE.CommitChanges();
                
                this.RefreshCache();
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to set the value of '" + this.Name + "': ", e);
            }
        }
        
        public void SetData(List<DateTime> lstData)
        {
            if (this.nType != e_DirectoryValueType.TYPE_MULTI_DATETIME)
                throw new Exception("Type check of data does not match actual type of this 'ValueItem'");
            
            try
            {
                ClearData();
                foreach (DateTime dtData in lstData)
                {
                    _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword].Add(dtData.ToString(
                        xNET.sConstLibrary.sGenerell_DataTimeFormat));
                }
                _oDE.CommitChanges();
                
                this.RefreshCache();
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to set the value of '" + this.Name + "': ", e);
            }
        }

        #endregion Set Data
        
        #region Clear Data / Value
        
        /// <summary>
        /// Removes every entry, commits at once, and refreshes so that RawData reflects the empty
        /// state.
        /// </summary>
        public void ClearData()
        {
            _oDE.Properties[xNET.sConstLibrary.sDirectory_ValueKeyword].Clear();
            _oDE.CommitChanges();

            RefreshCache();
        }
        
        #endregion Clear Data / Value

        #endregion Methods


        #region Static Methods
        
        /// <summary>
        /// Creates or fetches the value, then writes oData through the overload chosen below. Any
        /// exception, including a type mismatch from a typed SetData, is rethrown wrapped with the
        /// value's name.
        /// </summary>
        public static dsDirectoryValue CreateValue(dsDirectoryKey oDKey, string sName, e_DirectoryValueType eType, object oData)
        {
            try
            {
                dsDirectoryValue oValue = CreateValue(oDKey, sName, eType);

                // Each test checks the runtime type of oData before eType, so a string payload
                // always takes the string overload. For example, "5" with TYPE_INT reaches
                // SetData(string), which throws unless the stored type is TYPE_STRING.
                if (oData is string || eType == e_DirectoryValueType.TYPE_STRING)
                {
                    oValue.SetData(Convert.ToString(oData));
                }
                else if (oData is int || eType == e_DirectoryValueType.TYPE_INT)
                {
                    oValue.SetData(Convert.ToInt32(oData));
                }
                else if (oData is DateTime || eType == e_DirectoryValueType.TYPE_DATETIME)
                {
                    // When only eType matched, this cast throws if oData is null or of another
                    // type, and the exception is wrapped by the catch below.
                    oValue.SetData((DateTime) oData);
                }
                else if (oData is List<string> || eType == e_DirectoryValueType.TYPE_MULTI_STRING)
                {
                    oValue.SetData((List<string>) oData);
                }
                else if (oData is List<int> || eType == e_DirectoryValueType.TYPE_MULTI_INT)
                {
                    oValue.SetData((List<int>) oData);
                }
                else if (oData is List<DateTime> || eType == e_DirectoryValueType.TYPE_MULTI_DATETIME)
                {
                    oValue.SetData((List<DateTime>) oData);
                }
                else
                {
                    oValue.SetData(oData);
                }

                return oValue;
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to create the value '" + sName + "': ", e);
            }
        }

        /// <summary>
        /// An existing value with this name is returned as it is, and its stored type is not
        /// compared with eType.
        /// </summary>
        public static dsDirectoryValue CreateValue(dsDirectoryKey oDKey, string sName, e_DirectoryValueType eType)
        {
            try
            {
                if (oDKey.ValueExists(sName))
                {
                    return oDKey.GetValue(sName);
                }
                else
                {
                    DirectoryEntry oTmpDE;

                    // The parent is refreshed first so that Children reflects the current
                    // directory state before the new child is added.
                    oDKey.oDE.RefreshCache();
                    // The child is named with the value prefix plus sName, and the type name is
                    // committed before wrapping, so the constructor's UpdateType reads it back.
                    oTmpDE = oDKey.oDE.Children.Add(xNET.sConstLibrary.sValueTypePrefix + sName, xNET.sConstLibrary.sDirectory_PropertySchemaClassNameKeyword);
                    oTmpDE.Properties[xNET.sConstLibrary.sDirectory_SchemaClassNameKeyword].Value = eType.ToString();
                    oTmpDE.CommitChanges();
                                   
                    return new dsDirectoryValue(oDKey, oTmpDE);
                }
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to create the value '" + sName + "': ", e);
            }
        }

        #endregion Static Methods

        #region Helpers

        /// <summary>
        /// Only the first entry is used, so ["42", "7"] gives 42. An empty list, or a first entry
        /// that is not an integer, throws.
        /// </summary>
        private int GetData_Int()
        {
            System.Collections.Generic.List<string> tmpList = RawData;

            if (tmpList == null || tmpList.Count < 1)
                throw new System.Exception("There is no content in this value '" + this.Name + "' which could be interpreted as an 'Int'");

            int nData;
            if (int.TryParse(tmpList[0], out nData))
                return nData;
            
            throw new Exception("Content of this value '" + this.Name + "' can not be interpreted as an 'Int'");
        }

        /// <summary>
        /// Returns the first entry, or null when there are none.
        /// </summary>
        private string GetData_String()
        {
            System.Collections.Generic.List<string> tmpList = RawData;

            if (tmpList == null || tmpList.Count < 1)
                return null;
            else
                return tmpList[0];
        }

        private List<string> GetData_MultiString()
        {
            System.Collections.Generic.List<string> tmpList = RawData;

            return tmpList;
        }

        /// <summary>
        /// Entries that fail to parse are skipped silently, so ["1", "a", "3"] gives [1, 3]. An
        /// empty collection gives an empty list.
        /// </summary>
        private List<int> GetData_MultiInt()
        {
            List<int> lstRetData = new List<int>();
            int nTmpData;
 
            foreach (string sTmp in RawData)
            {
                if (int.TryParse(sTmp, out nTmpData))
                    lstRetData.Add(nTmpData);
            }

            return lstRetData;
        }
        
        /// <summary>
        /// An empty value gives default(DateTime) and does not throw. The parse uses the shared
        /// format and the current culture (null provider) and adjusts the result to UTC.
        /// </summary>
        private DateTime GetData_DateTime()
        {
            System.Collections.Generic.List<string> tmpList = RawData;
            if (tmpList == null || tmpList.Count < 1)
                return new DateTime();

            try
            {
                DateTime tmpTime;
                if (DateTime.TryParseExact(tmpList[0], xNET.sConstLibrary.sGenerell_DataTimeFormat, null,
                                           System.Globalization.DateTimeStyles.AdjustToUniversal, out tmpTime))
                    return tmpTime;

                // This throw is caught by the catch just below, so callers see it as the inner
                // exception of the "trying to get the value" message.
                throw new System.Exception(
                    "Content of this value '" + this.Name + "' can not be interpreted as an 'DateTime'");
            }
            catch (System.Exception e)
            {
                throw new System.Exception("An error occured while trying to get the value of '" + this.Name + "': ", e);
            }
        }

        private List<DateTime> GetData_MultiDateTime()
        {
            System.Collections.Generic.List<string> tmpList = RawData;
            List<DateTime> lstData = new List<DateTime>();
            DateTime tmpTime;

            // Unlike the multi-string and multi-int readers, an empty value yields null here
            // rather than an empty list. Entries that are not in the shared format are dropped.
            if (tmpList == null || tmpList.Count < 1)
                return null;
            
            try
            {
                foreach (string tmpData in tmpList)
                {
                    if (DateTime.TryParseExact(tmpData, xNET.sConstLibrary.sGenerell_DataTimeFormat, null,
                                               System.Globalization.DateTimeStyles.AdjustToUniversal, out tmpTime))
                        lstData.Add(tmpTime);
                }
                return lstData;
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while trying to get the value of '" + this.Name + "': ", e);
            }
        }

        #endregion Helpers
    }
}
