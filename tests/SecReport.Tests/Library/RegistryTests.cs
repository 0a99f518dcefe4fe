using System;
using CalnoRix.General;
using Microsoft.Win32;
using Xunit;

namespace SecReport.Tests.Library
{
    // L1: registry helpers on HKCU (Mono keeps its registry in files)
    public class RegistryTests : IDisposable
    {
        private readonly string _sRoot = @"Software\SecReportTests\" + Guid.NewGuid().ToString("N");
        private readonly RegistryKey _oRoot;

        public RegistryTests()
        {
            _oRoot = Registry.CurrentUser.CreateSubKey(_sRoot);
        }

        public void Dispose()
        {
            _oRoot.Close();
            Registry.CurrentUser.DeleteSubKeyTree(_sRoot, false);
        }

        [Fact]
        public void RegFunctions_DefaultIsWrittenBackAndCopyOverridesTarget()
        {
            Assert.Equal(7, sxRegFunctions.GetRegValueWithDefault(_oRoot, "Count", 7, RegistryValueKind.DWord));
            Assert.True(sxRegFunctions.ValueExists(_oRoot, "COUNT"));
            Assert.Equal(7, _oRoot.GetValue("Count"));

            RegistryKey oSource = _oRoot.CreateSubKey("src");
            oSource.SetValue("Name", "a");
            oSource.CreateSubKey("child").SetValue("Deep", "b");
            RegistryKey oTarget = _oRoot.CreateSubKey("dst");
            oTarget.SetValue("Old", "x");
            sxRegFunctions.CopyRegisryKey(oSource, oTarget, true);
            Assert.Null(oTarget.GetValue("Old"));
            Assert.Equal("a", oTarget.GetValue("Name"));
            Assert.Equal("b", oTarget.OpenSubKey("child").GetValue("Deep"));

            _oRoot.CreateSubKey("Item1");
            Assert.Equal("Item2", sxRegFunctions.GetNonExistingKey(_oRoot, "Item", 1, 3));
            Assert.Null(sxRegFunctions.GetNonExistingKey(_oRoot, "Item", 1, 1));
        }

        [Fact]
        public void RegistryKey_NullDefaultWritesNothingAndMissingKeyIsAnError()
        {
            sxRegistryKey oKey = new sxRegistryKey(_oRoot);
            Assert.Null(oKey.GetRegValueWithDefault("None", null, RegistryValueKind.String));
            Assert.False(oKey.ValueExists("None"));
            Assert.Equal("v", oKey.GetRegValueWithDefault("Some", "v", RegistryValueKind.String));
            Assert.True(oKey.ValueExists("some"));

            sxRegistryKey oNoKey = new sxRegistryKey(null);
            Assert.False(oNoKey.ValueExists("x"));
            Assert.Equal("ERROR: No Registry Key selected!", oNoKey.sLastError);
        }
    }
}
