using System.Linq;
using System.Windows.Forms;
using System;
using System.Collections;
using System.DirectoryServices;
using CalnoRix.Controls;
using CalnoRix.Controls.DS;
using CalnoRix.DS;
using CalnoRix.Windows;
using libCalnoRixCommon.CalnoRix.Controls.DS.dsObjectPicker;
using Xunit;

namespace SecReport.Tests.Controls
{
    // L9, L16: the directory and network screens open with what their calls return: no domain
    // trust list, user32 or netapi32 on this host (their empty or error state), and the test
    // domain controller's objects for the picker's search
    [Collection("WinForms")]
    public class ScreensTests
    {
        private class NoGroups : dsCustomADFilter
        {
            public override bool Deny(dsSearchResultItem oItem) { return oItem.eObjectType == e_ADType.Group; }
        }

        private static string[] Search(sxSearchResultsGrid oGrid, dsADSearcher oSearcher)
        {
            bool? bSuccess = null;
            dsADSearcher.dlgSearchCompleted fDone = b => bSuccess = b;
            oSearcher.evntSearchCompleted += fDone;
            oGrid.SearchNow(oSearcher);
            DateTime dtEnd = DateTime.Now.AddSeconds(30);
            while (bSuccess == null && DateTime.Now < dtEnd) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Application.DoEvents();
            oSearcher.evntSearchCompleted -= fDone;
            Assert.True(bSuccess, oSearcher.sLastError);
            return oGrid.oBL.Select(i => i.sObjectName).OrderBy(n => n).ToArray();
        }

        // against the test domain controller of tests/dc/samba-dc.sh (its test password)
        [Fact]
        public void ObjectPickerGrid_ListsWhatTheDirectorySearchFinds()
        {
            // the picker's grid, not painted: its Domain column reads dsDomain.GetDomainFQDNFromPath,
            // whose strings are hidden in this build
            sxSearchResultsGrid oGrid = new sxSearchResultsGrid { AutoGenerateColumns = false };
            dsADSearcher oSearcher = new dsADSearcher();
            oSearcher.arrDEs = new[] { new DirectoryEntry("LDAP://corp.example/OU=Research,DC=corp,DC=example", "Administrator@corp.example", "Passw0rd!Test") };
            oSearcher.eObjectTypes = e_ADType.User | e_ADType.Group;
            oSearcher.sSearchTerms = "";
            Assert.Equal(new[] { "Alice Smith", "Researchers" }, Search(oGrid, oSearcher));
            Assert.Equal("corp.example/Research/Alice Smith", oGrid.oBL.Single(i => i.eObjectType == e_ADType.User).sObjectPath);

            oGrid.oCustomFilter = new NoGroups();
            oSearcher.sSearchTerms = "Ali";
            Assert.Equal(new[] { "Alice Smith" }, Search(oGrid, oSearcher));
        }

        [Fact]
        public void ObjectPicker_OpensWaitingForADomainAndClosesAsCancel()
        {
            ArrayList arlResults = null;
            // the window's close box is not OK: nothing is handed back
            using (Timer oTimer = new Timer { Interval = 300 })
            {
                oTimer.Tick += delegate
                {
                    frmDSObjectPicker oPicker = Application.OpenForms.OfType<frmDSObjectPicker>().FirstOrDefault();
                    if (oPicker == null) return;
                    oTimer.Stop();
                    Assert.Equal("Initializing...", WinFormsHost.FindAll(oPicker).OfType<sxStatusBar>().Single().StatusMessage);
                    oPicker.Close();
                };
                oTimer.Start();
                Assert.Equal(DialogResult.Cancel, frmDSObjectPicker.SearchAD(null, e_ADType.ALL, e_ADType.User, true, false, out arlResults));
            }
            Assert.Empty(arlResults);

            ucDSObjectPicker oPickerControl = new ucDSObjectPicker();
            Form oForm = WinFormsHost.Show(oPickerControl);
            oPickerControl.Init(e_ADType.User | e_ADType.Group, e_ADType.User, null, false, true);
            Assert.Equal(e_ADType.User, oPickerControl.eCheckedObjectTyps);
            Assert.False(oPickerControl.bMultiSelect);
            Assert.Equal(0, oPickerControl.nTotalResults);
            Assert.Null(oPickerControl.arlSearchResults);
            oPickerControl.Close();
            oForm.Close();
        }

        [Fact]
        public void DirectoryScreens_OpenEmpty()
        {
            ucObjectTypesSelection oTypes = new ucObjectTypesSelection(e_ADType.ALL, e_ADType.Group | e_ADType.Computer, false);
            Form oForm = WinFormsHost.Show(oTypes);
            Assert.Equal(e_ADType.Group | e_ADType.Computer, oTypes.eTypesChecked);
            oForm.Close();

            sxDomainListView oList = new sxDomainListView();
            oForm = WinFormsHost.Show(oList);
            oList.Init();
            Assert.Empty(oList.arrSelectedDomains);
            oForm.Close();

            sxDomainCombo oCombo = new sxDomainCombo();
            oForm = WinFormsHost.Show(oCombo);
            Assert.Null(oCombo.oSelectedDomain);
            oForm.Close();

            dsAttributeChooser oChooser = new dsAttributeChooser();
            oForm = WinFormsHost.Show(oChooser);
            Assert.False(oChooser.bInitialized);
            Assert.Null(oChooser.SelectedAttribute);
            oForm.Close();

            ucADTransparentTreeBrowser oTree = new ucADTransparentTreeBrowser();
            oForm = WinFormsHost.Show(oTree);
            oTree.Go(new dsADSearchFilter());
            Assert.Empty(oTree.CheckedNodes);
            oTree.Close();
            oForm.Close();

            // the domain box reports that it found no domain
            ucDomainSelectionBox oBox = new ucDomainSelectionBox();
            oForm = WinFormsHost.Show(oBox);
            Assert.StartsWith("An error occured while initizling DomainSelectionBox.", Assert.ThrowsAny<System.Exception>(() => oBox.InitDomains(true)).Message);
            oForm.Close();
        }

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
