/*
 * Turns one directory object into a bindable row of up to nine named attribute values plus an
 * icon. It can be built from a dsBaseObject, a SearchResult or a DirectoryEntry. Each constructor
 * fills a fixed nine-slot array of name/value pairs in the order the names are given, and the
 * numbered properties read those slots by position. Exceptions during construction or lazy entry
 * retrieval are caught, and their message is kept in sLastError rather than thrown. The entry is
 * either taken from the caller or opened here from the search result path, and only an entry
 * opened here is disposed by the finalizer.
 */
using System;
using System.DirectoryServices;
using CalnoRix.DS;
using System.Drawing;
using System.Windows.Forms;
using CalnoRix.General;
using CalnoRix.API;

namespace CalnoRix.Controls.DS
{
    public class sxFlatBrowserItem :CalnoRix.Collections.sxBindableObject
    {
        /// <summary>
        /// Holds the message of the most recent caught exception; it stays null while nothing has
        /// failed.
        /// </summary>
        private string _sLastError;

        public string sLastError
        {
            get { return _sLastError; }
        }

        [sxReportableAttribute()]
        public System.DirectoryServices.DirectoryEntry oDE
        {
            get 
            {
                // With no entry set, the getter opens one from the search result path and marks it
                // as owned so the finalizer disposes it; when no search result was given, the
                // failure is caught below.
                if (_oDE == null)
                {
                    try
                    {
                        _oDE = new DirectoryEntry(_oSR.Path);
                        _bOwnsDE = true;
                    }
                    catch (Exception ex)
                    {
                        _sLastError = "An unexpected error occured while retrieving DirectoryEntry for FlatBrowserItem.\n" + ex.Message;
                        // Returns null instead of throwing, so callers must check sLastError to
                        // learn why.
                        return null;
                    }
                }
                return _oDE;
            }

        }

        /// <summary>
        /// Each value property reads a fixed slot; slots past the number of names given, or
        /// attributes the object lacks, yield null.
        /// </summary>
        [sxReportableAttribute()]
        public string sProp1Value { get{ return _arrProps[0].sValue;} }
        [sxReportableAttribute()]
        public string sProp2Value { get { return _arrProps[1].sValue; } }
        [sxReportableAttribute()]
        public string sProp3Value { get { return _arrProps[2].sValue; } }
        [sxReportableAttribute()]
        public string sProp4Value { get { return _arrProps[3].sValue; } }
        [sxReportableAttribute()]
        public string sProp5Value { get { return _arrProps[4].sValue; } }
        [sxReportableAttribute()]
        public string sProp6Value { get { return _arrProps[5].sValue; } }
        [sxReportableAttribute()]
        public string sProp7Value { get { return _arrProps[6].sValue; } }
        [sxReportableAttribute()]
        public string sProp8Value { get { return _arrProps[7].sValue; } }
        [sxReportableAttribute()]
        public string sProp9Value { get { return _arrProps[8].sValue; } }

        [sxReportableAttribute()]
        public string sProp1Name { get { return _arrProps[0].sName; } }
        [sxReportableAttribute()]
        public string sProp2Name { get { return _arrProps[1].sName; } }
        [sxReportableAttribute()]
        public string sProp3Name { get { return _arrProps[2].sName; } }
        [sxReportableAttribute()]
        public string sProp4Name { get { return _arrProps[3].sName; } }
        [sxReportableAttribute()]
        public string sProp5Name { get { return _arrProps[4].sName; } }
        [sxReportableAttribute()]
        public string sProp6Name { get { return _arrProps[5].sName; } }
        [sxReportableAttribute()]
        public string sProp7Name { get { return _arrProps[6].sName; } }
        [sxReportableAttribute()]
        public string sProp8Name { get { return _arrProps[7].sName; } }
        [sxReportableAttribute()]
        public string sProp9Name { get { return _arrProps[8].sName; } }
        [sxReportableAttribute()]
        public Image imgIcon { get { return _imgIcon; } }

        private DirectoryEntry _oDE;
        private bool _bOwnsDE;
        private Image _imgIcon;
        private SearchResult _oSR;

        //used internally to store props
        private s_PropSet[] _arrProps= new s_PropSet[9];
        /// <summary>
        /// Because this is a struct, the array holds nine default pairs with null strings from the
        /// start, and writes through _arrProps[i] change the stored element in place.
        /// </summary>
        private struct s_PropSet
        {
            public string sValue;
            public string sName;
        }

        #region Constructors

        /// <summary>
        /// Initialize object from DS Item.
        /// </summary>
        public sxFlatBrowserItem(string[] arrPropsNames, dsBaseObject oDSBaseObject, bool bParseDN)
        {
            try
            {
                //Initialize the item from object properties
                _oSR = null;
                // The entry belongs to the caller's object, and _bOwnsDE stays false, so the
                // finalizer leaves it open.
                _oDE = oDSBaseObject.oDE;
                _imgIcon = oDSBaseObject.imgIcon;
                // GetUpperBound gives the last index, so three names give iUpper 2 and fill slots
                // 0 to 2. A tenth name throws at index 9, the catch records it, and slots already
                // filled keep their values.
                int iUpper = arrPropsNames.GetUpperBound(0);
                for (int i = 0; i <= iUpper; i++)
                {
                    _arrProps[i].sName = arrPropsNames[i];
                    if (_oDE.Properties[arrPropsNames[i]].Value != null)
                    {
                        // Only the first value of a multi-valued attribute is kept.
                        _arrProps[i].sValue = _oDE.Properties[arrPropsNames[i]][0].ToString();
                        // The name test is case-insensitive through ToLower, and the DN is
                        // reformatted only when bParseDN is set.
                        if (bParseDN && _arrProps[i].sName.ToLower() == "distinguishedname") _arrProps[i].sValue = dsHelper.ParseDN(_arrProps[i].sValue);
                   }
                }
            }
            catch (Exception ex)
            {
                _sLastError = "An unexpected error occured while initializing FlatBrowserItem (with dsBaseObject).\n" + ex.Message;
            }
        }

        /// <summary>
        /// Initialize object from Search Result.
        /// </summary>
        public sxFlatBrowserItem(string[] arrPropsNames, SearchResult oSR, bool bParseDN)
        {
            try
            {
                //Initialize the item from search result
                _oSR = oSR;
                int iUpper = arrPropsNames.GetUpperBound(0);
                for (int i = 0; i <= iUpper; i++)
                {
                    _arrProps[i].sName = arrPropsNames[i];
                    // Guards against an attribute that is absent or has no values before indexing
                    // its first value.
                    if (oSR.Properties[arrPropsNames[i]] != null && oSR.Properties[arrPropsNames[i]].Count > 0)
                    {
                        // Convert.ToString returns an empty string for a null value instead of
                        // throwing.
                        _arrProps[i].sValue = Convert.ToString(oSR.Properties[arrPropsNames[i]][0]);
                        if (_arrProps[i].sName.ToLower() == "objectclass" || _arrProps[i].sName.ToLower() == "objectcategory")
                        {
                            int iCount = oSR.Properties[arrPropsNames[i]].Count;
                            // The icon comes from the last value. For example, the values top,
                            // person, user give iCount 3, so index 2 picks user.
                            _imgIcon = dsHelper.GetImage(oSR.Properties[arrPropsNames[i]][iCount - 1].ToString());
                        }
                        if (bParseDN && _arrProps[i].sName.ToLower() == "distinguishedname") _arrProps[i].sValue = dsHelper.ParseDN(_arrProps[i].sValue);
                    }
}
                // Only when no class attribute produced an icon is an entry opened to read its
                // schema class name; this entry is owned and later finalized.
                if (_imgIcon == null)
                {
                    _oDE = new DirectoryEntry(oSR.Path);
                    _bOwnsDE = true;
                    _imgIcon = dsHelper.GetImage(_oDE.SchemaClassName);
                }
            }
            catch (Exception ex)
            {
                _sLastError = "An unexpected error occured while initializing FlatBrowserItem (With search result).\n" + ex.Message;
            }
        }

        /// <summary>
        /// Initialize from a directory entry
        /// </summary>
        public sxFlatBrowserItem(string[] arrPropsNames, DirectoryEntry oDE, bool bParseDN)
        {
            try
            {
                //Initialize the item from object properties
                _oSR = null;
                _oDE = oDE;
                // In a new instance _imgIcon is still null here, so the icon always comes from the
                // schema class name.
                if (_imgIcon == null)
                {
                    _imgIcon = dsHelper.GetImage(_oDE.SchemaClassName);
                }
                int iUpper = arrPropsNames.GetUpperBound(0);
                for (int i = 0; i <= iUpper; i++)
                {
                    _arrProps[i].sName = arrPropsNames[i];
                    if (_oDE.Properties[arrPropsNames[i]].Value != null)
                    {
                        _arrProps[i].sValue = _oDE.Properties[arrPropsNames[i]][0].ToString();
                        if (bParseDN && _arrProps[i].sName.ToLower() == "distinguishedname") _arrProps[i].sValue = dsHelper.ParseDN(_arrProps[i].sValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shares its message text with the dsBaseObject constructor, so the text alone
                // does not show which constructor failed.
                _sLastError = "An unexpected error occured while initializing FlatBrowserItem (with dsBaseObject).\n" + ex.Message;
            }

        }

        /// <summary>
        /// An entry this item opened itself is disposed from the finalizer, so the connection is held
        /// until collection; an entry passed in by the caller is left to its owner.
        /// </summary>
        ~sxFlatBrowserItem()
        {
            try
            {
                // Disposes only entries this item opened itself, as recorded by _bOwnsDE.
                if (_bOwnsDE && _oDE != null)
                    _oDE.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions in the finalizer are written to debug output rather than allowed to
                // escape.
                apiHelperFunctions.OutputDebugString("An error occured in ~sxFlatBrowserItem " + sxDebug.GetRecursiveException(ex, ", "));
            }
        }

        #endregion
    }
}
