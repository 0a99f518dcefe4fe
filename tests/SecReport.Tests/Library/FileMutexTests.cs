using System;
using System.IO;
using CalnoRix.Mutex;
using Xunit;

namespace SecReport.Tests.Library
{
    // L2: file mutex between two holders
    public class FileMutexTests : IDisposable
    {
        private readonly string _sDir = Path.Combine(Path.GetTempPath(), "sxFileMutex_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_sDir))
                Directory.Delete(_sDir, true);
        }

        [Fact]
        public void SecondHolderWaitsUntilFirstReleases()
        {
            string sFile = Path.Combine(_sDir, "job.mtx");
            sxFileMutex oFirst = new sxFileMutex(sFile, "first", 10);
            sxFileMutex oSecond = new sxFileMutex(sFile, "second", 10);

            Assert.True(oFirst.CanRun());
            Assert.True(File.Exists(sFile));
            Assert.False(oSecond.CanRun());
            Assert.True(oFirst.UpdateTimeStamp());

            oSecond.ReleaseMutex();
            Assert.True(File.Exists(sFile));
            oFirst.ReleaseMutex();
            Assert.False(File.Exists(sFile));
            Assert.True(oSecond.CanRun());
        }

        [Fact]
        public void ExpiredOrUnreadableFileIsTakenOver()
        {
            string sFile = Path.Combine(_sDir, "job.mtx");
            Directory.CreateDirectory(_sDir);
            File.WriteAllText(sFile, "01012000120000,first");
            Assert.True(new sxFileMutex(sFile, "second", 10).CanRun());
            Assert.False(new sxFileMutex(sFile, "first", 10).CanRun());

            File.WriteAllText(sFile, "garbage");
            Assert.True(new sxFileMutex(sFile, "third", 10).CanRun());
            Assert.False(new sxFileMutex(sFile, "fourth", 10).CanRun());
        }

        [Fact]
        public void InvalidSettingsAreRefused()
        {
            Assert.Throws<Exception>(() => new sxFileMutex(Path.Combine(_sDir, "a.mtx"), ""));
            Assert.Throws<Exception>(() => new sxFileMutex(Path.Combine(_sDir, "a.mtx"), "id", -1));
            Assert.Throws<Exception>(() => new sxFileMutex(Path.Combine(_sDir, "sub", "a.mtx"), "id", 1, false));
        }
    }
}
