/*
 * Holds the data used when installing extra software: a registry entry record (hive, subkey, value
 * name, value, kind) and a shortcut helper that checks, creates and deletes ".lnk" files. The
 * shortcut helper builds links through the Windows Script Host COM object. Before saving, it turns
 * an administrative-share UNC target into a local drive path. Failures during creation or deletion
 * are rethrown as exceptions carrying resource-formatted messages.
 */
using System;
using Microsoft.Win32;
using System.IO;

using System.Windows.Forms;

namespace CalnoRix.Servers
{
    /// <summary>
    /// This class is  used when installing extra software. There is to be a configuration file in the same directory as the installer. This configuration file contains the registry entries of the configuration. The uninstaller file will also be a part of the same directory. This file gets the configurartion from the configuration file.
    /// </summary>
    public class sxInstallerRegistryEntry
    {
        public sxInstallerRegistryEntry(RegistryHive Hive, string Sub, string KeyName, object Value, RegistryValueKind ValKind)
        {
            _eRegHive = Hive;
            _sSubKey = Sub;
            _sKeyName = KeyName;
            _oValue = Value;
            _eValKind = ValKind;
        }

        /// <summary>
        /// Without a kind argument the field initializer applies, so oValKind reports String.
        /// </summary>
        public sxInstallerRegistryEntry(RegistryHive Hive, string Sub, string KeyName, object Value)
        {
            _eRegHive = Hive;
            _sSubKey = Sub;
            _sKeyName = KeyName;
            _oValue = Value;
        }
        public RegistryHive RegHive
        {
            get
            {
                return _eRegHive;
            }
            set
            {
                _eRegHive = value;
            }
        }
        public RegistryValueKind oValKind
        {
            get
            {
                return _eValKind;
            }
        }

        public string sSubKey
        {
            get
            {
                return _sSubKey;
            }
            set
            {
                _sSubKey = value;
            }
        }
        public string sKeyName
        {
            get
            {
                return _sKeyName;
            }
        }
        public object Value
        {
            get
            {
                return _oValue;
            }
        }

        private RegistryValueKind _eValKind = RegistryValueKind.String;
        private string _sSubKey = null;
        private string _sKeyName = null;
        private object _oValue = null;
        /// <summary>
        /// The default is the enum value zero, which is what the property returns if the hive is
        /// never set.
        /// </summary>
        private RegistryHive _eRegHive = default(RegistryHive);

        // End of Class sxInstallerregistryentry
    }

    /// <summary>
    /// This class class contains a shortcut path and name 
    /// </summary>
    public class sxInstallerShortcut
    {
        public string sTarget
        {
            get
            {
                return _sTarget;
            }
        }
        public string sFullPath
        {
            get
            {
                return _sFullPath;
            }
        }
        public bool bOverride
        {
            get
            {
                return _bOverride;
            }
            set
            {
                _bOverride = value;
            }
        }

        public sxInstallerShortcut(string sLinkFullPath, string sTargetPath)
        {
            _sFullPath = sLinkFullPath;
            _sTarget = sTargetPath;
        }

        private string sLocalTargetPath
        {
            get
            {
                if (_sTarget == null)
                {
                    throw new Exception("TargetPath not set");
                }
                string sResult;

                if (_sTarget.LastIndexOf(@"\") < 0)
                {
                    sResult = _sTarget;
                }
                else
                {
                    // The search for a backslash starts at index 2, past a leading "\\", so the
                    // server part is dropped and "$" becomes ":". For example,
                    // "\\srv01\c$\Tools\app.exe" finds the backslash at index 7 and yields
                    // "c:\Tools\app.exe". Every "$" in the remainder is replaced, not only the
                    // share marker.
                    sResult = _sTarget.Substring(1 + _sTarget.IndexOfAny(@"\".ToCharArray(), 2)).Replace("$", ":");
                }
                return sResult;
            }
        }

        string _sTarget = null;
        string _sFullPath = null;
        /// <summary>
        /// Defaults to true, so Create replaces an existing link unless this is switched off.
        /// </summary>
        bool _bOverride = true;

        public bool Exists
        {
            get
            {
                // sFullPath is stored without the extension; Exists, Create and Delete each append
                // ".lnk".
                string sFullPathExtended = _sFullPath + ".lnk";
                System.IO.FileInfo oFileInfo = new System.IO.FileInfo(sFullPathExtended);
                return oFileInfo.Exists;
            }
        }

        public void Create()
        {
            string sFullPathExtended = _sFullPath + ".lnk";
            System.IO.FileInfo oFileInfo = new System.IO.FileInfo(sFullPathExtended);
            if (oFileInfo.Exists)
            {
                if (_bOverride)
                {
                    // This delete runs outside the try block, so a failure here surfaces as the
                    // original IO exception, not the wrapped one.
                    oFileInfo.Delete();
                }
                else
                {
                    return;
                }
            }

            try
            {
                IWshRuntimeLibrary.WshShell oShell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut Link = (IWshRuntimeLibrary.IWshShortcut)oShell.CreateShortcut(oFileInfo.FullName);
                // A null target makes sLocalTargetPath throw inside the try, so it is reported
                // through the ErrorCreateShortcut message.
                Link.TargetPath = sLocalTargetPath;
                Link.Save();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(libCalnoRixCommon.Properties.Resources.ErrorCreateShortcut, ex.Message));
            }
        }

        public void Delete()
        {
            Delete(_sFullPath);
        }
        public static void Delete(string sFullPath)
        {
            string sFullPathExtended = sFullPath + ".lnk";
            System.IO.FileInfo oFileInfo = new System.IO.FileInfo(sFullPathExtended);
            // A missing link is not an error; the method simply returns.
            if (!oFileInfo.Exists)
            {
                return;
            }

            try
            {
                oFileInfo.Delete();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(libCalnoRixCommon.Properties.Resources.ErrorDeleteShorcut, ex.Message));
            }
        }
    }

}
