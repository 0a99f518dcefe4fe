using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using CalnoRix.Controls;

namespace CalnoRix.General
{
    /// <summary>
    /// Class that loads, buffers and queries a csv file.
    /// </summary>
    public class sxCSVFile
    {
        /// <summary>
        /// Created lazily on first access and shared by every caller. It has no file name, no
        /// matrix and zero rows and columns, so Columns returns null for it.
        /// </summary>
        private static sxCSVFile _oEmpty;

        public static sxCSVFile Empty {
            get {
                if (_oEmpty == null) {
                    _oEmpty = new sxCSVFile();
                }
                return _oEmpty;
            }
        }

        private string m_sFileName  =null;
        private string[,] m_arrFile = null;
        private int m_nRows         = 0;
        private int m_nCols         = 0;
        private int _iStartRow      = 0;
        private Encoding _oEncoding;
        private bool _bFileexist    =true;
        private string _sLastError  =null;


        private sxCSVFile()
        {
        }

        /// <summary>
        /// A load failure does not throw. The matrix stays null and the message goes to sLastError,
        /// with bFileexist telling a missing file apart from an unreadable one.
        /// </summary>
        public sxCSVFile(string sFileName, int iStartRow, Encoding oEncoding)
        {
            string sError = null;
            m_sFileName = sFileName;
            _oEncoding  = oEncoding;
            _iStartRow  = iStartRow;
            // sError is also set when a row fails to copy, and the matrix is still returned in
            // that case.
            m_arrFile   = ReadCSVFile(sFileName, out m_nRows, out m_nCols, iStartRow, oEncoding, out sError);
            if (sError != null)
            {
                // This is only refreshed on error, so after a successful load it keeps its initial
                // value of true.
                _bFileexist  = System.IO.File.Exists(sFileName);
                _sLastError = sError;
            }
        }

        public string[,] arrFile
        {
            get
            {
                return m_arrFile;
            }
        }

        public Encoding oEncoding
        {
            get
            {
                return _oEncoding;
            }
        }
        
        public bool bFileexist
        {
            get
            {
                return _bFileexist;
            }
        }

        public string[] Columns
        {
            get
            {
                if (m_arrFile == null) return null;
                // The array is sized from the matrix bound but filled up to m_nCols. Row 0 is
                // treated as the header, so iStartRow decides which line supplies the names.
                string[] arrCols = new string[m_arrFile.GetUpperBound(1) + 1];
                for (int n = 0; n < m_nCols; n++)
                {
                    arrCols[n] = m_arrFile[0, n];
                }
                return arrCols;
            }
        }

        public int iNOColumns
        {
            get
            {
                return m_nCols;
            }
        }

        public int iNORows
        {
            get
            {
                return m_nRows;
            }
        }

        public string sFileName
        {
            get
            {
                return m_sFileName;
            }
        }

        public string sLastError
        {
            get
            {
                return _sLastError;
            }
        }

        /// <summary>
        /// This re-reads with the file name, start row and encoding captured at construction. A
        /// previous error is cleared first so that a successful reload reports none.
        /// </summary>
        public bool Reload()
        {
            _sLastError = null;
            string sErr = "";
            m_arrFile = ReadCSVFile(m_sFileName, out m_nRows, out m_nCols, _iStartRow, _oEncoding, out sErr);
            // An empty file or an empty first data row leaves sErr null, so this returns true
            // while the matrix is null.
            if (!string.IsNullOrEmpty(sErr))
            {
                _sLastError =  sErr;
                return false;
            }
            return true;
        }

        public static ucCSVFileBrowser ucBrows4CSV{
            get{
                return new ucCSVFileBrowser();
            }
        }

        private static string[] ReadCSVRow(string sRow)
        {   /* Apply split based on commas (,) and double quotes ("), verifying that text fields are preserved entirely */
            /* Valid row of CSV file must be : abc, "abc", abc, abc, "a,cb" */
            if (sRow == null || sRow=="") return null;
            // The flags track the state across characters. _bIsQuoted means the previous character
            // was a quote, so a doubled quote toggles the quote state back. _bConfParse means a
            // field starts here (row start or after a comma), so a quote that follows opens a
            // qualified field.
            bool _bInQuote = false;
            bool _bConfParse = true;
            bool _bIsQuoted = false;
            // The array grows by one slot for each unquoted comma, so "a,b,c" gives three cells
            // and a trailing comma gives an empty last cell.
            string[] _arrRow = new string[1];
            string _sColumn = "";
            char[] arrChars = sRow.ToCharArray();
            foreach (char oChar in arrChars)
            {
                switch (oChar)
                {
                    case '"':   //Simple double quote
                        if (_bIsQuoted)
                        {   /* Before is a double quote */
                            _bInQuote = !_bInQuote;
                            _bIsQuoted = false;
                            _sColumn = _sColumn + oChar;
                        }
                        else
                        {   /* Before is not a double quote */
                            if (!_bConfParse && !_bInQuote)
                                _sColumn = _sColumn + oChar;
                            else _bInQuote = !_bInQuote;
                            _bConfParse = false;
                            _bIsQuoted = true;
                        }
                        break;

                    case ',':   //Comma
                        _bIsQuoted = false;
                        if (!_bInQuote)
                        {   /* Not Inside a text qualifier -> Confirm new column */
                            //Remove quotes in columns before saving to collection
                            _sColumn = _sColumn.Trim(new char[] { '"' });
                            // Only surrounding quotes are trimmed. Commas inside quotes stay in
                            // the cell, for example "a,cb" becomes a,cb.
                            _arrRow[_arrRow.Length - 1] = _sColumn;
                            Array.Resize(ref _arrRow, _arrRow.Length + 1);
                            _sColumn = "";
                            _bConfParse = true;
                        }
                        else
                        {   /* Inside a text qualifier -> Column content */
                            _sColumn = _sColumn + oChar;
                        }
                        break;

                    default:
                        _bIsQuoted = false;
                        // Blanks after a comma still let a quote open the field (, "abc").
                        if (oChar != ' ') _bConfParse = false;
                        _sColumn = _sColumn + oChar;
                        break;
                }
            }

            // Last column is not added in loop - Add it on exit
            if (_sColumn != null) _arrRow[_arrRow.Length-1] = _sColumn;
            return _arrRow;
        }

        /// <summary>
        /// Read a CSV file returning the file content as a string matrix
        /// </summary>
        /// <param name="sFilePath">Full path of the file to open</param>
        /// <param name="iTotalRows">Number of rows returned in matrix</param>
        /// <param name="iTotalCols">Number of columns in matrix</param>
        /// <param name="iStartFromRow">Starting from this row, fetch file content</param>
        /// <returns>Content of CSV file organized in matrix</returns>
        public static string[,] ReadCSVFile(string sFilePath, out int iTotalRows, out int iTotalCols, int iStartFromRow, Encoding oEncoding, out string sError)
        {
            StreamReader _oReader = null;
            iTotalCols      = 0;
            iTotalRows      = 0;
            // Verify if the file exists
            if (!File.Exists(sFilePath))
            {
                sError      = "File not found.";
                return null;
            }
            /* Open file to read */
            try
            {
                sError      = null;
                if (oEncoding == null)
                    _oReader = new StreamReader(sFilePath, true);
                else
                    _oReader = new StreamReader(sFilePath, oEncoding);
                // Empty file: nothing to read
                if (_oReader.EndOfStream)
                    return null;
                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("ReadCSVFile: Unable to open file. Error: " + ex.Message);
                sError = "ReadCSVFile: Unable to open file. Error: " + ex.Message;
                return null;
            }
            // Make reading operation
            string _sFileContent = _oReader.ReadToEnd();
            _oReader.Close();
            // The file is split only on CRLF, and blank lines are dropped before iStartFromRow is
            // applied. A file with LF-only line endings reads as a single row.
            string[] arrRows = _sFileContent.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // For example, 10 lines with a start row of 2 give 8 rows. A start row larger than the
            // line count makes this negative.
            iTotalRows = arrRows.GetUpperBound(0) + 1 - iStartFromRow;

            string[,] arrContent = null;
            bool _bMatrixInstantiated = false;
            for (int n=iStartFromRow; n < iTotalRows+iStartFromRow; n++)
            {
                string[] cols = ReadCSVRow(arrRows[n]);
                if (!_bMatrixInstantiated)
                {
                    // The column count comes from the first row read. Longer rows are cut to this
                    // width, and shorter rows leave null cells.
                    iTotalCols = cols.GetUpperBound(0) + 1;
                    arrContent = new string[iTotalRows, iTotalCols];
                    _bMatrixInstantiated = true;
                }
                try
                {
                    for (int y = 0; y < iTotalCols; y++)
                        if (y <= cols.GetUpperBound(0))
                            arrContent[n - iStartFromRow, y] = cols[y];
                }
                catch(Exception ex)
                {
                    // Only the last row error is kept, and reading carries on with the following
                    // rows.
                    sError = "Error parsing CSV file at row '"+n+"'. Please verify encoding configuration.\n" + ex.Message;
                }
            }
            return arrContent;
        }

        /// <summary>
        /// Read CSV file returning a Dictionary collection with the 1st CSV row column names
        /// </summary>
        /// <param name="sFilePath">CSV file path</param>
        /// <param name="sError">Throw errors messages</param>
        /// <returns>Dictionary collection with the first row columns name</returns>
        public Dictionary<string,string> ReadCSVFile(string sFilePath, Encoding oEncoding, bool bToLower, out string sError)
        {
            // Unlike the static overload, this one returns an empty dictionary instead of null on
            // every failure path.
            Dictionary<string, string> _arrColRef = new Dictionary<string, string>();
            StreamReader _oReader = null;
            int _iStartFromRow = 0;
            int _iTotalRows = 0;
            int _iTotalCols = 0;
            
            // Verify if the file exists
            if (!File.Exists(sFilePath))
            {
                sError      = "File not found.";
                return _arrColRef;
            }
            /* Open file to read */
            try
            {
                sError      = null;
                if (oEncoding == null)
                    _oReader = new StreamReader(sFilePath, true);
                else
                    _oReader = new StreamReader(sFilePath, oEncoding);
                // Empty file: nothing to read
                if (_oReader.EndOfStream)
                {
                    _oReader.Close();
                    return _arrColRef;
                }
            }
            catch (Exception ex)
            {
                if (_oReader != null) _oReader.Close();
                System.Diagnostics.Debug.WriteLine("ReadCSVFile: Unable to open file. Error: " + ex.Message);
                sError = "ReadCSVFile: Unable to open file. Error: " + ex.Message;
                return _arrColRef;
            }
            // Make reading operation
            string _sFileContent = _oReader.ReadToEnd();
            _oReader.Close();
            string[] arrRows = _sFileContent.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            _iTotalRows = arrRows.GetUpperBound(0) + 1 - _iStartFromRow;

            bool _bMatrixInstantiated = false;
            // Only the first row, the column names, is read.
            for (int n = _iStartFromRow; n < _iTotalRows && n == _iStartFromRow; n++)
            {
                string[] cols = ReadCSVRow(arrRows[n]);
                if (!_bMatrixInstantiated)
                {
                    _iTotalCols = cols.GetUpperBound(0) + 1;
                    _bMatrixInstantiated = true;
                }
                try
                {
                    for (int y = 0; y < _iTotalCols; y++)
                        if (y <= cols.GetUpperBound(0))
                        {
                            if (bToLower)
                                _arrColRef.Add(cols[y].ToLower(), cols[y].ToLower());
                            else
                                _arrColRef.Add(cols[y], cols[y]);
                        }
                }
                catch (Exception ex)
                {
                    sError = "Error parsing CSV file at row '" + n + "'. Please verify encoding configuration.\n" + ex.Message;
                }
            }
            return _arrColRef;
        }

        /// <summary>
        /// Returns a sxCSVFile based on an bidimensional matrix.
        /// </summary>
        /// <param name="matrix">Bidimensional matrix</param>
        public static sxCSVFile SimulateFile(string[,] matrix, int iHeaderRows)
        {
            string[,] oFile     =null;
            int iFileColumns    = 0;
            int iFileRows       = 0;

            if (matrix != null)
            {
                iFileColumns = matrix.GetUpperBound(1) + 1;
                // The header rows come first and are filled with empty strings, and matrix data
                // starts after them. For example, a 3x2 matrix with 1 header row gives a 4x2
                // table.
                iFileRows = matrix.GetUpperBound(0) + 1 + iHeaderRows;
                oFile = new string[iFileRows, iFileColumns];
            }
            else oFile = new string[0, 0];

            for (int iRow = 0; iRow < iFileRows; iRow++)
            {
                for (int iCol = 0; iCol < iFileColumns; iCol++)
                {
                    // Null cells are stored as "" so that callers never see null within the
                    // matrix.
                    oFile[iRow, iCol] = (iRow >= iHeaderRows && matrix[iRow - iHeaderRows, iCol] != null ? matrix[iRow - iHeaderRows, iCol] : "");
                }
            }
            sxCSVFile _oFile        = new sxCSVFile();
            _oFile._oEncoding       = System.Text.Encoding.Default;
            _oFile.m_arrFile         = oFile;
            _oFile.m_nRows           = iFileRows;
            _oFile.m_nCols           = iFileColumns;

            return _oFile;
        }
    }
}
