/*
 * Holds a serialisable schedule-day type and the local file access for reports. sxSecReportLocal
 * finds the application folder from a registry value, falling back to the constructor's path. It
 * reads and writes the configuration file, the report history, the auto-report settings and the
 * compressed report files in that folder, and compares two saved reports. Every path goes through
 * GetConfigFilePath or GetSavedReportsFilePath, which write the fallback folder back to the
 * registry when the stored folder does not exist. Saved reports are stored as dataset XML
 * compressed by sxCompress. CompareReports yields rows found in only one report, and
 * GetComparedResultData turns those rows into report datasets with icon bytes filled in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CalnoRix.General;
using System.IO;
using System.Diagnostics;


namespace SecReport.Core
{
    /// <summary>
    /// XmlSerializer writes this as "ScheduleDay", with the day under "Day"; tTime has no
    /// attribute, so it uses its property name and is a plain string with no format check.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("ScheduleDay")]
    public class sxScheduleDay
    {
        private DayOfWeek _day;
        private string _tTime;
        public sxScheduleDay()
        {
            
        }

        [System.Xml.Serialization.XmlElement("Day")]
        public DayOfWeek day
        {
            get { return _day; }
            set { _day = value; }
        }
       
        public string tTime
        {
            get { return _tTime; }
            set { _tTime = value; }
        }
    }

   
    /// <summary>
    /// Reads and writes the tool's data files in one application folder. The folder comes from the
    /// AppPath value under HKLM\Software\CalnoRix\SecReportEnt, or from the directory of the path
    /// passed to the constructor when that value is unusable.
    /// </summary>
    public class sxSecReportLocal
    {
        /// <summary>
        /// Bitmap bytes for the report icons. GetComparedResultData fills them and AssingData reads
        /// them, so they stay null until that method runs.
        /// </summary>
        private byte[] _imgBytArrGroup;
        private byte[] _imgBytArrContainer;
        private byte[] _imgBytArrUser;
        private byte[] _imgBytArrFile;
        private byte[] _imgBytArrAllow;
        private byte[] _imgBytArrDeny;
        /// <summary>
        /// Path given to the constructor; only its directory part is used, as the fallback
        /// application folder.
        /// </summary>
        private string _sAppPath = String.Empty;

        /// <summary>
        /// Bundles a dataset, a target file name and the compressed bytes so they can travel as one
        /// object to the background save thread.
        /// </summary>
        private class oReportResult
        {
            private string _sFileName;
            private SecReport.Core.DataSets.SecReportDataSet _dsReportDataSet;
            private byte[] _arrFileContent;
            /// <summary>
            /// Set after construction with the compressed payload; SaveReportResultCompressed
            /// writes exactly these bytes.
            /// </summary>
            public byte[] arrFileContent
            {
                get
                {
                    return _arrFileContent;
                }
                set
                {
                   _arrFileContent = value;
                }
            }
            public SecReport.Core.DataSets.SecReportDataSet dsReportDataSet
            {
                get
                {
                    return _dsReportDataSet;
                }
            }
            public string sFileName
            {
                get
                {
                    return _sFileName;
                }
            }
            public oReportResult(SecReport.Core.DataSets.SecReportDataSet dsReportDataSet, string sFileName)
            {
                _sFileName = sFileName;
                _dsReportDataSet = dsReportDataSet;
                
            }
        }

        /// <summary>
        /// Only stores the path; no registry or file access happens until a method needs a path.
        /// </summary>
        public sxSecReportLocal(string sAppPath)
        {
            _sAppPath = sAppPath;
        }

        /// <summary>
        /// Replaces the whole configuration file with the given text. GetConfigFilePath creates the
        /// file from the template when it is missing, so the existence check normally passes.
        /// Errors are logged to the event log and then rethrown with the recursive exception text.
        /// </summary>
        public void SetReportsConfiguration(string sInnerXml)
        {
            try
            {
                string sFilePath = GetConfigFilePath();
                if (!File.Exists(sFilePath))
                    throw new Exception("The '" + sFilePath + "' file not found.");

                File.WriteAllText(sFilePath, sInnerXml);


            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("SecReport", "An unexpected error occurred while trying to set report configuration." + Environment.NewLine + sxDebug.GetRecursiveException(ex), EventLogEntryType.Error, 1);
                throw new Exception("An unexpected error occurred while trying to set report configuration." + Environment.NewLine + sxDebug.GetRecursiveException(ex));
            }


        }
        /// <summary>
        /// Reads AppPath and falls back to the directory of _sAppPath when that folder does not
        /// exist, storing the fallback back into the registry. It then adds a trailing backslash
        /// and creates SecReportConfiguration.dat from the resource template if the file is absent.
        /// For example, a constructor path of "D:\Tool\app.exe" gives
        /// "D:\Tool\SecReportConfiguration.dat".
        /// </summary>
        private string GetConfigFilePath()
        {
            try
            {
                Microsoft.Win32.RegistryKey oKey;
                // CreateSubKey opens the key, or creates it if absent, so GetValue always has a
                // key. A missing value converts to an empty string, which fails Directory.Exists
                // and triggers the fallback.
                oKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\CalnoRix\\SecReportEnt");

                //Get the application path from Registry
                string sPath = Convert.ToString(oKey.GetValue("AppPath"));
                if (!Directory.Exists(sPath))
                {
                    sPath = Path.GetDirectoryName(_sAppPath) + "\\";

                    oKey.SetValue("AppPath", sPath);

                }
                // The registry value may lack a trailing separator, and plain string concatenation
                // below depends on having one.
                if (!sPath.EndsWith("\\")) sPath = sPath + "\\";

                string sFilePath = sPath + "SecReportConfiguration.dat";
                if (!File.Exists(sFilePath)) File.WriteAllText(sFilePath, SecReport.Core.Properties.Resources.sLocalConfigFileTemplate);
                return sFilePath;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get/set local configuration file name." + Environment.NewLine + sxDebug.GetRecursiveException(ex));
            }
        }

        /// <summary>
        /// Resolves the folder the same way as GetConfigFilePath, joins sFileName, and checks that
        /// the full path still lies under the folder. The file itself is not created. For example,
        /// "..\x.dat" under "D:\Tool\" resolves to "D:\x.dat", which fails the prefix test and
        /// throws.
        /// </summary>
        public string GetSavedReportsFilePath(string sFileName)
        {
            try
            {
                Microsoft.Win32.RegistryKey oKey;
                oKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\CalnoRix\\SecReportEnt");

                //Get the application path from Registry
                string sPath = Convert.ToString(oKey.GetValue("AppPath"));
                if (!Directory.Exists(sPath))
                {
                    sPath = Path.GetDirectoryName(_sAppPath) + "\\";

                    oKey.SetValue("AppPath", sPath);

                }
                if (!sPath.EndsWith("\\")) sPath = sPath + "\\";

                string sFilePath = sPath + sFileName;

                // Both paths are normalised with GetFullPath so ".." segments are resolved before
                // the prefix comparison; the comparison ignores case.
                string sBaseFullPath = Path.GetFullPath(sPath);
                string sFileFullPath = Path.GetFullPath(sFilePath);
                if (!sFileFullPath.StartsWith(sBaseFullPath, StringComparison.OrdinalIgnoreCase))
                    throw new Exception("The file name '" + sFileName + "' is not located in the application folder.");

                return sFilePath;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get/set local configuration file name." + Environment.NewLine + sxDebug.GetRecursiveException(ex));
            }
        }
        /// <summary>
        /// Returns the configuration text as-is; the file is created from the template first when
        /// it is missing.
        /// </summary>
        public string GetReportsConfiguration()
        {
            try
            {
                string sFilePath = GetConfigFilePath();
                if (!File.Exists(sFilePath))
                    throw new Exception("The '" + sFilePath + "' file not found.");

                return File.ReadAllText(sFilePath);


            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("SecReport", "An error occurred while trying to get report configuration." + Environment.NewLine + sxDebug.GetRecursiveException(ex), EventLogEntryType.Error, 1);
                throw new Exception("An unexpected error occurred while trying to get reports configuration." + Environment.NewLine + sxDebug.GetRecursiveException(ex));
            }


        }

        /// <summary>
        /// Returns LastWriteTime (local time) as its tick count in decimal, so a caller can detect
        /// a change by comparing strings.
        /// </summary>
        public string GetReportConfigurationLastModified()
        {
            try
            {
                 string sFilePath = GetConfigFilePath();
                if (!File.Exists(sFilePath))
                    throw new Exception("The '" + sFilePath + "' file not found.");

                FileInfo objfileInfo = new FileInfo(sFilePath);
                return objfileInfo.LastWriteTime.Ticks.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get last modified of configuration file.", ex);
            }
        }
        /// <summary>
        /// Builds one row for each of the two tracked files, the configuration file and
        /// ReportsHistory.xml, each with Dirty false. LastModified stays DateTime.MinValue when the
        /// file is absent. The configuration row always gets a real time, because GetConfigFilePath
        /// creates that file.
        /// </summary>
        public SecReport.Core.DataSets.dsDataFilesModifyTimes GetDataFilesModifyTimesDataset()
        {
            string sFilePath = String.Empty;
            SecReport.Core.DataSets.dsDataFilesModifyTimes dsData= new SecReport.Core.DataSets.dsDataFilesModifyTimes();
            try
            {
                
                SecReport.Core.DataSets.dsDataFilesModifyTimes.FilesRow oRow=  dsData.Files.NewFilesRow();

                oRow.Dirty = false;
                oRow.FileName = "SecReportConfiguration.dat";
                oRow.LastModified = DateTime.MinValue;
                sFilePath = GetConfigFilePath();
                if (File.Exists(sFilePath))
                {
                    FileInfo objfileInfo = new FileInfo(sFilePath);
                    oRow.LastModified = objfileInfo.LastWriteTime;
                }


                dsData.Files.Rows.Add(oRow);

                 oRow = dsData.Files.NewFilesRow();

                oRow.Dirty = false;
                oRow.FileName = "ReportsHistory.xml";
                oRow.LastModified = DateTime.MinValue;
                sFilePath = GetSavedReportsFilePath("ReportsHistory.xml");
                if (File.Exists(sFilePath))
                {
                    FileInfo objfileInfo = new FileInfo(sFilePath);
                    oRow.LastModified = objfileInfo.LastWriteTime;
                }


                dsData.Files.Rows.Add(oRow);

                return dsData;

            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get last modified of data files.", ex);
            }
        }
        /// <summary>
        /// A missing ReportsHistory.xml gives an empty dataset rather than an error.
        /// </summary>
        public SecReport.Core.DataSets.dsSavedReports GetReportsHistory()
        {
            SecReport.Core.DataSets.dsSavedReports dsData = new SecReport.Core.DataSets.dsSavedReports();
            try
            {
                string sFilePath = GetSavedReportsFilePath("ReportsHistory.xml");

                if (File.Exists(sFilePath))
                {
                    dsData.ReadXml(sFilePath);
                }

                return dsData;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get report history dataset.", ex);
            }
        }

        /// <summary>
        /// Overwrites ReportsHistory.xml with the full dataset first, then deletes each report file
        /// listed in dsReports2Delete. Rows with empty names are skipped, and a failed delete does
        /// not stop the loop. A name rejected by GetSavedReportsFilePath ends the whole call with
        /// an exception, after the history is already written.
        /// </summary>
        public void SaveReportsHistory(SecReport.Core.DataSets.dsSavedReports dsSavedReports, SecReport.Core.DataSets.dsSavedReports dsReports2Delete)
        {
            try
            {
                string sFilePath = GetSavedReportsFilePath("ReportsHistory.xml");

                dsSavedReports.WriteXml(sFilePath);

                if (dsReports2Delete != null)
                {
                    foreach (SecReport.Core.DataSets.dsSavedReports.Saved_ReportsRow drReport in dsReports2Delete.Saved_Reports.Rows)
                    {
                        if (!String.IsNullOrEmpty(drReport.sFileName))
                        {
                            String sFullReportFile = GetSavedReportsFilePath(drReport.sFileName);
                            try
                            {
                                if (File.Exists(sFullReportFile))
                                    File.Delete(sFullReportFile);
                            }
                            catch (Exception ex)
                            {
                                string sErr = "Error ocuured when trying to delete '" + sFullReportFile + "'.\n Error Info:" + ex.Message;


                            }

                        }
                    }

                
                }

            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get report history dataset.", ex);
            }
        }

        /// <summary>
        /// Worker body. The argument must be an oReportResult or the cast throws. It writes the
        /// compressed bytes unchanged, overwriting any existing file.
        /// </summary>
        public void SaveReportResultCompressed(object oReportResult)
        {
            try
            {

                oReportResult oData = (oReportResult)oReportResult;
                string sFilePath = GetSavedReportsFilePath(oData.sFileName);
                File.WriteAllBytes(sFilePath, oData.arrFileContent);
             
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get report history dataset.", ex);
            }
        }
        /// <summary>
        /// Compresses on the calling thread, so compression errors reach the caller, then writes
        /// the file on a new thread. The method returns before the write finishes, and write errors
        /// reach only the event log through the worker.
        /// </summary>
        public void SaveReportResultCompressedAsync(SecReport.Core.DataSets.SecReportDataSet dsReportDataSet, string sFileName)
        {
            try
            {

                oReportResult oData = new oReportResult(dsReportDataSet, sFileName);
                oData.arrFileContent = sxCompress.GetCompressedByteArrayFromDataSet(dsReportDataSet);

                System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SaveReportResultCompressedWorker));
                th.Start(oData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Background thread entry: any failure is logged, and a logging failure is swallowed, so
        /// no exception leaves the thread.
        /// </summary>
        private void SaveReportResultCompressedWorker(object oReportResult)
        {
            try
            {
                SaveReportResultCompressed(oReportResult);
            }
            catch (Exception ex)
            {
                try
                {
                    EventLog.WriteEntry("SecReport", "An unexpected error occurred while trying to save compressed report." + Environment.NewLine + sxDebug.GetRecursiveException(ex), EventLogEntryType.Error, 1);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Writes the dataset as uncompressed XML, unlike the compressed save, so
        /// GetReportResultCompressed cannot read such a file back.
        /// </summary>
        private void SaveReportResult(object oReportResult)
        {
            try
            {

                oReportResult oData = (oReportResult)oReportResult;
                SecReport.Core.DataSets.SecReportDataSet dsData = oData.dsReportDataSet;
                string sFilePath = GetSavedReportsFilePath(oData.sFileName);


                dsData.WriteXml(sFilePath);
                
                
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get report history dataset.", ex);
            }
        }
        /// <summary>
        /// Reads the file bytes and decompresses them into a dataset. A missing file throws, but a
        /// corrupt payload returns the empty dataset from sxCompress instead of throwing.
        /// </summary>
        public SecReport.Core.DataSets.SecReportDataSet GetReportResultCompressed(string sFileName)
        {
            SecReport.Core.DataSets.SecReportDataSet dsData = new SecReport.Core.DataSets.SecReportDataSet();
            try
            {
               
                string sFilePath = GetSavedReportsFilePath(sFileName);
                Byte[] arrCompressedBuffer = File.ReadAllBytes(sFilePath);

                dsData = sxCompress.GetDataSetFromCompressedByteArray(arrCompressedBuffer);
                return dsData;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get report history dataset.",ex);
            }
        }

        /// <summary>
        /// Loads both saved reports and builds two tables. "Left" holds rows found only in the
        /// older report and "Right" holds rows found only in the newer one. Rows equal on all eight
        /// listed columns count as the same entry. The result holds these two tables in that order.
        /// </summary>
        public DataSet CompareReports(string sOlderFileName, string sNewerFileName)
        {
            string sFilePath;
            DataTable dtLeftExtraPermissions = null;
            DataTable dtRightExtraPermissions = null;

            DataSet dsComparedResult = new DataSet();
            SecReport.Core.DataSets.SecReportDataSet dsOldReport = new SecReport.Core.DataSets.SecReportDataSet();
            SecReport.Core.DataSets.SecReportDataSet dsNewReport = new SecReport.Core.DataSets.SecReportDataSet();
            try
            {
                //get old report
                sFilePath = GetSavedReportsFilePath(sOlderFileName);
                Byte[] arrOldCompressedBuffer = File.ReadAllBytes(sFilePath);

                dsOldReport = sxCompress.GetDataSetFromCompressedByteArray(arrOldCompressedBuffer);

                //get new report 
                sFilePath = GetSavedReportsFilePath(sNewerFileName);
                Byte[] arrNewCompressedBuffer = File.ReadAllBytes(sFilePath);

                dsNewReport = sxCompress.GetDataSetFromCompressedByteArray(arrNewCompressedBuffer);

                //prepare array of columns to compare
                List<string> lCols = new List<string>();
                // Only these columns decide whether two rows match; any other columns, such as the
                // image columns, are ignored in the match.
                lCols.Add("Path");
                lCols.Add("PathType");
                lCols.Add("Account");
                lCols.Add("AccountType");
                lCols.Add("Owner");
                lCols.Add("AccessType");
                lCols.Add("Permission");
                lCols.Add("ApplyTo");


                //Compare Old Report to New Report and get different entries i.e. Left Extra permissions
                dtLeftExtraPermissions = CompareDataTables(dsOldReport.Security_Report_Data, dsNewReport.Security_Report_Data, "Left", lCols);


                //Compare New Report to Old Report and get different entries i.e. Right Extra permissions
                dtRightExtraPermissions = CompareDataTables(dsNewReport.Security_Report_Data, dsOldReport.Security_Report_Data, "Right", lCols);

                // The tables returned by CompareDataTables belong to no DataSet, so both can be
                // added here.
                dsComparedResult.Tables.Add(dtLeftExtraPermissions);
                dsComparedResult.Tables.Add(dtRightExtraPermissions);

            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to compare report " +sOlderFileName+ " to "+sNewerFileName, ex);
            }

            return dsComparedResult;
        }


        /// <summary>
        /// Returns the rows of first that have no match in second on the key columns, as a new
        /// table with first's column names and types. It copies both tables into a temporary
        /// DataSet and relates them on the key columns. Parent rows with no child rows are the
        /// differences. For example, a row whose Permission differs has no child and is kept, and
        /// duplicate rows in first are each kept.
        /// </summary>
        internal DataTable CompareDataTables(DataTable first, DataTable second, string sDiffTableName, List<string> lKeyColumns)
        {

            // Renames the caller's own tables so that the two copies get distinct names inside one
            // DataSet.
            first.TableName = "FirstTable";
            second.TableName = "SecondTable";
            if (string.IsNullOrEmpty(sDiffTableName))
                sDiffTableName = "Difference";

            DataTable table = new DataTable(sDiffTableName);


            try
            {
                using (DataSet ds = new DataSet())
                {
                    DataTableCollection dtc = ds.Tables;

                    dtc.AddRange(new DataTable[] { first.Copy(), second.Copy() });

                    // Key columns are collected in each table's own column order, and DataRelation
                    // pairs them by position. Each table must contain every key column, in the
                    // same relative order, to fill both arrays.
                    DataColumn[] parentcolumns = new DataColumn[lKeyColumns.Count];

                    int k = 0;
                    for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                    {
                        if (lKeyColumns.Contains(ds.Tables[0].Columns[j].ColumnName))
                        {
                            parentcolumns[k] = ds.Tables[0].Columns[j];
                            k++;
                        }
                    }

                    DataColumn[] childcolumns = new DataColumn[lKeyColumns.Count];
                    k = 0;
                    for (int j = 0; j < ds.Tables[1].Columns.Count; j++)
                    {
                        if (lKeyColumns.Contains(ds.Tables[1].Columns[j].ColumnName))
                        {
                            childcolumns[k] = ds.Tables[1].Columns[j];
                            k++;
                        }
                    }

                    // createConstraints is false, so the relation does not require parent keys to
                    // be unique.
                    DataRelation relation = new DataRelation(string.Empty, parentcolumns, childcolumns, false);
                    ds.Relations.Add(relation);


                    for (int i = 0; i < first.Columns.Count; i++)
                    {
                        table.Columns.Add(first.Columns[i].ColumnName, first.Columns[i].DataType);
                    }

                    // Suspends notifications and constraints during the bulk load; LoadDataRow
                    // with true accepts each row, leaving it Unchanged.
                    table.BeginLoadData();

                    foreach (DataRow parentrow in ds.Tables[0].Rows)
                    {
                        DataRow[] childrows = parentrow.GetChildRows(relation);
                        if (childrows == null || childrows.Length == 0)
                            table.LoadDataRow(parentrow.ItemArray, true);
                    }
                    table.EndLoadData();
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return table;
        }
        /// <summary>
        /// A missing AutoReportConfig.xml gives an empty dataset.
        /// </summary>
        public SecReport.Core.DataSets.dsAutoReportConfig GetAutoReportConfig()
        {
            SecReport.Core.DataSets.dsAutoReportConfig dsData = new SecReport.Core.DataSets.dsAutoReportConfig();
            try
            {
                string sFilePath = GetSavedReportsFilePath("AutoReportConfig.xml");

                if (File.Exists(sFilePath))
                {
                    dsData.ReadXml(sFilePath);
                }

                return dsData;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to get auto report configuration.", ex);
            }
        }

        /// <summary>
        /// Overwrites AutoReportConfig.xml with the whole dataset.
        /// </summary>
        public void SaveAutoReportConfig(SecReport.Core.DataSets.dsAutoReportConfig dsAutoReportConfig)
        {
            try
            {
                string sFilePath = GetSavedReportsFilePath("AutoReportConfig.xml");

                dsAutoReportConfig.WriteXml(sFilePath);

            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to save auto report configuration.", ex);
            }
        }

        

        /// <summary>
        /// Copies each diff table row by row into a new SecReportDataSet. The icon bytes are loaded
        /// first because AssingData reads them. Every column of the source tables must exist in
        /// Security_Report_Data, or the assignment throws.
        /// </summary>
        public void GetComparedResultData(DataTable dtLeft, DataTable dtRight, out SecReport.Core.DataSets.SecReportDataSet dsResultsLeft, out SecReport.Core.DataSets.SecReportDataSet dsResultsRight)
        {
            try
            {
                _imgBytArrGroup = this.imageToByteArray(SecReport.Core.Properties.Resources.ADGroup_16);
                _imgBytArrContainer = this.imageToByteArray(SecReport.Core.Properties.Resources.ADContainer_16);
                _imgBytArrUser = this.imageToByteArray(SecReport.Core.Properties.Resources.ADUser_16);
                _imgBytArrFile = this.imageToByteArray(SecReport.Core.Properties.Resources.file_16);
                _imgBytArrAllow = this.imageToByteArray(SecReport.Core.Properties.Resources.Allow);
                _imgBytArrDeny = this.imageToByteArray(SecReport.Core.Properties.Resources.Deny);

                dsResultsLeft = new SecReport.Core.DataSets.SecReportDataSet();
                dsResultsRight = new SecReport.Core.DataSets.SecReportDataSet();

                foreach (DataRow drLeftRow in dtLeft.Rows)
                {
                    SecReport.Core.DataSets.SecReportDataSet.Security_Report_DataRow oRow = dsResultsLeft.Security_Report_Data.NewSecurity_Report_DataRow();

                    foreach (DataColumn dcLeft in dtLeft.Columns)
                    {
                        AssingData(dcLeft.ColumnName, oRow, drLeftRow);
                            
                    }

                    dsResultsLeft.Security_Report_Data.Rows.Add(oRow);
                }

                foreach (DataRow drRightRow in dtRight.Rows)
                {
                    SecReport.Core.DataSets.SecReportDataSet.Security_Report_DataRow oRow = dsResultsRight.Security_Report_Data.NewSecurity_Report_DataRow();

                    foreach (DataColumn dcRight in dtRight.Columns)
                    {
                        AssingData(dcRight.ColumnName, oRow, drRightRow);
                    }

                    dsResultsRight.Security_Report_Data.Rows.Add(oRow);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to Get Compared Result Data.", ex);
            }
        }

        /// <summary>
        /// The three image columns get icon bytes chosen from a text column, compared
        /// case-insensitively, and all other columns are copied by name. For example, a PathType of
        /// "File" picks the file icon, and any other value picks the container icon.
        /// </summary>
        private void AssingData(string sColumnName, SecReport.Core.DataSets.SecReportDataSet.Security_Report_DataRow drDest, DataRow drSource)
        {
            if (sColumnName == "imgPathIndex")
            {
                drDest[sColumnName] = (Convert.ToString(drSource["PathType"]).ToLower() == "file") ? _imgBytArrFile : _imgBytArrContainer;
            }
            else if (sColumnName == "imgAccountTypeIndex")
            {
                drDest[sColumnName] = (Convert.ToString(drSource["AccountType"]).ToLower() == "user") ? _imgBytArrUser : _imgBytArrGroup;
            }
            else if (sColumnName == "imgPermissionIndex")
            {
                drDest[sColumnName] = (Convert.ToString(drSource["AccessType"]).ToLower() == "deny") ? _imgBytArrDeny : _imgBytArrAllow;
            } 
            else
                drDest[sColumnName] = drSource[sColumnName];
        }

        /// <summary>
        /// Encodes the image as BMP and returns the stream's contents as a new array.
        /// </summary>
        public byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            return ms.ToArray();
        }
    }

}
