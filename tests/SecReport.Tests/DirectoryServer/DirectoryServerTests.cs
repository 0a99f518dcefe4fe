using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalnoRix.Controls.DS;
using CalnoRix.DS;
using PureComponents.TreeView;
using SecReport.Tests.Controls;
using Xunit;

namespace SecReport.Tests.DirectoryServer
{
    // A test OU (sub-OUs Alpha and Beta, a user, a group in Alpha) on the test domain controller of
    // tests/dc/samba-dc.sh, made and removed with that script's administrator (test data). Mono's
    // Children.Add drops the class name, so dsOU.CreateOU cannot make them: objectClass is set here.
    public class DirectoryServerFixture : IDisposable
    {
        public const string LDAP = "LDAP://corp.example/";
        private const string ADMIN = "Administrator@corp.example";
        private const string ADMIN_PASSWORD = "Passw0rd!Test";

        public readonly string sId = Guid.NewGuid().ToString("N").Substring(0, 8);
        public string sOUDN { get { return "OU=SRT-" + sId + ",DC=corp,DC=example"; } }

        public DirectoryServerFixture()
        {
            Add("DC=corp,DC=example", "OU=SRT-" + sId, "organizationalUnit");
            Add(sOUDN, "OU=Alpha", "organizationalUnit");
            Add(sOUDN, "OU=Beta", "organizationalUnit");
            Add(sOUDN, "CN=SRT User " + sId, "user");
            Add("OU=Alpha," + sOUDN, "CN=SRT Group " + sId, "group");
        }

        public void Add(string sParentDN, string sRDN, string sClass)
        {
            using (DirectoryEntry oParent = new DirectoryEntry(LDAP + sParentDN, ADMIN, ADMIN_PASSWORD))
            {
                DirectoryEntry oNew = oParent.Children.Add(sRDN, sClass);
                oNew.Properties["objectClass"].Add(sClass);
                if (sClass != "organizationalUnit")
                    oNew.Properties["sAMAccountName"].Add((sClass == "user" ? "srtu" : "srtg") + sId);
                oNew.CommitChanges();
            }
        }

        public void Dispose()
        {
            Delete(new DirectoryEntry(LDAP + sOUDN, ADMIN, ADMIN_PASSWORD));
        }

        private static void Delete(DirectoryEntry oEntry)
        {
            foreach (DirectoryEntry oChild in oEntry.Children.Cast<DirectoryEntry>().ToList())
                Delete(oChild);
            oEntry.DeleteTree();
        }
    }

    // L9 against the test domain controller. The library opens its entries without a user name;
    // Mono binds those anonymously, which the test domain allows.
    [Collection("WinForms")]
    public class DirectoryServerTests : IClassFixture<DirectoryServerFixture>
    {
        private readonly DirectoryServerFixture _oDC;

        public DirectoryServerTests(DirectoryServerFixture oDC)
        {
            _oDC = oDC;
        }

        [Fact]
        public void L9_OUWrapper_ReadsListsMovesAndDeletes()
        {
            dsOU oTop = new dsOU(DirectoryServerFixture.LDAP + _oDC.sOUDN);
            Assert.Equal("SRT-" + _oDC.sId, oTop.sName);
            Assert.Equal("corp.example/SRT-" + _oDC.sId, oTop.sReadableDN);
            Assert.Equal(new[] { "Alpha", "Beta" }, oTop.arrChildContainers.Select(o => o.sName).OrderBy(s => s).ToArray());
            // disposing a wrapper of the caller's entry leaves that entry usable
            DirectoryEntry oEntry = new DirectoryEntry(DirectoryServerFixture.LDAP + _oDC.sOUDN);
            oEntry.RefreshCache();
            new dsOU(oEntry).Dispose(true);
            oEntry.RefreshCache();
            Assert.Equal("SRT-" + _oDC.sId, oEntry.Properties["ou"].Value);

            _oDC.Add("OU=Alpha," + _oDC.sOUDN, "OU=Gamma", "organizationalUnit");
            dsOU oGamma = new dsOU(DirectoryServerFixture.LDAP + "OU=Gamma,OU=Alpha," + _oDC.sOUDN);
            Assert.Equal(("OU=Alpha," + _oDC.sOUDN).ToLower(), oGamma.sOUDN);
            Assert.Equal(new[] { "corp.example", "corp.example/SRT-" + _oDC.sId, "corp.example/SRT-" + _oDC.sId + "/Alpha" }, oGamma.OUs);
            dsOU oBeta = new dsOU(DirectoryServerFixture.LDAP + "OU=Beta," + _oDC.sOUDN);
            oGamma.MoveTo(new DirectoryEntry(oBeta.oDE.Path));
            Assert.True(oGamma.IsDirectoryEntryExists);
            Assert.Equal(new[] { "Gamma" }, oBeta.arrChildContainers.Select(o => o.sName).ToArray());

            oGamma.DeleteTree();
            Assert.Empty(oBeta.arrChildContainers);
        }

        [Fact]
        public void L9_GPOList_ShowsTheDomainsPolicies()
        {
            // dsGPO.EnumGPOs's loop over the policies container (its dsDomain cannot be built here)
            List<dsGPOListItem> lstItems = new List<dsGPOListItem>();
            using (DirectoryEntry oPolicies = new DirectoryEntry(DirectoryServerFixture.LDAP + "CN=Policies,CN=System,DC=corp,DC=example"))
                foreach (DirectoryEntry oChild in oPolicies.Children)
                    lstItems.Add(new dsGPOListItem(new dsGPO(oChild)));

            Assert.Equal(new[] { "Default Domain Controllers Policy", "Default Domain Policy" }, lstItems.Select(i => i.Text).OrderBy(s => s).ToArray());
            dsGPO oDefault = lstItems.Single(i => i.Text == "Default Domain Policy").oGPO;
            Assert.Equal(@"\\corp.example\sysvol\corp.example\Policies\{31B2F340-016D-11D2-945F-00C04FB984F9}", oDefault.sDomainFilesPath);
        }

        [Fact]
        public void L9_ObjectPicker_TreeShowsTheObjectsUnderAnOU()
        {
            ucDSObjectPicker oPicker = new ucDSObjectPicker();
            Form oForm = WinFormsHost.Show(oPicker);
            oPicker.Init(e_ADType.User | e_ADType.Group | e_ADType.OU, e_ADType.User | e_ADType.Group, new dsDomain[0], true, false);

            // what the picker's tree does for a domain it found: AddNode, then RefreshChilds (no dsDomain
            // can be built here, so the test OU is the root)
            ucADTransparentTreeBrowser oTree = WinFormsHost.FindAll(oPicker).OfType<ucADTransparentTreeBrowser>().Single();
            MethodInfo oAddNode = typeof(ucADTransparentTreeBrowser).GetMethod("AddNode", BindingFlags.Instance | BindingFlags.NonPublic);
            ucADTransparentTreeBrowser.dlgAddNode fAddNode = (ucADTransparentTreeBrowser.dlgAddNode)Delegate.CreateDelegate(typeof(ucADTransparentTreeBrowser.dlgAddNode), oTree, oAddNode);
            sxADTreeNode oRoot = new sxADTreeNode(DirectoryServerFixture.LDAP + _oDC.sOUDN, 0, new dsADSearchFilter(e_ADType.OU | e_ADType.User | e_ADType.Group), fAddNode);
            fAddNode(null, oRoot);
            oRoot.RefreshChilds();
            Application.DoEvents();

            Assert.Same(oRoot, oTree.oTreeView.Nodes.Cast<Node>().Single());
            Assert.Equal("SRT-" + _oDC.sId, oRoot.Text);
            sxADTreeNode[] arrChildren = oRoot.Nodes.Cast<sxADTreeNode>().OrderBy(n => n.Text).ToArray();
            Assert.Equal(new[] { "Alpha", "Beta", "SRT User " + _oDC.sId }, arrChildren.Select(n => n.Text).ToArray());
            Assert.Equal(e_ADType.User, arrChildren[2].eObjectType);

            oPicker.Close();
            oForm.Close();
        }
    }
}
