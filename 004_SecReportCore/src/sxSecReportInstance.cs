using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalnoRix.DS;
using System.IO;
using Microsoft.Win32;
using CalnoRix.General;
using System.Windows.Forms;
using System.Security.Principal;
using CalnoRix.DS.Cache;
using System.Xml.Serialization;
using System.Threading;

namespace SecReport.Core
{
    /// <summary>
    /// Contains all functionality and data required by SecReportStd.
    /// </summary>
    public class sxSecReportInstance
    {
        #region Delegates
        /// <summary>
        /// Prototype for ACEEntry added event
        /// </summary>
        /// <param name="oACE">Added ACE entry</param>
        public delegate void dlgAddACEEntry(sxSRACE oACE);

        /// <summary>
        /// Prototype for ErrorEntry added event
        /// </summary>
        /// <param name="sError">Added error message</param>
        public delegate void dlgAddErrorEntry(string sError);

        /// <summary>
        /// Prototype for Message added event
        /// </summary>
        /// <param name="sMessage">Message which has been added</param>
        public delegate void dlgAddMessage(string sMessage);

        /// <summary>
        /// Prototype for GenerationFinished event
        /// </summary>
        /// <param name="oReport">Current report instance</param>
        public delegate void dlgGenerationFinished(sxSecReportInstance oReport);

        /// <summary>
        /// Prototype for status changed event
        /// </summary>
        /// <param name="eNewStatus">New status of the current report instance</param>
        public delegate void dlgStatusChanged(e_SR_Status eNewStatus);

        /// <summary>
        /// Prototype for trial limit reached event
        /// </summary>
        /// <param name="oReport">Current report instance</param>
        public delegate void dlgTrailLimitReached(sxSecReportInstance oReport);
        #endregion

        #region Enums
        /// <summary>
        /// Describes current status of the current report instance generation.
        /// </summary>
        public enum e_SR_Status
        {
            /// <summary>
            /// Indicates that the current report instance is ready for report generation
            /// </summary>
            READY,

            /// <summary>
            /// Indicates that the current report instance is stopping report generation.
            /// </summary>
            STOPPING,

            /// <summary>
            /// Indicates that the current report instance is generating a report.
            /// </summary>
            RUNNING
        };

        /// <summary>
        /// Describes Filter modes available.
        /// </summary>
        public enum e_SR_FilterMode
        {

            /// <summary>
            /// Skip filtering
            /// </summary>
            NO_FILTER = 0,
            /// <summary>
            /// Include only from list
            /// </summary>
            INCLUDE_ONLY,
            /// <summary>
            /// Exclude from list
            /// </summary>
            EXCLUDE
        };
        #endregion

        #region Constants
        private const string REG_PATH_LAST_SETTINGS = @"Software\CalnoRix\SecReportStd\LastSettings";
        #endregion

        #region Private data members
        /// <summary>
        /// Indicates the filter settings, such as report for specific account(s), account types, ace types, ace access rights etc.
        /// </summary>
        private sxSecReportFilter _oFilter = new sxSecReportFilter();

        /// <summary>
        /// Contain email configuration
        /// </summary>
        private sxSecReportMailConfiguration _oEmailConfiguration;

        /// <summary>
        /// A collection object which contains last searches.
        /// </summary>
        private Queue<string> _qLastSearch;

        /// <summary>
        /// Indicates current status of this report instance
        /// </summary>
        private e_SR_Status _eCurrentStatus = e_SR_Status.READY;

        /// <summary>
        /// Indicates if report generation should be aborted.
        /// </summary>
        private bool _bAbortExecution = false;

        /// <summary>
        /// Indicates if report generation should be aborted due to evaluation prinpuse
        /// </summary>
        private bool _bAbortExecutionTrial = false;

        /// <summary>
        /// A list with entries that have been already parsed
        /// </summary>
        private List<string> _lstEntries = new List<string>();

        /// <summary>
        /// Number of entries discovered during the current report generation
        /// </summary>
        private int _iDiscoveredLines = 0;

        /// <summary>
        /// TRUE if report page should be generated. FALSE otherwise.
        /// </summary>
        private bool _bGenerate;

        /// <summary>
        /// Just internal
        /// </summary>
        [XmlElement("ConfigId")]
        private string _sConfigId;

        /// <summary>
        /// TRUE if files should be included to the report. FALSE otherwise
        /// </summary>
        private bool _bIncludeFiles;

        /// <summary>
        /// Maximum depth of the directory/file structure to be parsed.
        /// </summary>
        private int _iMaxDepth;

        /// <summary>
        /// TRUE if report should be emailed as well. FALSE otherwise.
        /// </summary>
        private bool _bEmailChecked;

        /// <summary>
        /// TRUE if groups should be expanded. FALSE otherwise.
        /// </summary>
        private bool _bExpandGroups;

        /// <summary>
        /// TRUE if sub directories should be included. FALSE otherwise
        /// </summary>
        private bool _bIncludeSubFolders;

        /// <summary>
        /// TRUE if primary group (wheel group, etc) should be expanded/parsed. FALSE otherwise.
        /// </summary>
        private bool _bExpandPrimaryGroup;

        /// <summary>
        /// TRUE if username should be retrieved for each parsed directory/file. FALSE otherwise.
        /// </summary>
        private bool _bRetrieveFullUserName;

        /// <summary>
        /// Path of the directory/file from which report should be generated
        /// </summary>
        private string _sRootPath;

        /// <summary>
        /// TRUE if cached should be used. FALSE otherwise.
        /// </summary>
        private bool _bOptimizedPerformance;

        /// <summary>
        /// TRUE if impersonation should be used. FALSE otherwise.
        /// </summary>
        private bool _bImpersonated;

        /// <summary>
        /// Username of user for which impersonation should be done.
        /// </summary>
        private string _sUserNameImp;

        /// <summary>
        /// Encrypted password for user for which impersonation should be done.
        /// </summary>
        private string _sEncPasswordImp;

        /// <summary>
        /// Report name
        /// </summary>
        private string _sReportName;

        /// <summary>
        /// Impersonation configuration
        /// </summary>
        private sxSecReportImpersonation _oImpersonation;

        /// <summary>
        /// Report generation schedule configuration
        /// </summary>
        private sxSecReportSchedule _oSchedule;

        /// <summary>
        /// TRUE if all aces in all directories/files which match search criteria should be shown. FALSE otherwise.
        /// </summary>
        private bool _bShowAllAces;

        /// <summary>
        /// TRUE if only account present in the current machine's domain should be included. FALSE otherwise.
        /// </summary>
        private bool _bIncludeDomainAccountsOnly;

        /// <summary>
        /// TRUE if only user accounts should be included. FALSE otherwise
        /// </summary>
        private bool _bIncludeUserAccountsOnly;

        /// <summary>
        /// TRUE if deny access aces should be excluded from parsing and report generation. FALSE otherwise.
        /// </summary>
        private bool _bHideDenyAces;

        /// <summary>
        /// TRUE if duplicated entries needs to be generated and excluded otherwise (show only duplicated entries).
        /// </summary>
        private bool _bShowDuplicatedIfExists;

        /// <summary>
        /// TRUE if SID History should be used. FALSE otherwise.
        /// </summary>
        private bool _bEnableSidHistory;

        /// <summary>
        /// Indicates if report should be exported to file.
        /// </summary>
        private bool _bExportToFile;

        /// <summary>
        /// Indicates if report should be exported as CSV
        /// </summary>
        private bool _bExportToCSV;

        /// <summary>
        /// Internal
        /// </summary>
        private bool _bExportToXLS;

        /// <summary>
        /// Sort expression for right pane columns
        /// </summary>
        private string _sColumnsSortExpression;

        /// <summary>
        /// A message that should be added to the page bottom;
        /// </summary>
        private string _sSettingsLine;

        /// <summary>
        /// TRUE if setting values should be printed on the very first page
        /// </summary>
        private bool _bPrintReportSettings_FirstPage;

        /// <summary>
        /// TRUE if setting values should be printed on the very last page
        /// </summary>
        private bool _bPrintReportSettings_LastPage;
        #endregion

        #region Events
        /// <summary>
        /// Indicates ACE entry has been added to the oReport
        /// </summary>
        public event dlgAddACEEntry evntAddACEEntry;

        /// <summary>
        /// Indicates one of the error should be immediately observed.
        /// </summary>
        public event dlgAddErrorEntry evntAddErrorEntry;

        /// <summary>
        /// Indicates some message has been added to the application.
        /// </summary>
        public event dlgAddMessage evntMessageAdded;

        /// <summary>
        /// Indocates trial limit has been reached.
        /// </summary>
        public event dlgTrailLimitReached evntTrailLimitReached;

        /// <summary>
        /// Indicates current report has been finished.
        /// </summary>
        public event dlgGenerationFinished evntGenerationFinished;

        /// <summary>
        /// Indicates that status for current report instance has been changed.
        /// </summary>
        public event dlgStatusChanged evntStatusChanged;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Creates an instance with the specified license status.
        /// </summary>
        /// <param name="bIsLicensed">TRUE if application is licensed. FASLE otherwise.</param>
        public sxSecReportInstance(bool bIsLicensed)
        {
            _bIsLicensed = bIsLicensed;
            // The evaluation limit is read from resources as text. Text that is not numeric makes
            // the constructor throw.
            _iEvaluationEntriesLimit = Convert.ToInt32(Properties.Resources.iEvaluationEntriesLimit);
            // The handler is added to the shared expander on every construction and never removed.
            // Each instance therefore keeps receiving expander errors for as long as that object
            // exists.
            dsCache.GroupExpander.evntErrorOccured += new dsGroupExpanderCache.dlgErrorOccured(GroupExpander_evntErrorOccured);
        }

        /// <summary>
        /// Default instance. Parameter-less constructor.
        /// </summary>
        public sxSecReportInstance()
        {
            // This constructor leaves _bIsLicensed false, so an instance created this way counts
            // entries against the evaluation limit.
            _iEvaluationEntriesLimit = Convert.ToInt32(Properties.Resources.iEvaluationEntriesLimit);
            dsCache.GroupExpander.evntErrorOccured += new dsGroupExpanderCache.dlgErrorOccured(GroupExpander_evntErrorOccured);
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Indicates the filter settings, such as report for specific account(s), account types, ace types, ace access rights etc.
        /// </summary>
        [XmlElement("FilterInformation")]
        public sxSecReportFilter oFilter
        {
            get { return _oFilter; }
            set { _oFilter = value; }
        }

        /// <summary>
        /// Contains email configuration
        /// </summary>
        public sxSecReportMailConfiguration oEmailConfiguration
        {
            get { return _oEmailConfiguration; }
            set { _oEmailConfiguration = value; }
        }

        /// <summary>
        /// A list with most recent paths from previous searches.
        /// Must be limited to ten entries.
        /// If some entry is going to be added when we are on the 10-th already, we simply remove first one and add new one.
        /// </summary>
        [XmlIgnore]
        public Queue<string> qLastSearch
        {
            get { return _qLastSearch; }
        }

        /// <summary>
        /// If checked, the operation will be performed
        /// </summary>
        [XmlElement("Generate")]
        public bool bGenerate
        {
            get { return _bGenerate; }
            set { _bGenerate = value; }
        }

        /// <summary>
        /// Configuration ID. currently just internal
        /// </summary>
        public string sConfigId
        {
            get { return _sConfigId; }
            set { _sConfigId = value; }
        }

        /// <summary>
        /// If checked, files will be included into the report too.
        /// </summary>
        [XmlElement("IncludeFiles")]
        public bool bIncludeFiles
        {
            get { return _bIncludeFiles; }
            set { _bIncludeFiles = value; }
        }

        /// <summary>
        /// Indicates the maximum dept for the directory traversal.
        /// </summary>
        [XmlElement("MaxDepth")]
        public int iMaxDepth
        {
            get { return _iMaxDepth; }
            set { _iMaxDepth = value; }
        }

        /// <summary>
        /// If checked, generated report should be emailed to the target recipient.
        /// </summary>
        [XmlElement("EmailChecked")]
        public bool bSendMail
        {
            get { return _bEmailChecked; }
            set { _bEmailChecked = value; }
        }

        /// <summary>
        /// If checked, the groups would be extended
        /// </summary>
        [XmlElement("ExpandGroups")]
        public bool bExpandGroups
        {
            get { return _bExpandGroups; }
            set { _bExpandGroups = value; }
        }

        /// <summary>
        /// If true, traversal would be done over all subdirectories.
        /// </summary>
        [XmlElement("IncludeSubFolders")]
        public bool bIncludeSubFolders
        {
            get { return _bIncludeSubFolders; }
            set { _bIncludeSubFolders = value; }
        }

        /// <summary>
        /// If checked, primary group will be building and included into the report
        /// </summary>
        [XmlElement("ExpandPrimaryGroups")]
        public bool bExpandPrimaryGroup
        {
            get { return _bExpandPrimaryGroup; }
            set { _bExpandPrimaryGroup = value; }
        }

        /// <summary>
        /// If checked, report generator tries to retrieve full username for each SID
        /// </summary>
        [XmlElement("RetrieveFullUserName")]
        public bool bRetrieveFullUserName
        {
            get { return _bRetrieveFullUserName; }
            set { _bRetrieveFullUserName = value; }
        }

        /// <summary>
        /// Path of the directory/file from which report should be generated
        /// </summary>
        [XmlElement("RootPath")]
        public string sRootPath
        {
            get { return _sRootPath; }
            set { _sRootPath = value; }
        }

        /// <summary>
        /// If checked, caches would be used for report generation.
        /// </summary>
        [XmlIgnore]
        public bool bOptimizedPerformance
        {
            get { return _bOptimizedPerformance; }
        }

        /// <summary>
        /// Indicates impersonation
        /// </summary>
        [XmlElement("IsImpersonated")]
        public bool bImpersonated
        {
            get { return _bImpersonated; }
            set { _bImpersonated = value; }
        }


        /// <summary>
        /// Indicates impersonation user name, that will be used for report generation
        /// </summary>
        [XmlElement("ImpersonatedUser")]
        public string sUserNameImp
        {
            get { return _sUserNameImp; }
            set { _sUserNameImp = value; }
        }

        /// <summary>
        /// Indicates encrypted impersonation password, that will be used for report generation
        /// </summary>
        [XmlElement("ImpersonatedPassword")]
        public string sEncPasswordImp
        {
            get { return _sEncPasswordImp; }
            set { _sEncPasswordImp = value; }
        }

        /// <summary>
        /// Indicates report name
        /// </summary>
        [XmlElement("ReportName")]
        public string sReportName
        {
            get { return _sReportName; }
            set { _sReportName = value; }
        }


        /// <summary>
        /// Impersonation configuration
        /// </summary>
        [XmlElement("ImpersonationConfiguration")]
        public sxSecReportImpersonation oImpersonation
        {
            get { return _oImpersonation; }
            set { _oImpersonation = value; }
        }

        /// <summary>
        /// Report generation schedule configuration
        /// </summary>
        [XmlElement("Schedule")]
        public sxSecReportSchedule oSchedule
        {
            get { return _oSchedule; }
            set { _oSchedule = value; }
        }

        /// <summary>
        /// If checked, all aces will be shown for each directory and file, otherwise only aces that match filter criteria will be shown.
        /// </summary>
        [XmlElement("ShowAllAces")]
        public bool bShowAllAces
        {
            get { return _bShowAllAces; }
            set { _bShowAllAces = value; }
        }


        /// <summary>
        /// If checked, all accounts that are not present in the local machine's domain will not be included in report
        /// </summary>
        [XmlElement("IncludeDomainAccountsOnly")]
        public bool bIncludeDomainAccountsOnly
        {
            get { return _bIncludeDomainAccountsOnly; }
            set { _bIncludeDomainAccountsOnly = value; }
        }

        /// <summary>
        /// If checked, only user accounts will be included in report
        /// </summary>
        [XmlElement("IncludeUserAccountsOnly")]
        public bool bIncludeUserAccountsOnly
        {
            get { return _bIncludeUserAccountsOnly; }
            set { _bIncludeUserAccountsOnly = value; }
        }

        /// <summary>
        /// If checked, all aces with ACE_FLAG=ACCESS_DENIED will be ignored.
        /// </summary>
        [XmlElement("HideDenyAces")]
        public bool bHideDenyAces
        {
            get { return _bHideDenyAces; }
            set { _bHideDenyAces = value;}
        }

        /// <summary>
        /// if checked, all duplicated items would be generated within the report, otherwise only single entry.
        /// </summary>
        [XmlElement("ShowDuplicatedIfExists")]
        public bool bShowDuplicatedIfExists
        {
            get { return _bShowDuplicatedIfExists;}
            set { _bShowDuplicatedIfExists = value;}
        }

        /// <summary>
        /// if checked, SID History functionality will be taken into account.
        /// </summary>
        [XmlElement("EnableSidHistory")]
        public bool bEnableSidHistory
        {
            get { return _bEnableSidHistory;}
            set { _bEnableSidHistory = value;}
        }

        /// <summary>
        /// Indicates if report to be exported to file
        /// </summary>
        [XmlElement("ExportToFile")]
        public bool bExportToFile
        {
            get { return _bExportToFile; }
            set { _bExportToFile = value; }
        }

        /// <summary>
        /// Indicates if report to be exported to "CSV" file type
        /// </summary>
        [XmlElement("ExportToCSV")]
        public bool bExportToCSV
        {
            get { return _bExportToCSV; }
            set { _bExportToCSV = value; }
        }

        /// <summary>
        /// Indicates if report to be exported to "XLS" file type
        /// </summary>
        [XmlElement("ExportToXLS")]
        public bool bExportToXLS
        {
            get { return _bExportToXLS; }
            set { _bExportToXLS = value; }
        }

        /// <summary>
        /// Indicates sorting expression for right pane columns
        /// </summary>
        [XmlElement("ColumnsSortExpression")]
        public string sColumnsSortExpression
        {
            get { return _sColumnsSortExpression; }
            set { _sColumnsSortExpression = value; }
        }

        /// <summary>
        /// Indicates settings line that will appear on the report open hints
        /// </summary>
        [XmlElement("SettingsLine")]
        public string sSettingsLine
        {
            get { return _sSettingsLine; }
            set { _sSettingsLine = value; }
        }

        /// <summary>
        /// Indicates if setting values should be printed on the very first page.
        /// </summary>
        [XmlElement("PrintReportSettings_FirstPage")]
        public bool bPrintReportSettings_FirstPage
        {
            get { return _bPrintReportSettings_FirstPage; }
            set { _bPrintReportSettings_FirstPage = value; }
        }

        /// <summary>
        /// Indicates if setting values should be printed on the very last page.
        /// </summary>
        [XmlElement("PrintReportSettings_LastPage")]
        public bool bPrintReportSettings_LastPage
        {
            get { return _bPrintReportSettings_LastPage; }
            set { _bPrintReportSettings_LastPage = value; }
        }


        /// <summary>
        /// Contains SID history connector functionality
        /// </summary>
        public dsSIDHistoryCache oSIDHistoryCache
        {
            get
            {
                // The cache is created and initialised on first access only. Later reads return
                // the same object.
                if (_oSIDHistoryCache == null)
                {
                    _oSIDHistoryCache = new dsSIDHistoryCache();
                    _oSIDHistoryCache.InitCache();
                }

                return _oSIDHistoryCache;
            }
        }

        /// <summary>
        /// Filter entries
        /// </summary>
        [XmlIgnore]
        public List<dsUnknownAccount> lstFilterEntries
        {
            get { return _lstFilterEntries; }
        }

        /// <summary>
        /// Explicit includes from filter entries
        /// </summary>
        [XmlIgnore]
        public List<dsUnknownAccount> lstFilterExplicitEntries
        {
            get { return _lstFilterExplicitEntries; }
        }

        /// <summary>
        /// Filter entries
        /// </summary>
        private List<dsUnknownAccount> _lstFilterEntries = new List<dsUnknownAccount>();

        /// <summary>
        /// Indicates explicit includes from filter entries
        /// </summary>
        private List<dsUnknownAccount> _lstFilterExplicitEntries = new List<dsUnknownAccount>();

        /// <summary>
        /// Indicates that some SID has been marked as filtered
        /// </summary>
        [XmlElement("IsFiltered")]
        public bool bFilterChecked
        {
            get { return _bFilterChecked; }
            set { _bFilterChecked = value; }
        }

        ///<summary>
        /// Indicates current status of the oReport instance
        ///</summary>
        [XmlIgnore]
        public e_SR_Status eCurrentStats
        {
            get { return _eCurrentStatus; }
        }

        /// <summary>
        /// Should the execution be aborted?
        /// </summary>
        [XmlIgnore]
        public bool bAbortExecution
        {
            get { return _bAbortExecution; }
        }

        /// <summary>
        /// Should the execution be aborted due to evaluation (trial) period?
        /// </summary>
        [XmlIgnore]
        public bool bAbortExecutionTrial
        {
            get { return _bAbortExecutionTrial; }
        }

        /// <summary>
        /// Machine's domain name
        /// </summary>
        [XmlIgnore]
        public string sMachineDomainName
        {
            get
            {
                // The domain name is looked up again each time the cached value is null or empty.
                // On a machine with no domain, every read therefore repeats the lookup.
                if (string.IsNullOrEmpty(_sMachineDomainName)) _sMachineDomainName = GetMachineDomainName();
                return _sMachineDomainName; 
            }
        }

        /// <summary>
        /// TRUE if filter should be used. FALSE otherwise.
        /// </summary>
        private bool _bFilterChecked;

        /// <summary>
        /// Machine's doman FQDN name otherwise
        /// </summary>
        private string _sMachineDomainName;

        /// <summary>
        /// SID History Cache object
        /// </summary>
        private dsSIDHistoryCache _oSIDHistoryCache;

        /// <summary>
        /// Application license status
        /// </summary>
        private bool _bIsLicensed = false;

        /// <summary>
        /// Evaluation entries limit
        /// </summary>
        private int _iEvaluationEntriesLimit = 0;
        #endregion

        #region Internal functions
        internal void AddACEEntry(sxSRACE oACE)
        {
            try
            {
                // Entries are compared by the lower-cased text of the ACE, so two ACEs whose text
                // differs only in letter case count as one. Only the first is raised to listeners
                // and counted. The list is cleared when the status changes to RUNNING, so
                // duplicates are only suppressed within one generation.
                if (!_lstEntries.Contains(oACE.ToString().ToLower()))
                {
                    _lstEntries.Add(oACE.ToString().ToLower());
                    if (evntAddACEEntry != null) evntAddACEEntry(oACE);
                    // Each new entry pauses the calling thread for 100 ms. One thousand distinct
                    // ACEs therefore add at least 100 seconds to a generation.
                    Thread.Sleep(100);

                    // The evaluation counter only advances when the instance is unlicensed and a
                    // positive limit was read from resources. A limit of zero turns counting off.
                    // When licensed, _iDiscoveredLines stays at the value Init left it, which is
                    // zero.
                    if ((!_bIsLicensed) && (_iEvaluationEntriesLimit > 0))
                    {
                        _iDiscoveredLines++;
                        // The event fires on every new entry once the count has reached the limit,
                        // not just once. With a limit of 50, it fires for entry 50, again for
                        // entry 51, and so on. Stopping the scan is left to the handler, for
                        // example through AbortExecutionTrial.
                        if ((_iDiscoveredLines >= _iEvaluationEntriesLimit) && (evntTrailLimitReached != null))
                        {
                            evntTrailLimitReached(this);
                        }
                    }

                    // This pumps the message loop every fifth counted entry. When the counter is
                    // not advancing, it stays at zero and zero % 5 is 0, so the loop is pumped on
                    // every new entry.
                    if (_iDiscoveredLines % 5 == 0) Application.DoEvents(); //if in "silence" do yield for the UI component to appear on the screen
                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred while trying add ACE Entry.", e);
            }
        }

        internal void AddErrorEntry(string sError)
        {
            if (evntAddErrorEntry != null) evntAddErrorEntry(sError);
            // A short pause after each error notification.
            Thread.Sleep(5);
        }

        internal void AddMessage(string sMessage)
        {
            if (evntMessageAdded != null) evntMessageAdded(sMessage);
            // A short pause after each message notification.
            Thread.Sleep(20);
        }

        internal void ChangeStatus(e_SR_Status eNewStatus)
        {
            if (eNewStatus == e_SR_Status.RUNNING)
            {
                // Starting a run resets the duplicate list and both abort flags. An abort
                // requested before RUNNING is set is therefore lost.
                _lstEntries.Clear();
                _bAbortExecution = false;
                _bAbortExecutionTrial = false;
            }

            // The finished event is raised before the status field changes, so a handler reading
            // eCurrentStats still sees the previous status.
            if (eNewStatus == e_SR_Status.READY)
            {
                if (evntGenerationFinished != null) evntGenerationFinished(this);
                GC.Collect(); //this would guarantee we are free from all extra memoty
            }
            _eCurrentStatus = eNewStatus;

            if (evntStatusChanged != null) evntStatusChanged(eNewStatus);
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Loads last report settings
        /// </summary>
        /// <param name="sPath">Path to parse when empty is specified in the registry</param>
        public void LoadLastSettings(string sPath)
        {
            try
            {
                // CreateSubKey opens the key, or creates it if it does not exist. On a first run
                // every value is therefore missing, and the defaults given to GetValue apply.
                RegistryKey oRKey = Registry.CurrentUser.CreateSubKey(REG_PATH_LAST_SETTINGS);

                // The first run defaults to including subfolders, expanding primary groups, and
                // retrieving full names. The other switches default to off.
                _bIncludeSubFolders = Convert.ToBoolean(oRKey.GetValue("IncludeSubDirs", true));
                
                _qLastSearch = new Queue<string>();

                string sLastIteration = Convert.ToString(oRKey.GetValue("MaxDepth"));
                // A missing or empty MaxDepth value means a depth of 0. A non-numeric value makes
                // Convert throw, and loading fails as a whole.
                if (string.IsNullOrEmpty(sLastIteration)) _iMaxDepth = 0;
                else _iMaxDepth = Convert.ToInt32(sLastIteration);

                _bExpandGroups = Convert.ToBoolean(oRKey.GetValue("ExpandGroups", false));

                _bExpandPrimaryGroup = Convert.ToBoolean(oRKey.GetValue("ExpandPrimaryGroups", true));

                _bRetrieveFullUserName = Convert.ToBoolean(oRKey.GetValue("RetrieveFullUserName", true));

                _bFilterChecked = Convert.ToBoolean(oRKey.GetValue("FilterChecked", false));

                _bOptimizedPerformance = Convert.ToBoolean(oRKey.GetValue("OptimizedPerformance", false));

                _bIncludeFiles = Convert.ToBoolean(oRKey.GetValue("IncludeFiles", false));

                _bShowAllAces = Convert.ToBoolean(oRKey.GetValue("ShowAllAces", false));

                _bIncludeDomainAccountsOnly = Convert.ToBoolean(oRKey.GetValue("IncludeDomainAccountsOnly", false));

                _bEnableSidHistory = Convert.ToBoolean(oRKey.GetValue("EnableSidHistory", false));

                _bHideDenyAces = Convert.ToBoolean(oRKey.GetValue("HideDenyAces", false));
                _bShowDuplicatedIfExists = Convert.ToBoolean(oRKey.GetValue("ShowDuplicatedIfExists", false));

                string sUrl;
                int i = 0;

                while (i < 11)
                {
                    // Eleven slots, LastSearch0 to LastSearch10, are read. Empty or missing slots
                    // are skipped, so the queue holds only non-empty paths, in slot order.
                    sUrl = Convert.ToString(oRKey.GetValue("LastSearch" + i.ToString()));
                    if (!string.IsNullOrEmpty(sUrl)) _qLastSearch.Enqueue(sUrl);
                    i++;
                }

                // An explicit path wins over the registry. With a null or empty argument, the
                // newest entry of the saved history is used (the last one in the queue).
                string[] arrLastSearch = _qLastSearch.ToArray();
                _sRootPath = (string.IsNullOrEmpty(sPath) ? (arrLastSearch.Length > 0 ? arrLastSearch[arrLastSearch.Length - 1] : string.Empty) : sPath);

                object oVal = oRKey.GetValue("FilterMode", null);
                // The stored number is cast straight to the enum. A missing value means NO_FILTER.
                if (oVal != null) _oFilter.eFilterMode = (e_SR_FilterMode)Convert.ToInt16(oVal);
                else _oFilter.eFilterMode = e_SR_FilterMode.NO_FILTER;
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while loading settings.", e);
            }
        }

        /// <summary>
        /// Saves last report settings
        /// </summary>
        public void SaveLastSettings()
        {
            try
            {
                RegistryKey oRKey = Registry.CurrentUser.CreateSubKey(REG_PATH_LAST_SETTINGS);
                // The switches are stored as DWORD 0 or 1. Convert.ToBoolean on load maps any
                // non-zero value back to true.
                oRKey.SetValue("IncludeSubDirs", Convert.ToInt16(_bIncludeSubFolders), RegistryValueKind.DWord);
                oRKey.SetValue("MaxDepth", _iMaxDepth, RegistryValueKind.DWord);
                oRKey.SetValue("ExpandGroups", Convert.ToInt16(_bExpandGroups), RegistryValueKind.DWord);
                oRKey.SetValue("ExpandPrimaryGroups", Convert.ToInt16(_bExpandPrimaryGroup), RegistryValueKind.DWord);
                oRKey.SetValue("IncludeFiles", Convert.ToInt16(_bIncludeFiles), RegistryValueKind.DWord);
                oRKey.SetValue("RetrieveFullUserName", Convert.ToInt16(_bRetrieveFullUserName), RegistryValueKind.DWord);
                // The filter mode and the FilterChecked flag are written for LoadLastSettings; the
                // IncludeUserAccountsOnly flag is neither written nor read.
                oRKey.SetValue("FilterChecked", _bFilterChecked, RegistryValueKind.DWord);
                oRKey.SetValue("FilterMode", (int)_oFilter.eFilterMode, RegistryValueKind.DWord);
                oRKey.SetValue("OptimizedPerformance", _bOptimizedPerformance, RegistryValueKind.DWord);
                oRKey.SetValue("ShowAllAces", _bShowAllAces, RegistryValueKind.DWord);
                oRKey.SetValue("IncludeDomainAccountsOnly", _bIncludeDomainAccountsOnly, RegistryValueKind.DWord);
                oRKey.SetValue("HideDenyAces", _bHideDenyAces, RegistryValueKind.DWord);
                oRKey.SetValue("ShowDuplicatedIfExists", _bShowDuplicatedIfExists, RegistryValueKind.DWord);
                oRKey.SetValue("EnableSidHistory", _bEnableSidHistory, RegistryValueKind.DWord);

                SaveLastUrls(oRKey);
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while saving settings.", e);
            }
        }

        /// <summary>
        /// _qLastSearch is only created in LoadLastSettings. That method must run before
        /// SaveLastSettings, or the queue is null.
        /// </summary>
        private void SaveLastUrls(RegistryKey oRegKey)
        {
            try
            {
                // A path already in the queue causes an early return, so nothing is written to the
                // registry. The position of that path in the history does not change.
                if (_qLastSearch.Contains(_sRootPath)) return;

                _qLastSearch.Enqueue(_sRootPath);
                // The history is capped at ten. When an eleventh path is added, the oldest path
                // leaves the queue. Values are written as LastSearch0 (oldest) to LastSearch9
                // (newest).
                if (_qLastSearch.Count > 10) _qLastSearch.Dequeue();

                string[] arrSearches = _qLastSearch.ToArray();

                for (int i = 0; i < _qLastSearch.Count; i++)
                {
                    oRegKey.SetValue("LastSearch" + i.ToString(), arrSearches[i]);
                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred while trying to save last URLs.", e);
            }
        }

        /// <summary>
        /// Generates a report.
        /// </summary>
        public void GenerateReport()
        {
            try
            {
                // The expander cache is always cleared here, whatever the optimised performance
                // setting is.
                dsCache.GroupExpander.ClearCache();
                // The whole traversal runs inside this constructor. It reports back through
                // AddACEEntry, AddErrorEntry and AddMessage on this instance, and the constructed
                // object itself is not kept.
                new sxSRFSObject(this, _sRootPath);
            }
            catch (Exception e)
            {
                // User and evaluation aborts are passed on unchanged, so callers can tell them
                // apart by type. Every other failure is written to the Windows event log under the
                // "SecReport" source before it is wrapped.
                if ((e is expAbortedByUser) || (e is expAbortedByTrial)) throw e; //Rethrow these exceptions as they should not be written to the EventLog

                EventLog.WriteEntry("SecReport", "An unexpected error occurred while trying to GenerateReport.\n Error Info:\n" + sxDebug.GetRecursiveException(e), EventLogEntryType.Error);
                throw new Exception("An unexpected error occurred while trying to GenerateReport.", e);
            }
        }

        /// <summary>
        /// Initializes the report report generator with the specified settings.
        /// </summary>
        /// <param name="sPath">Path to operate over</param>
        /// <param name="bIncludeFiles">TRUE if files should be included in the search. FALSE otherwise.</param>
        /// <param name="bIncludSubDirs">TRUE if subdirectoery should be included in the search. FALSE otherwise.</param>
        /// <param name="iMaxDepth">Maximum depth of directoery or file structure to be traversed</param>
        /// <param name="bExpandGroups">TRUE if groups retrieved for specific object should be expanded. FALSE otherwise</param>
        /// <param name="sFilePattern">A file pattern. Don't user * or ? service characters, if needed - make them .*, or .</param>
        /// <param name="bExpandPrimaryGroup">TRUE if primary group for each file/folder should be expanded. FALSE otherwise.</param>
        /// <param name="bRetrieveFullUserName">TRUE if name for each retrieved account should be pulled. FALSE otherwise</param>
        public void Init(string sPath, bool bIncludeFiles, bool bIncludSubDirs, int iMaxDepth, bool bExpandGroups, string sFilePattern, bool bExpandPrimaryGroup, bool bRetrieveFullUserName, bool bFilterChecked, List<string> lFilterSids, e_SR_FilterMode eFilterMode, bool bOptimizedPerformance, bool bShowAllAces, bool bIncludeDomainAccountsOnly, bool bEnableSidHistory, bool bIncludeUserAccountsOnly, bool bHideDenyAces, bool bShowDuplicatedIfExists, string sSettingsLine, bool bPrintReportSettings_FirstPage, bool bPrintReportSettings_LastPage)
        {
            try
            {
                //first need to clear counter as filter entries expansion may alter the value
                _iDiscoveredLines = 0;

                _sRootPath = sPath;
                _bOptimizedPerformance = bOptimizedPerformance;
                _bFilterChecked = bFilterChecked;
                _bIncludeFiles = bIncludeFiles;
                _bIncludeSubFolders = bIncludSubDirs;
                _iMaxDepth = iMaxDepth;
                _bExpandGroups = bExpandGroups;
                _bShowAllAces = bShowAllAces;

                //Now initializing filters. If filter includes groups, then we need to expand these groups
                //and initialize the _lFilterEntries list.
                if (!_bOptimizedPerformance || (_bExpandPrimaryGroup != bExpandPrimaryGroup)) dsCache.GroupExpander.ClearCache();
                _bExpandPrimaryGroup = bExpandPrimaryGroup;
                _oFilter.sFilterPattern = sFilePattern;
                _bRetrieveFullUserName = bRetrieveFullUserName;
                _oFilter.eFilterMode = eFilterMode;
                _oFilter.lSids = lFilterSids;
                _bShowAllAces = bShowAllAces;
                _bIncludeDomainAccountsOnly = bIncludeDomainAccountsOnly;
                _bEnableSidHistory = bEnableSidHistory;
                _bIncludeUserAccountsOnly = bIncludeUserAccountsOnly;
                _bHideDenyAces = bHideDenyAces;
                _bShowDuplicatedIfExists = bShowDuplicatedIfExists;
                _sSettingsLine = sSettingsLine;
                _bPrintReportSettings_FirstPage = bPrintReportSettings_FirstPage;
                _bPrintReportSettings_LastPage = bPrintReportSettings_LastPage;

                // This must run last, because it reads the filter mode and the SID list that were
                // assigned above. InitFilterEntriesList itself also clears the expander cache,
                // whatever the check above decided.
                InitFilterEntriesList(); //prevous commands are necessary for this method to work normally.
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during Init.", e);
            }
        }

        /// <summary>
        ///  Initializes the report report generator with the specified settings.
        /// </summary>
        /// <param name="sPath">Path to operate over</param>
        /// <param name="bIncludeFiles">TRUE if files should be included in the report generator. FALSE otherwise</param>
        /// <param name="bIncludSubDirs">TRUE if subdirectoery should be included into the report generator. FALSE otherwise</param>
        /// <param name="iMaxDepth">Maximum depth of directoety and file structure to be traversed</param>
        /// <param name="bExpandGroups">TRUE if groups for each specific process should be expande. FASLE otherwise.</param>
        /// <param name="sFilePattern">A file pattern. Don't user * or ? service characters, if needed - make them .*, or .</param>
        /// <param name="bExpandPrimaryGroup">TRUE if primary group for specific folder/file should be included. FALSE otherwise</param>
        /// <param name="bRetrieveFullUserName">TRUE if report generated should retrieve user names for each discovered ACE.</param>
        public void Init(string sPath, bool bIncludeFiles, bool bIncludSubDirs, int iMaxDepth, bool bExpandGroups, string sFilePattern, bool bExpandPrimaryGroup, bool bRetrieveFullUserName, bool bOptimizedPerformance, bool bShowAllAces, bool bIncludeDomainAccountsOnly, bool bEnableSidHistory, bool bHideDenyAces, bool bShowDuplicatedIfExists, string sSettingsLine, bool bPrintReportSettings_FirstPage, bool bPrintReportSettings_LastPage)
        {
            try
            {
                //first need to clear counter
                _iDiscoveredLines = 0;

                _sRootPath = sPath;
                _bOptimizedPerformance = bOptimizedPerformance;
                _bFilterChecked = bFilterChecked;
                _bIncludeFiles = bIncludeFiles;
                _bIncludeSubFolders = bIncludSubDirs;
                _bShowAllAces = bShowAllAces;
                _iMaxDepth = iMaxDepth;
                _bExpandGroups = bExpandGroups;

                //Now initializing filters. If filter includes groups, then we need to expand these groups
                //and initialize the _lFilterEntries list.
                if (!_bOptimizedPerformance || (_bExpandPrimaryGroup != bExpandPrimaryGroup)) dsCache.GroupExpander.ClearCache();
                _bExpandPrimaryGroup = bExpandPrimaryGroup;
                _oFilter.sFilterPattern = sFilePattern;
                _bRetrieveFullUserName = bRetrieveFullUserName;
                _bIncludeDomainAccountsOnly = bIncludeDomainAccountsOnly;
                _bHideDenyAces = bHideDenyAces;
                _bEnableSidHistory = bEnableSidHistory;
                _bShowDuplicatedIfExists = bShowDuplicatedIfExists;
                _sSettingsLine = sSettingsLine;
                _bPrintReportSettings_FirstPage = bPrintReportSettings_FirstPage;
                _bPrintReportSettings_LastPage = bPrintReportSettings_LastPage;

                InitFilterEntriesList(); //prevous commands are necessary for this method to work normally.
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during Init.", e);
            }
        }

        /// <summary>
        /// Aborts report generation
        /// </summary>
        public void AbortExecution()
        {
            // The flag is set before the status change. The STOPPING handlers therefore already
            // see the abort request.
            _bAbortExecution = true;
            ChangeStatus(e_SR_Status.STOPPING);
        }

        /// <summary>
        /// Aborts report generation due to the evaluation limit
        /// </summary>
        public void AbortExecutionTrial()
        {
            // A trial abort also sets the general abort flag, so code that checks only
            // bAbortExecution stops as well. bAbortExecutionTrial then tells the two causes apart.
            _bAbortExecution = true;
            _bAbortExecutionTrial = true;
            ChangeStatus(e_SR_Status.STOPPING);
        }

        /// <summary>
        /// Initializes the list of _lFilterEntries collelction object which may be used to filter undesired entries while generating report.
        /// The report builder must take a look for the oFilter object and analyze if each discovered ACE correspond to a 
        /// any element from _lFilterEntries collection.
        /// </summary>
        public void InitFilterEntriesList()
        {
            try
            {
                // The group expander cache is cleared before the lists are rebuilt, so group
                // expansion below works from fresh data and not from results of an earlier filter.
                dsCache.GroupExpander.ClearCache(); //IMPORTANT: These should go in the mentioned order only

                _lstFilterEntries.Clear();
                _lstFilterExplicitEntries.Clear();

                //Check if we have to initialize this list at all. 
                if ((_oFilter == null) || (_oFilter.lSids == null) || (_oFilter.eFilterMode == e_SR_FilterMode.NO_FILTER) || (_oFilter.lSids.Count ==  0)) return;

                //iFilterType = 0 - Include using Account name only and without account expansion
                //iFilterType = 1 - Include using group expansion
                //iFilterType = 2 - Explicit include of the group itself plus group expansion

                int iFilterType = 0;
                string sid = string.Empty;

                foreach (string sSID in _oFilter.lSids)
                {
                    sid = string.Empty;
                    iFilterType = 0;

                    // Each filter item has the form "SID" or "SID|type". If the type part is
                    // missing or blank, the type is 0.
                    ParseSidAndFilterType(sSID, out sid, out iFilterType);

                    if (string.IsNullOrEmpty(sid)) continue;

                    // This constructor throws on a string that is not a valid SID. The exception
                    // is wrapped below, so one bad entry stops the whole list from being built.
                    dsUnknownAccount oSR_User = dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier(sid));
                    // Only groups and aliases take part in the filter types. Any other account is
                    // always added as it is, whatever type it was given.
                    if (oSR_User.bIsGroupOrAlias)
                    {
                        if (iFilterType == 2) //Explicit include of the group itself
                        {
                            if (!_lstFilterExplicitEntries.Contains(oSR_User)) _lstFilterExplicitEntries.Add(oSR_User); //Check for duplicates.
                        }

                        if (iFilterType == 0) //Include using Account name only and without account expansion
                        {
                            if (!_lstFilterEntries.Contains(oSR_User)) _lstFilterEntries.Add(oSR_User); //Check for duplicates.
                        }

                        // Types 1 and 2 add every member returned by the expander to
                        // _lstFilterEntries. Each member is fetched again through the
                        // unknown-accounts cache, so that the list holds the cached instance.
                        // Under types 1 and 2 the group itself is not placed in _lstFilterEntries.
                        if ((iFilterType == 1) || (iFilterType == 2)) //Include group with expansion
                        {
                            //Expand group members
                            Dictionary<SecurityIdentifier, dsUnknownAccount> dicMembers = dsCache.GroupExpander.ExpandGroup(oSR_User, true, true, true);

                            foreach (KeyValuePair<SecurityIdentifier, dsUnknownAccount> kvp in dicMembers)
                            {
                                oSR_User = kvp.Value;

                                dsUnknownAccount oAccount = dsCache.UnkownAccountsCache.GetAccount(oSR_User.oSID);

                                if (!_lstFilterEntries.Contains(oAccount)) _lstFilterEntries.Add(oAccount); //Check for duplicates.
                            }//Next kvp
                        }//end if (iFilterType == 1 || iFilterType == 2)
                    }
                    else
                    {
                        if (!_lstFilterEntries.Contains(oSR_User)) _lstFilterEntries.Add(oSR_User); //Check for duplicates.

                        // A plain account is copied into the explicit list only if some earlier
                        // group with type 2 has already put an entry there. The result therefore
                        // depends on the order of lSids. For example, "S1|2" followed by a user
                        // adds the user to both lists, but the user followed by "S1|2" adds the
                        // user to _lstFilterEntries only.
                        if (_lstFilterExplicitEntries.Count > 0) //Should be only for include filter
                        {
                            if (!_lstFilterExplicitEntries.Contains(oSR_User)) _lstFilterExplicitEntries.Add(oSR_User); //Check for duplicates.
                        }//end if (_lFilterExplicitEntries.Count > 0)
                    }
                }//Next sSID
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error was occured during InitFilterEntries.", e);
            }
        }

        /// <summary>
        /// On return, sid holds the text before the first '|' with blanks trimmed, and iFilterType
        /// holds the number after it. Input with more than one '|' leaves sid empty, so the caller
        /// skips it. A non-numeric type makes Convert throw, and the wrapped exception stops the
        /// filter build.
        /// </summary>
        private void ParseSidAndFilterType(string sidAndFilterTypePair, out string sid, out int iFilterType)
        {
            try
            {
                sid = string.Empty;
                iFilterType = 0;

                if (string.IsNullOrEmpty(sidAndFilterTypePair)) return;

                string[] arrData = sidAndFilterTypePair.Split('|');

                if (arrData == null) return;

                if (arrData.Length == 1)
                {
                    sid = arrData[0].Trim();
                    return;
                }

                if (arrData.Length == 2)
                {
                    sid = arrData[0].Trim();
                    if (!string.IsNullOrEmpty(arrData[1].Trim())) iFilterType = Convert.ToInt32(arrData[1].Trim());
                    return;
                }
            }
            catch(Exception e)
            {
                throw new Exception("An unexpected error was occured during InitSidAndFilterType.", e);
            }
        }
        #endregion

        #region Private methods
        private string GetMachineDomainName()
        {
            try
            {
                // This returns the DNS domain of the local computer, which is empty when the
                // machine is not joined to a domain.
                return System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (Exception e)
            {
                throw new Exception("An error occured while getting machine's domain.", e);
            }
        }

        #endregion


        #region Event Handling
        void GroupExpander_evntErrorOccured(string sError)
        {
            // Dots are replaced with spaces before the expander message is passed on as an error
            // entry.
            AddErrorEntry(sError.Replace('.', ' '));
        }
        #endregion
    }//End of class definition
}//End of namespace definition
