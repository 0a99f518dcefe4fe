using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ExcelStyleFilter;
using SecReport.Core.DataSets;
using SecReport.Core.GUI;
using SecReport.Core.GUI.UserControls;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;

namespace SecReport.Tests.Core
{
    // B8: the core's screens under Xvfb
    public class ScreensTests
    {
        private static bool WaitFor(Func<bool> fnCondition)
        {
            for (int i = 0; i < 100 && !fnCondition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return fnCondition();
        }

        [Fact]
        public void B8_SplashAndModeSelect()
        {
            frmSplash.ShowLoading();
            Assert.True(WaitFor(() => Application.OpenForms.OfType<frmSplash>().Any(f => f.Visible)));
            frmSplash.CloseForm();
            Assert.True(WaitFor(() => !Application.OpenForms.OfType<frmSplash>().Any()));
            // Closed at once, before the splash has a window, it still goes.
            frmSplash.ShowLoading();
            frmSplash.CloseForm();
            Thread.Sleep(1000);
            Assert.True(WaitFor(() => !Application.OpenForms.OfType<frmSplash>().Any()));

            using (Form oHost = new Form())
            {
                ucModeSelect oWebService = new ucModeSelect(false, "http://127.0.0.1:8080/SecReportWebSrv.asmx");
                ucModeSelect oStandAlone = new ucModeSelect(true, "http://127.0.0.1:8080/SecReportWebSrv.asmx");
                oStandAlone.Top = 150;
                oHost.Controls.Add(oWebService);
                oHost.Controls.Add(oStandAlone);
                oHost.Show();
                Application.DoEvents();

                Assert.False(oWebService.bStandAlone);
                Assert.Equal("http://127.0.0.1:8080/SecReportWebSrv.asmx", oWebService.sWSUrl);
                Assert.True(oWebService.Controls.Find("txtWSUrl", true)[0].Enabled);
                Assert.True(oStandAlone.bStandAlone);
                Assert.False(oStandAlone.Controls.Find("txtWSUrl", true)[0].Enabled);
            }
        }

        private static void Call(object oTarget, string sMethod, params object[] arrArgs)
        {
            oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(oTarget, arrArgs);
        }

        // The Excel-style column filter: the header's filter icon opens the list of the column's
        // values; a value, "Custom" (the CustomRowFilter dialog) or "All" sets the grid's filter
        [Fact]
        public void B8_GridSortHeaderCellModelColumnFilter()
        {
            SecReportDataSet dsReport = LocalStoreTests.Report("Users", "Administrators", "Users");
            using (Form oHost = new Form())
            {
                GridGroupingControl oGrid = new GridGroupingControl();
                oGrid.Dock = DockStyle.Fill;
                oHost.Controls.Add(oGrid);
                oGrid.DataSource = dsReport;
                oHost.Show();
                object oRenderer = new GridSortHeaderCellModel(oGrid).CreateRenderer(oGrid.TableControl);
                DataGridView oRows = oGrid.TableControl.Controls.OfType<DataGridView>().Single();
                ListBox oList = oGrid.TableControl.Controls.OfType<ListBox>().Single();

                // header of "Account" (column 5: the row header is column 0) drawn under the mouse
                Call(oRenderer, "OnMouseHoverEnter", 0, 5);
                using (Bitmap oBitmap = new Bitmap(100, 30))
                using (Graphics g = Graphics.FromImage(oBitmap))
                    Call(oRenderer, "OnDraw", g, new Rectangle(0, 0, 100, 30), 0, 5,
                        new GridTableCellStyleInfo { TableCellIdentity = new GridTableCellStyleInfoIdentity(new GridColumnDescriptor("Account")) });
                GridCellClickEventArgs oClick = new GridCellClickEventArgs(0, 5, new MouseEventArgs(MouseButtons.Left, 1, 90, 12, 0));
                Call(oGrid.TableControl, "OnCellClick", oClick);
                Assert.True(oClick.Cancel);
                Assert.Equal(new object[] { "All", "Custom", "Empty", "Users", "Administrators" }, oList.Items.Cast<object>().ToArray());

                oList.SelectedItem = "Users";
                Call(oList, "OnClick", EventArgs.Empty);
                Assert.Equal(2, oRows.Rows.Count);

                System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
                oTimer.Interval = 100;
                oTimer.Tick += (s, e) =>
                {
                    CustomRowFilter oDialog = Application.OpenForms.OfType<CustomRowFilter>().FirstOrDefault();
                    if (oDialog == null) return;
                    oTimer.Stop();
                    Assert.Equal("Account", oDialog.columnName);
                    oDialog.Controls.OfType<ComboBox>().First().SelectedItem = FilterCompareOperator.NotEquals;
                    oDialog.Controls.OfType<TextBox>().First().Text = "Users";
                    oDialog.DialogResult = DialogResult.OK;
                };
                oTimer.Start();
                oList.SelectedItem = "Custom";
                Call(oList, "OnClick", EventArgs.Empty);
                Assert.Equal("Administrators", oRows.Rows[0].Cells["Account"].Value);
                Assert.Equal(1, oRows.Rows.Count);

                oList.SelectedItem = "All";
                Call(oList, "OnClick", EventArgs.Empty);
                Assert.Equal(3, oRows.Rows.Count);
            }
        }
    }
}
