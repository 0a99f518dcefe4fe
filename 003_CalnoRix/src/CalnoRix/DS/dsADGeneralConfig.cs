using System;
using System.IO;
using System.Xml.Serialization;
using System.DirectoryServices;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
	/// <summary>Class that represents an AD object that will hold calnoRix general configuration information.
    /// Class used by dsCompany</summary>
    [XmlInclude(typeof(CalnoRix.DS.dsADGeneralConfig))]
    [XmlInclude(typeof(CalnoRix.DS.dsADGeneralConfigParam))]
	public class dsADGeneralConfig
	{
        /// <summary>
        /// Separates a parameter's name from its values in each stored "comment" line, e.g.
        /// "Timeout=30;60".
        /// </summary>
        public const char PARAM_SEPERATOR = '=';
        /// <summary>
        /// Separates the values of one parameter in a stored line; a value that contains ';' is
        /// split into two values when the line is read back.
        /// </summary>
        public const char VALUE_SEPERATOR = ';';
        #region private vars
        private string gsDomain;
        private CalnoRix.DS.dsADGeneralConfigParam[] garrParams;
        private string gsLastActionError;
        private DirectoryEntry goDirEntry;
        private string gsFileName;
        /// <summary>
        /// When true, every change is written to the XML file named by gsFileName instead of the
        /// directory; only ImportFromXML sets it.
        /// </summary>
        private bool gbDataSavedInXML;
        #endregion

        #region public properties
        /// <summary>Gets the LastError of the last AD action performed</summary>
        /// <returns>LastError message of last AD action performed</returns>
        public string sLastError { get { return gsLastActionError; } }
        /// <summary>Sets/Gets the array of general configuration parameters</summary>
        /// <returns>Array of general configuration parameters</returns>
        public CalnoRix.DS.dsADGeneralConfigParam[] arrParams { get { return garrParams; } set { garrParams = value; } }
        /// <summary>Gets the domain where this configuration container resides</summary>
        /// <returns>Domain where this configuration container resides</returns>        
        public string sDomainName { get { return gsDomain; } }
        #endregion

        #region public methods

        /// <summary>Constructor for this class</summary>
        public dsADGeneralConfig()
		{
            gsDomain = null;
            garrParams = null;            
            goDirEntry = null;
            gsFileName = null;
            gbDataSavedInXML = false;
        }
        /// <summary>Constructor for this class</summary>
        /// <param name="oDE">DirectoryEntry to populate this instance with</param>
        public dsADGeneralConfig(DirectoryEntry oDE)
        {
            gsDomain = null;
            garrParams = null;            
            goDirEntry = null;
            gsFileName = null;
            gbDataSavedInXML = false;
            Populate(oDE);
        }
        /// <summary>Constructor for this class</summary>
        /// <param name="sDomainName">Name of the domain where the configuration container resides</param>
        /// <param name="sCompany">Name of the company</param>
        /// <param name="sApplication">Name of the application (e.q. LibraryOne)</param>
        /// <param name="bCreateIfNotExist">Speciefies if the container should be created if it doesn't exist already; TRUE - create; FALSE - dont create</param>
        public dsADGeneralConfig(string sDomainName, string sCompany, string sApplication, bool bCreateIfNotExist)
        {
            gsDomain = null;
            garrParams = null;            
            goDirEntry = null;
            gsFileName = null;
            gbDataSavedInXML = false;

            string sErr;
            // On any failure the instance stays empty with the reason in sLastError; callers must
            // check sLastError because a constructor cannot report failure.
            DirectoryEntry oConfContainer = CreateConfigContainer(sCompany, sApplication, dsCache.Domains.GetDomain(sDomainName), bCreateIfNotExist, out sErr);
            if (sErr == null && oConfContainer != null)
                Populate(oConfContainer);
            else
                gsLastActionError = "Failed to create General Configuration object: " + sErr;
        }

        /// <summary>Refresh the configuration information from AD</summary>
        public void Refresh()
        {
            // A configuration read from an XML file is read from that file again.
            if (gbDataSavedInXML)
            {
                dsADGeneralConfig oFromFile = ImportFromXML(gsFileName);
                if (oFromFile.sLastError == null)
                    garrParams = oFromFile.garrParams;
                else
                    gsLastActionError = oFromFile.sLastError;
                return;
            }
            // Cleared first because Populate only grows garrParams and never resets it; without
            // this, a refresh would keep stale entries past the new count.
            garrParams = null;
            Populate(goDirEntry);
        }
        
        /// <summary>Gets values associated with passed parameter</summary>
        /// <param name="sParam">string holding name of parameter (ex: "AreCMSHistoryItemsAllowed")</param>
        /// <returns>Array of values of the parameter; NULL - no param match found</returns>
		public string[] GetParamValues(string sParam)
		{
            if (garrParams == null)
                return null;
            foreach (CalnoRix.DS.dsADGeneralConfigParam o in garrParams)
            {
                // Names match case-insensitively, so "Timeout" and "TIMEOUT" are the same
                // parameter; the first match wins.
                if (o.sParamName.ToLower() == sParam.ToLower())
                {
                    return o.arrParamValues;
                }
            }
            return null;
		}
        /// <summary>Removes a parameter </summary>
        /// <param name="sParam">string holding name of parameter (ex: "AreCMSHistoryItemsAllowed")</param>
        /// <returns>TRUE if parameter was removed successfully; FALSE if error (see LastError);</returns>
        public bool RemoveParam(string sParam)
		{
            // Starts empty so that removing the only parameter leaves a zero-length array rather
            // than null, which UpdateADConfigurationNode can still iterate.
            CalnoRix.DS.dsADGeneralConfigParam[] oParams = new dsADGeneralConfigParam[0];
            int i = 0;
            // Throws if no parameters were ever loaded, since garrParams is then null. Every entry
            // whose name matches is removed, not just the first.
            foreach (CalnoRix.DS.dsADGeneralConfigParam o in garrParams)
            {
                //we want all params except this one, which we want to delete
                if (o.sParamName.ToLower() != sParam.ToLower())
                {
                    Array.Resize(ref oParams, i + 1);
                    oParams[i] = o;
                    i++;
                }
            }
            garrParams = oParams;
            bool b = UpdateADConfigurationNode();
            return b;            
		}
        
        /// <summary>Adds a parameter</summary>
        /// <param name="sParam">string holding name of the parameter</param>
        /// <param name="arrValues">string array holding the values of the parameter</param>
        /// <returns>TRUE if adding is successfull</returns>
        public bool AddParam(string sParam, string[] arrValues)
        {
            int i;
            if (garrParams == null)
                i = 0;
            else
                i = garrParams.GetUpperBound(0) + 1;
            // Array.Resize creates the array when garrParams is null. No duplicate check is made,
            // so adding an existing name gives two entries, and lookups only ever see the first.
            Array.Resize(ref garrParams, i + 1);
            garrParams[i] = new dsADGeneralConfigParam(sParam);
            
            if (arrValues != null)
                garrParams[i].arrParamValues = arrValues;

            bool b = UpdateADConfigurationNode();
            return b;
        } 
        /// <summary>Checks if a parameter exists and returns TRUE if it does; FALSE otherwise</summary>
        /// <param name="sParam">string holding name of parameter (ex: "AreCMSHistoryItemsAllowed")</param>
        /// <returns>TRUE - if exists; FALSE otherwise</returns>
        public bool ParamExists(string sParam)
        {
            if (garrParams == null)
                return false;
            foreach (CalnoRix.DS.dsADGeneralConfigParam o in garrParams)
            {
                if (o.sParamName.ToLower() == sParam.ToLower())
                    return true;
            }
            return false;
        } 
        /// <summary>Adds a value to a parameter</summary>
        /// <param name="oParam">dsADGeneralConfigParam instance holding the parameter information</param>
        /// <param name="sValue">string holding the value to add to the parameter's values</param>
        /// <returns>TRUE if addition is successfull</returns>
        public bool AddValueToParam(dsADGeneralConfigParam oParam, string sValue)
        {
            int i = 0;
            // The caller's oParam is expected to be one of the entries in arrParams, or the change
            // is not among the values written out.
            string[] arrVals = oParam.arrParamValues;
            if (arrVals != null)
                i = arrVals.GetUpperBound(0) + 1;
            // Grows by one each call; with 2 existing values i is 2 and the array becomes length
            // 3.
            Array.Resize(ref arrVals, i + 1);
            arrVals[i] = sValue;
            
            oParam.arrParamValues = arrVals;

            bool b = UpdateADConfigurationNode();
            return b;
        }
        /// <summary>Removes a value from a parameter</summary>
        /// <param name="oParam">dsADGeneralConfigParam instance holding the parameter information</param>
        /// <param name="sValue">string holding the value to remove from the parameter's values</param>
        /// <returns>TRUE if removal is successfull</returns>
        public bool RemoveValueFromParam(dsADGeneralConfigParam oParam, string sValue)
        {
            string[] arrVals = oParam.arrParamValues;

            arrVals = CalnoRix.General.sxArrays.RemoveValueFromStringArray(arrVals,sValue);

            oParam.arrParamValues = arrVals;

            bool b = UpdateADConfigurationNode();
            return b;
        }
        /// <summary>Sets the values for the parameter</summary>
        /// <param name="oParam">dsADGeneralConfigParam instance holding the parameter information</param>
        /// <param name="arrValues">string array holding the values to set for the parameter</param>
        /// <returns>TRUE if addition is successfull</returns>
        public bool SetValues(dsADGeneralConfigParam oParam, string[] arrValues)
        {
            // Null or empty arrValues is stored in the directory as the single value "NULL".
            oParam.arrParamValues = arrValues;
            bool b = UpdateADConfigurationNode();
            return b;
        }

        /// <summary>List the index position of the value of the paramater</summary>
        /// <param name="sParam">string holding name of parameter (ex: "AreCMSHistoryItemsAllowed")</param>
        public int GetParamIndex(string sParam)
        {
            int i;
            // The two failure results differ: int.MaxValue means nothing is loaded, int.MinValue
            // means no name matched; neither is a valid index.
            if (arrParams == null)
                return int.MaxValue;
          
            for (i = 0; i <= arrParams.GetUpperBound(0); i++)
            {
                if (sParam.ToLower() == garrParams[i].sParamName.ToLower())
                {
                    return i;                   
                }
            }
            return int.MinValue;                      
        }
        
        /// <summary>Exports current configuration to an XML file</summary>
        /// <param name="sFileName">string holding the filename to export configuration data to</param>
        /// <returns>TRUE upon successfull export, FALSE otherwise</returns>
        public bool ExportToXML(string sFileName)
        {
            try
            {
                // The writer is only closed on success; if serialization throws, the file stays
                // open until the writer is collected.
                StreamWriter sw = new StreamWriter(sFileName);
                XmlSerializer stream = new XmlSerializer(typeof(dsADGeneralConfig));
                
                stream.Serialize(sw, this);
                sw.Close();
                return true;
            }
            catch (Exception ex)
            {
                gsLastActionError = "Failed to write out to XML. Details: " + ex.Message;
                return false;
            }
        }
        /// <summary>Imports configuration from a preexisting XML file</summary>
        /// <param name="sFileName">string holding the filename to import configuration data from</param>
        /// <returns>dsADGeneralConfig instance holding configuration data</returns>
        public static dsADGeneralConfig ImportFromXML(string sFileName)
        {
            dsADGeneralConfig res;
            FileStream fs = null;            
            try
            {
                XmlSerializer streamIN = new XmlSerializer(typeof(dsADGeneralConfig));
                fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
                
                res = (dsADGeneralConfig)streamIN.Deserialize(fs);
                fs.Close();
                // Marks the instance as file-backed so later changes are saved back to this same
                // file rather than to the directory.
                res.gbDataSavedInXML = true;
                res.gsFileName = sFileName;
            }
            catch(Exception ex)
            {
                // On failure an empty instance is returned, never null; the reason is in
                // sLastError.
                res = new dsADGeneralConfig();
                res.gsLastActionError = "Failed to read XML. Details: " + ex.Message;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return res;
        }
        #endregion
        #region static methods
        /// <summary>Searches general configuration container of the passed domain; creates one when not found</summary>
        /// <param name="sCompany">Name of the company</param>
        /// <param name="sApplication">Name of the application (e.q. LibraryOne)</param>
        /// <param name="oDom">dsDomain object holding informaiton about the domain where the configuration container is located</param>
        /// <param name="bCreateIfNotExist">Specifies if the container should be created if it doesn't exist already; TRUE - create; FALSE - dont create</param>
        /// <param name="sError">string parameter to return the detail of what may occurred</param>
        /// <returns>DirectoryEntry instance of the configuration container; null - container was not found and could not be created</returns>
        public static DirectoryEntry CreateConfigContainer(string sCompany, string sApplication, dsDomain oDom, bool bCreateIfNotExist, out string sError)
        {
            sError = null;
            try
            {
                //first lets find or create the company container within the System container
                string sPath = oDom.sDomainLDAPString + "/CN=System," + oDom.sDistinguishedName;

                DirectoryEntry oSystemContainer = new DirectoryEntry(sPath);
                DirectoryEntry oCompanyContainer = null;
                DirectoryEntry oAppContainer = null;
                bool bFoundCompany = false;
                bool bFoundApp = false;
                foreach (DirectoryEntry o in oSystemContainer.Children)
                {
                    // Child names come back as "CN=..." so the comparison adds the prefix; the
                    // match is case-insensitive.
                    if (o.Name.ToLower() == "cn=" + sCompany.ToLower())
                    {
                        oCompanyContainer = o;
                        bFoundCompany = true;
                        break;
                    }
                }
                if (!bFoundCompany)
                {
                    if (!bCreateIfNotExist)
                    {
                        sError = "Company container does not exist and the system is not authorized to create one. Configuration data will be lost.";
                        return null;
                    }

                    // Each CommitChanges must come before adding children, since the application
                    // container cannot be created under a company container that does not yet
                    // exist in the directory.
                    oCompanyContainer = oSystemContainer.Children.Add("CN=" + sCompany, "container");
                    oCompanyContainer.CommitChanges();
                    oAppContainer = oCompanyContainer.Children.Add("CN=" + sApplication, "container");
                    oAppContainer.CommitChanges();
                    return oAppContainer;                
                }
                               
                //if were here, we found the company container within the System container
                foreach (DirectoryEntry o in oCompanyContainer.Children)
                {
                    if (o.Name.ToLower() == "cn=" + sApplication.ToLower())
                    {
                        oAppContainer = o;
                        bFoundApp = true;
                        break;
                    }
                }
                if (!bFoundApp)
                {
                    if (!bCreateIfNotExist)
                    {
                        sError = "Application container does not exist and the system is not authorized to create one. Further work will not be possible.";
                        return null;
                    }

                    oAppContainer = oCompanyContainer.Children.Add("CN=" + sApplication, "container");                    
                    oAppContainer.CommitChanges();
                }
                //now we have the container, we can return it
                return oAppContainer;
            }
            catch (Exception ex)
            {
                sError = "Exception while creating configuration container: " + ex.Message;
                return null;
            }
        }
        #endregion

        #region private methods

        /// <summary>Loads the passed directory entry information into the current instance of dsADGeneralConfig</summary>
        /// <param name="oDE">DirectoryEntry object to populate the class with</param>
        private void Populate(DirectoryEntry oDE)
        {
            try
            {
                // The domain is resolved before goDirEntry is assigned, so if this throws,
                // goDirEntry keeps its earlier value.
                gsDomain = dsCache.Domains.GetDomainFromAnyDE(oDE).sDNSName;
                goDirEntry = oDE;

                int i = 0;
                string[] arrTmpParams = new string[0];
                // Every value of the multi-valued "comment" attribute is one parameter line in the
                // form name=value;value.
                foreach (object o in goDirEntry.Properties["comment"])
                {
                    Array.Resize(ref arrTmpParams, i + 1);
                    arrTmpParams[i] = Convert.ToString(o);
                    i++;
                }
                // With no lines, garrParams is left as it was; that is null after Refresh or
                // construction.
                if (arrTmpParams.GetUpperBound(0) == -1)
                {
                    gsLastActionError = "Retrieving configuration data from AD... no parameters were found; there is no data.";
                    return;
                }

                i = 0;
                foreach (string s in arrTmpParams)
                {
                    Array.Resize(ref garrParams, i + 1);                    
                    garrParams[i] = new dsADGeneralConfigParam(s);
                    // A line that fails to parse is still kept in garrParams; only the generic
                    // error is recorded, and later lines overwrite it.
                    if (garrParams[i].sLastError != null)
                    {                        
                        gsLastActionError = "ERROR READING CONFIGURATION PARAMETER";              
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                gsLastActionError = "Failed to load AD configuration from container. Details: " + ex.Message;
            }
        }
        /// <summary>Updates the AD object holding the configuration data with info currently in local properties</summary>        
        /// <returns>TRUE if update sucseeded, FALSE otherwise</returns>
        private bool UpdateADConfigurationNode()
        {
            //build the properties array first
            gsLastActionError = null;
            // A file-backed instance has no directory entry, so changes are saved by rewriting the
            // XML file.
            if (gbDataSavedInXML)
            {
                return ExportToXML(gsFileName);
            }
            try
            {
                // The whole attribute is rebuilt from garrParams; an entry not in the array is
                // deleted from the directory on commit.
                goDirEntry.Properties["comment"].Clear();
                foreach (dsADGeneralConfigParam param in garrParams)
                {
                    string sTmp;
                    sTmp = param.sParamName + PARAM_SEPERATOR;
                    if (param.arrParamValues != null && param.arrParamValues.GetUpperBound(0) >= 0)
                    {
                        foreach (string sVal in param.arrParamValues)
                        {
                            sTmp += sVal + VALUE_SEPERATOR;
                        }
                    }
                    else
                    {
                        // An empty value list is written as "NULL" so the line keeps a value part;
                        // e.g. name "Flag" with no values becomes "Flag=NULL".
                        sTmp += "NULL" + VALUE_SEPERATOR;
                    }
                    //remove the last serperator
                    sTmp = sTmp.Substring(0, sTmp.Length - 1);
                    goDirEntry.Properties["comment"].Add(sTmp);
                }

                goDirEntry.CommitChanges();
                // Reload after the commit so the in-memory parameters match what was stored. This
                // only appends over the existing array, which is already the same size, so nothing
                // is cleared first.
                Populate(goDirEntry);
                return true;
            }
            catch (Exception ex)
            {
                gsLastActionError = "Failed to save configuration to AD. Details: " + ex.Message;
                return false;
            }
        }        
        

        #endregion
        
        #region nested classes
        #endregion

        /// <summary>Finds the index of the value that is currently present in passed dsADGeneralConfigParam instance</summary>
        /// <param name="oParam">instance of dsADGeneralConfigParam that is already populated to search through</param>
        /// <param name="sValue">value to search for</param>
        /// <returns>integer value of the index at which the value currently stays; int.MinValue upon error (not found, etc)</returns>
        public int FindValue(dsADGeneralConfigParam oParam, string sValue)
        {
            int i = 0;
            if (oParam == null || oParam.arrParamValues == null)
            {
                return int.MinValue;
            }
            foreach (string s in oParam.arrParamValues)
            {
                // Matching is case-insensitive and returns the first hit; a null value in the
                // array throws here.
                if (s.ToLower() == sValue.ToLower())
                {
                    return i;
                }
                i++;
            }
            return int.MinValue;
        }
	}//end dsGeneralConfig
}//end namespace DS
