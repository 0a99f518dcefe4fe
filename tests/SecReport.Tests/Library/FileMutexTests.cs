using System;
using System.IO;
using System.Linq;
using System.Threading;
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
        public void OfTwoHoldersStartingTogetherOnlyOneRuns()
        {
            string sFile = Path.Combine(_sDir, "job.mtx");
            for (int i = 0; i < 200; i++)
            {
                sxFileMutex oFirst = new sxFileMutex(sFile, "first", 10), oSecond = new sxFileMutex(sFile, "second", 10);
                File.Delete(sFile);
                bool[] arrRuns = new bool[2];
                using (Barrier oBarrier = new Barrier(2))
                {
                    Thread oThread = new Thread(() => { oBarrier.SignalAndWait(); arrRuns[1] = oSecond.CanRun(); });
                    oThread.Start();
                    oBarrier.SignalAndWait();
                    arrRuns[0] = oFirst.CanRun();
                    oThread.Join();
                }
                Assert.Equal(1, arrRuns.Count(b => b));
                Assert.Equal(arrRuns[0] ? "first" : "second", File.ReadAllText(sFile).Split(',')[1].Trim());
            }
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
