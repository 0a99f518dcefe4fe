using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using CalnoRix.General;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Grid that shows a string[,] table. Row 0 of the array can serve as column headers.
    /// </summary>
    public class sxArrayGrid : DevComponents.DotNetBar.Controls.DataGridViewX
    {
        #region Public UDT's
        /// <summary>
        /// bError means the check could not run, with the reason in sLastError. On a duplicate,
        /// iIndex is the first occurrence and iSecondIndex is the repeat, both as grid rows.
        /// </summary>
        public struct s_ColumnUniqueRet
        {
            public bool bError;
            public bool bUnique;
            public string sValue;
            public int iIndex;
            public int iSecondIndex;
            public bool bSecond;
        }
        #endregion
        #region Private members
        private int _nCols, _nRows;
        private bool _bUseHeaderRow = false;
        private string _sLastError;
        private String[,] _arr = null;
        #endregion

        #region Ctor's
        public sxArrayGrid() : base()
        {
            RowHeadersVisible = false;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Draws the initialized array in the control
        /// </summary>
        public void DrawArray()
        {
            Columns.Clear();
            Rows.Clear();
            Columns.Clear();
            ColumnHeadersVisible = _bUseHeaderRow;
            // Column names always come from array row 0, even without a header row. Init sets
            // _nCols to 0 for a null array, so this loop then reads nothing.
            for (int i = 0; i < _nCols; i++)
            {
                Columns.Add(_arr[0, i], _arr[0, i]);
            }
            if (_arr == null)
                return;
            // With a header row, grid row r shows array row r + 1. For example, 5 array rows give
            // 4 grid rows.
            int iFirstRow = 0;
            if (_bUseHeaderRow)
            {
                iFirstRow = 1;
            }
            if ((_nRows - iFirstRow) > 0)
            {
                Rows.Add(_nRows - iFirstRow);
                for (int iRow = iFirstRow; iRow < _nRows; iRow++)
                {
                    // The header cell shows the array row index, not the grid row index.
                    Rows[iRow - iFirstRow].HeaderCell.Value = iRow.ToString();
                    for (int iCol = 0; iCol < _nCols; iCol++)
                    {
                        Rows[iRow - iFirstRow].Cells[iCol].Value = _arr[iRow, iCol];
                    }
                }
            }
            for (int i = 0; i < _nCols; i++)
            {
                this.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the grid with an array, inserts it into the grid and displaies it
        /// </summary>
        /// <param name="arr"></param>
        public void Init(String[,] arr, bool bUseHeaderRow)
        {
            _arr = arr;
            _bUseHeaderRow = bUseHeaderRow;
            if (_arr != null)
            {
                // For string[3,4], this gives 4 columns and 3 rows.
                _nCols = _arr.GetUpperBound(1) + 1;
                _nRows = _arr.GetUpperBound(0) + 1;
            }
            else
            {
                _nCols = 0;
                _nRows = 0;
            }
            DrawArray();
        }
        /// <summary>
        /// Highlights a specific column
        /// </summary>
        /// <param name="iCol">The id of the column to highlight</param>
        /// <param name="bDeHighlightOthers">Should highlight the rest of the columns (too)</param>
        public void HighlightColumn(int iCol, bool bDeHighlightOthers, System.Drawing.Color oColor, int [] arrIgnoredColumns)
        {
            // Any failure, for example iCol out of range, is ignored.
            try
            {
                this.Columns[iCol].DefaultCellStyle.BackColor = oColor;
                if (bDeHighlightOthers)
                {
                    foreach (DataGridViewColumn oCol in this.Columns)
                    {
                        // Ignored columns keep their current color.
                        if ((oCol.Index != iCol) && (arrIgnoredColumns == null || !sxArrays.ExistInArray(oCol.Index, arrIgnoredColumns)))
                            oCol.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Check if a whole column is unique .i.e all cells in the column contain a UNIQUE value
        /// </summary>
        /// <param name="iCol">The index of the column to check</param>
        /// <returns></returns>
        public s_ColumnUniqueRet IsColumnValuesUnique(int iCol)
        {
            s_ColumnUniqueRet Result = new s_ColumnUniqueRet();
            if (_arr == null)
            {
                Result.bError = true;
                _sLastError = "Unable to check uniqueness. Array is not initialized.";
                return Result; 
            }
            if (iCol >= _nCols)
            {
                Result.bError = true;
                _sLastError = "Unable to check uniqueness. The specified index is out of bounds.";
                return Result;
            }
            // The column includes the header cell, which is skipped below.
            String [] arr = sxArrays.GetSingleColumn(_arr, iCol);
            // Counts data rows only, so it matches the grid row index.
            int iIndex = 0;
            bool bFirstDone = false;
            Dictionary<String, Int32> dic = new Dictionary<String, Int32>();

            foreach (String sCellVal in arr)
            {
                // An unfilled cell shows as empty in the grid, so it is compared as an empty string.
                String sVal = sCellVal ?? String.Empty;
                if (_bUseHeaderRow && !bFirstDone)
                {
                    bFirstDone = true;
                    continue;
                }
                // Keys use the default comparer: exact and case-sensitive.
                if (dic.ContainsKey(sVal.ToString()))
                {
                    Result.bUnique = false;
                    Result.sValue = sVal.ToString();
                    // For the values a, b, a: sValue is "a", iIndex is 0 and iSecondIndex is 2.
                    Result.iIndex = dic[sVal.ToString()];
                    Result.iSecondIndex = iIndex;
                    Result.bSecond = false;
                    // Clears the existing selection so only the first occurrence stays selected
                    // and scrolled into view.
                    foreach (DataGridViewCell sCell in SelectedCells)
                        sCell.Selected = false;
                    this.Rows[Result.iIndex].Cells[iCol].Selected = true;
                    this.FirstDisplayedCell = this.Rows[Result.iIndex].Cells[iCol];
                    return Result;
                }
                dic.Add(sVal.ToString(), iIndex);
                ++iIndex;
           }
           // An empty column, or one holding only the header, counts as unique.
           Result.bUnique = true;
           return Result;
        }

        /// <summary>
        /// Resets the grid. Note! that this component can't be used after calling ClearGrid method. Need to re-initialize it
        /// </summary>
        public void ClearGrid()
        {
            _arr = null;
            Rows.Clear();
            Columns.Clear();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Number of columns in the displayed array
        /// </summary>
        public int nCols
        {
            get { return _nCols; }
        }

        /// <summary>
        /// Number of rows in the displayed array
        /// </summary>
        public int nRows
        {
            get { return _nRows; }
        }

        /// <summary>
        /// Specifies whether to use header row or not.
        /// </summary>
        public bool bUseHeaderRow
        {
            get { return _bUseHeaderRow; }
        }

        /// <summary>
        /// Redraws at once. Turning the header row on removes the first grid row and renames the
        /// columns.
        /// </summary>
        public void SetUseHeaderRow(bool bUseHeaderRow)
        {
            _bUseHeaderRow = bUseHeaderRow;
            this.DrawArray();
        }
        /// <summary>
        /// Last error description
        /// </summary>
        public string sLastError
        {
            get { return _sLastError; }
        }
        #endregion

    }
}
