using System.Linq;
using System.Windows.Forms;
using CalnoRix.Controls;
using CalnoRix.Windows;
using Xunit;

namespace SecReport.Tests.Controls
{
    // L9, L16: the directory and network screens open with what their calls return (here: no
    // domain, no directory server, no user32), showing their empty state
    [Collection("WinForms")]
    public class ScreensTests
    {
        [Fact]
        public void NetworkScreens_OpenEmptyWithTheirOptions()
        {
            sxNetBrowser oBrowser = new sxNetBrowser();
            Form oForm = WinFormsHost.Show(oBrowser);
            ListView lstOptions = (ListView)oBrowser.Controls.Find("lstOptions", true)[0];
            Assert.Contains(lstOptions.Items.Cast<ListViewItem>(), i => i.Text == "SQL Server");
            Assert.DoesNotContain(lstOptions.Items.Cast<ListViewItem>(), i => i.Text == "Xenix Server");
            Assert.Empty(oBrowser.GetDisplayedMachines());
            Assert.Equal("", oBrowser.sSelectedDomain);
            oForm.Close();

            ucWindowsTree oTree = new ucWindowsTree();
            oForm = WinFormsHost.Show(oTree);
            oTree.ApplyTextColor = System.Drawing.Color.Red;
            oTree.RefreshTree();
            Assert.Equal(0, oTree.tvw.Nodes.Count);
            oForm.Close();
        }
    }
}
