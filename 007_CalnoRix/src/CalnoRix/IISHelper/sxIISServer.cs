/*
 * Creates, configures and deletes IIS virtual directories and application pools on a local or
 * remote server, using the IIS 6 metabase through DirectoryEntry paths, WMI on the microsoftiisv2
 * namespace, and for version 7 the ServerManager from Microsoft.Web.Administration. Every
 * constructor stores the server name, and optionally the version, then calls connect. connect may
 * replace the version from the local registry and opens a ServerManager only for version 7, and
 * every public operation refuses to run until it has set the connected flag. Virtual directory
 * paths are formatted from the server name and the site id held in sMetabasePathId.
 * GetWebServiceMetabasePathId returns a looked-up id, but the caller must assign it to that
 * property. sxVDirConfigItem carries name and value pairs into ConfigVirtualDirectory, and Dispose
 * and the finalizer both release the ServerManager.
 */
using System;

using System.Collections.Generic;
using System.DirectoryServices;

using System.Management;
using CalnoRix.General;


namespace CalnoRix.IISHelper
{
    #region sxVDirConfigItem

    /// <summary>
    /// A property name and value pair for ConfigVirtualDirectory; the name is held as text, so it
    /// is matched by string comparison against the enum member names rather than by enum value.
    /// </summary>
    public class sxVDirConfigItem
    {
        /// <summary>
        /// On IIS 6 these names are written as metabase property names, with AuthAppPool skipped.
        /// On IIS 7 only AuthAnonymous, AuthNTLM, AnonymousUserName, AnonymousUserPass and
        /// AuthAppPool are mapped, and any other name is skipped with no error.
        /// </summary>
        public enum enmVDirPropertyNames
        {
            AccessFlags,
            AccessWrite,
            AccessScript,
            AuthFlags,
            AuthNTLM,
            AuthAnonymous,
            AnonymousUserName,
            AnonymousUserPass,
            /// <summary>
            /// Has no metabase counterpart; on IIS 7 it turns anonymous authentication on with an
            /// empty user name and password.
            /// </summary>
            AuthAppPool,
            AspEnableParentPaths,
            AspEnableSessionState,
            AnonymousPasswordSync
        }

        private string _sPropValue;
        private string _sPropName;
        
        /// <summary>
        /// The value is passed on as text; on IIS 7 it is written as the attribute value, for
        /// example "true" for an enabled flag.
        /// </summary>
        public string sPropValue
        {
            get { return _sPropValue; }
            set { _sPropValue = value; }
        }
        
        /// <summary>
        /// Settable after construction, so a name outside the enum can reach
        /// ConfigVirtualDirectory, where IIS 6 writes it as a property name unchanged.
        /// </summary>
        public string sPropName
        {
            get { return _sPropName; }
            set { _sPropName = value; }
        }
        

        public sxVDirConfigItem(enmVDirPropertyNames PropName, string PropValue)
        {
            // Convert.ToString on an enum yields the member name, for example AuthNTLM becomes
            // "AuthNTLM", and that is the text ConfigVirtualDirectory compares.
            _sPropName = System.Convert.ToString(PropName);
            _sPropValue = PropValue;
        }
    }

    #endregion


    #region sxIIsServer
    /// <summary>
	/// The sxIIsServer Helper class is designed to simplify the programatic configuration IIS7 and IIS6.
    /// In addition the following functionalities are implemented:
    ///   Virtual Dirctory actions like: Create, delete, configure
    ///   Application pool actions like: Create, delete
    ///   Assign Virtual Dir to application pool
	/// </summary>
    public class sxIISServer : IDisposable
    {
        #region Enums

        /// <summary>
        /// The numeric values are compared with &lt;= and &gt; elsewhere, so anything above 6 takes
        /// the ServerManager path.
        /// </summary>
        public enum enmIIsVersions
        {
            /// <summary> Microsoft Internet Information Server 6 (aka Windows 2003) </summary> 
            iisVer_6 = 6,
            /// <summary> Microsoft Internet Information Server 7 </summary> 
            iisVer_7 = 7
        }
        /// <summary>
        /// The numbers are written into the pool's AppPoolIdentityType by the private
        /// CreateAppPool.
        /// </summary>
        public enum Identity
        {
            Predifined = 2, // NetworkService = 2 ; 
            Configurable = 3 // SpecifiedUser = 3 ;           
        }
        #endregion

        #region MemberVariables
        /// <summary>IIS Version status</summary>
        private enmIIsVersions _curIIsVersion = enmIIsVersions.iisVer_6;
        /// <summary> server name 'LocalHost' </summary>
        private string _sServerName = string.Empty;
        /// <summary> <c>True</c> if connected to server, otherwise <c>false</c></summary>
        private bool _bIsConnected = false;
        /// <summary> The Metabase path id needed to  connect to 'Default Web Site' default value is '1'</summary>
        private string _sMetabasePathId = "1";
        /// <summary> Internal ServerManager object </summary>
        private Microsoft.Web.Administration.ServerManager _oSM = null;
        #endregion 

        #region constructors and destructor
        private const string const_IIsPath_AppPool = @"IIS://{0}/W3SVC/AppPools";
        private const string const_IIsPath_VDir = @"IIS://{0}/W3SVC/{1}/Root";
        /// <summary>
        /// Defualt Constructor, Set <c>Server Name = LocalHost</c> 
        /// </summary>
        public sxIISServer()
        {
            // connect compares against exactly this spelling to read the local IIS version and to
            // create a local ServerManager instead of a remote one.
            _sServerName = "Localhost";
            // Any failure inside connect surfaces here as an exception, so a failed connection
            // makes construction itself throw.
            connect();
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="sServerName">network identification name or ip</param>
        public sxIISServer(string sServerName)
        {
            // The version keeps its default of 6 unless the name is exactly "Localhost", in which
            // case connect reads it from the registry.
            _sServerName = sServerName;
            connect();
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="sServerName">network identification name or ip</param>
        /// <param name="iisVer">Microsoft Internet Information Server version</param>
        public sxIISServer(string sServerName, enmIIsVersions iisVer)
        {
            _sServerName = sServerName;
            // For "Localhost" connect overwrites this value with the version found in the
            // registry, so the argument only takes effect for remote servers.
            _curIIsVersion = iisVer;
            connect();
        }
        /// <summary>
        /// Go Dispose
        /// </summary>
        ~sxIISServer()
        {
            // Errors while disposing are swallowed, so finalization cannot throw.
            try
            {
                if (_oSM != null) _oSM.Dispose();
            }
            catch { }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            try
            {
                // _oSM keeps its reference after this call, so the finalizer disposes the same
                // ServerManager again later; errors from either call are swallowed.
                if (_oSM != null) _oSM.Dispose();
            }
            catch { }
        }
        #endregion

        #region public functions and properties
        /// <summary>
        /// Name of the server.
        /// </summary>
        public string sServerName { get { return _sServerName; } }
        /// <summary>
        /// true if connected to server, otherwise false.
        /// </summary>
        public bool bIsConnected { get { return _bIsConnected; } set { _bIsConnected = value; } }
        /// <summary>
        /// The Metabase path id needed to  connect to 'Default Web Site' default value is '1' 
        /// </summary>
        public string sMetabasePathId{
            set{_sMetabasePathId = value;}
            // A null or empty value is replaced by "1" and stored on read, so setting "" and then
            // reading gives "1".
            get { if (string.IsNullOrEmpty(_sMetabasePathId)) _sMetabasePathId = "1"; return _sMetabasePathId; }
        }
        /// <summary> Getter and Setter for internal IIS version used insinde sxIIsServer </summary>
        public enmIIsVersions IIsVersion
        {
            // Setting this does not call connect again, so _oSM stays as connect left it; null if
            // the object was constructed as version 6.
            set { _curIIsVersion = value; }
            get { return _curIIsVersion; }
        }

        /// <summary>
        /// Check if IIS 6 Metabase Manager compatibility is installed.
        /// </summary>
        /// <returns>True if IIS6 Metabase Manager compatibility is installed.</returns>
        public bool bIIS6CompatibilityInstalled
        {
            get
            {
                // Any failure of the WMI query, such as an unreachable server or access denied,
                // falls into the catch and is reported as installed.
                try
                {
                    // IIS 6 is its own metabase, so only later versions query the compatibility
                    // feature.
                    if (_curIIsVersion == enmIIsVersions.iisVer_6) return true;

                    // The query runs against root\cimv2 on the target server; the feature id is
                    // taken as given.
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"\\" + _sServerName + @"\root\cimv2", "SELECT * FROM Win32_ServerFeature WHERE ID=164");
                    // The first returned row ends the check with true; an empty result leaves the
                    // loop and gives false.
                    foreach (ManagementObject disk in searcher.Get())
                    {
                        return true;
                    }
                    return false;
                }
                catch
                {
                   return true;
                }
            }
        }
        /// <summary>
        /// Check if IIS 6 WMI compatibility is installed.
        /// </summary>
        /// <returns>True if IIS6 WMI compatibility is installed.</returns>
        public bool bIIS6WMICompatibilityInstalled
        {
            get
            {
                try
                {
                    // For IIS 6 no connection is attempted.
                    if (_curIIsVersion == enmIIsVersions.iisVer_6) return true;

                    ConnectionOptions connection = new ConnectionOptions();
                    // Success depends only on whether the microsoftiisv2 namespace on the server
                    // accepts a connection; any exception from Connect gives false.
                    ManagementScope scope = new ManagementScope(@"\\" + _sServerName + @"\root\microsoftiisv2", connection);                    
                    scope.Connect();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Check if ASP.NET is registered.
        /// </summary>
        public bool bIsASPNetRegistered
        {
            get
            {
                try
                {
                    string sPath = null;

                    // This reads the registry of the machine running this code, whatever
                    // _sServerName is.
                    Microsoft.Win32.RegistryKey asPNetCurrentVerNode = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\2.0.50727.0");
                    if (asPNetCurrentVerNode != null)
                        sPath = Convert.ToString(asPNetCurrentVerNode.GetValue("Path"));
                    // A missing key leaves sPath null and a key without a Path value gives an
                    // empty string, and both give false.
                    return (!string.IsNullOrEmpty(sPath));
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Check if ASP.Net Extensions are enabled.
        /// </summary>
        public bool bIsISAPIFiltersEnabled
        {
            get
            {
                try
                {
                    // Reads the W3SVC node of the target server through the metabase path, so this
                    // needs metabase access even on IIS 7.
                    using (DirectoryEntry server = new DirectoryEntry("IIS://" + _sServerName + "/W3SVC"))
                    {
                        // Each entry is a comma-separated string; the loop stops at the first one
                        // that qualifies.
                        foreach (string item in server.Properties["WebSvcExtRestrictionList"])
                        {
                            // An entry counts only if it starts with "1," and mentions "ASP.NET
                            // v2.0"; the same entry starting with "0," is skipped.
                            if (item.StartsWith("1,") && item.IndexOf("ASP.NET v2.0") != -1)
                            {
                                return true;
                            }

                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    // Every failure, including a missing property or a refused connection, is
                    // rethrown with the original attached as the inner exception.
                    throw new Exception("Failed to enable ASP.NET Web Service Extentions.", ex);
                }
            }
        }

        #endregion

        #region ApplicationPool
        /// <summary///>
        /// Creates an application pool on the server.
        /// </summary///>
        /// <param name="sPoolName">Name of the application pool to create.</param>
        public void CreateAppPool(string sPoolName)
        {
            try
            {
                // The flag is only true after connect succeeded, so this guards every metabase
                // call below.
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                // Passing null for both credentials makes the private overload choose the
                // predefined identity.
                CreateAppPool(string.Format(const_IIsPath_AppPool, _sServerName), sPoolName, null, null);
            }
            catch (Exception ex)
            {
                // Only the inner message text is kept; the inner exception and its stack are not
                // attached.
                throw new Exception("Failed in CreateAppPool with the following exception:" + System.Environment.NewLine + ex.Message);
            }
        }
        /// <summary///>
        /// Creates an application pool on the server.
        /// </summary///>
        /// <param name="sPoolName">Name of the application pool to create.</param>
        /// <param name="sUserName">the user identity to assign to the application pool</param>
        /// <param name="sUserPassword">password of the user identity</param>
        public void CreateAppPool(string sPoolName, string sUserName, string sUserPassword)
        {
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                // The configurable identity needs both credentials non-null; if either one is null
                // the pool gets the predefined identity instead.
                CreateAppPool(string.Format(const_IIsPath_AppPool, _sServerName), sPoolName, sUserName, sUserPassword);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed in CreateAppPool with the following exception:" + System.Environment.NewLine + ex.Message);
            }
        }
        /// <summary///>
        /// Delete an application pool on the server.
        /// </summary///>
        /// <param name="sPoolName">Name of the application pool to delete.</param>
        public void DeleteAppPool(string sPoolName)
        {
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                // A pool that does not exist is ignored by the private overload, so deleting a
                // missing pool succeeds silently.
                DeleteAppPool(string.Format(const_IIsPath_AppPool, _sServerName), sPoolName);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed in DeleteAppPool with the following exception:" + System.Environment.NewLine + ex.Message);
            }
        }
        #endregion

        #region Virtual Directory
        /// <summary>
        /// Finds the directory under the site root or, if Find throws because it is absent, adds it
        /// with sPath as its physical path; an existing directory is left unchanged and sPath is
        /// not applied to it.
        /// </summary>
        public void CreateVirtualDirectory(string sVirtualDirName, string sPath)
        {
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                // Uses the current sMetabasePathId as the site id, so the site must be chosen
                // before this call.
                DirectoryEntry oWebSite = new DirectoryEntry(string.Format(const_IIsPath_VDir, _sServerName, sMetabasePathId));
                DirectoryEntry newApp;
                try
                {
                    newApp = oWebSite.Children.Find(sVirtualDirName, "IIsWebVirtualDir");
                }
                catch
                {
                    try
                    {
                        // Reached only when Find threw; the new entry is written to the metabase
                        // by the commit below.
                        newApp = oWebSite.Children.Add(sVirtualDirName, "IIsWebVirtualDir");
                        // Index 0 writes the single value of the Path property.
                        newApp.Properties["Path"][0] = sPath;
                        newApp.CommitChanges();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Failed to Create Virtual Directory with the following exception:" + System.Environment.NewLine + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to Create Virtual Directory with the following exception:" + System.Environment.NewLine + ex.Message);
            }
        }
        public void DeleteVirtualDirectory(string sVirtualDirName)
        {
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                // The Delete call is made on the site's Root entry, which owns the child
                // directory.
                DirectoryEntry oWebSite = new DirectoryEntry(string.Format(const_IIsPath_VDir, _sServerName, sMetabasePathId));
                object[] param;
                param = new object[] { "IIsWebVirtualDir", sVirtualDirName };
                // Calls the ADSI Delete method with the child's class and name; a missing
                // directory throws and is wrapped below.
                oWebSite.Invoke("Delete", param);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to Delete Virtual Directory with the following exception:" + System.Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Applies each item in turn. IIS 6 sets properties directly on the directory's metabase
        /// entry. IIS 7 loads the two authentication sections of applicationHost.config once and
        /// edits them for "site/directory". At most one commit runs at the end, and only if at
        /// least one item was applied.
        /// </summary>
        public void ConfigVirtualDirectory(string sVirtualDirName, params sxVDirConfigItem[] oVDirConfig)
        {
            Microsoft.Web.Administration.Configuration oConfig = null;
            Microsoft.Web.Administration.ConfigurationSection authentication = null;
            Microsoft.Web.Administration.ConfigurationSection windowsAuthentication = null;
            bool bCommit = false;
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                DirectoryEntry oWebSite = new DirectoryEntry(string.Format(const_IIsPath_VDir + @"/" + sVirtualDirName, _sServerName, sMetabasePathId));
                string siteName = "Default Web Site";
                // If the property is missing, its Value is null or the read fails, the default
                // site name stays; it is only used to build the IIS 7 location path.
                try { siteName = oWebSite.Properties["ServerComment"].Value.ToString(); }
                catch { }

                if(oVDirConfig != null)
                    foreach (sxVDirConfigItem oConfigItem in oVDirConfig)
                    {
                        // Any failure for one item, including an unsupported IIS 7 name or a null
                        // _oSM, is swallowed, so that item is skipped and the rest are still
                        // applied.
                        try
                        {
                            if (_curIIsVersion <= enmIIsVersions.iisVer_6)
                            {
                                // AuthAppPool is skipped on IIS 6 and does not set bCommit.
                                if (oConfigItem.sPropName != Convert.ToString(sxVDirConfigItem.enmVDirPropertyNames.AuthAppPool))
                                {
                                    // The item name is used as the metabase property name, for
                                    // example "AccessScript", and its text value replaces the
                                    // first value.
                                    oWebSite.Properties[oConfigItem.sPropName][0] = oConfigItem.sPropValue;
                                    if (!bCommit) bCommit = true;
                                }
                            }
                            else
                            {
                                // for iis7  
                                if (_oSM == null) throw new Exception("Not connected to " + _sServerName + " or ServerManager object is not imitialized");
                                // The configuration and sections are loaded only for the first IIS
                                // 7 item and reused, so all items end up in one CommitChanges.
                                if (oConfig == null)
                                {
                                    oConfig = _oSM.GetApplicationHostConfiguration();
                                    // The location is "site/directory", for example "Default Web
                                    // Site/MyApp", so the settings apply only at that directory.
                                    authentication = oConfig.GetSection("system.webServer/security/authentication/anonymousAuthentication", siteName + "/" + sVirtualDirName);
                                    windowsAuthentication = oConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", siteName + "/" + sVirtualDirName);
                                }

                                // Names are compared against the enum text in turn; the first
                                // match picks which section attribute receives the value.
                                if (oConfigItem.sPropName == Convert.ToString(sxVDirConfigItem.enmVDirPropertyNames.AuthAnonymous)) authentication["enabled"] = oConfigItem.sPropValue;
                                else if (oConfigItem.sPropName == Convert.ToString(sxVDirConfigItem.enmVDirPropertyNames.AuthNTLM)) windowsAuthentication["enabled"] = oConfigItem.sPropValue;
                                else if (oConfigItem.sPropName == Convert.ToString(sxVDirConfigItem.enmVDirPropertyNames.AnonymousUserName)) authentication["userName"] = oConfigItem.sPropValue;
                                else if (oConfigItem.sPropName == Convert.ToString(sxVDirConfigItem.enmVDirPropertyNames.AnonymousUserPass)) authentication["password"] = oConfigItem.sPropValue;
                                // With no user, IIS 7 runs anonymous requests as the pool identity.
                                else if (oConfigItem.sPropName == Convert.ToString(sxVDirConfigItem.enmVDirPropertyNames.AuthAppPool))
                                {
                                    ((Microsoft.Web.Administration.ConfigurationElement)authentication)["enabled"] = true;
                                    ((Microsoft.Web.Administration.ConfigurationElement)authentication)["userName"] = string.Empty;
                                    ((Microsoft.Web.Administration.ConfigurationElement)authentication)["password"] = string.Empty;
                                }
                                else throw new Exception("sxIIsServer class temporary not supports " + oConfigItem.sPropName + " property configuration in iis7");
                                // Reached only when the item was applied without throwing, since
                                // the unsupported-name case throws before this line.
                                if (!bCommit) bCommit = true;
                            }
                        }
                        catch { /* ignor exception for now */ }
                    }

                // With a null or empty item list, or when every item failed, nothing is written.
                if (bCommit)
                {
                    // The commit must go to the same store the loop wrote to: the metabase entry
                    // for IIS 6, the ServerManager for IIS 7.
                    if (_curIIsVersion <= enmIIsVersions.iisVer_6)
                        oWebSite.CommitChanges();
                    else
                        _oSM.CommitChanges();
                }
            }
            catch(Exception ex)
            {
                // Failures outside the per-item loop, such as not being connected, end up here
                // with only their message kept.
                throw new Exception("Failed to Configure Virtual Directory with the following exception:" + System.Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Looks up, through WMI, the site id of a virtual directory whose application has the
        /// given friendly name. For example, a row named "W3SVC/3/ROOT/MyApp" gives "3". It returns
        /// the id without storing it, so the caller must assign it to sMetabasePathId before the
        /// path-based methods use it.
        /// </summary>
        public string GetWebServiceMetabasePathId(string sAppFriendlyName, string sVirtualDirName)
        {
            // This local hides the property of the same name, so the lookup never changes the
            // instance's site id.
            string sMetabasePathId = string.Empty;
            ManagementObjectSearcher oMngObjSer = null;
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                if (_bIsConnected)
                {
                    // The friendly name is escaped before it is placed inside the double-quoted
                    // WQL string literal.
                    oMngObjSer = new ManagementObjectSearcher(@"\\" + _sServerName + @"\root\microsoftiisv2", "SELECT * FROM IIsWebVirtualDirSetting WHERE AppFriendlyName=\"" + EscapeWqlValue(sAppFriendlyName) + "\"");

                    // The loop stops at the first Name ending with the directory name whose site
                    // id can be read. If no row gives one, the default "1" is returned.
                    foreach (ManagementObject disk in oMngObjSer.Get())
                    {
                        // App Name string  e.g.: "W3SVC/1/ROOT/VirtualDirName"
                        sMetabasePathId = Convert.ToString(disk.GetPropertyValue("Name"));
                        // EndsWith is a plain suffix test, so a Name ending in "/ROOT/OldMyApp"
                        // also matches "MyApp".
                        if (sMetabasePathId.EndsWith(sVirtualDirName))
                        {
                            int nPos1 = sMetabasePathId.IndexOf(@"/");
                            int nPos2 = -1;
                            int nLength = -1;
                            // A leading slash (nPos1 == 0), no slash at all (-1) or a missing
                            // second slash (nLength negative) gives no site id: the next row is read.
                            if (nPos1 > 0)
                            {
                                nPos2 = sMetabasePathId.IndexOf(@"/", nPos1 + 1);
                                nLength = nPos2 - nPos1;
                                if (nLength > 0)
                                {
                                    // For "W3SVC/3/ROOT/MyApp": nPos1 = 5, nPos2 = 7, nLength = 2,
                                    // and Substring(6, 1) gives "3".
                                    sMetabasePathId = sMetabasePathId.Substring(nPos1 + 1, nLength - 1);
                                    break;
                                }
                            }
                        }
                        // Skipped after a successful break; otherwise it clears a non-matching
                        // Name so that it cannot be returned as the id.
                        sMetabasePathId = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexcpected error was occured during Assign virtual directory to application pool with WMI." +
                                    "\n\nPlease Check that IIS 6 WMI Compatibility component installed." + 
                                    "\n----------------------------------------------------------------------\n", ex);
            }
            finally
            {
                // The searcher is disposed whether the query succeeded or threw.
                if (oMngObjSer != null) oMngObjSer.Dispose();
            }

            if (string.IsNullOrEmpty(sMetabasePathId)) sMetabasePathId = "1"; // 1 is defualt for Default Web Site
            return sMetabasePathId;
        }
        /// <summary>
        /// Finds, through WMI, the first directory of the named application whose Name ends with
        /// sVirtualDirName, sets its pool and enables script access, then writes the object back
        /// with Put. If no row matches, nothing changes and no error is raised.
        /// </summary>
        public void AssignVDirectoryToAppPoolWMI(string sAppFriendlyName, string sVirtualDirName, string sPoolName)
        {
            string sFullMetabasePathId = string.Empty;
            ManagementObjectSearcher oMngObjSer = null;
            try
            {

                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                if (_bIsConnected)
                {
                    // The same escaped query as GetWebServiceMetabasePathId, so the same suffix
                    // rule decides which directory is changed.
                    oMngObjSer = new ManagementObjectSearcher(@"\\" + _sServerName + @"\root\microsoftiisv2", "SELECT * FROM IIsWebVirtualDirSetting WHERE AppFriendlyName=\"" + EscapeWqlValue(sAppFriendlyName) + "\"");

                    foreach (ManagementObject disk in oMngObjSer.Get())
                    {
                        // App Name string  e.g.: "W3SVC/1/ROOT/VirtualDirName"
                        sFullMetabasePathId = Convert.ToString(disk.GetPropertyValue("Name"));
                        if (sFullMetabasePathId.EndsWith(sVirtualDirName))
                        {
                            // Both values are set on the WMI object in memory and only reach IIS
                            // when Put runs.
                            disk["AppPoolId"] = sPoolName;
                            disk["AccessScript"] = true;
                            disk.Put();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexcpected error was occured during Assign virtual directory to application pool with WMI." +
                                    "\n\nPlease Check that IIS 6 WMI Compatibility component installed." +
                                    "\n----------------------------------------------------------------------\n", ex);
            }
            finally
            {
                if (oMngObjSer != null) oMngObjSer.Dispose();
            }
        }
        /// <summary///>
        /// Assigns a virtual directory to an application pool on the server.
        /// </summary///>
        /// <param name="sVirtualDirName">Virtual Directory Name</param>
        /// <param name="sPoolName">Name of the application pool.</param>
        public void AssignVirtualDirectoryToAppPool(string sVirtualDirName, string sPoolName, string sPort)
        {
            string sFullMetabasePathId = string.Empty;
            try
            {
                if (!_bIsConnected) throw new Exception("Not connected to " + _sServerName);
                if (_bIsConnected)
                {
                    sFullMetabasePathId = string.Format(const_IIsPath_VDir, _sServerName, sMetabasePathId) + @"/" + sVirtualDirName;
                    AssignVDirectoryToAppPool(sFullMetabasePathId, sPoolName);
                }
                else throw new Exception("Not connected to " + _sServerName);
            }
            catch (Exception ex)
            {
                // Unlike the other wrappers, this one appends the text that
                // sxDebug.GetRecursiveException returns for the caught exception.
                throw new Exception("Failed in Assign virtual directory to application pool with the following exception:" + 
                                    System.Environment.NewLine + 
                                    sxDebug.GetRecursiveException(ex));
            }
        }
        /// <summary>
        /// Checks that the v2.0.50727 framework folder and aspnet_regiis.exe exist, then runs the
        /// tool with -s on the directory's metabase path, for example "W3SVC/1/ROOT/MyApp". The
        /// tool runs on the machine executing this code, and the call waits up to 180000 ms, that
        /// is 3 minutes.
        /// </summary>
        public void SetAspNetVersion2(string sVirtualDirName)
        {
            string sFullMetabasePathId = string.Empty;

            string dotNetFrameworkDir = @"%windir%\Microsoft.NET\Framework\v2.0.50727";
            // %windir% is expanded here because the existence checks and the process start need a
            // real folder path.
            dotNetFrameworkDir = Environment.ExpandEnvironmentVariables(dotNetFrameworkDir);

            try
            {
                if (!System.IO.Directory.Exists(dotNetFrameworkDir))
                    throw new Exception("Microsoft .Net Folder was not found in '" + dotNetFrameworkDir + @"'");
                if (!System.IO.File.Exists(dotNetFrameworkDir + @"\aspnet_regiis.exe"))
                    throw new Exception(@"The 'aspnet_regiis.exe' file was not found in '" + dotNetFrameworkDir + @"'");

                sFullMetabasePathId = "W3SVC/" + sMetabasePathId + "/ROOT/" + sVirtualDirName;
                // Double quotes are removed from the path so that it cannot break the quoting of
                // the single argument passed to the tool.
                int execRes = ExecuteCommand(dotNetFrameworkDir + @"\aspnet_regiis.exe", @" -s """ + sFullMetabasePathId.Replace("\"", string.Empty) + @"""", 180000);
            }
            catch (Exception ex)
            {
                throw new Exception("Unexcpected error was occured during SetAspNetVersion2.", ex);
            }
        }
        #endregion

        #region Private Functions
        private void connect()
        {
            try
            {
                // The flag is cleared first, so a failure anywhere below leaves the object marked
                // as not connected.
                _bIsConnected = false;
                // The default of version 6 is kept for remote servers, because only "Localhost" is
                // checked in the registry. A remote IIS 7 server therefore needs the
                // three-argument constructor, or an IIsVersion setting after construction, to pick
                // ServerManager.
                // This is an exact, case-sensitive match. "localhost" or a machine name is treated
                // as remote.
                if (_sServerName == "Localhost") // get version in localhost
                {
                    // A missing key makes OpenSubKey return null, and the following GetValue then
                    // throws; that is wrapped by the catch below.
                    Microsoft.Win32.RegistryKey inetStpReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetMgr\Parameters");
                    int iVer = Convert.ToInt32(inetStpReg.GetValue("MajorVersion"));
                   // A MajorVersion of 6 or less maps to iisVer_6, anything higher to iisVer_7;
                   // for example 10 gives iisVer_7, and a missing value converts to 0 and gives
                   // iisVer_6.
                   _curIIsVersion = (Convert.ToInt32(iVer) <= 6) ? enmIIsVersions.iisVer_6 : enmIIsVersions.iisVer_7;
                }
                if (_curIIsVersion > enmIIsVersions.iisVer_6) // IIS 7
                {
                    // A local ServerManager reads the local configuration; a remote one is opened
                    // by server name.
                    if (_sServerName == "Localhost") 
                        _oSM = new Microsoft.Web.Administration.ServerManager(); 
                    else _oSM = Microsoft.Web.Administration.ServerManager.OpenRemote(_sServerName);
                    if (_oSM == null) 
                        throw new Exception("No connection");
                }
                // For IIS 6 nothing is contacted here, so the flag only shows that the version
                // check succeeded.
                _bIsConnected = true;
            }
            catch (Exception ex)
            {
                throw new Exception("An error occured while connecting to server " + _sServerName + ".", ex);
            }
        }

        /// <summary>
        /// Doubles backslashes and then escapes double quotes. This order matters: escaping quotes
        /// first would have their new backslash doubled. For example a"b\c becomes a\"b\\c, and
        /// null stays null.
        /// </summary>
        private static string EscapeWqlValue(string value)
        {
            if (value == null) return null;
            return value.Replace(@"\", @"\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Finds the pool or, if Find throws because it is absent, adds it, then sets its identity
        /// and commits. An existing pool therefore has its identity overwritten, and a path not
        /// ending in "/W3SVC/AppPools" makes this method do nothing.
        /// </summary>
        private void CreateAppPool(string metabasePath, string appPoolName, string sUserName, string sUserPassword)
        {
            try
            {
                int identityType = 0;
                if (metabasePath.EndsWith(@"/W3SVC/AppPools"))
                {
                    DirectoryEntry appPools = new DirectoryEntry(metabasePath);
                    DirectoryEntry newPool;
                    try
                    {
                        newPool = appPools.Children.Find(appPoolName, "IIsApplicationPool");
                    }
                    catch
                    {
                        newPool = appPools.Children.Add(appPoolName, "IIsApplicationPool");
                    }
                    // Both credentials are required for the configurable identity; otherwise the
                    // pool gets the predefined value 2.
                    if (sUserName != null && sUserPassword != null)
                    {
                        identityType = (int)Identity.Configurable;
                        newPool.Properties["WAMUserName"][0] = sUserName;
                        newPool.Properties["WAMUserPass"][0] = sUserPassword;
                    }
                    else identityType = (int)Identity.Predifined;
                    // Set on every call, so recreating an existing pool without credentials resets
                    // it to the predefined identity.
                    newPool.Properties["AppPoolIdentityType"][0] = identityType;

                    // Writes the new or changed pool to the metabase in one commit.
                    newPool.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Deletes the specified application pool.
        /// </summary>
        /// <param name="appPoolName">The name of the application as it exists in the metabase.</param>
        private void DeleteAppPool(string metabasePath, string appPoolName)
        {
            // Removes the named pool from its parent and commits the parent. A Find that throws
            // because the pool is absent is swallowed, so a missing pool is no error.
            try
            {
                if (metabasePath.EndsWith(@"/W3SVC/AppPools"))
                {
                    DirectoryEntry appPools = new DirectoryEntry(metabasePath);
                    DirectoryEntry newPool;
                    try
                    {
                        newPool = appPools.Children.Find(appPoolName, "IIsApplicationPool");
                        // Only an entry whose name equals the requested name is removed.
                        if (newPool.Name == appPoolName)
                        {
                            DirectoryEntry deleteEntry = newPool.Parent;
                            // The removal goes through the parent's child collection and is only
                            // written when the parent commits.
                            deleteEntry.Children.Remove(newPool);
                            deleteEntry.CommitChanges();
                        }
                    }
                    catch
                    {
                        // There is no app pool should be deleted
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary///>
        /// Assigns a virtual directory to an application pool within the metabase.
        /// </summary///>
        /// <param name="appPoolName">Name of the application pool to assign the virtual directory to.</param>
        /// <param name="metabasePath">The metabase path of the virtual directory to modify.</param>
        private void AssignVDirectoryToAppPool(string metabasePath, string appPoolName)
        {
            try
            {
                DirectoryEntry websiteEntry = new DirectoryEntry(metabasePath);
                // Reading SchemaClassName binds the entry, so a path that does not exist throws
                // here and is wrapped below.
                string role = websiteEntry.SchemaClassName.ToString();
                if (role.EndsWith("VirtualDir"))
                {
                    object[] param;
                    param = new object[3] { 0, appPoolName, true };
                    // AppCreate3 is invoked through ADSI with the argument list above, in which
                    // the pool name is the second value.
                    websiteEntry.Invoke("AppCreate3", param);
                    websiteEntry.Properties["AppIsolated"][0] = "2";
                }
                else
                {
                    throw new Exception("only virtual directories can be assigned to application pools");
                }
            }
            catch (Exception ex)
            {
                // The message includes the account the process runs under, next to the path and
                // pool name.
                throw new Exception("Failed in Assign Virtual Directory '" + metabasePath + "' To " + appPoolName + "Application Pool with the following exception:" +
                                    System.Environment.NewLine +
                                    ex.Message +
                                    System.Environment.NewLine +
                                    "Running as : " + System.Environment.UserName );
            }
        }
        /// <summary> RUN a CMD. line e.g execurate a commande from the cmd. windows</summary>
        /// <param name="Command">e:\BugTracker\BugTracker.Website>e:\WINDOWS\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe -s w3svc/1/root/BugTracker</param>
        /// <param name="Arguments"> -s w3svc/1/root/BugTracker</param>
        /// <param name="Timeout">The infinite arguments-timeout in ms</param>
        /// <returns>The exit code.</returns>
        private int ExecuteCommand(string Command, string Arguments, int Timeout)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo ProcessInfo;
                System.Diagnostics.Process Process;

                // With UseShellExecute set, the working directory is where the shell looks for the
                // program, which is why the path is split into file name and folder.
                ProcessInfo = new System.Diagnostics.ProcessStartInfo(System.IO.Path.GetFileName(Command).ToString());
                ProcessInfo.UseShellExecute = true;
                ProcessInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(Command).ToString();
                ProcessInfo.Arguments = Arguments;

                Process = System.Diagnostics.Process.Start(ProcessInfo);
                // WaitForExit returns after Timeout milliseconds even if the process has not
                // finished.
                Process.WaitForExit(Timeout);

                int ExitCode = Process.ExitCode;
                // Close releases the process handle after the exit code has been read; it does not
                // stop the program.
                Process.Close();

                return ExitCode;
            }
            catch (Exception ex)
            {
                throw new Exception("Unexcpected error was occured during Execute Command : " + Command, ex);
            }
        }
        #endregion
    }
    #endregion
}
