/*
 * Holds the XML-serialized settings of the reporting program: report definitions, SMTP settings,
 * visible result-grid columns, page size and web activation data, plus a TripleDES string
 * encryptor built from resource strings at construction. Deserialize reads a whole configuration
 * from a file with XmlSerializer, while Serialize only saves an XmlDocument the caller has already
 * built. CreateNewReport appends a report with default filter, mail, impersonation and weekday
 * schedule objects. Alongside sit the per-report filter type, a helper that opens the program's
 * registry key, file-name constants and a priority enum.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using CalnoRix.Crypto;
using CalnoRix.Collections;
using Microsoft.Win32;

namespace SecReport.Core
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("SecReportConfiguration")]
    public class SecReportConfiguration
    {
        /// <summary>
        /// Passed to every report made by CreateNewReport; it is private and not serialized, so an
        /// instance built by Deserialize keeps it false.
        /// </summary>
        private bool _bIsLicensed;
        [XmlElement("WebReportsActivation")]
        private WebReportsActivation _oWebReportsActivation;
        private CalnoRix.Collections.sxSortableBindingList<sxSecReportInstance> _lSecReport = new sxSortableBindingList<sxSecReportInstance>();
        private SecReportSMTPConfiguration _oSMTPConfig;
        private List<string> _lResultGridVisibleColumns = new List<string>();
        private int   _iReportPageSize;

        /// <summary>
        /// Set up in both constructors and excluded from XML by XmlIgnore on its getter-only
        /// property, so it is never read from or written to the file.
        /// </summary>
        private StringEncryptor _oSEncryptor;

        public SecReportConfiguration(bool bIsLicensed)
        {
            _bIsLicensed = bIsLicensed;
            
            // Key and vector are each built from the company and product resource strings with one
            // character replaced; both constructors must keep these assignments identical, or text
            // encrypted by one instance won't decrypt with another.
            _oSEncryptor = new StringEncryptor(EncryptionAlgorithm.TripleDes);
            _oSEncryptor.sKey = Properties.Resources.sCompanyName
                + Properties.Resources.sProductName.Replace("e", "<KEY_PART>");
            _oSEncryptor.sVector = Properties.Resources.sProductName
                + Properties.Resources.sCompanyName.Replace("t", "<VECTOR_PART>");
        }
        /// <summary>
        /// Used by XmlSerializer, which needs a public parameterless constructor; it leaves
        /// _bIsLicensed at false.
        /// </summary>
        public SecReportConfiguration()
        {
            _oSEncryptor = new StringEncryptor(EncryptionAlgorithm.TripleDes);
            _oSEncryptor.sKey = Properties.Resources.sCompanyName
                + Properties.Resources.sProductName.Replace("e", "<KEY_PART>");
            _oSEncryptor.sVector = Properties.Resources.sProductName
                + Properties.Resources.sCompanyName.Replace("t", "<VECTOR_PART>");
        }
        public WebReportsActivation oWebReportsActivation
        {
            get { return _oWebReportsActivation; }
            set { _oWebReportsActivation = value; }
        }
        [XmlElement("Reports")]
        public CalnoRix.Collections.sxSortableBindingList<sxSecReportInstance> lSecReport
        {
            get { return _lSecReport; }
            set { _lSecReport = value; }
        }
        [XmlElement("SMTPServerConfiguration")]
        public SecReportSMTPConfiguration oSMTPConfig
        {
            get { return _oSMTPConfig; }
            set { _oSMTPConfig = value; }
        }
        [XmlArray("ResultGridVisibleColumns")]
        [XmlArrayItem("Column")]
        public List<string> lResultGridVisibleColumns
        {
            get { return _lResultGridVisibleColumns; }
            set { _lResultGridVisibleColumns = value; }
        }

        [XmlElement("ReportPageSize")]
        public int iReportPageSize
        {
            get { return _iReportPageSize; }
            set { _iReportPageSize = value; }
        }
        [XmlIgnore]
        public StringEncryptor oSEncryptor { get { return _oSEncryptor; } }

        //Static Functions
        public static void Serialize(string sPath, System.Xml.XmlDocument oDoc)
        {
            // Writes the caller's document as it is; nothing here turns the current object into
            // XML.
            oDoc.Save(sPath);
        }
        public static object Deserialize(string sPath)
        {
             System.IO.StreamReader oSReader = null;
            try
            {
                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(SecReport.Core.SecReportConfiguration));
                oSReader = new System.IO.StreamReader(sPath);
                // XmlSerializer creates the object through the parameterless constructor and fills
                // the public settable properties from the file.
                SecReportConfiguration oSrConfig = (SecReportConfiguration)oXmlSerializer.Deserialize(oSReader);
                return oSrConfig;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or malformed XML, is rethrown with the path
                // in the message and the original exception as inner exception.
                throw new Exception("An error occured while deserializing '" + sPath + "'.", ex);
            }
            finally
            {
                // Closes the reader on success and on failure; it stays null if the StreamReader
                // constructor itself threw.
                if (oSReader != null) oSReader.Close();
            }
        }


        //Function
        public void CreateNewReport()
        {
            sxSecReportInstance secReport = new sxSecReportInstance(_bIsLicensed);
            
            secReport.sReportName = "New Report";
            // A fresh GUID per report keeps reports apart even though each starts with the same
            // name "New Report".
            secReport.sConfigId = Guid.NewGuid().ToString();
            secReport.bIncludeSubFolders = true;
            secReport.bPrintReportSettings_FirstPage = true;

            sxSecReportImpersonation oImpersonation = new sxSecReportImpersonation();
            sxSecReportFilter oFilter = new sxSecReportFilter();
            sxSecReportMailConfiguration oMailConfig = new sxSecReportMailConfiguration();
            sxSecReportSchedule oSched = new sxSecReportSchedule();
            // New reports default to a weekday schedule; the other sub-objects keep their
            // constructor defaults.
            oSched.eSchedType = CalnoRix.Controls.Schedule.e_SchedualType.Weekdays;

            secReport.oEmailConfiguration = oMailConfig;
            secReport.oFilter = oFilter;
            secReport.oImpersonation = oImpersonation;
            secReport.oSchedule = oSched;

            // The report is appended at the end of the list, after any loaded reports.
            this._lSecReport.Add(secReport);
        }

    }

    public class sxSecReportFilter
    {
        /// <summary>
        /// Description attributes give the display text; the values are 0, 1 and 2 in declaration
        /// order.
        /// </summary>
        public enum e_FilterringType  
        {
            [System.ComponentModel.Description("This group only")]
            This_group_only = 0,
            [System.ComponentModel.Description("This group and all members")]
            This_group_and_all_members ,
            [System.ComponentModel.Description("Explicit entries only")]
            Explicit_entries_only
        }

        sxSecReportInstance.e_SR_FilterMode _eFilterMode;
        string _sFilterPattern;
        List<string> _lSids = new List<string>();

        public sxSecReportFilter()
        { }

        [XmlElement("FilterMode")]
        public sxSecReportInstance.e_SR_FilterMode eFilterMode
        {
            get { return _eFilterMode; }
            set { _eFilterMode = value; }
        }
        [XmlArray("Sids")]
        [XmlArrayItem("Sid")]
        public List<string> lSids
        {
            get 
            {
                // Recreates the list if a setter or the deserializer left it null, so readers of
                // lSids never get null.
                if (_lSids == null) _lSids = new List<string>();
                return _lSids; 
            }
            set { _lSids = value; }
        }
        [XmlElement("FilterPattern")]
        public string sFilterPattern
        {
            get { return _sFilterPattern; }
            set { _sFilterPattern = value; }
        }

        
        public void AddSidToList(string Sid)
        {
            try
            {
                // Unlike the getter, this does not recreate a null list, so the SID is dropped
                // without notice.
                if (_lSids == null) return;

                // Duplicates are skipped using default string equality, which is case-sensitive,
                // so differently cased SIDs are both kept.
                if (_lSids.Contains(Sid)) return;

                _lSids.Add(Sid);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to add new sid to list.", ex);
            }

        }

    }
    public static class sxRegistryHelper
    {                
        /// <summary>
        /// Tries the Wow6432Node path first and falls back to the plain path; with neither present
        /// and bCreateIfNotExists false it returns null. Any returned key is owned by the caller,
        /// who must dispose it.
        /// </summary>
        public static RegistryKey OpenSecReportRegistryKey(RegistryKey root, bool bWritable, bool bCreateIfNotExists)
        {
            // Holds the path last tried, so the error message names it.
            string sKeyPath = string.Empty;
            RegistryKey oReg = null;
            try
            {
                bool bIsKeyNotNull = false;
                string sKeyPath_32 = @"Software\CalnoRix\SecReportEnt";
                string sKeyPath_64 = @"Software\Wow6432Node\CalnoRix\SecReportEnt";

                sKeyPath = sKeyPath_64;

                oReg = root.OpenSubKey(sKeyPath_64, bWritable);
                bIsKeyNotNull = (oReg != null);

                if (!bIsKeyNotNull)
                {
                    sKeyPath = sKeyPath_32;
                    oReg = root.OpenSubKey(sKeyPath_32, bWritable);
                }

                // bIsKeyNotNull still reflects only the Wow6432Node lookup, so creation runs
                // whenever that path was missing, whatever the fallback returned; CreateSubKey
                // opens the key if it exists and returns it writable regardless of bWritable.
                if (!bIsKeyNotNull && bCreateIfNotExists)
                {
                    sKeyPath = sKeyPath_32;
                    oReg = root.CreateSubKey(sKeyPath_32);
                }
                return oReg;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during OpenRegistryKey from path =  '" + sKeyPath + "' .", ex);
            }
        }

    }

    public static class SecReportConstants
    {
        public const string CONST_XMLFileName_ReportsHistory = "ReportsHistory.xml";
        public const string CONST_XMLFileName_SecReportConfiguration = "SecReportConfiguration.dat";
        public const string CONST_XMLFileName_AutoReportConfig = "AutoReportConfig.xml";
    }

    /// <summary>
    /// Declaration order makes High 0, Normal 1 and Low 2.
    /// </summary>
    public enum e_Priority
    {
        High,
        Normal,
        Low
    }
}
