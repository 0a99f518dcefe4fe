/*
 * Exposes report storage, configuration and licensing operations as ASMX web methods, mostly by
 * creating a fresh SecReportWSManager per call and passing work to it. Several methods share one
 * configuration file, SecReportConfiguration.dat, whose path comes from the manager's
 * GetSavedReportsFilePath. SetLicData edits that configuration in memory and then saves it through
 * SetReportsConfiguration, so both write paths end in the same file write. Report file names from
 * callers pass through EnsureInReportsFolder before they reach the manager. Failures are written
 * to the Windows event log under the "SecReport" source, and most methods also rethrow them
 * wrapped in a new exception for the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Security.Cryptography;
using SecReport.Core;
using SecReport.Core.DataSets;

namespace SecReport.WebService
{
    /// <summary>
    /// Static helper that flattens an exception chain into one string, for use in error text that
    /// goes back to callers.
    /// </summary>
    public static class wsHelprer
    {
        /// <summary>
        /// Recurses down InnerException and appends the separator after every message, trailing one
        /// included; for an outer "A" wrapping an inner "B" with "\n" it returns "A\nB\n", and for
        /// null it returns an empty string.
        /// </summary>
        public static string GetRecursiveException(Exception exp,string sSeperator)
        {
            if (exp == null)
                return string.Empty;
            else
                return exp.Message + sSeperator + GetRecursiveException(exp.InnerException,sSeperator);
        }
        /// <summary>
        /// Same flattening with the platform newline as the separator.
        /// </summary>
        public static string GetRecursiveException(Exception exp)
        {
            return GetRecursiveException(exp, Environment.NewLine);
        }


    }
	/// <summary>
	/// SOAP endpoint class; every public method marked WebMethod is callable remotely, and the
	/// private helpers below support them.
	/// </summary>
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[ToolboxItem(false)]
	public class SecReportWS : System.Web.Services.WebService
	{
        private const string CONST_RegPath = @"SOFTWARE\Calnorix\SecReportEnt";
        private const string CONST_RegIsWSWorkingKey = "IsWSWorking";
        
        /// <summary>
        /// Returns to the caller at once; the tick runs on a new thread, so its errors go only to
        /// the event log and are never reported back to the client.
        /// </summary>
        [WebMethod]
        public void MakeTick()
        {
            // start on different thread
            Thread t = new Thread(new ThreadStart(MakeTickAsync));
            t.Start();
        }
        /// <summary>
        /// Fixed reply that shows only that the service is reachable; it touches no file or
        /// manager.
        /// </summary>
        [WebMethod]
        public string IsConnected()
        {
            return "True";
        }
        [WebMethod]
        public string IsConnectedAndOnline()
        {
            // Starts as "True" and is replaced by an explanatory text on any failure, so the
            // caller always gets a string and never a SOAP fault.
            string sResult = "True";
            try
            {
                SecReportWSManager rWs = new SecReportWSManager();
                string sReportPath = rWs.GetSavedReportsFilePath("SecReportConfiguration.dat");
                // A missing or unreadable configuration is reported as a message, not thrown, so
                // it skips the event log entry below.
                if (!File.Exists(sReportPath))
                {
                    sResult = "Configuration file wasn't found or permission denied";
                    return sResult;
                }
                // Reading the file's LastWriteTime probes whether its metadata can be read; a
                // failure is wrapped with the file path and falls to the outer handler.
                try
                {
                    FileInfo fiTemp = new FileInfo(sReportPath);

                    string sFileLastModifyTemp = fiTemp.LastWriteTime.Ticks.ToString();
                }
                catch (Exception exp0)
                {
                    throw new Exception("Error getting '" + sReportPath + "' Files LastWriteTime property.", exp0);
                }

                return sResult;
            }
            catch (Exception exp)
            {
                sResult = "Unexpected Error";
                // Inner try guards the error reporting itself, so a failure while building the
                // message or logging it cannot replace the result.
                try
                {
                    // Joins the exception chain with "\n" so the client sees every nested message.
                    sResult = "Web Service not configured correctly.\n Error Info:"
                    + SecReport.WebService.wsHelprer.GetRecursiveException(exp, "\n");
                    LogEntry("Error occured during IsConnectedAndOnline check.\n Error Info: "
                                + SecReport.WebService.wsHelprer.GetRecursiveException(exp, "\n")
                                , EventLogEntryType.Error);
                }
                catch
                { }
                return sResult;
            }

        }
        /// <summary>
        /// Checks the license against the saved configuration file; any exception is logged and
        /// answered as false instead of being thrown.
        /// </summary>
        [WebMethod]
        public bool IsLicensed()
        {
            try
            {
                LogEntry("Checking Web Service license.", System.Diagnostics.EventLogEntryType.Information);
                SecReportWSManager rWebManager = new SecReportWSManager();
                string sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
                return rWebManager.IsLicensed(sReportsPath);
            }
            catch (Exception exp)
            {
                LogEntry("Unexpected error occured during Checking Web Service license.\nError info:"
                    + exp.Message
                    , EventLogEntryType.Error);
                return false;
            }
        }
		/// <summary>
		/// Returns the configuration file's LastWriteTime as a tick count in string form, so
		/// clients can compare it with a value they saw earlier to detect changes.
		/// </summary>
		[WebMethod]
        public string GetReportConfigurationLastModified()
		{
            try
            {
                SecReportWSManager rWebManager = new SecReportWSManager();
                string sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
                FileInfo fiReportConfig = new FileInfo(sReportsPath);
                return fiReportConfig.LastWriteTime.Ticks.ToString();
            }
            catch (Exception exp)
            {
                throw new Exception("An unexpected error occurred while trying to get last modified of configuration file.", exp);
            }
		}
        /// <summary>
        /// Instance copy of wsHelprer's newline form; messages come outermost first, each followed
        /// by a newline.
        /// </summary>
        private string GetRecursiveException(Exception exp)
        {
            if (exp == null)
                return string.Empty;
            else
                return exp.Message + Environment.NewLine + GetRecursiveException(exp.InnerException);
        }
        /// <summary>
        /// Thread body for MakeTick; it asks the manager to tick only when the configuration file
        /// exists, and otherwise logs an informational note.
        /// </summary>
        private void MakeTickAsync()
        {
            try
            {
                SecReportWSManager rWebManager = new SecReportWSManager();

                string sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
                if (!File.Exists(sReportsPath))
                    LogEntry("Configuration file '" + sReportsPath + "' does't exists or not configured yet.", EventLogEntryType.Information);
                else
                    rWebManager.MakeTick(sReportsPath);
            }
            catch (Exception exp)
            {
                LogEntry("An unexpected error occurred while trying to make tick." + Environment.NewLine + GetRecursiveException(exp), EventLogEntryType.Error);
            }
        }
		[WebMethod]
		public void SetReportsConfiguration(string sInnerXml)
		{
			StreamWriter sw = null;
			try
			{
                SecReportWSManager rWebManager = new SecReportWSManager();
                string sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
                // StreamWriter with a path creates the file or overwrites its whole content, so
                // the call replaces the configuration with sInnerXml exactly as sent.
                sw = new StreamWriter(sReportsPath);
				sw.Write(sInnerXml);
				LogEntry("Configuration was successfully saved to file '" + System.IO.Path.GetFileName(sReportsPath) + ".", EventLogEntryType.Information);
			}
			catch (Exception exp)
			{
				// The error is both logged and rethrown, and the rethrown exception carries the
				// flattened text rather than the original as its inner exception.
				LogEntry("An unexpected error occurred while trying to set report configuration." + Environment.NewLine + GetRecursiveException(exp), EventLogEntryType.Error);
				throw new Exception("An unexpected error occurred while trying to set report configuration." + Environment.NewLine + GetRecursiveException(exp));
			}
			finally
			{
				// Closing in finally flushes the written text and releases the file even when
				// logging or writing throws.
				if (sw != null)
					sw.Close();
			}
		}
        /// <summary>
        /// Stores license data in the saved configuration only if the manager accepts it as
        /// matching the activation phrase.
        /// </summary>
        [WebMethod]
        public void SetLicData(string sData)
        {
            try
            {
                SecReportWSManager rWebManager = new SecReportWSManager();
                SecReportConfiguration rReportConfiguration = new SecReportConfiguration();

                string sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
                // Loads the current configuration so that only the activation identity changes and
                // all other settings are written back unchanged.
                rReportConfiguration = SecReportConfiguration.Deserialize(sReportsPath) as SecReportConfiguration;

                // Data that does not match reaches the throw below; it is then caught, logged and
                // rethrown wrapped like any other failure.
                if (rWebManager.IsLicenceMatch(sData, Properties.Resources.sApplicationActivationHashPhrase))
                {
                    // Creates the activation section when the stored configuration has none.
                    if (rReportConfiguration.oWebReportsActivation == null)
                        rReportConfiguration.oWebReportsActivation = new WebReportsActivation();
                    rReportConfiguration.oWebReportsActivation.sIdentity = sData;

                    // Serializes into memory first; MemoryStream.ToArray still returns the bytes
                    // after the writer has closed the stream.
                    MemoryStream ms = new MemoryStream();
                    XmlSerializer xs = new XmlSerializer(typeof(SecReportConfiguration));
                    using (StreamWriter sw = new StreamWriter(ms))
                    {
                        xs.Serialize(sw, rReportConfiguration);
                        sw.Close();
                    }
                    // get lines
                    byte[] bReportsConfigLines = ms.ToArray();
                    // Decodes as UTF-8, the StreamWriter default, to turn the serialized XML back
                    // into the text that SetReportsConfiguration expects.
                    string sReportsConfigLines = Encoding.GetEncoding("utf-8").GetString(bReportsConfigLines);
                    // Saves through the public method, so the file write and its logging follow
                    // the same path as a client-sent configuration.
                    SetReportsConfiguration(sReportsConfigLines);
                    LogEntry("License data was succesfully set");
                }
                else
                {
                    throw new Exception("Invalid license data was received.");
                }
            }
            catch (Exception exp)
            {
                LogEntry("An unexpected error occurred while trying to set license data." + Environment.NewLine + GetRecursiveException(exp), EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to set license data." + Environment.NewLine + GetRecursiveException(exp));
            }
        }
		/// <summary>
		/// Returns the raw configuration text and first creates the file from the manager's
		/// template when it does not exist yet.
		/// </summary>
		[WebMethod]
		public string GetReportsConfiguration()
		{
			StreamReader sr = null;
            StreamWriter sw = null;
            SecReportWSManager rWebManager;
            string sReportsPath;
			try
			{
                rWebManager = new SecReportWSManager();
                sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
                // Seeding the template ensures the StreamReader below always finds a file on first
                // use.
                if (!File.Exists(sReportsPath))
                {
                    sw = new StreamWriter(sReportsPath);
                    sw.Write(rWebManager.ConfigFileTemplateContent());
                    sw.Close();
                    // Clearing the reference after Close means the finally block closes the writer
                    // only when an exception interrupted the template write.
                    sw = null;
                }
				sr = new StreamReader(sReportsPath);
                return sr.ReadToEnd();
			}
			catch (Exception exp)
			{
                LogEntry("An error occurred while trying to get report configuration." + Environment.NewLine + GetRecursiveException(exp), EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to get reports configuration." + Environment.NewLine + GetRecursiveException(exp));
			}
			finally
			{
				if (sr != null)
					sr.Close();
                if (sw != null)
                    sw.Close();
			}
		}

		[WebMethod]
		public dsSavedReports GetReportsHistory()
		{
			SecReportWSManager rWebManager = new SecReportWSManager();
			return rWebManager.GetReportsHistory();
		}
		[WebMethod]
        public void SaveReportsHistory(dsSavedReports dsSavedReports,dsSavedReports dsReports2Delete)
		{
			SecReportWSManager rWebManager = new SecReportWSManager();
			rWebManager.SaveReportsHistory(dsSavedReports, dsReports2Delete);
		}
		/// <summary>
		/// Each report file method checks the name against the reports folder before the manager
		/// reads or writes it.
		/// </summary>
		[WebMethod]
		public void SaveReportResult(SecReportDataSet dsReportDataSet, string sFileName)
		{
			SecReportWSManager rWebManager = new SecReportWSManager();
			EnsureInReportsFolder(rWebManager, sFileName);
			rWebManager.SaveReportResult(dsReportDataSet, sFileName);
		}
		[WebMethod]
		public void SaveReportResultCompressed(byte[] arrFileContent, string sFileName)
		{
			SecReportWSManager rWebManager = new SecReportWSManager();
			EnsureInReportsFolder(rWebManager, sFileName);
			rWebManager.SaveReportResultCompressed(arrFileContent, sFileName);
		}

		[WebMethod]
		public SecReportDataSet GetReportResult(string sFileName)
		{
			SecReportWSManager rWebManager = new SecReportWSManager();
			EnsureInReportsFolder(rWebManager, sFileName);
			return rWebManager.GetReportResult(sFileName);
		}

		[WebMethod]
		public byte[] GetReportResultCompressed(string sFileName)
		{
			SecReportWSManager rWebManager = new SecReportWSManager();
			EnsureInReportsFolder(rWebManager, sFileName);
			return rWebManager.GetReportResultCompressed(sFileName);
		}

		/// <summary>
		/// Throws ArgumentException when sFileName, resolved against the reports folder, lands
		/// outside it; null or empty names return without a check and go on to the manager
		/// unchanged.
		/// </summary>
		private static void EnsureInReportsFolder(SecReportWSManager rWebManager, string sFileName)
		{
			if (string.IsNullOrEmpty(sFileName))
				return;
			// The reports folder is taken as the directory holding ReportsHistory.xml, normalized
			// to an absolute path.
			string sBaseDir = Path.GetFullPath(Path.GetDirectoryName(rWebManager.GetSavedReportsFilePath("ReportsHistory.xml")));
			// GetFullPath collapses segments such as ".."; for example "..\x.dat" resolves to the
			// folder's parent and then fails the prefix test below, while a rooted name replaces
			// the base entirely in Path.Combine.
			string sFullPath = Path.GetFullPath(Path.Combine(sBaseDir, sFileName));
			// The trailing separator stops a sibling folder from passing as a prefix; without it
			// "C:\Reports" would also match "C:\ReportsOld\a.dat".
			if (!sBaseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				sBaseDir += Path.DirectorySeparatorChar;
			// Case-insensitive comparison matches Windows path rules, so differences only in
			// letter case still count as inside the folder.
			if (!sFullPath.StartsWith(sBaseDir, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException("The report file '" + sFileName + "' is outside the reports folder.");
		}
		/// <summary>
		/// Data file modification times come from the manager, based on the same configuration file
		/// path.
		/// </summary>
		[WebMethod]
        public dsDataFilesModifyTimes GetDataFilesModifyTimesDataset()
		{
            SecReportWSManager rWebManager = new SecReportWSManager();
            string sReportsPath = rWebManager.GetSavedReportsFilePath("SecReportConfiguration.dat");
            return rWebManager.GetDataFilesModifyTimesDataset(sReportsPath);
		}
		/// <summary>
		/// Both names are checked before comparing, so either one alone can cause the call to fail.
		/// </summary>
		[WebMethod]
		public DataSet CompareReports(string sOlderFileName, string sNewerFileName)
		{			
			SecReportWSManager rWebManager = new SecReportWSManager();
			EnsureInReportsFolder(rWebManager, sOlderFileName);
			EnsureInReportsFolder(rWebManager, sNewerFileName);
			return rWebManager.CompareReports(sOlderFileName, sNewerFileName);
		}
		[WebMethod]
		public dsAutoReportConfig GetAutoReportConfig()
		{			
			SecReportWSManager rWebManager = new SecReportWSManager();
			return rWebManager.GetAutoReportConfig();
		}
		[WebMethod]
        public void SaveAutoReportConfig(dsAutoReportConfig dsAutoReportConfig)
		{			
			SecReportWSManager rWebManager = new SecReportWSManager();
            rWebManager.SaveAutoReportConfig(dsAutoReportConfig);
		}

        #region GetReportToCompareWith
        /// <summary>
        /// Passes the report name and start date straight to the manager, which chooses the report
        /// to compare with.
        /// </summary>
        [WebMethod]
        public string GetReportToCompareWith(string sCompareWithReport, DateTime dtmSinceDate)
        {
            SecReportWSManager rWebManager = new SecReportWSManager();
            return rWebManager.GetReportToCompareWith(sCompareWithReport, dtmSinceDate);
		}
        /// <summary>
        /// Records a report view with the user name and host address given by the caller; the
        /// service does not check them.
        /// </summary>
        [WebMethod]
        public void AddReportViewDateRecord(string sReportName,string sUserName,string sUserHostAddress)
        {
            SecReportWSManager rWebManager = new SecReportWSManager();
            rWebManager.AddReportViewDateRecord(sReportName,sUserName,sUserHostAddress);
        }
        [WebMethod]
        public SecReport.Core.WS.PrintConfigRetO GetReportPrintConfig(string sReportName)
        {
            SecReportWSManager rWebManager = new SecReportWSManager();
            return rWebManager.GetReportPrintConfig(sReportName);
        }
        #endregion
        #region GetSavedReportsDir

        /// <summary>
        /// Returns only the directory of the reports history file, the same folder that
        /// EnsureInReportsFolder treats as the reports folder.
        /// </summary>
        [WebMethod]
        public string GetSavedReportsFilePath()
        {
            SecReportWSManager rWebManager = new SecReportWSManager();
            string sReportConfigPath = rWebManager.GetSavedReportsFilePath("ReportsHistory.xml"); 
            return System.IO.Path.GetDirectoryName(sReportConfigPath);
        
        }        
        #endregion
        #region LogEntry

        /// <summary>
        /// Writes to the event log under the "SecReport" source and ignores any failure, so logging
        /// can never make a web method fail.
        /// </summary>
        private void LogEntry(string sMessage, EventLogEntryType eventLogEntryType)
        {
            try
            {
                EventLog.WriteEntry("SecReport", sMessage, eventLogEntryType);
            }
            catch { }
        }
        /// <summary>
        /// Same as the overload above, fixed to an Information entry.
        /// </summary>
        private void LogEntry(string sMessage)
        {
            try
            {
                EventLog.WriteEntry("SecReport", sMessage, EventLogEntryType.Information);
            }
            catch { }
        }
        #endregion

    }
}
