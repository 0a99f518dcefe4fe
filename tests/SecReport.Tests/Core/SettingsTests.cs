using System.Collections.Generic;
using Microsoft.Win32;
using SecReport.Core;
using Xunit;

namespace SecReport.Tests.Core
{
    public class SettingsTests
    {
        private const string REG_PATH_LAST_SETTINGS = @"Software\CalnoRix\SecReportStd\LastSettings";

        // B2: the last settings go to HKCU and come back, the filter mode with them
        [Fact]
        public void B2_SaveLastSettingsThenLoadLastSettings()
        {
            Registry.CurrentUser.DeleteSubKeyTree(REG_PATH_LAST_SETTINGS, false);
            try
            {
                sxSecReportInstance oFirst = new sxSecReportInstance(false);
                oFirst.LoadLastSettings(null);
                Assert.True(oFirst.bIncludeSubFolders);
                Assert.Equal(sxSecReportInstance.e_SR_FilterMode.NO_FILTER, oFirst.oFilter.eFilterMode);

                oFirst.Init("/data/a", true, false, 3, true, "*.txt", false, true, true, new List<string>(), sxSecReportInstance.e_SR_FilterMode.EXCLUDE,
                    false, true, false, false, false, true, false, "", false, false);
                oFirst.SaveLastSettings();
                oFirst.sRootPath = "/data/b";
                oFirst.SaveLastSettings();

                sxSecReportInstance oSecond = new sxSecReportInstance(false);
                oSecond.LoadLastSettings(null);
                Assert.Equal("/data/b", oSecond.sRootPath);
                Assert.Equal(new[] { "/data/a", "/data/b" }, oSecond.qLastSearch.ToArray());
                Assert.False(oSecond.bIncludeSubFolders);
                Assert.True(oSecond.bIncludeFiles);
                Assert.Equal(3, oSecond.iMaxDepth);
                Assert.True(oSecond.bExpandGroups);
                Assert.False(oSecond.bExpandPrimaryGroup);
                Assert.True(oSecond.bShowAllAces);
                Assert.True(oSecond.bHideDenyAces);
                Assert.True(oSecond.bFilterChecked);
                Assert.Equal(sxSecReportInstance.e_SR_FilterMode.EXCLUDE, oSecond.oFilter.eFilterMode);

                sxSecReportInstance oThird = new sxSecReportInstance(false);
                oThird.LoadLastSettings("/given");
                Assert.Equal("/given", oThird.sRootPath);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(REG_PATH_LAST_SETTINGS, false);
            }
        }

        // B3: the settings summary printed with a report
        [Fact]
        public void B3_ComposeSettingsLine()
        {
            sxSecReportInstance oInstance = new sxSecReportInstance(false);
            oInstance.Init("/data", true, true, 2, false, "*.doc", true, false, false, new List<string>(), sxSecReportInstance.e_SR_FilterMode.NO_FILTER,
                false, false, true, false, false, true, false, "", false, false);
            string[] arrLines = sxSharedFunc.ComposeSettingsLine(oInstance).Split('\n');
            Assert.Equal(new[] {
                "Report Path : /data",
                "Include subfolders : Yes",
                "Include Files : Yes",
                "Files Pattern : *.doc",
                "Resolve full user name : No",
                "Show directories even if permissions are identical to parent : No",
                "Enable support for migrated accounts : No",
                "Include domain accounts only : Yes",
                "Expand groups : No",
                "Expand primary groups : Yes",
                "Show duplicate entries for group members : No",
                "Hide security groups : No",
                "Hide “Deny” Access Control Entries : Yes",
                "" }, arrLines);

            // the filter line names the filtered accounts; an entry that is no SID is left out
            sxSecReportFilter oFilter = new sxSecReportFilter();
            oFilter.eFilterMode = sxSecReportInstance.e_SR_FilterMode.INCLUDE_ONLY;
            oFilter.lSids.AddRange(new[] { "S-1-1-0", "S-1-5-32-544|1", "not-a-sid" });
            string sLine = sxSharedFunc.ComposeSettingsLine("/data", false, false, false, false, false, false, false, false, false, false, false, null, true, oFilter);
            Assert.EndsWith("Filtered : (INCLUDE ONLY) - Everyone,BUILTIN\\Administrators\n", sLine);
            Assert.DoesNotContain("Filtered", sxSharedFunc.ComposeSettingsLine("/data", false, false, false, false, false, false, false, false, false, false, false, null, false, oFilter));
        }
    }
}
