using System;
using System.DirectoryServices;
using System.Diagnostics;
using CalnoRix.DS;

namespace CalnoRix.Controls.DS
{
    /// <summary>
    /// Object type which holds the results of a dsQuery object, must be used to populate sxGridObjectResult control, or any other display control.
    /// </summary>
    public class dsSearchResultItem : CalnoRix.Collections.sxBindableObject
    {
        private string _sObjectName;
        private e_ADType _eObjectType;
        private string _sObjectPath;
        private string _sDescription;
        private string _sLastError;
        private DirectoryEntry _oDE;
        private bool _bSelected;
        private string _sDomain;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oDE">DirectoryEntry of the item</param>
        public dsSearchResultItem(DirectoryEntry oDE)
        {
            // Any failure while reading properties is stored in sLastError, not thrown, so a
            // partly filled item can still be listed. _oDE stays null if the failure happens
            // before it is assigned.
            try
            {
                // ToString on a missing "name" value throws and is caught below. For Description,
                // Convert.ToString turns a missing value into an empty string.
                _sObjectName = oDE.Properties["name"].Value.ToString();
                _eObjectType = dsHelper.GetADType(oDE);
                _sDescription = Convert.ToString(oDE.Properties["Description"].Value);
                _oDE = oDE;
                // sDN reads through _oDE, so _oDE has to be assigned before this line.
                _sObjectPath = dsHelper.ParseDN(sDN);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                _sLastError = ex.Message;
            }
        }

        ~dsSearchResultItem()
        {
            if (_oDE != null) _oDE.Dispose();
        }


        /// <summary>
        /// Domain where the object resides
        /// </summary>
        public string sDomain
        {
            // Cached after the first lookup. This throws if the constructor failed before _oDE was
            // set.
            get
            {
                if (_sDomain != null) return _sDomain;
                _sDomain = dsDomain.GetDomainFQDNFromPath(_oDE.Path);
                return _sDomain;
            }
        }

        /// <summary>
        /// Name of the item
        /// </summary>
        public string sObjectName
        {
            get
            {
                return _sObjectName;
            }
        }

        /// <summary>
        /// Type of object as a string value
        /// </summary>
        public string sObjectType
        {
            get
            {
                return _eObjectType.ToString();
            }
        }

        /// <summary>
        /// Path in AD of the object (user\\Domain)
        /// </summary>
        public string sObjectPath
        {
            get
            {
                return _sObjectPath;
            }
        }

        /// <summary>
        /// Description given by AD for the current object
        /// </summary>
        public string sDescription
        {
            get
            {
                return _sDescription;
            }
        }

        /// <summary>
        /// Corresponding image for the object type (eObjectType)
        /// </summary>
        public System.Drawing.Image imgIcon
        {
            get
            {
                return dsHelper.GetImage(_eObjectType);
            }
        }

        public string sLastError
        {
            get
            {
                return _sLastError;
            }
        }

        public string sDN
        {
            get
            {
                // Clears _sLastError on each call, which also clears any error left by the
                // constructor.
                try
                {
                    _sLastError = null;
                    return _oDE.Properties["distinguishedName"].Value.ToString();
                }
                catch (Exception e)
                {
                    _sLastError = "Error retrieving '" + _sObjectPath + "' DN.\n" + e.Message;
                    return null;
                }
            }
        }

        public DirectoryEntry oDE { get { return _oDE; } }

        /// <summary>
        /// Raises a change notification so bound lists refresh the selection state.
        /// </summary>
        public bool bSelected { get { return _bSelected; } set { _bSelected = value; FirePropertyChanged("bSelected"); } }
        public e_ADType eObjectType { get { return _eObjectType; } }
    }
}
