/*
 * Runs scheduled file-system permission reports for a service and serves their saved results,
 * history and comparisons to callers. MakeTick deserializes the report configuration, pushes the
 * reports that are due onto a stack and starts a thread. That thread pops them one by one: each
 * run may impersonate an account, receives one ACE row per event into a dataset, and on finish
 * saves the compressed dataset, records history, exports CSV or Excel and sends mail. History is
 * kept as one small XML file per row (SR_ for saved reports, VD_ for view dates) in the
 * PathForSaving folder, composed into one dataset on read and split again on save. The generation
 * path shares state through instance fields (current report, dataset, run GUID, configuration), so
 * a report must finish before the next one starts. A registry value mirrors whether generation is
 * in progress.
 */
namespace SecReport.Core
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Runtime.InteropServices;

    using System.Security;
    using System.Security.Principal;
    using System.Threading;

    using Microsoft.Win32;

    using SecReport.Core.DataSets;
    using SecReport.Core.Properties;

    using CalnoRix.General;

    using System.Configuration;
    #endregion


    public class SecReportWSManager
    {
        public static class SecReportErrors
        {
            public const int iCodeGetReportConfiguration = 1;
            public const int iCodeMakeTick = 2;
            public const int iCodeSetReportConfiguration = 3;
            public const int iCode4 = 4;
            public const int iCode5 = 5;
            public const int iCode6 = 6;
            public const int iCode7 = 7;
            public const int iCode8 = 8;
        }

        #region Consts

        /// <summary>
        /// Plain phrase that a decrypted activation identity must equal; GenerateReport and
        /// IsLicensed compare against it.
        /// </summary>
        private const string sApplicationActivationHashPhrase = "SecReport4Ever";
        #endregion

        #region Private Members
        /// <summary>
        /// Report being generated; set by GenerateReport and read by the ACE handler and by
        /// AddReportHistoryRecord.
        /// </summary>
        private sxSecReportInstance _oCurrentReport = null;

        /// <summary>
        /// Rows of the current report, filled by oReport_evntAddACEEntry and saved and exported on
        /// finish; disposed and replaced at the start of each report.
        /// </summary>
        private SecReport.Core.DataSets.SecReportDataSet _oDS;

        /// <summary>
        /// Configuration last loaded by MakeTick or IsLicensed; it supplies the decryptor for
        /// impersonation passwords, the licence record and the visible export columns.
        /// </summary>
        private SecReportConfiguration _oConfiguration = null;
        /// <summary>
        /// Save paths of runs already finished, so one run is saved and mailed once; created on
        /// first use and kept for the manager's lifetime.
        /// </summary>
        private List<string> _lstSentReports = null;
        /// <summary>
        /// Per-run id that forms the .dat, .XLS and .CSV file names; GenerateReport draws a new one
        /// for each report.
        /// </summary>
        private Guid _ReportGuid;
        private bool _bVerboseDebug = false;
        private string _sPathForSaving = string.Empty;
        /// <summary>
        /// Due reports, filled by MakeTick and drained by the generation thread, last pushed first.
        /// </summary>
        private Stack<sxSecReportInstance> _stkReports2Generate = new Stack<sxSecReportInstance>();
        private readonly string _sFilePatternName = "SecReportResult_";
        /// <summary>
        /// Cache behind bIsWorking, returned when the registry cannot be read.
        /// </summary>
        private bool _bIsWorking = false;

        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE that holds the IsWSWorking value as 1 or 0.
        /// </summary>
        private const string CONST_RegPath = @"SOFTWARE\Calnorix\SecReportEnt";
        private const string CONST_RegIsWSWorkingKey = "IsWSWorking";

        /// <summary>
        /// BMP bytes of the row icons, rebuilt at the start of each report and shared by every row
        /// that report adds.
        /// </summary>
        private byte[] _imgBytArrGroup = null;
        private byte[] _imgBytArrContainer = null;
        private byte[] _imgBytArrUser = null;
        private byte[] _imgBytArrFile = null;
        private byte[] _imgBytArrAllow = null;
        private byte[] _imgBytArrDeny = null;

        #endregion

        /// <summary>
        /// Tells the row-file helpers which table a split file holds: History for Saved_Reports
        /// (SR_ files), ViewDate for Reports_View_Dates (VD_ files).
        /// </summary>
        enum e_RowType
        {
            History,
            ViewDate            
        }


        public SecReportWSManager()
        {
            // IsVerbose gates the one-argument LogEntry; PathForSaving is the folder that receives
            // the .dat, export and history files.
            _bVerboseDebug = Convert.ToBoolean(ConfigurationManager.AppSettings["IsVerbose"]);
            _sPathForSaving = Convert.ToString(ConfigurationManager.AppSettings["PathForSaving"]);
        }

        private bool bIsWorking
        {
            get
            {
                try
                {
                    // The registry value is the source of truth when it can be read; a missing key
                    // or a read failure returns the last cached value. Convert.ToInt32 turns a
                    // missing value name into 0, so it counts as not working.
                    RegistryKey _oKey = Registry.LocalMachine.OpenSubKey(CONST_RegPath, false);
                    if (_oKey != null)
                    {
                        _bIsWorking = (Convert.ToInt32(_oKey.GetValue(CONST_RegIsWSWorkingKey)) == 1);
                    }
                }
                catch
                { }
                return _bIsWorking;
            }
            set
            {
                try
                {
                    // CreateSubKey opens or creates the key. Write failures, such as lacking
                    // rights on HKLM, are swallowed, and only the cached field changes.
                    RegistryKey _oKey = Registry.LocalMachine.CreateSubKey(CONST_RegPath);
                    if (_oKey != null)
                    {
                        _oKey.SetValue(CONST_RegIsWSWorkingKey, (value) ? 1 : 0);
                    }
                }
                catch
                { }
                _bIsWorking = value;
            }
        }

        #region Generate Functions and Routines

        /// <summary>
        /// Checks if current reports need to me generated in this run.
        /// </summary>
        /// <param name="oReport2Run"></param>
        /// <returns></returns>
        private List<sxSecReportInstance> GetReportsToRun(SecReportConfiguration oConfiguration)
        {
            List<sxSecReportInstance> _lRepots = null;
            try
            {
                // Every report is copied with no schedule check. If enumeration fails, the error
                // is logged and the reports added so far are returned.
                _lRepots = new List<sxSecReportInstance>();
                foreach (sxSecReportInstance oReport in oConfiguration.lSecReport)
                {
                    _lRepots.Add(oReport);
                }
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to get reports to run ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
            return _lRepots;
        }


        /// <summary>
        /// Logs entry to log
        /// </summary>
        /// <param name="sMessage"></param>
        /// <param name="eventLogEntryType"></param>
        private void LogEntry(string sMessage, System.Diagnostics.EventLogEntryType eventLogEntryType)
        {
            // Always written, under the event source "SecReport", whatever the verbose setting.
            System.Diagnostics.EventLog.WriteEntry("SecReport", sMessage, eventLogEntryType);
        }

        /// <summary>
        /// Logs entry to log
        /// </summary>
        /// <param name="sMessage"></param>
        private void LogEntry(string sMessage)
        {
            // The one-argument form writes only when verbose debugging is on, and with the default
            // entry type, so most progress messages appear only in verbose mode.
            if (_bVerboseDebug)
                System.Diagnostics.EventLog.WriteEntry("SecReport", sMessage);
        }

        private byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                // Images are stored as BMP bytes, the form the dataset's icon columns receive.
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during convert image to byte array.", ex);
            }
        }
        
        /// <summary>
        /// Is called from service time tick
        /// </summary>
        public void MakeTick(string sPath)
        {
            try
            {
                LogEntry("Starting Reports generation...");

                // Rereading IsVerbose on each tick lets verbose logging change without recreating
                // the manager.
                _bVerboseDebug = Convert.ToBoolean(ConfigurationManager.AppSettings["IsVerbose"]);
                //Read current reports configuration
                LogEntry("Reading Reports configuration file...");

                _oConfiguration = new SecReportConfiguration();
                // This replaces the shared _oConfiguration, which the generation thread later
                // reads for password decryption and licensing.
                _oConfiguration = SecReportConfiguration.Deserialize(sPath) as SecReportConfiguration;

                LogEntry("Configuration object created." + Convert.ToString(_oConfiguration.lSecReport.Count) + " reports found. Start loop over reports.");


                // One timestamp for the whole loop, so every report is judged against the same
                // moment.
                DateTime dtmToday = DateTime.Now;
                foreach (sxSecReportInstance _oReport in _oConfiguration.lSecReport)
                {
                    LogEntry(string.Format("Report {0} Check if time to run", _oReport.sReportName));

                    if (_oReport.oSchedule.IsTimeToRun(dtmToday))
                    {
                        LogEntry(string.Format("Report {0} was added to queue for generation", _oReport.sReportName));
                        // Stack order: reports pushed in configuration order A, B, C are generated
                        // C, B, A.
                        _stkReports2Generate.Push(_oReport);
                    }
                    else
                    {
                        LogEntry(string.Format("Report {0} Check if time to run returns false - report generation was skipped", _oReport.sReportName));
                    }
                }
                // A new thread starts on every tick, even when nothing was queued; it then finds
                // the stack empty and clears the working flag. Errors on that thread end in
                // StartAllReportsGeneration's catch, while MakeTick's own catch only covers
                // reading and scheduling.
                Thread oThread = new Thread(new ThreadStart(this.StartAllReportsGeneration));
                oThread.Start();
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to make tick." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to make tick.", e);
            }
        }
        
        /// <summary>
        /// Pops and runs one queued report. GenerateNextReport calls back here in its finally
        /// block, which is how the rest of the queue is reached.
        /// </summary>
        private void StartAllReportsGeneration()
        {
            try
            {
                if (_stkReports2Generate.Count > 0)
                {
                    LogEntry("StartAllReportsGeneration ... " + Convert.ToString(_stkReports2Generate.Count) + " reports remains.");
                    // The flag is written to the registry before each report, so there is one
                    // write per report.
                    bIsWorking = true;
                    GenerateNextReport(_stkReports2Generate.Pop());
                }
            }
            catch (Exception e)
            {
                // Both abort types get the trial-limit message at Information level; any other
                // error is logged with its inner exceptions. By the time an error reaches this
                // catch, the reports after it have already run from GenerateNextReport's finally.
                if (e is expAbortedByUser || e is expAbortedByTrial)
                    LogEntry("Operation Aborted. Operation aborted becouse You have reached the trail version's limit of " + Properties.Resources.iEvaluationEntriesLimit.ToString() + " entries per report.", System.Diagnostics.EventLogEntryType.Information);
                else
                    LogEntry("An unexpected error occurred during ReportsGeneration process" + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                // Each level of the recursion checks this. The innermost call finds the stack
                // empty first, so the flag is cleared once the last report returns, even if that
                // report failed.
                if (_stkReports2Generate.Count == 0)
                    bIsWorking = false;
            }
        }

        private void GenerateNextReport(sxSecReportInstance oReport)
        {
            sxImpersonator _oImpersonator = null;
            try
            {
                LogEntry("Starting report " + oReport.sReportName + " generation...");
                LogEntry(string.Format("Trying to generate report {0}...", oReport.sReportName));
                if (oReport.bImpersonated)
                {
                    LogEntry(string.Format("Trying to impersonate... UserName: {0}, Domain: {1}", oReport.oImpersonation.sShortUserName,
                        oReport.oImpersonation.sDomainName));
                    // The stored password is decrypted with the encryptor of the configuration
                    // MakeTick loaded, then passed through sxImpersonator.StringToSecureString.
                    _oImpersonator = new sxImpersonator(oReport.oImpersonation.sShortUserName, oReport.oImpersonation.sDomainName,
                        sxImpersonator.StringToSecureString(_oConfiguration.oSEncryptor.Decrypt(oReport.oImpersonation.sEncPassword)));

                    // A failed impersonation is only logged; generation continues under the
                    // service's own identity.
                    bool _bImpersonate = _oImpersonator.Impersonate();
                    if (_bImpersonate)
                        LogEntry("Impersonation succeeded . Report:" + oReport.sReportName);
                    else
                        LogEntry("Impersonation failed . Report:" + oReport.sReportName, System.Diagnostics.EventLogEntryType.Error);
                }
                // Checked after impersonating, so the existence test sees what the impersonated
                // account can reach. An unreachable path ends this report with a message that
                // names the account when there is one.
                if (!Directory.Exists(oReport.sRootPath))
                {
                    //No permissions.
                    string _sMessage = "Unable to access '" + 
                        oReport.sRootPath + "' path. Please make sure that the path exists";
                    if (oReport.bImpersonated)
                        _sMessage += " and user '" + oReport.oImpersonation.sDomainName + "\\" + oReport.oImpersonation.sShortUserName + 
                            "' has NTFS permissions on it";

                    throw new Exception(_sMessage);
                }
                oReport.InitFilterEntriesList();
                GenerateReport(oReport, _oConfiguration);


                // Undoing here and nulling the reference keeps the finally block from undoing a
                // second time; on the error path the reference is still set, so finally undoes it
                // instead.
                if (oReport.bImpersonated)
                {
                    LogEntry("Trying to undo impersonation... Report:" + oReport.sReportName);
                    _oImpersonator.UndoImpersonation();
                    _oImpersonator = null;
                    LogEntry("Impersonation undo succesully... Report:" + oReport.sReportName);
                }
            }
            catch (Exception e)
            {
                // Abort exceptions pass up unwrapped so StartAllReportsGeneration can recognise
                // them by type; every other error is wrapped with the report name.
                if (e is expAbortedByUser || e is expAbortedByTrial)
                {
                    throw e;
                }
                else
                {
                    throw new Exception("An unexpected error occurred while trying to generate report: " + oReport.sReportName, e);
                }
            }
            finally
            {
                if (_oImpersonator != null)
                {
                    try { _oImpersonator.UndoImpersonation(); }
                    catch { }
                }
                // Calling back from finally is what drains the stack. It runs after impersonation
                // is undone and even when this report threw, so one failing report does not stop
                // the rest. Each remaining report adds two frames to the thread's call stack, and
                // this report's exception surfaces only after the rest of the queue has run.
                StartAllReportsGeneration();
            }
        }

        private void GenerateReport(sxSecReportInstance oReport, SecReportConfiguration oConfiguration)
        {
            try
            {
                LogEntry("Check if report bGenerate flag was set :" + oReport.sReportName);
                // A report with bGenerate cleared returns quietly: no handlers are attached, no
                // GUID is drawn, and no file, history or mail follows.
                if (!oReport.bGenerate)
                    return;
                LogEntry("Starting report " + oReport.sReportName);

                // _oCurrentReport and _ReportGuid are what the event handlers and
                // FinishedReportGeneration read. The next report overwrites both, so this report's
                // finish has to come first.
                _oCurrentReport = oReport;

                _ReportGuid = Guid.NewGuid();
                LogEntry("File name fot report " + oReport.sReportName + " is " + _ReportGuid.ToString());
                // These handlers route per-entry rows, errors and the end of generation back into
                // this manager.
                oReport.evntAddACEEntry += new sxSecReportInstance.dlgAddACEEntry(oReport_evntAddACEEntry);
                oReport.evntAddErrorEntry += new sxSecReportInstance.dlgAddErrorEntry(oReport_evntAddErrorEntry);
                oReport.evntGenerationFinished += new sxSecReportInstance.dlgGenerationFinished(oReport_evntGenerationFinished);
                LogEntry("Checking Web Service license.");
                // The full licence needs an activation record whose decrypted sIdentity equals
                // sApplicationActivationHashPhrase. Otherwise the trial-limit handler is attached
                // too; it aborts the run and finishes it with the rows gathered so far.
                // GenerateNextReport passes _oConfiguration, so both names refer to the same
                // object here.
                if ((_oConfiguration.oWebReportsActivation == null) ||
                    (oConfiguration.oSEncryptor.Decrypt(oConfiguration.oWebReportsActivation.sIdentity) != sApplicationActivationHashPhrase))
                {
                    LogEntry("The Web service license was not set. Creates partial report (only for 30 entries). Please set license from SecReport.Console to generate full report");
                    oReport.evntTrailLimitReached += new sxSecReportInstance.dlgTrailLimitReached(this.oReport_evntTrailLimitReached);
                }
                else
                    LogEntry("Product license found. Continue ...");


                // The previous report's dataset is disposed only now, after its file was saved,
                // and is replaced by an empty one that the ACE handler fills.
                if (_oDS != null)
                    _oDS.Dispose();

                _oDS = new SecReportDataSet();

                // The icon columns of every row are filled from these resource images.
                _imgBytArrGroup = imageToByteArray(Resources.ADGroup_16);
                _imgBytArrContainer = imageToByteArray(Resources.ADContainer_16);
                _imgBytArrUser = imageToByteArray(Resources.ADUser_16);
                _imgBytArrFile = imageToByteArray(Resources.file_16);
                _imgBytArrAllow = imageToByteArray(Resources.Allow);
                _imgBytArrDeny = imageToByteArray(Resources.Deny);

                // A filter that holds only the entry "NULL" is emptied, so ["NULL"] becomes []; a
                // longer list containing it is kept as it is.
                if (oReport.oFilter.lSids.Count == 1)
                {
                    if (oReport.oFilter.lSids[0] == "NULL")
                        oReport.oFilter.lSids.Remove("NULL");
                }

                // A depth of 0 means unlimited: 0 becomes Int32.MaxValue (2147483647), while 3
                // stays 3.
                oReport.iMaxDepth = (oReport.iMaxDepth == 0) ? Int32.MaxValue : oReport.iMaxDepth;
                LogEntry("Activating oReport.GenerateReport for " + oReport.sReportName + " report");
                oReport.GenerateReport();
            }
            catch (Exception e)
            {
                if (e is expAbortedByUser || e is expAbortedByTrial)
                    throw e;
                else
                    throw new Exception("An unexpected error occurred while trying to generate report: " + oReport.sReportName, e);
            }
        }


        private void oReport_evntTrailLimitReached(sxSecReportInstance oReport)
        {
            try
            {
                // AbortExecution failures are ignored so the partial result is still saved and
                // mailed.
                oReport.AbortExecution();
            }
            catch { }
            try
            {
                LogEntry("Finished to create partial report '" + oReport.sReportName + "' (only for 30 entries). \n Please set license from SecReport.Console to generate full report.");
                FinishedReportGeneration(oReport);
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred in oReport_evntTrailLimitReached event of report : " + oReport.sReportName, e);
            }
        }


        private void oReport_evntGenerationFinished(sxSecReportInstance oReport)
        {
            try
            {
                FinishedReportGeneration(oReport);
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred in oReport_evntGenerationFinished event of report : " + oReport.sReportName, e);
            }
        }
        private void FinishedReportGeneration(sxSecReportInstance oReport)
        {
            // Example: PathForSaving "D:\Reports" gives "D:\Reports\SecReportResult_<run
            // guid>.dat"; the export files and the mail use the same base name.
            string _sSavePath = _sPathForSaving + "\\" + _sFilePatternName + _ReportGuid.ToString() + ".dat";
            try
            {
                // The guard keys on the save path, which _ReportGuid makes unique per run. If both
                // the trial-limit and the finished handler fire for one run, the second call
                // returns early. The path is added only after mail is sent, so a call that failed
                // before then is not marked as done.
                if (_lstSentReports == null)
                    _lstSentReports = new List<string>();
                //avoid double send of email
                if (_lstSentReports.Contains(_sSavePath))
                    return;

                // Saving comes first because it writes the .dat file whose name SendEmail passes
                // on, together with the history row.
                SaveReportDataFile(oReport,_sSavePath);
                if (oReport.bExportToFile && (oReport.bExportToCSV || oReport.bExportToXLS))
                {
                    LogEntry("Preparing to export '" + oReport.sReportName + "' report to CSV/EXCEL files.");
                    ExportReportToFiles(oReport);
                }
                LogEntry("Sending mail for '" + oReport.sReportName + "' report.");
                SendEmail(oReport);

                if (!_lstSentReports.Contains(_sSavePath))
                    _lstSentReports.Add(_sSavePath);

                LogEntry("Email sent for '" + oReport.sReportName + "' report.");
            }
            catch (Exception e)
            {
                LogEntry("Error Occured during FinishedReportGeneration for '" + oReport.sReportName + "\n" + sxDebug.GetRecursiveException(e));
                throw new Exception("An unexpected error during finishing report generation. Report name: " + oReport.sReportName, e);
            }
        }

        private void ExportReportToFiles(sxSecReportInstance oReport)
        {
            try
            {
                // ucResults is built in flat mode with the configured visible columns and renders
                // _oDS as VIEWER_GRID_HIDE_IMAGES; the same control then writes both export
                // formats.
                ucResults _oucRes = new ucResults(true);
                _oucRes.bHierarchialView = false;
                _oucRes.lResultGridVisibleColumns = _oConfiguration.lResultGridVisibleColumns;
                _oucRes.ShowReport(ucResults.e_ReportFormats.VIEWER_GRID_HIDE_IMAGES, _oDS, 0, 
                               oReport.sColumnsSortExpression, oReport.sSettingsLine,
                               oReport.bPrintReportSettings_FirstPage, oReport.bPrintReportSettings_LastPage);


                LogEntry("Check if bExportToXLS?'.");
                if (oReport.bExportToXLS)
                {
                    LogEntry("Exporting export '" + oReport.sReportName + "' report to EXCEL file.");
                    // Export files take the run's base name with .XLS or .CSV and are placed
                    // beside the .dat file.
                    _oucRes.Export2File(ucResults.e_ReportFormats.FILE_EXCEL, _sPathForSaving + "\\" + _sFilePatternName + _ReportGuid.ToString() + ".XLS", false);
                }
                LogEntry("Check if bExportToCSV?'.");
                if (oReport.bExportToCSV)
                {
                    LogEntry("Exporting export '" + oReport.sReportName + "' report to CSV file.");
                    _oucRes.Export2File(ucResults.e_ReportFormats.FILE_CSV, _sPathForSaving + "\\" + _sFilePatternName + _ReportGuid.ToString() + ".CSV", false);
                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during ExportReportToFiles.", e);
            }            
        }

        private void SaveReportDataFile(sxSecReportInstance oReport, string sFilePath)
        {
            LogEntry("Generate Finished for " + oReport.sReportName + " report. trying to write xml file to " + sFilePath);

            // CompareReports reads these bytes back with the matching sxCompress call. Write
            // errors are not caught here, so FinishedReportGeneration then skips export and mail.
            byte[] _arrCompressedDataSetContent = sxCompress.GetCompressedByteArrayFromDataSet(_oDS);
            File.WriteAllBytes(sFilePath, _arrCompressedDataSetContent);
                  
            // History is recorded only once the file exists; AddReportHistoryRecord logs its own
            // errors and does not undo the save.
            AddReportHistoryRecord(sFilePath);
            LogEntry("Succesfully created file for " + oReport.sReportName + " report.");
        }

        private void AddReportHistoryRecord(string sFilePath)
        {
            try
            {
                // GetReportsHistory also splits any unsplit rows into files before it returns the
                // composed set.
                dsSavedReports _dsHistory = GetReportsHistory();

                dsSavedReports.Saved_ReportsRow _dr = _dsHistory.Saved_Reports.NewSaved_ReportsRow();

                _dr.sConfigId = _oCurrentReport.sConfigId;
                _dr.sName = _oCurrentReport.sReportName;
                _dr.bIncludeSubDirs = _oCurrentReport.bIncludeSubFolders;
                _dr.bIncludeFiles = _oCurrentReport.bIncludeFiles;
                _dr.sFilter = _oCurrentReport.oFilter.sFilterPattern;
                _dr.bIncludeADGroups = _oCurrentReport.bExpandGroups;
                _dr.bIncludeDomainAccountsOnly = _oCurrentReport.bIncludeDomainAccountsOnly;
                _dr.bIncludePrimaryGroup = _oCurrentReport.bExpandPrimaryGroup;
                _dr.sDirectoryName = _oCurrentReport.sRootPath;
                _dr.sColumnsSortExpression = _oCurrentReport.sColumnsSortExpression;
                _dr.sSettingsLine = _oCurrentReport.sSettingsLine;
                _dr.bPrintSettingsFirstPage = _oCurrentReport.bPrintReportSettings_FirstPage;
                _dr.bPrintSettingsLastPage = _oCurrentReport.bPrintReportSettings_LastPage;

                // The issuer is the Windows identity of the calling thread at this moment, which
                // is the impersonated account when this runs inside an impersonated generation.
                WindowsPrincipal _prnc = new WindowsPrincipal(WindowsIdentity.GetCurrent());

                _dr.sIssuedBy = _prnc.Identity.Name.ToString();

                _dr.dtIssuedOn = DateTime.Now;
                _dr.sFileName = Path.GetFileName(sFilePath);
                _dsHistory.Saved_Reports.Rows.Add(_dr);
                // AcceptChanges does not keep the row from being saved. SaveReportsHistory
                // persists rows by their null sStoredFile, not by row state, so this new row gets
                // its own SR_ file.
                _dsHistory.AcceptChanges();
                SaveReportsHistory(_dsHistory, null);

                LogEntry("'" + _oCurrentReport.sReportName + "' report was successfully generated and saved as '" + Path.GetFileName(sFilePath) + "' file.", System.Diagnostics.EventLogEntryType.Information);
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to report history Record" + _oCurrentReport.sReportName + 
                    " report." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
        }


        public void AddReportViewDateRecord(string sReportName, string sViewUser, string sClientIP)
        {
            try
            {
                LogEntry("Try to set view date for '" + sReportName + "' report.");

                dsSavedReports _dsHistory = GetReportsHistory();
            
                // The view-date row is built up front but is added only when a matching saved
                // report is found.
                dsSavedReports.Reports_View_DatesRow _dr = _dsHistory.Reports_View_Dates.NewReports_View_DatesRow();

                // sReportName is matched against the stored file name. Quotes are doubled so the
                // name stays inside the filter literal. Only the first match gets the view record,
                // and if nothing matches, nothing is written and "not found" is logged.
                DataRow[] _drs = _dsHistory.Saved_Reports.Select("sFileName = '" + EscapeFilterValue(sReportName) + "'");
                if (_drs != null && _drs.Length > 0)
                {
                    dsSavedReports.Saved_ReportsRow _drR = (dsSavedReports.Saved_ReportsRow)_drs[0];

                    // The row is linked to the saved report by its iReportId; SaveReportsHistory
                    // then writes it to its own VD_ file.
                    _dr.iReportId = _drR.iReportId;
                    _dr.sViewUser = sViewUser;
                    _dr.dtViewDate = DateTime.Now;
                    _dr.sClientIP = sClientIP;

                    _dsHistory.Reports_View_Dates.AddReports_View_DatesRow(_dr);
                    _dsHistory.AcceptChanges();
                    SaveReportsHistory(_dsHistory, null);
                    LogEntry(sReportName + "report view date was set succesfully.");
                }
                else
                {
                    LogEntry(sReportName + "was not found.");
                }

            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to report view date Record for '" + sReportName +
                    "' report." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void oReport_evntAddErrorEntry(string sError)
        {
            LogEntry(sError, System.Diagnostics.EventLogEntryType.Error);
        }
        private void SendEmail(sxSecReportInstance oReport)
        {
            try
            {
                // Reports without bSendMail stop here, after the file, history and export are
                // already done.
                if (!oReport.bSendMail)
                    return;
                // The licence is judged from SecReportConfiguration.dat in the saving folder, not
                // from the path MakeTick read; IsLicensed also replaces _oConfiguration with that
                // file's contents.
                string _sSecReportConfiguration = GetSavedReportsFilePath("SecReportConfiguration.dat");
                string _sLicenseMessage = null;

                if (!IsLicensed(_sSecReportConfiguration))
                {
                    _sLicenseMessage = "\n\n\nImportant Note:\nThis product is not licensed! \nFor purchase please click on follow link : http://store.vendor.example/buy/Purchase.aspx?CatalogNumber=1200019\n";
                    // The note is appended to the mail body held on this report instance.
                    oReport.oEmailConfiguration.sBodyMail += _sLicenseMessage;
                }

                // The link base is WebServerName followed by the report page with a ReportName
                // query, and this run's .dat file name is passed separately. WebServerName must be
                // set: ToString on a missing setting throws, and the mail is then reported as
                // failed.
                oReport.oEmailConfiguration.SendEmail(oReport, ConfigurationManager.AppSettings["WebServerName"].ToString() + "/SecReport.WebSite/ReportPage.aspx?ReportName=", ConfigurationManager.AppSettings["PathForSaving"], _sFilePatternName + _ReportGuid.ToString() + ".dat", _oConfiguration);
            }
            catch (Exception e)
            {

                throw new Exception("An unexpected error occurred while trying to send email for report: " + oReport.sReportName, e);
            }
        }

        private string CreateFile2AttachIfNeeded(sxSecReportInstance oReport)
        {
            string _sTempFile = null;

            try
            {
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during Action.", e);
            }
            return _sTempFile;
        }


        private void oReport_evntAddACEEntry(sxSRACE oACE)
        {
            try
            {
                // Runs once for each access-control entry the report raises and needs _oDS and
                // _oCurrentReport set by GenerateReport. An entry that fails is logged and
                // skipped, and the run goes on.
                SecReportDataSet.Security_Report_DataRow _dr = (SecReportDataSet.Security_Report_DataRow)_oDS.Security_Report_Data.NewRow();

                _dr.Path = oACE.oFSObject.sPath;

                // FILE objects get the file icon and every other object type gets the container
                // icon; USER accounts get the user icon and every other account type gets the
                // group icon.
                _dr.imgPathIndex = (oACE.oFSObject.eObjectType == sxSRFSObject.e_Object_Type.FILE) ? _imgBytArrFile : _imgBytArrContainer;
                _dr.PathType = oACE.oFSObject.eObjectType.ToString();

                _dr.imgAccountTypeIndex = (oACE.eAccountType == sxSRACE.e_AccountType.USER) ? _imgBytArrUser : _imgBytArrGroup;
                // Deny is recognised from the lower-cased text of oAccessControlType; any other
                // value, such as Allow, gets the allow icon.
                _dr.imgPermissionIndex = (oACE.oAccessControlType.ToString().ToLower() == "deny") ? _imgBytArrDeny : _imgBytArrAllow;

                _dr.Account = oACE.sAccountName;
                // The full name is kept only when the report asks for it; otherwise the column
                // holds an empty string.
                _dr.FullName = _oCurrentReport.bRetrieveFullUserName ? oACE.sFullName : string.Empty;

                _dr.AccountType = oACE.eAccountType.ToString();

                _dr.AccessType = oACE.oAccessControlType.ToString();

                _dr.Permission = oACE.sFileSystemRights.ToString();
                _dr.ApplyTo = oACE.sApplyTo;
                _dr.Owner = oACE.oFSObject.sOwner;

                _dr.SID = Convert.ToString(oACE.oSID);

                _dr.GUID = oACE.oGUID.ToString();
                _dr.ParentGUID = oACE.oParentGUID.ToString();
                _dr.FromGroup = Convert.ToString(oACE.sFromGroup);
                // The rights text is ranked by GetPermissionLevel, for example "Modify" gives 5.
                _dr.PermissionLevel = GetPermissionLevel(oACE.sFileSystemRights.ToString());

                _dr.Domain = GetDomainName(oACE.sAccountName);

                _oDS.Security_Report_Data.Rows.Add(_dr);
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to add an ace entry for " + _oCurrentReport.sReportName +
                    " report." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private string GetDomainName(string sFullAccountName)
        {
            string _sDomainName = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(sFullAccountName))
                    return _sDomainName;
                if (!sFullAccountName.Contains("\\"))
                    return _sDomainName;
                _sDomainName = sFullAccountName.Substring(0, sFullAccountName.IndexOf('\\'));
            }
            catch { }
            return _sDomainName;
        }


        public bool IsLicensed(string sPath)
        {
            try
            {
                // This replaces the shared _oConfiguration with the file at sPath, and generation
                // reads that object afterwards.
                _oConfiguration = new SecReportConfiguration();
                _oConfiguration = SecReportConfiguration.Deserialize(sPath) as SecReportConfiguration;

                LogEntry("Checking Web Service license.");
                if ((_oConfiguration.oWebReportsActivation == null) ||
                    (_oConfiguration.oSEncryptor.Decrypt(_oConfiguration.oWebReportsActivation.sIdentity) != sApplicationActivationHashPhrase))
                {
                    LogEntry("The Web service license was not set. Please set license from SecReport.Console");
                    return false;
                }
                LogEntry("Genuine license was found. Continue ...");

                return true;
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to check IsLicensed" + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                // Any failure, including a missing or unreadable file, counts as unlicensed.
                return false;
            }
        }
        #endregion

        #region WS Functions
        public dsSavedReports GetReportsHistory()
        {
            dsSavedReports _dsSavedReportsSet = new dsSavedReports();
            try
            {
                string _sPath = GetSavedReportsFilePath("ReportsHistory.xml");
                // ReportsHistory.xml is the single-file store; any rows read from it that lack
                // sStoredFile are split out next.
                if (File.Exists(_sPath))
                {
                    _dsSavedReportsSet.ReadXml(_sPath);
                }

                //We might need to disable this behaviour in case of performance issues
                if (SaveDatasetBySplit2XmlFiles(_dsSavedReportsSet))
                {
                    // When anything was split, the full set goes to a .bak copy and the main file
                    // is overwritten with an empty dataset, so the same rows are not split again
                    // on the next read.
                    _dsSavedReportsSet.WriteXml(GetSavedReportsFilePath("ReportsHistory.xml.bak"));
                    //No need to clear all rows data stored in it... we save some space
                    dsSavedReports _dsSavedReportsSet_Empty = new dsSavedReports();
                    _dsSavedReportsSet_Empty.WriteXml(GetSavedReportsFilePath("ReportsHistory.xml"));
                    LogEntry("ReportsHistory.xml file was splitted to partitions.",System.Diagnostics.EventLogEntryType.Information);
                }

                // The returned set always comes from the SR_ and VD_ files, never straight from
                // the main file.
                _dsSavedReportsSet = ComposeDatasetFromSplitedXml2Files();
            }
            catch (Exception e)
            {
                // This uses the verbose-only LogEntry, so the error is silent unless IsVerbose is
                // set. The caller then gets the set as it stood, which may be the one read from
                // the main file or an empty one.
                LogEntry("An error occurred while trying to get reports history ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"));
            }
            return _dsSavedReportsSet;
        }

        public dsDataFilesModifyTimes GetDataFilesModifyTimesDataset(string sConfigFilePath)
        {
            string _sPath = string.Empty;
            dsDataFilesModifyTimes _dsDataFilesModifyTimes = new dsDataFilesModifyTimes();
            try
            {

                // Two rows: the configuration file at sConfigFilePath and ReportsHistory.xml in
                // the saving folder. Each starts with DateTime.MinValue and Dirty false, and takes
                // the file's last write time only when the file exists.
                dsDataFilesModifyTimes.FilesRow _fr = _dsDataFilesModifyTimes.Files.NewFilesRow();
                _fr.Dirty = false;
                _fr.FileName = "SecReportConfiguration.dat";
                _fr.LastModified =DateTime.MinValue;
                _sPath = sConfigFilePath;
                if (File.Exists(_sPath))
                {
                    FileInfo _fi = new FileInfo(_sPath);
                    _fr.LastModified = _fi.LastWriteTime;
                }
                _dsDataFilesModifyTimes.Files.Rows.Add(_fr);

                _fr = _dsDataFilesModifyTimes.Files.NewFilesRow();
                _fr.Dirty = false;
                _fr.FileName = "ReportsHistory.xml";
                _fr.LastModified = DateTime.MinValue;
                _sPath = GetSavedReportsFilePath("ReportsHistory.xml");
                if (File.Exists(_sPath))
                {
                    FileInfo _fi = new FileInfo(_sPath);
                    _fr.LastModified = _fi.LastWriteTime;
                }
                _dsDataFilesModifyTimes.Files.Rows.Add(_fr);
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to get last modified of data files." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                // The inner error text is folded into the message rather than attached as
                // InnerException.
                throw new Exception("An unexpected error occurred while trying to get last modified of data files." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"));
            }
            return _dsDataFilesModifyTimes;
        }

        public string GetSavedReportsFilePath(string sFileName)
        {
            try
            {
                // PathForSaving is read on every call and must name an existing folder.
                string _sPath = Convert.ToString(ConfigurationManager.AppSettings["PathForSaving"]);
                if (!Directory.Exists(_sPath))
                {
                    throw new Exception("'" + _sPath + "' Directory does't exists.");
                }
                // The trailing backslash is added once, so "D:\Reports" and "D:\Reports\" give the
                // same base.
                if (!_sPath.EndsWith("\\"))
                    _sPath += "\\";

                string _sFullPath = _sPath + sFileName;

                // Both paths are resolved, and the result must start with the base, compared
                // case-insensitively. Example: under "D:\Reports\", "a.dat" resolves inside and
                // passes, while "..\a.dat" resolves to "D:\a.dat" and is refused.
                string _sBaseFullPath = Path.GetFullPath(_sPath);
                string _sResolvedPath = Path.GetFullPath(_sFullPath);
                if (!_sResolvedPath.StartsWith(_sBaseFullPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception("'" + sFileName + "' is not located in the reports saving directory.");
                }
                // Returns the unresolved joined path, which names the same file that was checked.
                return _sFullPath;
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to get reports saving path ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to get reports saving path." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"));
            }
        }

        public void SaveReportResult(SecReport.Core.DataSets.SecReportDataSet dsReportDataSet, string sFileName)
        {
            try
            {
                // Writes the dataset as plain XML, unlike the compressed .dat files the service
                // writes itself.
                string _sPath = GetSavedReportsFilePath(sFileName);
                dsReportDataSet.WriteXml(_sPath);
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to save reports result ."
                    + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to save reports result." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"));
            }
        }

        public void SaveReportResultCompressed(byte[] arrFileContent, string sFileName)
        {
            try
            {
                string _sPath = GetSavedReportsFilePath(sFileName);
                // The bytes are written as given and replace any file of that name.
                File.WriteAllBytes(_sPath, arrFileContent);
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to save reports result ."
                    + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to save reports result." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"));
            }
        }

        public void SaveReportsHistory(dsSavedReports dsSavedReports, dsSavedReports dsReports2Delete)
        {
            try
            {
                //Save all additions
                SaveDatasetBySplit2XmlFiles(dsSavedReports);

                //After SaveDatasetBySplit2XmlFiles call, [dsSavedReports] will only contains newly added rows
                //and the rows where updated (sFileName field), we cant afford to delete these records here.

                //Delete all DELETIONS
                string _sPath = string.Empty;
                // Deletion works on files only. Removing a row's SR_ and VD_ files is what drops
                // it from the set the next GetReportsHistory composes.
                if (dsReports2Delete != null)
                {
                    foreach (dsSavedReports.Saved_ReportsRow _dr in dsReports2Delete.Saved_Reports.Rows)
                    {
                        // View-date rows are looked up in dsReports2Delete itself by iReportId, so
                        // view rows missing from that set keep their VD_ files.
                        DataRow[] _drs = dsReports2Delete.Reports_View_Dates.Select("iReportId = " + Convert.ToString(_dr.iReportId));


                        // First the result file named by sFileName, then the SR_ file that holds
                        // the history row. Every name still passes the saving-folder check, which
                        // throws for a name outside it and ends the whole deletion.
                        _sPath = GetSavedReportsFilePath(_dr.sFileName);
                        DeleteFileSoftly(_sPath);

                        //Delete stored report results file
                        _sPath = GetSavedReportsFilePath(_dr.sStoredFile);
                        DeleteFileSoftly(_sPath);

                        foreach (DataRow _drRVD in _drs)
                        {
                            dsSavedReports.Reports_View_DatesRow _drrVD = (dsSavedReports.Reports_View_DatesRow)_drRVD;

                            _sPath = GetSavedReportsFilePath(_drrVD.sStoredFile);
                            DeleteFileSoftly(_sPath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to save reports history ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to save reports history." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"));
            }
        }

        private void DeleteFileSoftly(string sPath2Delete)
        {
            try
            {
                // Never throws: empty names and missing files are skipped, and a failed delete is
                // logged as a warning.
                if (string.IsNullOrEmpty(sPath2Delete))
                    return;
                if (File.Exists(sPath2Delete))
                    File.Delete(sPath2Delete);
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to delete '" + sPath2Delete + "' file." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public SecReport.Core.DataSets.SecReportDataSet GetReportResult(string sFileName)
        {
            SecReport.Core.DataSets.SecReportDataSet _secReportDataSetResult = new SecReportDataSet();

            try
            {
                string _sPath = GetSavedReportsFilePath(sFileName);
                // A missing file gives an empty dataset; read errors are logged and whatever was
                // read so far is returned.
                if (File.Exists(_sPath))
                    _secReportDataSetResult.ReadXml(_sPath);
                return _secReportDataSetResult;
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to get reports result ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }

            return _secReportDataSetResult;
        }

        public byte[] GetReportResultCompressed(string sFileName)
        {
            byte[] _arrFileContent = null;

            try
            {
                string _sPath = GetSavedReportsFilePath(sFileName);
                if (File.Exists(_sPath))
                    _arrFileContent = File.ReadAllBytes(_sPath);

                return _arrFileContent;
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to get reports result ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }

            return _arrFileContent;
        }

        public dsAutoReportConfig GetAutoReportConfig()
        {
            dsAutoReportConfig _dsAutoReport = new dsAutoReportConfig();
            try
            {
                string _sPath = GetSavedReportsFilePath("AutoReportConfig.xml");
                // A missing file gives an empty dataset; read errors are logged, not thrown.
                if (File.Exists(_sPath))
                {
                    _dsAutoReport.ReadXml(_sPath);
                }
            }
            catch (Exception e)
            {
                LogEntry("An error occurred while trying to get reports to run ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
            return _dsAutoReport;
        }

        public void SaveAutoReportConfig(dsAutoReportConfig dsAutoReportConfig)
        {
            try
            {
                string _sPath = GetSavedReportsFilePath("AutoReportConfig.xml");
                // Overwrites AutoReportConfig.xml; errors are logged and rethrown.
                dsAutoReportConfig.WriteXml(_sPath);
            }
            catch (Exception e)
            {
                LogEntry("An error occurred  while trying to save auto report configuration ." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to save auto report configuration.", e);
            }
        }

        public DataSet CompareReports(string sOlderFileName, string sNewerFileName)
        {
            string _sPath;
            DataTable _dtNew;
            DataTable _dtRemoved;
            DataSet _dsReportsDiff = new DataSet();
            SecReportDataSet _secReportDataSetResultLeft = new SecReportDataSet();
            SecReportDataSet _secReportDataSetResultRight = new SecReportDataSet();
            try
            {
                // Both names are .dat files written by FinishedReportGeneration and are
                // decompressed with sxCompress; a missing file throws here.
                _sPath = GetSavedReportsFilePath(sOlderFileName);

                byte[] _arrFileContent = File.ReadAllBytes(_sPath);
                _secReportDataSetResultLeft = sxCompress.GetDataSetFromCompressedByteArray(_arrFileContent);

                _sPath = GetSavedReportsFilePath(sNewerFileName);

                byte[] _arrFileContent2 = File.ReadAllBytes(_sPath);
                _secReportDataSetResultRight = sxCompress.GetDataSetFromCompressedByteArray(_arrFileContent2);

                // Rows match only when all eight of these columns are equal; SID, FullName, the
                // GUIDs and the other columns are ignored.
                List<string> _lKeys = new List<string>();
                _lKeys.Add("Path");
                _lKeys.Add("PathType");
                _lKeys.Add("Account");
                _lKeys.Add("AccountType");
                _lKeys.Add("Owner");
                _lKeys.Add("AccessType");
                _lKeys.Add("Permission");
                _lKeys.Add("ApplyTo");


                // The table named "Left" holds rows of the older report with no match in the newer
                // one, and "Right" holds rows of the newer report with no match in the older one.
                // Example: if an entry's Permission changes from Read to Modify, the Read row
                // lands in Left and the Modify row in Right.
                _dtNew = CompareDataTables(_secReportDataSetResultLeft.Security_Report_Data, _secReportDataSetResultRight.Security_Report_Data, "Left", _lKeys);
                _dtRemoved = CompareDataTables(_secReportDataSetResultRight.Security_Report_Data, _secReportDataSetResultLeft.Security_Report_Data, "Right", _lKeys);

                _dsReportsDiff.Tables.Add(_dtNew);
                _dsReportsDiff.Tables.Add(_dtRemoved);
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to compare report " + sOlderFileName + " to " + sNewerFileName + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to compare report " + sOlderFileName + " to " + sNewerFileName, e);
            }

            return _dsReportsDiff;
        }

        private DataTable CompareDataTables(DataTable first, DataTable second, string sDiffTableName, List<string> lKeyColumns)
        {
            // Distinct names are needed because both tables arrive as Security_Report_Data, and
            // one DataSet cannot hold two tables of the same name. The caller's tables are renamed
            // as well.
            first.TableName = "FirstTable";
            second.TableName = "SecondTable";

            if (string.IsNullOrEmpty(sDiffTableName))
                sDiffTableName = "Difference";

            DataTable table = new DataTable(sDiffTableName);
            try
            {
                // Copies are added because a DataTable belongs to one DataSet at a time, and the
                // relation needs both tables in the same one.
                using (DataSet ds = new DataSet())
                {
                    // Copy the DataTables 
                    ds.Tables.AddRange(new DataTable[] { first.Copy(), second.Copy() });

                    // Extracting key(s) values into arrays
                    DataColumn[] firstcolumns = new DataColumn[lKeyColumns.Count];
                    // Key columns are collected in each table's own column order, not the order of
                    // lKeyColumns; the two arrays line up because both tables share one schema.
                    int icnt = 0;
                    for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                    {
                        if (lKeyColumns.Contains(ds.Tables[0].Columns[i].ColumnName))
                        {
                            firstcolumns[icnt] = ds.Tables[0].Columns[i];
                            icnt++;
                        }
                    }

                    DataColumn[] secondColumns = new DataColumn[lKeyColumns.Count];
                    icnt = 0;
                    for (int i = 0; i < ds.Tables[1].Columns.Count; i++)
                    {
                        if (lKeyColumns.Contains(ds.Tables[1].Columns[i].ColumnName))
                        {
                            secondColumns[icnt] = ds.Tables[1].Columns[i];
                            icnt++;
                        }
                    }

                    // Create DataRelation
                    DataRelation r = new DataRelation(string.Empty, firstcolumns, secondColumns, false);

                    // The relation is created without constraints, so duplicate key values in the
                    // first table do not fail.
                    ds.Relations.Add(r);

                    // The result copies the first table's column names and types but none of its
                    // keys or constraints.
                    for (int i = 0; i < first.Columns.Count; i++)
                    {
                        table.Columns.Add(first.Columns[i].ColumnName, first.Columns[i].DataType);
                    }
                    table.BeginLoadData();
                    foreach (DataRow parentrow in ds.Tables[0].Rows)
                    {
                        // A first-table row with no child rows has no second-table row with equal
                        // key values, so it is copied; rows that do match are left out.
                        DataRow[] childrows = parentrow.GetChildRows(r);
                        if (childrows == null || childrows.Length == 0)
                            table.LoadDataRow(parentrow.ItemArray, true);
                    }
                    table.EndLoadData();
                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred while trying to compare data tables", e);
            }

            return table;
        }

        public string GetReportToCompareWith(string sCompareWithReport, DateTime dtmSinceDate)
        {
            string _sReportName = string.Empty;
            try
            {
                dsSavedReports _dsReportsHistory = GetReportsHistory();
                if (_dsReportsHistory != null)
                {
                    if (_dsReportsHistory.Saved_Reports.Rows.Count > 0)
                    {
                        dsSavedReports.Saved_ReportsDataTable _tblReports = _dsReportsHistory.Saved_Reports;
                        // The given file is looked up in history to learn its sConfigId; an
                        // unknown name returns an empty string.
                        DataRow[] _drs = _tblReports.Select("sFileName = '" + EscapeFilterValue(sCompareWithReport) + "'");
                        if (_drs != null)
                        {
                            if (_drs.Length > 0)
                            {
                                dsSavedReports.Saved_ReportsRow _drR = (dsSavedReports.Saved_ReportsRow)_drs[0];
                                string _sConfigId = _drR.sConfigId;

                                //Currentley the function isn't take the inside filter if it is search by report date compare
                                string _sFilter = "sConfigId = '" + EscapeFilterValue(_sConfigId) + "' AND sFileName <> '" + EscapeFilterValue(sCompareWithReport) + "'";
                                // Other runs of the same configuration, newest first.
                                DataRow[] _drsReport = _tblReports.Select(_sFilter, "dtIssuedOn DESC");
                                if (_drsReport != null)
                                {
                                    if (_drsReport.Length > 0)
                                    {
                                        foreach (DataRow _dr in _drsReport)
                                        {
                                            if (_dr["dtIssuedOn"] != null)
                                            {
                                                // The first run issued on or before dtmSinceDate
                                                // wins. Example: runs issued 1, 8 and 20 days ago
                                                // with dtmSinceDate a week ago skip the 1-day-old
                                                // run and return the 8-day-old one.
                                                if (Convert.ToDateTime(_dr["dtIssuedOn"]) <= dtmSinceDate)
                                                {
                                                    _sReportName = Convert.ToString(_dr["sFileName"]);
                                                    break;
                                                }
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to get report to compare with " + sCompareWithReport + ". Sinse Date " + dtmSinceDate.ToString("dd/MM/yyyy") + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to get report to compare with " + sCompareWithReport + ". Sinse Date " + dtmSinceDate.ToString("dd/MM/yyyy"), e);
            }

            // An empty string means no earlier run of that configuration is old enough.
            return _sReportName;
        }

        /// <summary>
        /// Print settings of the report named sReportName in the configuration file; null when
        /// no report has that name.
        /// </summary>
        public SecReport.Core.WS.PrintConfigRetO GetReportPrintConfig(string sReportName)
        {
            try
            {
                // SecReportConfiguration.dat is read from the saving folder on every call; the
                // first report whose name matches exactly, case included, is used.
                SecReportConfiguration _oConfig = SecReportConfiguration.Deserialize(GetSavedReportsFilePath("SecReportConfiguration.dat")) as SecReportConfiguration;
                foreach (sxSecReportInstance _oReport in _oConfig.lSecReport)
                {
                    if (_oReport.sReportName == sReportName)
                    {
                        SecReport.Core.WS.PrintConfigRetO _oPrintConfig = new SecReport.Core.WS.PrintConfigRetO();
                        _oPrintConfig.sColumnsSortExpression = _oReport.sColumnsSortExpression;
                        _oPrintConfig.sSettingsLine = _oReport.sSettingsLine;
                        _oPrintConfig.bPrintReportSettings_FirstPage = _oReport.bPrintReportSettings_FirstPage;
                        _oPrintConfig.bPrintReportSettings_LastPage = _oReport.bPrintReportSettings_LastPage;
                        return _oPrintConfig;
                    }
                }
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying to get print configuration of report " + sReportName + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to get print configuration of report " + sReportName, e);
            }
            return null;
        }

        public bool IsLicenceMatch(string sData, string sApplicationActivationHashPhrase)
        {
            try
            {
                // Without a loaded configuration, a default one is created just to reach its
                // oSEncryptor. The comparison uses the argument, not the class constant of the
                // same name.
                if (_oConfiguration == null)
                    _oConfiguration = new SecReportConfiguration();

                return _oConfiguration.oSEncryptor.Decrypt(sData) == sApplicationActivationHashPhrase;
            }
            catch (Exception e)
            {
                LogEntry("An unexpected error occurred while trying check Is Licence Match." + Environment.NewLine + sxDebug.GetRecursiveException(e, "\n"), System.Diagnostics.EventLogEntryType.Error);
            }
            // Decryption errors are logged and count as no match.
            return false;
        }

        public string ConfigFileTemplateContent()
        {
            return Resources.sLocalConfigFileTemplate;
        }

        #endregion

        #region Private Functions
        private static string EscapeFilterValue(string sValue)
        {
            if (sValue == null)
                return null;
            // Doubling quotes keeps a value inside a DataTable.Select string literal: "a'b.dat"
            // becomes "a''b.dat". Null stays null.
            return sValue.Replace("'", "''");
        }

        private int GetPermissionLevel(string sPermission)
        {
            int _iLevel = 0;
            try
            {
                // Input is lower-cased and trimmed, so " Modify " gives 5. Levels run from 1 to 6,
                // "write, read" ranks the same as write (4), and any other text gives 0. Null
                // input throws and is wrapped.
                switch (sPermission.ToLower().Trim())
                {
                    case "list folder content":
                        _iLevel = 1;
                        break;
                    case "read":
                        _iLevel = 2;
                        break;
                    case "read & execute":
                        _iLevel = 3;
                        break;
                    case "write":
                        _iLevel = 4;
                        break;
                    case "write, read":
                        _iLevel = 4;
                        break;
                    case "modify":
                        _iLevel = 5;
                        break;
                    case "fullcontrol":
                        _iLevel = 6;
                        break;
                    default:
                        _iLevel = 0;
                        break;
                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during Get Permission Level from permission string.", e);
            }
            return _iLevel;
        }

        private dsSavedReports ComposeDatasetFromSplitedXml2Files()
        {
            string _sEr = null;
            dsSavedReports _dsRet = new dsSavedReports();

            try
            {
                // Only the folder of ReportsHistory.xml is used here. Each SR_ file adds one
                // Saved_Reports row and each VD_ file adds one Reports_View_Dates row.
                string _sPath = GetSavedReportsFilePath("ReportsHistory.xml");
                DirectoryInfo _oDiHistory = new DirectoryInfo(Path.GetDirectoryName(_sPath));

                // The patterns match the lower-case ".xml" SaveDatasetBySplit2XmlFiles writes, also
                // on a case-sensitive file system.
                FileInfo[] _files2Load = _oDiHistory.GetFiles("SR_*.xml", SearchOption.TopDirectoryOnly);
                foreach (FileInfo _fi in _files2Load)
                {
                    try
                    {
                        dsSavedReports.Saved_ReportsRow _drOld = (dsSavedReports.Saved_ReportsRow)loadDataRowFromFile(_fi.FullName, e_RowType.History);
                        dsSavedReports.Saved_ReportsRow _drNew = _dsRet.Saved_Reports.NewSaved_ReportsRow();
                        // Values are copied into a new row because the loaded row belongs to the
                        // temporary dataset that loadDataRowFromFile created.
                        _drNew.ItemArray = _drOld.ItemArray;
                        _dsRet.Saved_Reports.Rows.Add(_drNew);
                    }
                    catch (Exception ex)
                    {
                        // A bad file is skipped and its error collected; all such errors go out as
                        // one warning after both loops.
                        _sEr += "Error loading '" + _fi.FullName + "' file. " + sxDebug.GetRecursiveException(ex,",") + ".\n";
                    }
                }

                FileInfo[] _files2Load2 = _oDiHistory.GetFiles("VD_*.xml", SearchOption.TopDirectoryOnly);
                foreach (FileInfo _fi in _files2Load2)
                {
                    try
                    {
                        dsSavedReports.Reports_View_DatesRow _drOld = (dsSavedReports.Reports_View_DatesRow)loadDataRowFromFile(_fi.FullName, e_RowType.ViewDate);
                        dsSavedReports.Reports_View_DatesRow _drNew = _dsRet.Reports_View_Dates.NewReports_View_DatesRow();
                        _drNew.ItemArray = _drOld.ItemArray;
                        _dsRet.Reports_View_Dates.Rows.Add(_drNew);
                    }
                    catch (Exception ex)
                    {
                        _sEr += "Error loading '" + _fi.FullName + "' file. " + sxDebug.GetRecursiveException(ex, ",") + ".\n";
                    }
                }

                if (!string.IsNullOrEmpty(_sEr))
                    LogEntry("Error occured during loading some history files:/n" + _sEr, System.Diagnostics.EventLogEntryType.Warning);

                // AcceptChanges leaves every returned row in the Unchanged state.
                _dsRet.AcceptChanges();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during ComposeDatasetFromSplitedXml2Files.", ex);
            }

            return _dsRet;
        }

        private bool SaveDatasetBySplit2XmlFiles(dsSavedReports dsSavedReportsSet)
        {
            bool _bRet = false;
            string _sFileName = string.Empty;
            string _sFilePath = null;

            try
            {
                if (dsSavedReportsSet == null)
                {
                    LogEntry("Nothing to split", System.Diagnostics.EventLogEntryType.Warning);
                    return false;
                }

                //select All rows where sStoredFile is null =>
                //save them into files and update ref
                DataRow[] _drs = dsSavedReportsSet.Saved_Reports.Select("sStoredFile is NULL");

                // Only rows with a null sStoredFile are written; rows already split are left
                // alone, so repeated calls add no duplicate files.
                foreach (dsSavedReports.Saved_ReportsRow _dr in _drs)
                {
                    _sFileName = "SR_" + Guid.NewGuid().ToString() + ".xml";
                    _sFilePath = GetSavedReportsFilePath(_sFileName);

                    // The name is set on the caller's row before writing, so the stored copy
                    // carries its own file name and is seen as already split when it is loaded
                    // back.
                    _dr.sStoredFile = _sFileName;

                    saveDataRow2File(_dr, _sFilePath, e_RowType.History);
                    _bRet = true;
                }

                DataRow[] _drs2 = dsSavedReportsSet.Reports_View_Dates.Select("sStoredFile is NULL");

                foreach (dsSavedReports.Reports_View_DatesRow _dr in _drs2)
                {
                    _sFileName = "VD_" + Guid.NewGuid().ToString() + ".xml";
                    _sFilePath = GetSavedReportsFilePath(_sFileName);

                    _dr.sStoredFile = _sFileName;

                    saveDataRow2File(_dr, _sFilePath, e_RowType.ViewDate);
                    _bRet = true;
                }
                // True when at least one file was written; GetReportsHistory uses this to decide
                // whether to back up and empty the main file.
                return _bRet;
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during SaveDatasetBySplit2XmlFiles.", e);
            }
        }

        #region Data Row loader/saving Functions
        private DataRow loadDataRowFromFile(string sPath, e_RowType eRowType)
        {
            DataRow _drRet = null;

            try
            {
                if (!File.Exists(sPath))
                    throw new Exception("File doesn't exists");


                dsSavedReports dsMemoryStorage = new dsSavedReports();
                // The whole file is read into a fresh dataset and only the first row of the
                // requested table is used; any further rows are ignored.
                dsMemoryStorage.ReadXml(sPath);
                if (eRowType == e_RowType.History)
                {
                    if (dsMemoryStorage.Saved_Reports.Rows.Count > 0)
                        _drRet = dsMemoryStorage.Saved_Reports.Rows[0];
                }
                else if (eRowType == e_RowType.ViewDate)
                {
                    if (dsMemoryStorage.Reports_View_Dates.Rows.Count > 0)
                        _drRet = dsMemoryStorage.Reports_View_Dates.Rows[0];
                }

                // A file with no such row yields a new, detached, blank row instead of null.
                if (_drRet == null)
                {
                    if (eRowType == e_RowType.History)
                        _drRet = dsMemoryStorage.Saved_Reports.NewSaved_ReportsRow();
                    else if (eRowType == e_RowType.ViewDate)
                        _drRet = dsMemoryStorage.Reports_View_Dates.NewReports_View_DatesRow();
                }

                return _drRet;
            }
            catch (Exception ex)
            {
                throw new Exception("An error occured while Loading Data Row from '" + sPath + "' file.", ex);
            }
        }

        private void saveDataRow2File(DataRow dr, string sPath, e_RowType eRowType)
        {

            try
            {
                // The row is copied into a fresh dataset, so each file holds exactly that one row
                // and every other table stays empty.
                dsSavedReports dsMemoryStorage = new dsSavedReports();

                if (eRowType == e_RowType.History)
                {
                    dsSavedReports.Saved_ReportsRow dr1 = dsMemoryStorage.Saved_Reports.NewSaved_ReportsRow();
                    dr1.ItemArray = dr.ItemArray;
                    dsMemoryStorage.Saved_Reports.Rows.Add(dr1);
                }
                else if (eRowType == e_RowType.ViewDate)
                {
                    dsSavedReports.Reports_View_DatesRow dr1 = dsMemoryStorage.Reports_View_Dates.NewReports_View_DatesRow();
                    dr1.ItemArray = dr.ItemArray;
                    dsMemoryStorage.Reports_View_Dates.Rows.Add(dr1);
                }

                dsMemoryStorage.AcceptChanges();

                dsMemoryStorage.WriteXml(sPath);
            }
            catch (Exception ex)
            {
                throw new Exception("An error occured while Saving Data Row to File '" + sPath + "'.", ex);
            }
        }
        #endregion
        #endregion

    }



}
