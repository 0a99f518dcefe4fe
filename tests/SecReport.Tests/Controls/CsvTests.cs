using System.IO;
using System.Text;
using CalnoRix.Controls;
using CalnoRix.General;
using Xunit;

namespace SecReport.Tests.Controls
{
    // L5: a CSV file is read into sxCSVFile and shown row by row in sxArrayGrid
    [Collection("WinForms")]
    public class CsvTests
    {
        private static string WriteCsv(string sContent)
        {
            string sPath = Path.GetTempFileName();
            File.WriteAllText(sPath, sContent, Encoding.UTF8);
            return sPath;
        }

        [Fact]
        public void CsvFile_GridHoldsTheFileRows()
        {
            string sPath = WriteCsv("Name,Path,Rights\r\nabc, \"abc\", abc, abc, \"a,cb\"\r\nbob,C:\\data,Read\r\n");
            try
            {
                sxCSVFile oFile = new sxCSVFile(sPath, 0, null);
                Assert.Null(oFile.sLastError);
                Assert.Equal(3, oFile.iNORows);
                Assert.Equal(new[] { "Name", "Path", "Rights" }, oFile.Columns);
                // the row the parser's comment calls valid: the quoted comma stays in its cell
                Assert.Equal(" abc", oFile.arrFile[1, 1]);

                sxArrayGrid oGrid = new sxArrayGrid { AllowUserToAddRows = false };
                WinFormsHost.Show(oGrid);
                oGrid.Init(oFile.arrFile, true);
                Assert.Equal(2, oGrid.Rows.Count);
                Assert.Equal("Path", oGrid.Columns[1].HeaderText);
                Assert.Equal("bob", oGrid.Rows[1].Cells[0].Value);
                Assert.Equal("C:\\data", oGrid.Rows[1].Cells[1].Value);
                oGrid.FindForm().Close();

                string[,] arrRow = new sxCSVFile(WriteCsv("abc, \"abc\", abc, abc, \"a,cb\"\r\n"), 0, null).arrFile;
                Assert.Equal(5, arrRow.GetLength(1));
                Assert.Equal(" a,cb", arrRow[0, 4]);
                // a quoted first field keeps its comma too
                arrRow = new sxCSVFile(WriteCsv("\"a,b\",c\r\n"), 0, null).arrFile;
                Assert.Equal(2, arrRow.GetLength(1));
                Assert.Equal("a,b", arrRow[0, 0]);
            }
            finally { File.Delete(sPath); }
        }

        [Fact]
        public void CsvFile_MissingFileAndHeaderDictionary()
        {
            sxCSVFile oMissing = new sxCSVFile("/nonexistent/x.csv", 0, null);
            Assert.False(oMissing.bFileexist);
            Assert.Equal("File not found.", oMissing.sLastError);
            Assert.Null(oMissing.Columns);

            string sPath = WriteCsv("A,B\r\nc,d\r\n");
            try
            {
                string sError;
                var dict = sxCSVFile.Empty.ReadCSVFile(sPath, null, true, out sError);
                Assert.Null(sError);
                Assert.Equal(new[] { "a", "b" }, dict.Keys);
            }
            finally { File.Delete(sPath); }

            sxCSVFile oSim = sxCSVFile.SimulateFile(new string[,] { { "x", null } }, 1);
            Assert.Equal(2, oSim.iNORows);
            Assert.Equal(2, oSim.iNOColumns);
            Assert.Equal("", oSim.arrFile[1, 1]);
        }
    }
}
