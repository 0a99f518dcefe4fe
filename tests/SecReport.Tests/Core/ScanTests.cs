using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using SecReport.Core;
using Xunit;

namespace SecReport.Tests.Core
{
    // B1: the scan. Mono cannot read ACLs, so the folder's own read ends in an error entry and the
    // rules of the folder are built here and fed through sxSRACE as the scan does.
    public class ScanTests : IDisposable
    {
        private const string SID_ADMINISTRATORS = "S-1-5-32-544";
        private const string SID_EVERYONE = "S-1-1-0";
        private readonly string _sDir = Path.Combine(Path.GetTempPath(), "srscan_" + Guid.NewGuid().ToString("N"));

        public ScanTests() { Directory.CreateDirectory(_sDir); }
        public void Dispose() { Directory.Delete(_sDir, true); }

        private static sxSRFSObject NewRoot(sxSecReportInstance oInstance, string sPath)
        {
            return (sxSRFSObject)Activator.CreateInstance(typeof(sxSRFSObject), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { oInstance, sPath }, null);
        }

        private static void NewACE(sxSecReportInstance oInstance, FileSystemAccessRule oRule, sxSRFSObject oFS)
        {
            try
            {
                Activator.CreateInstance(typeof(sxSRACE), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { oInstance, oRule, oFS, Environment.MachineName }, null);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private static FileSystemAccessRule Rule(string sSid, FileSystemRights eRights, AccessControlType eType = AccessControlType.Allow, InheritanceFlags eInherit = InheritanceFlags.None, PropagationFlags eProp = PropagationFlags.None)
        {
            return new FileSystemAccessRule(new SecurityIdentifier(sSid), eRights, eInherit, eProp, eType);
        }

        private sxSecReportInstance NewInstance(List<string> lSids = null, sxSecReportInstance.e_SR_FilterMode eMode = sxSecReportInstance.e_SR_FilterMode.NO_FILTER,
            bool bDomainOnly = false, bool bUsersOnly = false, bool bHideDeny = false)
        {
            sxSecReportInstance oInstance = new sxSecReportInstance(false);
            oInstance.Init(_sDir, false, true, 1, false, "*.*", false, false, lSids != null, lSids ?? new List<string>(), eMode, false, false, bDomainOnly, false, bUsersOnly, bHideDeny, false, "", false, false);
            return oInstance;
        }

        [Fact]
        public void B1_GenerateReport_EndsReadyAndTheFolderRulesBecomeEntries()
        {
            sxSecReportInstance oInstance = NewInstance();
            List<string> lErrors = new List<string>();
            List<sxSRACE> lAces = new List<sxSRACE>();
            bool bFinished = false;
            oInstance.evntAddErrorEntry += s => lErrors.Add(s);
            oInstance.evntAddACEEntry += a => lAces.Add(a);
            oInstance.evntGenerationFinished += r => bFinished = true;

            oInstance.GenerateReport();
            Assert.True(bFinished);
            Assert.Equal(sxSecReportInstance.e_SR_Status.READY, oInstance.eCurrentStats);
            Assert.Contains(lErrors, s => s.Contains(_sDir));

            sxSRFSObject oRoot = NewRoot(oInstance, _sDir);
            Assert.Equal(_sDir, oRoot.sPath);
            NewACE(oInstance, Rule(SID_ADMINISTRATORS, FileSystemRights.FullControl, AccessControlType.Allow, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit), oRoot);
            NewACE(oInstance, Rule(SID_EVERYONE, FileSystemRights.ReadAndExecute | FileSystemRights.Synchronize), oRoot);

            Assert.Equal(2, lAces.Count);
            Assert.Equal("Administrators", lAces[0].sAccountName);
            Assert.Equal(sxSRACE.e_AccountType.GROUP, lAces[0].eAccountType);
            Assert.Equal("FullControl", lAces[0].sFileSystemRights);
            Assert.Equal("This Folder, Subfolders and Files", lAces[0].sApplyTo);
            Assert.Equal(sxSRACE.e_AceType.DIRECT, lAces[0].eAceType);
            Assert.Equal(sxSRACE.e_AccountType.OTHER, lAces[1].eAccountType);
            Assert.Equal("List Folder Content", lAces[1].sFileSystemRights);
            Assert.Equal("This Folder only", lAces[1].sApplyTo);
        }

        [Fact]
        public void Filters_IncludeExcludeDenyUsersOnlyAndDomainOnly()
        {
            Func<sxSecReportInstance, List<string>> Scan = oInstance =>
            {
                List<string> lNames = new List<string>();
                oInstance.evntAddACEEntry += a => lNames.Add(a.sAccountName);
                sxSRFSObject oRoot = NewRoot(oInstance, _sDir);
                NewACE(oInstance, Rule(SID_ADMINISTRATORS, FileSystemRights.Modify), oRoot);
                NewACE(oInstance, Rule(SID_EVERYONE, FileSystemRights.Read, AccessControlType.Deny), oRoot);
                return lNames;
            };
            List<string> lEveryone = new List<string> { SID_EVERYONE };

            Assert.Equal(new[] { "Administrators", "Everyone" }, Scan(NewInstance()));
            Assert.Equal(new[] { "Everyone" }, Scan(NewInstance(lEveryone, sxSecReportInstance.e_SR_FilterMode.INCLUDE_ONLY)));
            Assert.Equal(new[] { "Administrators" }, Scan(NewInstance(lEveryone, sxSecReportInstance.e_SR_FilterMode.EXCLUDE)));
            Assert.Equal(new[] { "Administrators", "Everyone" }, Scan(NewInstance(lEveryone, sxSecReportInstance.e_SR_FilterMode.NO_FILTER)));
            Assert.Equal(new[] { "Administrators" }, Scan(NewInstance(bHideDeny: true)));
            Assert.Equal(new[] { "Everyone" }, Scan(NewInstance(bUsersOnly: true)));
            Assert.Empty(Scan(NewInstance(bDomainOnly: true)));
        }

        [Fact]
        public void DuplicateEntriesAreReportedOnceAndTheEvaluationLimitStopsUnlicensedScans()
        {
            sxSecReportInstance oInstance = NewInstance();
            List<int> lLimitAt = new List<int>();
            int iEntries = 0;
            oInstance.evntAddACEEntry += a => iEntries++;
            oInstance.evntTrailLimitReached += r => lLimitAt.Add(iEntries);
            sxSRFSObject oRoot = NewRoot(oInstance, _sDir);

            NewACE(oInstance, Rule(SID_EVERYONE, (FileSystemRights)1), oRoot);
            NewACE(oInstance, Rule(SID_EVERYONE, (FileSystemRights)1), oRoot);
            Assert.Equal(1, iEntries);
            for (int i = 2; i <= 31; i++) NewACE(oInstance, Rule(SID_EVERYONE, (FileSystemRights)i), oRoot);
            Assert.Equal(31, iEntries);
            Assert.Equal(new[] { 30, 31 }, lLimitAt);

            oInstance.AbortExecutionTrial();
            Assert.Throws<expAbortedByTrial>(() => NewACE(oInstance, Rule(SID_EVERYONE, FileSystemRights.Write), oRoot));
        }

        [Fact]
        public void FixLSA_MergesOnlyRulesOfTheSameInheritance()
        {
            sxSRFSObject oRoot = NewRoot(NewInstance(), _sDir);
            List<FileSystemAccessRule> lRules = (List<FileSystemAccessRule>)typeof(sxSRFSObject).GetField("_lstFSA", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oRoot);
            Action FixLSA = () => typeof(sxSRFSObject).GetMethod("FixLSA", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oRoot, null);
            Func<InheritanceFlags, FileSystemAccessRule> Inherited = eInherit => (FileSystemAccessRule)new FileSecurity().AccessRuleFactory(
                new SecurityIdentifier(SID_ADMINISTRATORS), (int)FileSystemRights.FullControl, true, eInherit, PropagationFlags.None, AccessControlType.Allow);

            // an explicit and an inherited full control rule stay two rules
            lRules.Clear();
            lRules.Add(Rule(SID_ADMINISTRATORS, FileSystemRights.FullControl));
            lRules.Add(Inherited(InheritanceFlags.None));
            FixLSA();
            Assert.Equal(new[] { false, true }, lRules.ConvertAll(r => r.IsInherited));

            // two inherited ones become one inherited rule
            lRules.Clear();
            lRules.Add(Inherited(InheritanceFlags.ContainerInherit));
            lRules.Add(Inherited(InheritanceFlags.ObjectInherit));
            FixLSA();
            FileSystemAccessRule oMerged = Assert.Single(lRules);
            Assert.True(oMerged.IsInherited);
            Assert.Equal(InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, oMerged.InheritanceFlags);
        }

        [Fact]
        public void RightsAndApplyToStrings()
        {
            // standard rights: READ_CONTROL reads, WRITE_DAC writes the permissions
            Assert.Equal("ReadControlFiles,ReadRightsFiles", sxSRACE.GetFileSystemRightString(Rule(SID_EVERYONE, (FileSystemRights)0x01020000)));
            Assert.Equal("WriteRightsFiles,WriteDACFiles", sxSRACE.GetFileSystemRightString(Rule(SID_EVERYONE, (FileSystemRights)0x01040000)));
            Assert.Equal("ExecuteFiles,ReadFiles", sxSRACE.GetFileSystemRightString(Rule(SID_EVERYONE, unchecked((FileSystemRights)0xA0000000))));
            Assert.Equal("FullControl", sxSRACE.GetFileSystemRightString(Rule(SID_EVERYONE, (FileSystemRights)0x10000000)));
            Assert.Equal("Modify", sxSRACE.GetFileSystemRightString(Rule(SID_EVERYONE, FileSystemRights.Modify | FileSystemRights.Synchronize)));
            Assert.Equal("Read & Execute", sxSRACE.GetFileSystemRightString(Rule(SID_EVERYONE, FileSystemRights.ReadAndExecute | FileSystemRights.Synchronize, AccessControlType.Allow, InheritanceFlags.ObjectInherit)));

            Assert.Equal(sxSRACE.e_ApplyTo.SUBFOLDERS_AND_FILES_ONLY, sxSRACE.GetApplyTo(Rule(SID_EVERYONE, FileSystemRights.Read, AccessControlType.Allow, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly)));
            Assert.Equal(sxSRACE.e_ApplyTo.SUBFOLDERS_ONLY, sxSRACE.GetApplyTo(Rule(SID_EVERYONE, FileSystemRights.Read, AccessControlType.Allow, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly)));
            Assert.Equal(sxSRACE.e_ApplyTo.FILES_ONLY, sxSRACE.GetApplyTo(Rule(SID_EVERYONE, FileSystemRights.Read, AccessControlType.Allow, InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly)));
            Assert.Equal(sxSRACE.e_ApplyTo.THIS_FOLDER_AND_SUBFOLDERS, sxSRACE.GetApplyTo(Rule(SID_EVERYONE, FileSystemRights.Read, AccessControlType.Allow, InheritanceFlags.ContainerInherit)));
        }
    }
}
