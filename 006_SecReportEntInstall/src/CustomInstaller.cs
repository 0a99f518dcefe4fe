/*
 * Registers a Windows service, the web site and the web service for setup, and removes them again
 * on rollback or uninstall. Install reads the setup parameters, writes a default registry
 * interval, registers the service executable and reads its product version. It then shows the
 * ConfigurationWizard, and on OK saves the paths and the wizard's answers (password encrypted)
 * into the installer state and writes them to the registry. Commit reads that saved state back,
 * configures the IIS virtual directories and application pool, and starts the service. Rollback
 * and Uninstall share TryToCleanup, which ignores every failure so it can run after a partial
 * install.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using CalnoRix.Servers;
using Microsoft.Win32;

using CalnoRix.General;
using CalnoRix.IISHelper;

namespace SecReportEnt.Install
{
    /// <summary>
    /// RunInstaller(true) lets InstallUtil and setup custom actions find and run this installer
    /// class.
    /// </summary>
    [RunInstaller(true)]
    public class CustomInstaller : Installer
    {
        #region Fields Section

        /// <summary>
        /// The site and service names are the keys for both ConfigVirtualDirectory in Commit and
        /// DeleteVirtualDirectory in cleanup, so the two sides must use the same names.
        /// </summary>
        private const string CONST_WebSiteName = "SecReport.WebSite";
        private const string CONST_WebServiceName = "SecReport.WebService";
        private const string CONST_WebServiceFriendlyName = "CalnoRix SecReport Enterprise.WebService";
        /// <summary>
        /// ConfigureIIs creates this pool and TryToCleanup deletes it by the same name.
        /// </summary>
        private const string CONST_WebServiceAppPoolName = "SecReportPool";
        /// <summary>
        /// This folder name is appended straight to TARGETDIR with no separator, so the parameter
        /// must end with a backslash.
        /// </summary>
        private const string CONST_WebServiceDefaultSaveDirectory = "SecReports";
        private const string CONST_WebServiceHistoryXLMFileName = "ReportsHistory.xml";
        /// <summary>
        /// GetWebServiceConfigPath joins this file name to the folder the installer assembly was
        /// loaded from.
        /// </summary>
        private const string CONST_WebServiceConfigDATFileName = "SecReportConfiguration.dat";

        /// <summary>
        /// Builds a logger on demand that writes to both the debug view and the event log at Error
        /// level, but only when the field is null. The constructor already fills the field, so this
        /// branch runs only after the setter stores null.
        /// </summary>
        private sxEventLog oSecReportEventLog
        {
            get
            {
                if (_oSecReportEventLog == null)
                {
                    LogOptions options = new LogOptions();
                    options.bEnableDebugView = true;
                    options.bEnableEventLog = true;
                    options.eLoggingLevel = eLoggingLevel.Error;
                    _oSecReportEventLog = new sxEventLog(options);
                    _oSecReportEventLog.Options = options;
                }

                return _oSecReportEventLog;
            }
            set { _oSecReportEventLog = value; }
        }
        /// <summary>
        /// Backing field for the logger; the constructor sets it to a logger built from
        /// LogOptions.Default, and that logger is the one used unless the field is reset.
        /// </summary>
        private sxEventLog _oSecReportEventLog = null;

        /// <summary>
        /// Container for designer components; InitializeComponent adds nothing, so it stays null
        /// and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public CustomInstaller()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so every log call made during Install, Commit or
            // cleanup uses these default options.
            _oSecReportEventLog = new sxEventLog(LogOptions.Default);
        }

        #endregion

        #region Log Methods

        /// <summary>
        /// Both overloads go through the accessor, so a null logger is rebuilt before the message
        /// is written.
        /// </summary>
        private void LogEntry(string sMessage, EventLogEntryType eventLogEntryType)
        {
            oSecReportEventLog.Log(sMessage, eventLogEntryType);
        }

        private void LogEntry(string sMessage)
        {
            oSecReportEventLog.Log(sMessage, EventLogEntryType.Information);
        }

        #endregion

        /// <summary>
        /// Order matters: the registry default, the service registration, the version lookup, the
        /// wizard, then the saved state and the final registry values. Any exception, including the
        /// one thrown when the wizard is cancelled, is shown, logged and rethrown so setup fails
        /// and the installer calls Rollback.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            try
            {
                LogEntry("Begin Install.Custom Action");

                #region Verify Parameters

                // Context.Parameters returns null for a key that was not passed, so ToString
                // throws here and the outer catch aborts the install.
                string targetSite = Context.Parameters["TARGETSITE"].ToString();
                LogEntry("Install.Custom Action -  targetSite:=" + targetSite.ToString());

                string targetVDir = Context.Parameters["TARGETVDIR"].ToString();
                LogEntry("Install.Custom Action -  targetVDir:=" + targetVDir.ToString());

                // TARGETDIR is the prefix for both the save folder and the service executable
                // path, both built by plain string concatenation.
                string targetDir_WebService = Context.Parameters["TARGETDIR"].ToString();
                LogEntry("Install.Custom Action -  targetDir_WebService:=" + targetDir_WebService.ToString());

                string targetDir_WebSite = Context.Parameters["TARGETWEBSITE"].ToString();
                LogEntry("Install.Custom Action -  targetDir_WebSite:=" + targetDir_WebSite.ToString());

                // Example: TARGETDIR "C:\App\" gives "C:\App\SecReports"; without the trailing
                // backslash it would give "C:\AppSecReports".
                string sPathForSaving = targetDir_WebService + CONST_WebServiceDefaultSaveDirectory;
                LogEntry("Install.Custom Action -  sPathForSaving:=" + sPathForSaving.ToString());

                // The product code is only passed on to the wizard.
                string sProductCode = Context.Parameters["PRODUCTCODE"].ToString();
                LogEntry("Install.Custom Action -  sProductCode:=" + sProductCode.ToString());

                //Set registry key for CalnoRix Secure Report Job Service
                try
                {
                    // HKLM needs administrative rights. The interval default of 60 is written
                    // before the wizard runs and is overwritten once the user clicks OK.
                    RegistryKey regKey = Registry.LocalMachine;
                    regKey = regKey.CreateSubKey(@"Software\CalnoRix\SecReportEnt");
                    regKey.SetValue("ServiceTimerInterval", 60);
                }
                catch
                {
                    // The original exception is dropped, so the logged error shows only this
                    // message and not why the registry write failed.
                    throw new Exception("Failed to create and configure new registry keys");
                }
               
              
                //Install service
                string sServicePath = targetDir_WebService + @"service\SecReportEnt.Service.exe";
                // Registers the service without starting it. A missing executable throws, which
                // ends the install.
                this.InstallService(false, sServicePath, false);
                
                //Retrieve product version number of service
                string sServiceVersion = this.GetProductVersion(sServicePath);
                
                #endregion
                
                #region Configuration Wizard

                // GetWebServiceConfigPath returns null after showing its own message if the path
                // cannot be built, and that null is passed to the wizard as it is.
                ConfigurationWizard cw = new ConfigurationWizard(sPathForSaving, targetDir_WebService, targetDir_WebSite,
                    GetWebServiceConfigPath(), sServiceVersion, oSecReportEventLog, sProductCode);

                // The using block disposes the wizard both after OK and when the cancel exception
                // leaves the block.
                using (cw)
                {
                    DialogResult dr = DialogResult.None;
                    // Blocks until the user closes the dialog.
                    dr = cw.ShowDialog();

                    //Cancel if user didn't click ok
                    if (dr != DialogResult.OK)
                        throw new InstallException("Installation was aborted");

                    // A fresh key and IV are made on every install and kept in the same state as
                    // the ciphertext they decrypt.
                    RijndaelCryptography rc = new RijndaelCryptography();
                    rc.GenKey();
                    // The "key" entry is the marker Commit checks. It is added only after OK, so a
                    // state without it makes Commit do nothing. Key and IV also decrypt the
                    // password below.
                    stateSaver.Add("key", rc.Key);
                    stateSaver.Add("IV", rc.IV);

                    // The names used with stateSaver.Add must match the ones Commit reads; a
                    // mismatched name returns null and the ToString call in Commit throws.
                    stateSaver.Add("targetSite", targetSite);
                    stateSaver.Add("targetVDir", targetVDir);
                    stateSaver.Add("targetDir_WebSite", targetDir_WebSite);
                    stateSaver.Add("targetDir_WebService", targetDir_WebService);

                    stateSaver.Add("Config_IISUserName", cw.Config_IISUserName);
                    // The state is saved to a file, so the password is kept there only encrypted.
                    stateSaver.Add("Config_IISUserPassword", rc.Encrypt(cw.Config_IISUserPassword));
                    stateSaver.Add("Config_PathForSaving", cw.Config_PathForSaving);
                    // Stored as whatever type the wizard returns; Commit reads it back through
                    // ToString.
                    stateSaver.Add("Config_ServiceTimerInterval", cw.Config_ServiceTimerInterval);
                    stateSaver.Add("Config_WebServiceURL", cw.Config_WebServiceURL);
                    // Commit reads this entry with Convert.ToString, so a null path becomes an
                    // empty string there rather than throwing.
                    stateSaver.Add("Config_ServicePath", sServicePath);

                    //Set registry key for CalnoRix Secure Report Job Service
                    try
                    {
                        // Opens the same key as above again, because the earlier RegistryKey went
                        // out of scope with its try block.
                        RegistryKey regKey = Registry.LocalMachine;
                        regKey = regKey.CreateSubKey(@"Software\CalnoRix\SecReportEnt");

                        // The wizard's timer replaces the default of 60 written above.
                        regKey.SetValue("ServiceTimerInterval", cw.Config_ServiceTimerInterval);

                        //Set url registry key for SecReport.Manager
                        regKey.SetValue("WebServiceUrl", cw.Config_WebServiceURL);
                        // Both URL values get the same wizard URL; TryToCleanup deletes both.
                        regKey.SetValue("WebServiceDefaultUrl", cw.Config_WebServiceURL);
                    }
                    catch
                    {
                        throw new Exception("Failed to create and configure new registry keys");
                    }
                }                

                #endregion
            }
            catch (Exception e)
            {
                // The recursive exception text is added so that inner exceptions appear in both
                // the message box and the event log.
                string sMessage = "Unexpected Error was occured in custom install action.\n" + sxDebug.GetRecursiveException(e);
                // The message box blocks setup until it is dismissed, so the error is logged only
                // after the user closes it.
                MessageBox.Show(sMessage);
                LogEntry(sMessage, EventLogEntryType.Error);
                // Rethrowing marks Install as failed, and the installer then calls Rollback, which
                // runs TryToCleanup.
                throw e;
            }
        }

        /// <summary>
        /// Runs after every Install has succeeded. It decrypts the password with the saved key and
        /// IV, configures IIS and then starts the service. ConfigureIIs and RestartService handle
        /// their own errors, so only a failure while reading the saved state reaches the catch
        /// below.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            try
            {
                if (savedState.Contains("key"))
                {
                    #region Read Variables
    
                    // VDir On Setup1                    
                    string targetVDir = savedState["targetVDir"].ToString();
                    string targetSite = savedState["targetSite"].ToString();
                    string targetDir_WebSite = savedState["targetDir_WebSite"].ToString();
                    string targetDir_WebService = savedState["targetDir_WebService"].ToString();
    
                    //On Setup2
                    string Config_IISUserName = savedState["Config_IISUserName"].ToString();
                    // Rebuilds the cipher from the saved key and IV and decrypts the string that
                    // Install produced with rc.Encrypt.
                    string Config_IISUserPassword = new RijndaelCryptography((byte[])savedState["key"], (byte[])savedState["IV"]).Decrypt(savedState["Config_IISUserPassword"].ToString());
                    string Config_PathForSaving = savedState["Config_PathForSaving"].ToString();
                    string Config_ServiceTimerInterval = savedState["Config_ServiceTimerInterval"].ToString();
                    string Config_WebServiceURL = savedState["Config_WebServiceURL"].ToString();
                    // Convert.ToString turns a missing entry into an empty string instead of
                    // throwing.
                    string Config_ServicePath = Convert.ToString(savedState["Config_ServicePath"]);
    
                    #endregion
    
                    //Create application pool for webservice and configure IIS.
                    ConfigureIIs(Config_WebServiceURL, Config_IISUserName, Config_IISUserPassword);

                    //restart service
                    this.RestartService();
                }
            }
            catch (Exception e)
            {
                string sMessage = "Unexpected Error was occured in custom commit install.\n" + sxDebug.GetRecursiveException(e);
                MessageBox.Show(sMessage);
                LogEntry(sMessage, EventLogEntryType.Error);

                throw e;
            }
        }

        /// <summary>
        /// Uses one sxIISServer for all steps: first the web site settings, then the web service's
        /// anonymous account, then the pool running as the same account, and finally the pool
        /// assignment. The first failure skips the remaining steps and is shown and logged but not
        /// rethrown.
        /// </summary>
        private void ConfigureIIs(string Config_WebServiceURL, string Config_IISUserName, string Config_IISUserPassword)
        {
            try
            {
                LogEntry("Begin configure IIS : SecReport.WebSite," + Config_WebServiceURL);
                //Configuring parent paths and session for website
                using (sxIISServer oIIs = new sxIISServer())
                {
                    // Parent paths are turned off and session state on for the web site's virtual
                    // directory.
                    oIIs.ConfigVirtualDirectory(CONST_WebSiteName,
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AspEnableParentPaths, "false"),
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AspEnableSessionState, "true"));

                    LogEntry("Configuring : SecReport.WebService security settings.");
                    // Anonymous requests to the web service run as the account entered in the
                    // wizard, with session state enabled.
                    oIIs.ConfigVirtualDirectory(CONST_WebServiceName,
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AnonymousPasswordSync, "true"),
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AnonymousUserName, Config_IISUserName),
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AnonymousUserPass, Config_IISUserPassword),
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AccessFlags, "513"),
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AuthAnonymous, "true"),
                        new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AspEnableSessionState, "true"));

                    LogEntry("Creating : SecReportPool application pool.");
                    // The pool uses the same account and password as the anonymous user set above.
                    oIIs.CreateAppPool(
                        CONST_WebServiceAppPoolName,
                        Config_IISUserName,
                        Config_IISUserPassword);
                                       
                    // Runs after CreateAppPool so that the pool named here already exists when the
                    // web service is assigned to it.
                    oIIs.AssignVDirectoryToAppPoolWMI(
                        CONST_WebServiceFriendlyName,
                        CONST_WebServiceName,
                        CONST_WebServiceAppPoolName);
                }
            }
            catch (Exception e)
            {
                string sMessage = "Error occured during iis configuration." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n");
                MessageBox.Show(sMessage);
                LogEntry(sMessage, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Calls StartServiceAndWiat on the service with a value of 15000. Failures are only
        /// logged, so Commit still succeeds when the service does not start.
        /// </summary>
        private void RestartService()
        {
            // This name must match the one InstallService registers.
            string ServiceName = "CalnoRix.SecReport";
            try
            {
                sxServiceCommands sc = new sxServiceCommands();

                if (sc != null)
                {
                    sc.StartServiceAndWiat(ServiceName, 15000);
                }
            }
            catch(Exception eX)
            {
                string sMessage = "Failed to restart '" + ServiceName + "' service.";
                LogEntry(sMessage + "\n" + sxDebug.GetRecursiveException(eX), EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// This method installs/uninstalls, starts/stops service
        /// </summary>
        /// <param name="bUninstall">true - uninstall service</param>
        /// <param name="bStart">true - start service</param>
        /// <param name="svcPath">path to service</param>
        private void InstallService(bool bUninstall, string svcPath, bool bStart)
        {
            // The same name is used for registering, stopping and uninstalling, and RestartService
            // uses it too.
            var sServiceName = "CalnoRix.SecReport";

            try
            {
                //Uninstall service
                if (bUninstall)
                {
                    var sc = new sxServiceCommands();
                    if (sc != null)
                    {
                        try
                        {
                            sc.StopServiceAndWait(sServiceName, 5000);
                            sc.UnInstallService(sServiceName);
                        }
                        catch
                        {
                        }
                        sc.Dispose();
                    }
                }
                else //Install service
                {
                    LogEntry("Before install service. Path = " + svcPath);

                    // The path is checked first so that a missing executable produces a clear
                    // message with the path instead of a failure from the service API.
                    if (File.Exists(svcPath))
                    {
                        LogEntry("Before install service. Path = " + svcPath + " exists");

                        //Create service manager object
                        var sc = new sxServiceCommands();
                        LogEntry("create oConfiguration");

                        //Create configuration for Windows Service
                        var oConfiguration = new ServiceConfigurationParameters(
                            sServiceName,
                            e_Service_Type.SERVICE_TYPE_OWN_PROCESS_ITERACTIVE,
                            e_Service_Start_Type.SERVICE_START_AUTO,
                            svcPath,
                            null,
                            null);

                        LogEntry("oConfiguration was created : oConfiguration.sPath = " + oConfiguration.sPath + "\n oConfiguration.sServiceName = " + oConfiguration.sServiceName);
                        LogEntry("try to install service");

                        //Install windows service
                        sc.InstallService(oConfiguration);
                        LogEntry("after install service " + sServiceName);
                        
                        //Start service, if it's necessary
                        if (bStart)
                        {
                            LogEntry("trying to start service " + sServiceName);
                            sc.StartServiceAndWiat(sServiceName, 5000);
                            LogEntry("after starting service " + sServiceName);
                        }

                        // Dispose is reached only when installation succeeds; an exception skips
                        // it.
                        sc.Dispose();
                    }
                    else
                        throw new Exception("Path was not found '" + svcPath + "'");
                }
            }
            catch (Exception e)
            {
                // The wrapped exception keeps the original as InnerException and adds the service
                // name and its message for the error dialog.
                throw new Exception("Unexpected Error was occured in custom install action during " + sServiceName + "Service instalation." + Environment.NewLine + e.Message, e);
            }
        }

        private string GetWebServiceConfigPath()
        {
            try
            {
                //Get install directory
                string sInstallPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                sInstallPath = sInstallPath.Substring(6);

                //Build full path of configuration file
                return sInstallPath + @"\" + CONST_WebServiceConfigDATFileName;
            }
            catch (Exception e)
            {
                MessageBox.Show("Failed to GetWebServiceConfigPath.\nError Info: " + sxDebug.GetRecursiveException(e, "\n"), "SecReport Instalation");
                // Returns null after telling the user, and Install passes that null on to the
                // wizard.
                return null;
            }
        }

        /// <summary>
        /// This method rollbacks all the changes were made to the system in install process.
        /// </summary>
        /// <param name="savedState">stateSaver object</param>
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            // Cleanup ignores every error, so Rollback and Uninstall never fail because of it.
            TryToCleanup();
        }

        /// <summary>
        /// This method makes clean up on uninstalling process
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            TryToCleanup();
        }

        /// <summary>
        /// This method tries to clean up all the changes were made to the system in install process.
        /// </summary>
        private void TryToCleanup()
        {
            // The web server step has its own try, so a server that cannot be reached does not
            // leave the registry values behind; other failures skip the later steps.
            try
            {
                // The path is empty because the uninstall branch never reads it.
                InstallService(true, "", false);
                try
                {
                    using (sxIISServer oIIs = new sxIISServer())
                    {
                        // Both virtual directories are deleted before their pool, and any IIS
                        // failure skips only this block.
                        oIIs.DeleteVirtualDirectory(CONST_WebSiteName);
                        oIIs.DeleteVirtualDirectory(CONST_WebServiceName);
                        oIIs.DeleteAppPool(CONST_WebServiceAppPoolName);
                    }
                }
                catch { }

                //Set registry key for CalnoRix Secure Report Job Service
                RegistryKey regKey = Registry.LocalMachine;
                // CreateSubKey creates the key if it is absent. A missing value is skipped, so the
                // values after it are still removed.
                regKey = regKey.CreateSubKey(@"Software\CalnoRix\SecReportEnt");
                regKey.DeleteValue("IsWSWorking", false);
                regKey.DeleteValue("ServiceTimerInterval", false);
                regKey.DeleteValue("WebServiceUrl", false);
                regKey.DeleteValue("WebServiceDefaultUrl", false);                
            }
            catch
            {
                /* ignore */
            }
        }

        /// <summary>
        /// Determine whether operating system is 32 or 64 bit.
        /// The idea of this method of checking is that on a 32-bit OS,
        /// HKEY_LOCAL_MACHINE\Software\Wow6432Node won't exist.
        /// If it does exist then you're on a 64-bit OS.
        /// </summary>
        private bool IsOS32Bit()
        {
            // Returns true when the Wow6432Node key is absent or any registry error occurs;
            // otherwise the result is whether a value named "(Default)" can be read from that key.
            try
            {
                RegistryKey regKey = Registry.LocalMachine;
                regKey = regKey.OpenSubKey("Software\\Wow6432Node");
                if (regKey != null)
                {
                    object coComments = regKey.GetValue("(Default)");
                    return coComments != null;
                }
                else
                    return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Returns an empty string when the file is missing or reading fails, and Install passes
        /// that empty string to the wizard as the service version.
        /// </summary>
        private string GetProductVersion(string sExeFile)
        {
            try
            {
                if (!File.Exists(sExeFile))
                {
                    this.LogEntry("File doesn't exist", System.Diagnostics.EventLogEntryType.Error);
                    return String.Empty;
                }

                System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(sExeFile);
                // Convert.ToString turns a null ProductVersion into an empty string, so Trim
                // cannot throw.
                return Convert.ToString(info.ProductVersion).Trim();
            }
            catch (Exception e)
            {
                String sMessage = "Failed to get product version of file '" + sExeFile + "'.";
                this.LogEntry(sMessage + "\n" + e.Message, System.Diagnostics.EventLogEntryType.Error);
                return String.Empty;
            }
        }

        #region ENUM SECTION

        enum Identity
        {
            Predifined = 2,
            Configurable = 3
        }

        #endregion

        /// <summary>
        /// Standard dispose pattern; components is disposed only when it was created and the call
        /// comes from Dispose rather than a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Left empty, so constructing the installer creates no components.
        /// </summary>
        private void InitializeComponent()
        {
        }

        enum e_PathType
        {
            Folder = 0,
            File = 1
        }
    }
}
