using System;
using libCalnoRixCommon;
using libCalnoRixCommon.Properties;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;


namespace CalnoRix.Servers
{
    //This class implements a remote command that can be used to deploy
    //applications to remote windows based machines. The connection - as defined
    //in the base class is used to access the remote windows registry and the remote file
    //system in order to deploy applications.

    public class sxInstallerCommand : sxCommandsBase
    {
        //the session of the user to which the software entries are to be bound
        //to if the deployment is a per user one
        private sxSession _oSession = null;
        
        //This variable is used to determine if the deployment is a classical windows
        //application installation or if the application is to be installed only for a certain
        //user on the server by default the installation is a classical windows installation.
        private bool _bAllUsers = true;

        //The new folder on the remote machine to where files are to be copied
        private string _sApplicationFolder = null;

        //The local source folder from where the files are to be copied
        //to the client in order to install the application
        private string _sLocalPathToApplication = null;

        //This is the name that is displayed in the application list in the control panel
        private string _sProductName = null;

        //the start menu/pograms shortcuts of the application to be installed
        //we assume that the application may have a start menu icon list, so we
        //have a list of shortcuts. The shortcuts must be full qualified.
        private List<sxInstallerShortcut> _colShortcuts = new List<sxInstallerShortcut>();
        private List<sxInstallerRegistryEntry> _colRegistryEntries = new List<sxInstallerRegistryEntry>();

        //additional files that are copied on the remote machine, but may not be
        //in the source folder, such as the installed Microsoft framework
        private List<string> _colAdditionalFiles = null;

        //the application name for displaying in the add/remove uninstall application
        //windows control panel. The _sAppWizDisplayName  is the DisplayName entry in the
        //registry, while the _sAppWizUnInstallString is the UninstallString entry - the
        //application to be run in order to remove the installed application.
        private string _sAppWizDisplayName = null;
        private string _sAppWizUnInstallString = null;
        private string _sAppWizIconPath = null;


        //Event handler delegates declaration
        private System.ComponentModel.CancelEventHandler evntBeforeInstallHandler;
        private System.ComponentModel.CancelEventHandler evntBeforeUninstallHandler;

        private sxRPCProtocol oProtocol
        {
            get
            {
                // A null base protocol gives null here, which the callers check for. A base of any
                // other type throws InvalidCastException.
                sxRPCProtocol oRPC = (sxRPCProtocol)this._oProtocolBase;
                return oRPC;
            }
        }
        

        #region "Events / Handler"

        //define the event that is triggered before we are running the install procedure
        //this gives the subscriber or the end-user a chance to add sxInstallerRegistryEntries or sxInstallerShortcuts.

        public event System.ComponentModel.CancelEventHandler evntBeforeInstall
        {
            add
            {
                evntBeforeInstallHandler += value;
            }
            remove
            {
                evntBeforeInstallHandler -= value;
            }
        }

        public event System.ComponentModel.CancelEventHandler evntBeforeUninstall
        {
            add
            {
                evntBeforeUninstallHandler += value;
            }
            remove
            {
                evntBeforeUninstallHandler -= value;
            }
        }

    
        //this fires the evntBeforeInstall///
        protected virtual bool FireBeforeInstall()
        {
            if (evntBeforeInstallHandler != null)
            {
                System.ComponentModel.CancelEventArgs oArgs = new System.ComponentModel.CancelEventArgs();
                
                // All subscribers share one args object, so the Cancel value left by the last
                // handler decides the result.
                evntBeforeInstallHandler(this, oArgs);

                //we need to propagate the the cancel setting to the App that has hooked itself
                //in the event handler

                if (oArgs.Cancel == true)
                    return false;
            }
            return true;
        }

        //thsi fires the event evntBeforeUninstall///
        protected virtual bool FireBeforeUninstall()
        {
            if (evntBeforeUninstallHandler != null)
            {
                System.ComponentModel.CancelEventArgs oArgs = new System.ComponentModel.CancelEventArgs();
                
                // All subscribers share one args object, so the Cancel value left by the last
                // handler decides the result.
                evntBeforeUninstallHandler(this, oArgs);

                //we need to propagate the the cancel setting to the App that has hooked itself
                //in the event handler

                if (oArgs.Cancel == true)
                    return false;
            }
            return true;
        }

        #endregion "Events"

        #region "Properties"

        //the uninstall reg path
        private string sUninstallPath
        {
            get
            {
                string sUninstallApp = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + _sProductName + "\\";
                return sUninstallApp;

            }
        }

        //the drive part of a common folder on the remote system as share name
        private string SystemDrive
        {
            get
            {
                string sFolder = GetCommonApplicationData("<common folder name>");
                string sPrefix = @"\\" + oProtocol.sServerName + @"\";

                int iStart = sPrefix.Length;
                int iEnd = sFolder.IndexOf(@"\", iStart);

                // GetCommonApplicationData returns a UNC path with the drive written as a share.
                // For "\\srv\C$\Data" the prefix "\\srv\" is 6 long, the next backslash is at 8,
                // and the result is "C$".
                return sFolder.Substring(iStart, iEnd - iStart);
            }
        }

        //the profile path of the session user on the remote system
        private string UserProfilePath
        {
            get
            {
                if (oProtocol == null)
                    throw new Exception(Resources.ErrorRPCConnection);

                RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, oProtocol.sServerName);

                if (regKey == null)
                    throw new Exception(Resources.ErrorRemoteRegistryAccess);

                // oSession must be set here; with it null, this line throws.
                string sOID = _oSession.oSID.ToString();

                RegistryKey oSubKey = regKey.OpenSubKey("<profile list key>" + sOID);
                // DoNotExpandEnvironmentNames keeps the variable as text, so the replacement below
                // can put in the remote drive share instead of a value from this machine's
                // environment.
                string sResult = Convert.ToString(oSubKey.GetValue("<profile path value>", null, RegistryValueOptions.DoNotExpandEnvironmentNames));

                if (sResult == null)
                    throw new Exception(String.Format(Resources.ErrorResolve, "<profile path name>", oProtocol.sServerName));

                //substitute the system drive variable
                sResult = sResult.Replace("<system drive variable>", SystemDrive);

                return sResult;
            }
        }

        //the product name
        public string sProductName
        {
            get
            {
                return _sProductName;
            }
        }

        //if the install should be bound to all users
        //this may ist the default behavior for a classical install with
        //installer routines
        //can be set and read
        public bool bAllUsers
        {
            get
            {
                return _bAllUsers;
            }
            set
            {
                _bAllUsers = value;
            }
        }

        
        //the application folder settings through a custom UNC path
        //possibly constructed by the base class getters
        //this is the folder on the remote machine - this is always a UNC path
        //on remote system with no need of a share for accessing
        public string sApplicationFolder 
        {
            get 
            {
                // The default is read from the remote registry once and then cached. Set this
                // property before Install or Uninstall to override it; a later change to
                // ProgramFiles is not picked up.
                if (_sApplicationFolder == null)
                    _sApplicationFolder = this.ProgramFiles + @"\" + _sProductName;

                return _sApplicationFolder;
            }

            set 
            {
                _sApplicationFolder = value;
            }
        }


        //local application folder for storing the files
        //this is the folder on the local machine that is to be copied to the
        //remote folder when intalling a new application
        public string sLocalFolderForSourceFiles
        {
            get
            {
                return _sLocalPathToApplication;
            }

            set
            {
                _sLocalPathToApplication = value;
            }
        }

        
        //the list of shortcuts and registry entries
        //to be updated or created in an install procedure
        public List<sxInstallerShortcut> Shortcuts
        {
            get
            {
                return _colShortcuts;
            }
        }

        public List<sxInstallerRegistryEntry> RegistryEntries
        {
            get
            {
                return _colRegistryEntries;
            }
        }

        //the session object
        public sxSession oSession
        {
            get
            {
                return _oSession;
            }
            set
            {
                _oSession = value;
            }
        }

        //determine if the target machine has the .net 2.0 framework installed
        public bool bHasFrameWork
        {
            get
            {
                string sVersion = HighestFrameworkOnDatabaseServer();

                if (sVersion == null)
                    return false;

                try
                {
                    // NDP subkey names start with 'v', so index 1 holds the major digit;
                    // "v2.0.50727" gives 2. A non-digit makes GetNumericValue return -1 (false),
                    // and a name shorter than two chars throws and lands in the catch.
                    int iVionNr = (int)Char.GetNumericValue(sVersion[1]);

                    if (iVionNr >= 2)
                        return true;
                    else
                        return false;

                }
                catch
                {
                    return false;
                }
            }
        }

        //app wizard display name
        public string sAppWizDisplayName
        {
            get
            {
                return _sAppWizDisplayName;
            }
            set
            {
                _sAppWizDisplayName = value;
            }
        }

        //app wiz uninstall path
        public string sAppWizUnInstallString
        {
            get
            {
                return _sAppWizUnInstallString;
            }
            set
            {
                _sAppWizUnInstallString = value;
            }
        }

        //app uninstall icon path
        public string sAppWizIconPath
        {
            get
            {
                return _sAppWizIconPath;
            }
            set
            {
                _sAppWizIconPath = value;
            }
        }

        //get the Desktop folder on the remote system
        public string DesktopFolder
        {
            get
            {
                // The per-user branch needs oSession; without it GetCurrentUserData throws
                // ErrorSessionBinding.
                if (_bAllUsers == true)
                    return GetCommonApplicationData("Common Desktop");
                else
                    return GetCurrentUserData("Desktop");
                
            }
        }

        //get the Quick Launch folder on the remote system
        public string QuickLunchFolder
        {
            get
            {
                // The per-user branch needs oSession; without it GetCurrentUserData throws
                // ErrorSessionBinding.
                if (_bAllUsers == true)
                    return GetCommonApplicationData("Common AppData") + @"\Microsoft\Internet Explorer\Quick Launch";
                else
                    return GetCurrentUserData("AppData") + @"\Microsoft\Internet Explorer\Quick Launch";
            }
        }

        //the startmenu folder as UNC path on the remote machine
        //this is the UNC path.
        public string StartMenuFolder
        {
            get
            {
                // The per-user branch needs oSession; without it GetCurrentUserData throws
                // ErrorSessionBinding.
                if (_bAllUsers == true)
                    return GetCommonApplicationData("Common Programs") + @"\";
                else
                    return GetCurrentUserData("Programs") + @"\";
            }
        }

        //the program files of the remote server
        //resolved through the remote registry
        public string ProgramFiles
        {
            get
            {
                if (oProtocol == null)
                    throw new Exception(Resources.ErrorRPCConnection);

                string sKey = @"Software\Microsoft\Windows\CurrentVersion";
                RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, oProtocol.sServerName); ;

                if (regKey == null)
                    throw new Exception(Resources.ErrorRemoteRegistryAccess);

                RegistryKey oSubKey = regKey.OpenSubKey(sKey);
                string sResult = Convert.ToString(oSubKey.GetValue("ProgramFilesDir", null));

                if (sResult == null)
                    throw new Exception(String.Format(Resources.ErrorProgramFilesResolve, oProtocol.sServerName));

                // The drive colon becomes the administrative share, so "C:\Program Files" on
                // server srv becomes "\\srv\C$\Program Files".
                string sPath = @"\\" + oProtocol.sServerName + @"\" + sResult.Replace(':', '$');
                return sPath;
            }
        }

        //any additional files to be copied to the remote system
        //such as the .net frame work installer or the like
        public List<string> colAdditionalFiles
        {
            get
            {
                // The list is created on first access, so callers can add to it at any time
                // without a null check.
                if (_colAdditionalFiles == null)
                    _colAdditionalFiles = new List<string>();

                return _colAdditionalFiles;
            }
        }

        //determine if there already exists a classical installation
        //i.e look for the presence of the application file
        public bool bClassicInstalled
        {
            get
            {
                string sTarget = this.sApplicationFolder + @"\<application file>";

                bool bExists = System.IO.File.Exists(sTarget);

                return bExists;
            }
        }
        #endregion "Properties"


        //constructors ////

        public sxInstallerCommand(sxRPCProtocol oProtocol, string ProductName) : base(oProtocol)
        {
            _oSession = null;
            _bAllUsers = true;
            this._sLocalPathToApplication = null;
            _sProductName = null;

            _colShortcuts = new List<sxInstallerShortcut>();
            _colRegistryEntries = new List<sxInstallerRegistryEntry>();

            this.evntBeforeInstallHandler = null;
            this.evntBeforeUninstallHandler = null;

            // The product name is part of every uninstall key path, and it is also the default
            // folder name under ProgramFiles.
            _sProductName = ProductName;
        }
      
        //perform an install on the remote system
        //by accessing the remote file system and the remote registry
        public bool Install()
        {

            try
            {

                _sLastError = null;

                //this requests the subscriber to do something, before the insaller is running.
                //This means that it gives the subscriber of this event the possibility to add
                //additional: shortcuts, files, registry entries, registry values for being taking
                //into account in the install process
                if (FireBeforeInstall() == false)
                    return false;

                //copy the all files from
                //the source application folder to the destination folder
                //based on the remote URL where the files are to be copied to
                CopySourceFiles();

                //create the registry entries in the appropriate places
                //such as defining the ability of the application to appear in the
                //app wizard on the remote system
                CreateRegistryEntries();

                //write the registry entries and record them below the
                //uninstall key of the product for a later removal
                CreateRegistryKeysLinux();

                //create the shurtcuts that are to be taken into consideration
                //for a class application install
                CreateShortcuts();


                return true;

            }
            catch (Exception e)
            {
                // Steps already done before the exception are not rolled back; the caller only
                // gets false and the message.
                _sLastError = e.Message;
                return false;
            }
        }

        //returns the relative path from an absolute UNC path - much like the Path.GetRelativePath
        public string GetRelativePath(string sPath)
        {
            bool bRelative = sPath.LastIndexOf(":") >= 0;

            //if the path does not hold the marker we can not construct
            //a relative path so we return the path as is
            if (bRelative == false)
                return sPath;

            // Only a path holding a ':' is shortened; any other path comes back unchanged. The
            // search for the next backslash starts at index 2 to step over a leading "\\". For
            // example, "\\srv\C:\App" finds the backslash at index 5 and returns "C:\App"; any '$'
            // in the rest turns back into ':'.
            return sPath.Substring(sPath.IndexOfAny(new char[] {'\\'}, 2) + 1).Replace('$' , ':');
        }


        //add the app wizard entries to the registry entries to be created
        private void CreateRegistryEntries()
        {
            //this is for the app wizard feature:
            //Instead of delivering 'something'.exe /uninstall as UninstallString,
            //you specify 'something'.exe /silentuninstall in your UninstallString.
            
            RegistryEntries.Add(new sxInstallerRegistryEntry(Microsoft.Win32.RegistryHive.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + this._sProductName, "DisplayName",
                                this._sAppWizDisplayName));

            // DisplayName and UninstallString are always added, even when null; DisplayIcon is
            // only added when a path is set.
            RegistryEntries.Add(new sxInstallerRegistryEntry(Microsoft.Win32.RegistryHive.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + this._sProductName, "UninstallString",
                                this._sAppWizUnInstallString));


            if (!string.IsNullOrEmpty(_sAppWizIconPath))
                RegistryEntries.Add(new sxInstallerRegistryEntry(Microsoft.Win32.RegistryHive.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + this._sProductName, "DisplayIcon",
                                     _sAppWizIconPath));
            
        }

        //perform an unstall on the remote system
        //by accessing the remote file system and the remote registry
        public bool Uninstall()
        {
            RegistryKey regKey;
            try
            {
                _sLastError = null;

                //this requests the subscriber to do something, before the uninsaller is running.
                if (FireBeforeUninstall() == false)
                    return false;


                //removes the created registry values
                RemoveAppData();

                //removes the shortcut entries
                RemoveShortcuts();

                //removes the installed files from the machine
                RemoveInstalledFiles();

                //and finally remove the item from the app wiz 
                //uninstall list
                regKey = RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, oProtocol.sServerName);
                // CreateSubKey opens the Uninstall key writable, which DeleteSubKeyTree needs; if
                // the key is missing it is created.
                regKey = regKey.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\");
                // This must come last: the record subkeys under the product key are what
                // RemoveAppData and RemoveShortcuts read, and this call deletes them with the
                // tree.
                regKey.DeleteSubKeyTree(_sProductName);

                // RemoveInstalledFiles reports errors in _sLastError without throwing. A failed
                // folder delete therefore still lets the registry cleanup run, but makes the
                // result false.
                return String.IsNullOrEmpty(_sLastError);

            }
            catch (Exception e)
            {
                _sLastError = e.Message;

                return false;
            }
        }

        //Removes the installed folder from the remote system
        private void RemoveInstalledFiles()
        {
            try
            {
                // The whole folder is deleted recursively. An error is recorded instead of thrown,
                // so Uninstall still removes the app wizard entry.
                Directory.Delete(this.sApplicationFolder, true);
            }
            catch (Exception e)
            {
                _sLastError = e.Message;
            }
        }

        //copy all files from the WHOLE source folder to the target folder recursive
        private void CopySourceFiles()
        {
            this.CopySourceFiles(sLocalFolderForSourceFiles, sApplicationFolder);

            //copy additional files if requested
            this.CopyAdditionalFiles(sApplicationFolder);
        }

        //create the shortcuts and record them below the uninstall key
        //of the product for a later removal
        private void CreateShortcuts()
        {
            int i = 1;
            foreach (sxInstallerShortcut oEntry in _colShortcuts)
            {
                oEntry.Create();

                RegistryKey srLUx = RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, oProtocol.sServerName);

                // A fixed segment name is used for all-users installs. It must be the same string
                // as in CreateRegistryKey, so that shortcut and registry records sit under one
                // segment.
                string sUser = "XwGMCxxj";

                if (bAllUsers == false)
                    sUser = this._oSession.oSID.ToString();

                // Each shortcut is recorded as Uninstall\<product>\<user>\Shortcuts\<n>, with n
                // starting at 1 on every call. A repeated install overwrites the same numbers, and
                // RemoveShortcuts reads these records back.
                srLUx = srLUx.CreateSubKey(this.sUninstallPath + @"\" + sUser + @"\Shortcuts\" + i.ToString());

                srLUx.SetValue("Shortcut", oEntry.sFullPath);
                i++;
            }
        }

        //removes the shrortcuts recorded under remote registry
        private void RemoveShortcuts()
        {
            RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, oProtocol.sServerName);

            // OpenSubKey returns null when the product key does not exist, so the next call throws
            // and Uninstall turns that into false.
            regKey = regKey.OpenSubKey(this.sUninstallPath, true);

            string[] saKeys = regKey.GetSubKeyNames();

            if (saKeys == null || saKeys.Length <= 0)
                return;

            foreach (string sSub in saKeys)
            {
                // Each subkey of the product key is one user segment, either the fixed all-users
                // name or a SID.
                RemoveSystemShortckut(regKey.OpenSubKey(sSub, true));
            }
        }


        //removes the registry values recorded under remote registry
        private void RemoveAppData()
        {
            RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, oProtocol.sServerName);

            regKey = regKey.OpenSubKey(this.sUninstallPath, true);

            string[] saKeys = regKey.GetSubKeyNames();

            if (saKeys == null || saKeys.Length <= 0)
                return;

            foreach (string sSub in saKeys)
            {
                // Each subkey of the product key is one user segment, either the fixed all-users
                // name or a SID.
                RemoveSystemAppData(regKey.OpenSubKey(sSub, true));
            }
        }


        //get a specific target folder in the remote user context
        private string GetCommonApplicationData(string sFolderName)
        {
            if (oProtocol == null)
                throw new Exception(Resources.ErrorRPCConnection);

            string sKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
            RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, oProtocol.sServerName);

            if (regKey == null)
                throw new Exception(Resources.ErrorRemoteRegistryAccess);

            RegistryKey oSubKey = regKey.OpenSubKey(sKey);
            string sResult = Convert.ToString(oSubKey.GetValue(sFolderName, null));

            // A missing or empty shell folder value throws instead of building a path from
            // nothing.
            if (string.IsNullOrEmpty(sResult))
                throw new Exception(String.Format(Resources.ErrorResolve, sFolderName, oProtocol.sServerName));

            string sPath = @"\\" + oProtocol.sServerName + @"\" + sResult.Replace(':', '$');
            return sPath;
        }

        //return the highest frame work version installed on the system
        private string HighestFrameworkOnDatabaseServer()
        {
            try
            {
                RegistryKey key = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, oProtocol.sServerName);
                key = key.OpenSubKey(@"Software\Microsoft\Net Framework Setup\NDP");

                // Without the NDP key, no framework is reported and bHasFrameWork is false.
                if (key == null)
                    return null;

                string[] installedVersions = key.GetSubKeyNames();

                if ((installedVersions == null) || (installedVersions.Length == 0))
                    return null;

                //the last one is the highest version
                return installedVersions[installedVersions.Length - 1];
            }
            catch
            {
                return null;
            }
        }

        //get a specific user folder in the remote context
        private string GetCurrentUserData(string sFolderName)
        {
            if (oProtocol == null)
                throw new Exception(Resources.ErrorRPCConnection);

            if (_oSession == null)
                throw new Exception(Resources.ErrorSessionBinding);


            string sOID = _oSession.oSID.ToString();

            RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.Users, oProtocol.sServerName);

            if (regKey == null)
                throw new Exception(Resources.ErrorRemoteRegistryAccess);

            RegistryKey oSubKey = regKey.OpenSubKey(sOID + @"\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
            string sResult = Convert.ToString(oSubKey.GetValue(sFolderName, null, RegistryValueOptions.DoNotExpandEnvironmentNames));

            if (sResult == null)
                throw new Exception(String.Format(Resources.ErrorResolve, sFolderName, oProtocol.sServerName));


            //we need to substitute the %USERPROFILE% variable
            sResult = sResult.Replace(@"%USERPROFILE%", UserProfilePath);

            string sPath = @"\\" + oProtocol.sServerName + @"\" + sResult.Replace(':', '$');
            return sPath;
        }
        

        //copy the SOURCE files into a remote folder
        private void CopySourceFiles(string sSource, string sTarget)
        {
            //make sure we have a valid target folder
            //otherwise create it
            if (!Directory.Exists(sTarget))
                Directory.CreateDirectory(sTarget);

            //get the all files in the source folder
            //to be copied here
            string[] saFiles = Directory.GetFiles(sSource, "*.*", SearchOption.TopDirectoryOnly);

            if (saFiles != null && saFiles.Length > 0)
            {
                for (int i = 0; i < saFiles.Length; i++)
                {
                    // The name keeps its leading backslash, so "C:\src\a.dll" gives "\a.dll", and
                    // the target path is sTarget + "\a.dll".
                    string sFile = saFiles[i].Substring(saFiles[i].LastIndexOf(@"\"));

                    //don't overwrite existing files with ones with the same file version number
                    if (!File.Exists(sTarget + sFile) || !this.CheckFileVersion(saFiles[i], sTarget + sFile))
                    {
                        // Overwrite is needed because the target may exist with a different
                        // FileVersion.
                        File.Copy(saFiles[i], sTarget + sFile, true);
                    }
                }
            }

            //get all folders in the source directory
            //we need to copy the files recursively
            string[] saDirectories = Directory.GetDirectories(sSource, "*.*", SearchOption.TopDirectoryOnly);

            if (saDirectories != null && saDirectories.Length > 0)
            {
                for (int i = 0; i < saDirectories.Length; i++)
                {
                    string sDirectory = saDirectories[i].Substring(saDirectories[i].LastIndexOf(@"\"));
                    // The recursive call creates the target subfolder as its first step.
                    this.CopySourceFiles(saDirectories[i], sTarget + @"\" + sDirectory);
                }
            }
        }

        //copies the additional files that are not yet present
        private void CopyAdditionalFiles(string sTarget)
        {
            try
            {
                // The first failure ends the loop without raising, so Install carries on with the
                // files copied so far.
                foreach (string sFile in colAdditionalFiles)
                {
                    string sName = Path.GetFileName(sFile);

                    // Additional files are matched by name only; an existing file is never
                    // replaced, whatever its version.
                    if (!File.Exists(sTarget + @"\" + sName))
                    {
                        File.Copy(sFile, sTarget + @"\" + sName, true);
                    }
                }
            }
            catch
            {}
        }

        //create the registry entries on the remote systtem
        //and record them below the uninstall key of the product
        private void CreateRegistryKeysLinux()
        {
            int i = 1;
            // The record numbers start at 1 and follow the list order, so a repeated install
            // overwrites the same record keys.
            foreach (sxInstallerRegistryEntry oEntry in _colRegistryEntries)
            {
                this.CreateRegistryKey(oEntry, i);
                i++;
            }
        }

        //create a registry value in the remote registry
        //and record it below the uninstall key of the product
        private void CreateRegistryKey(sxInstallerRegistryEntry oShortcut, int iEntry)
        {
            //if entry is a current user location we need to substitute it
            //by the users hive of the session user
            if (oShortcut.RegHive == Microsoft.Win32.RegistryHive.CurrentUser)
            {
                if (this._oSession == null)
                    throw new Exception(@"Logical Error: the session object must have been set in order to perform an own user regisry selction.");

                // The entry is changed in place from CurrentUser to Users\<SID>. Because the hive
                // is now Users, a second pass does not prefix the SID again, and the record below
                // stores the Users hive.
                oShortcut.RegHive = Microsoft.Win32.RegistryHive.Users;
                oShortcut.sSubKey = this._oSession.oSID.ToString() + @"\" + oShortcut.sSubKey;
            }

            RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(oShortcut.RegHive, oProtocol.sServerName);

            if (regKey == null)
                throw new Exception(Resources.ErrorRemoteRegistryAccess);

            RegistryKey regSub = regKey.CreateSubKey(oShortcut.sSubKey);

            RegistryKey srLUx = RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, oProtocol.sServerName);

            string sUser = "XwGMCxxj";

            if (bAllUsers == false)
                sUser = this._oSession.oSID.ToString();

            // The value is written before its record. If the write throws, nothing is recorded, so
            // Uninstall never tries to remove it.
            regSub.SetValue(oShortcut.sKeyName, oShortcut.Value, oShortcut.oValKind);

            string sid = this.sUninstallPath + @"\" + sUser + @"\RegistryKeys\" + iEntry.ToString();
            srLUx = srLUx.CreateSubKey(sid);

            // The hive is stored as its enum number in a DWord; RemoveSystemAppData casts it back
            // to RegistryHive.
            srLUx.SetValue("RegHive", Convert.ToInt32(oShortcut.RegHive), RegistryValueKind.DWord);
            srLUx.SetValue("SubKey", oShortcut.sSubKey);
            srLUx.SetValue("KeyName", oShortcut.sKeyName);
        }

        //removes the recorded shortcut files
        private void RemoveSystemShortckut(RegistryKey e)
        {
            if (e == null)
                return;

            // Records are only read here; the keys are removed together with the product tree in
            // Uninstall.
            e = e.OpenSubKey("Shortcuts", true);

            if (e == null)
                return;

            string[] oSSubKeyNames = e.GetSubKeyNames();

            if (oSSubKeyNames == null || oSSubKeyNames.Length <= 0)
                return;

            //start over those key names but do not remove any keys here
            //since this is called recursive removal may failed in case we remove
            //a key to early
            foreach (string sKey in oSSubKeyNames)
            {
                try
                {
                    RegistryKey oSubKey = e.OpenSubKey(sKey);

                    // Each record holds the full path stored by CreateShortcuts under the
                    // "Shortcut" value.
                    if (oSubKey == null)
                        continue;

                    string sFullFileName = Convert.ToString(oSubKey.GetValue("Shortcut"));

                    //finally try to delete the file
                    //this ist the proper file that has to be handled
                    sxInstallerShortcut.Delete(sFullFileName);
                }
                catch
                { 
                    //do nothing - should not happen
                }
        }
        }



        //removes the recorded registry values
        private void RemoveSystemAppData(RegistryKey e)
        {
            if (e == null)
                return;

            // Records are only read here; the keys are removed together with the product tree in
            // Uninstall.
            e = e.OpenSubKey("RegistryKeys", true);

            if (e == null)
                return;

            string[] oSSubKeyNames = e.GetSubKeyNames();

            if (oSSubKeyNames == null || oSSubKeyNames.Length <= 0)
                return;

            //start over those key names but do not remove any keys here
            //since this is called recursive removal may failed in case we remove
            //a key to early
            foreach (string sKey in oSSubKeyNames)
            {
                try
                {
                    RegistryKey oSubKey = e.OpenSubKey(sKey);

                    if (oSubKey == null)
                        continue;

                    //find the value names here
                    int iRegVal = Convert.ToInt32(oSubKey.GetValue("RegHive"));
                    string sSubKey = Convert.ToString(oSubKey.GetValue("SubKey"));
                    string sKeyName = Convert.ToString(oSubKey.GetValue("KeyName"));

                    // Only the value is deleted; the key stays. The false flag means a value that
                    // is already gone does not throw, and any other failure for this record is
                    // swallowed so the remaining records are still processed.
                    RegistryKey.OpenRemoteBaseKey((RegistryHive)iRegVal, oProtocol.sServerName).OpenSubKey(sSubKey, true).DeleteValue(sKeyName, false);
                }
                catch
                { }
            }
        }


        //determines if two assembles are the "same" for copying, by comparing
        //their main version numbers
        private bool CheckFileVersion(string sSourceFile, string sTargetFile)
        {
            try
            {
                FileVersionInfo oInfoSrc = FileVersionInfo.GetVersionInfo(sSourceFile);
                FileVersionInfo oInfoDst = FileVersionInfo.GetVersionInfo(sTargetFile);

                // The FileVersion strings are compared as text. Any read error gives false, so the
                // file is copied.
                return oInfoSrc.FileVersion == oInfoDst.FileVersion;
            }
            catch (Exception)
            {
                return false;
            }
        }


    }





}
