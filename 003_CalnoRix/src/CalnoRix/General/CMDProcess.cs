/*
 * Wraps a System.Diagnostics.Process whose standard output and error are redirected, and reports
 * every output line, every error line and the final exit status through the single
 * evntProcessOutput event. Either constructor configures the Process. Start launches it, then
 * SetReader starts a reader thread running ThreadedReader, which reads stderr itself and stdout on
 * a helper thread and passes each line to TriggerEvent. The Exited handler, wired in both
 * constructors, clears bProcessRunning and raises the event once more with a localized success or
 * failure text. StopReading sets the shared bCancel flag that the line loops poll, then waits
 * briefly for the reader thread before aborting it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace CalnoRix.General
{
    /// <summary>
    /// Runs a command with a hidden window and redirected stdout and stderr. Output lines come from
    /// the reader threads and the exit status from the Exited handler, so neither arrives on the
    /// caller's thread. Handlers touching Forms controls have to marshal.
    /// </summary>
    public class CMDProcess
    {
        /// <summary>
        /// Receives one line of text; error is true for stderr lines, for a nonzero exit status and
        /// for failures inside the Exited handler.
        /// </summary>
        public delegate void dlgProcessOutput(
            string text, bool error);

        private string sCommand;
        private string sArguments;
        private Thread oReader;
        private Process oProcess;
        /// <summary>
        /// Set by Start only after the process has launched and cleared by the Exited handler;
        /// backs bRunning.
        /// </summary>
        private bool bProcessRunning;
        /// <summary>
        /// Polled by ReadLines before each line; StopReading sets it and SetReader clears it before
        /// a new reader starts.
        /// </summary>
        private bool bCancel = false;
        /// <summary>
        /// Backing delegate for the event, invoked by TriggerEvent from the reader threads and from
        /// the Exited handler.
        /// </summary>
        private dlgProcessOutput oEvent;

        public bool bRunning
        {
            get
            {
                return bProcessRunning;
            }
        }
        public event dlgProcessOutput evntProcessOutput
        {
            add
            {
                bool bReplaced;
                dlgProcessOutput oDelegate = oEvent;
                dlgProcessOutput oOrgDelegate, oCurDelegate;
                // Lock-free add: the handler is combined into the current snapshot, which is
                // published with CompareExchange only if oEvent still holds that snapshot; if
                // another thread changed it meanwhile, CompareExchange returns the newer delegate
                // and the loop retries on it, so no concurrent subscription is lost.
                do
                {
                    oOrgDelegate = oDelegate;
                    oCurDelegate = (dlgProcessOutput)(Delegate.Combine(oOrgDelegate, value));
                    oDelegate = System.Threading.Interlocked.CompareExchange(ref oEvent, oCurDelegate, oOrgDelegate);
                    bReplaced = !object.ReferenceEquals(oDelegate, oOrgDelegate);
                }
                while (bReplaced);
            }

            remove
            {
                bool bReplaced;
                dlgProcessOutput oDelegate = oEvent;
                dlgProcessOutput oOrgDelegate, oCurDelegate;
                // Same retry loop as add, built on Delegate.Remove; removing a handler that was
                // never added leaves the list unchanged.
                do
                {
                    oOrgDelegate = oDelegate;
                    oCurDelegate = (dlgProcessOutput)(Delegate.Remove(oOrgDelegate, value));
                    oDelegate = System.Threading.Interlocked.CompareExchange(ref oEvent, oCurDelegate, oOrgDelegate);
                    bReplaced = !object.ReferenceEquals(oDelegate, oOrgDelegate);
                }
                while (bReplaced);
            }
        }

        private void TriggerEvent(string sText, bool bError)
        {
            // With no subscribers the text is simply dropped.
            if (oEvent != null)
            {
                oEvent.Invoke(sText, bError);
            }
        }

        /// <summary>
        /// Leaves FileName and Arguments unset, so callers of this constructor fill them in through
        /// StartInfo before calling Start.
        /// </summary>
        public CMDProcess()
        {
            bProcessRunning = false;

            oProcess = new Process();
            oProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            oProcess.StartInfo.CreateNoWindow = true;
            oProcess.StartInfo.UseShellExecute = false;
            oProcess.StartInfo.RedirectStandardError = true;
            oProcess.StartInfo.RedirectStandardOutput = true;
            oProcess.StartInfo.ErrorDialog = false;
            // Without this the Exited event never fires and the exit status is never reported.
            oProcess.EnableRaisingEvents = true;
            oProcess.Exited += new EventHandler(CMDProcess_Exited);
        }

        public ProcessStartInfo StartInfo
        {
            get
            {
                if (oProcess == null) return null;

                return oProcess.StartInfo;
            }
        }

        /// <summary>
        /// Returns the Process Exit Code
        /// </summary>
        public int ExitCode
        {
            get
            {
                // -1 means no process object; once one exists, Process.ExitCode throws
                // InvalidOperationException if read before the process has exited.
                if (oProcess == null) return -1;
                return oProcess.ExitCode;
            }
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one also sets the working directory; a null
        /// Args leaves Arguments at its default empty value.
        /// </summary>
        public CMDProcess(string Command, string Args)
        {
            bProcessRunning = false;
            sCommand = Command;
            sArguments = Args;
            InitProcess();
        }
        /// <summary>
        /// Starts the process and the output reader
        /// </summary>
        public void Start()
        {
            // If Start returns false, nothing is marked running and no reader is created;
            // exceptions from Process.Start, such as a missing file, reach the caller.
            if (oProcess == null || !oProcess.Start()) return;

            bProcessRunning = true;
            // The reader starts after the process so the redirected streams exist when
            // ThreadedReader reads them.
            SetReader();
        }

        private void InitProcess()
        {
            oProcess = new Process();
            oProcess.StartInfo.FileName = sCommand;
            if (sArguments!=null) 
                oProcess.StartInfo.Arguments = sArguments;

            oProcess.StartInfo.CreateNoWindow = true;
            oProcess.StartInfo.UseShellExecute = false;
            // Copies the working directory from the current process's own StartInfo.
            oProcess.StartInfo.WorkingDirectory =
                Process.
                GetCurrentProcess().
                StartInfo.
                WorkingDirectory;
            oProcess.StartInfo.RedirectStandardError = true;
            oProcess.StartInfo.RedirectStandardOutput = true;
            oProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            oProcess.StartInfo.ErrorDialog = false;
            oProcess.EnableRaisingEvents = true;
            oProcess.Exited += new EventHandler(CMDProcess_Exited);
        }
        /// <summary>
        /// Same result as StartInfo; both hand out the live ProcessStartInfo, so edits made through
        /// either apply at the next Start.
        /// </summary>
        public ProcessStartInfo oStartInfo
        {
            get
            {
                if (oProcess != null)
                    return oProcess.StartInfo;

                return null;
            }
        }
        /// <summary>
        /// Reports the process exit status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMDProcess_Exited(
            object sender, 
            EventArgs e)
        {
            // Nothing orders this handler against the reader threads, so the exit message may
            // arrive before the last output lines.
            try
            {
                int iExitCode = oProcess.ExitCode;
                bProcessRunning = false;
                string sText = "";

                // Any nonzero code counts as failure: exit code 2 gives the localized error text
                // followed by "2", with error set to true.
                if (iExitCode != 0)
                {
                    sText = CalnoRix.General.Localization.LocalizationManager
                        .tr_CMDPROC_EXIT_ERROR + iExitCode.ToString();
                    TriggerEvent(sText, true);
                }
                else
                {
                    sText = CalnoRix.General.Localization.LocalizationManager
                        .tr_CMDPROC_EXIT_WITH_NO_ERROR;
                    TriggerEvent(sText, false);
                }

            }
            catch (Exception exp)
            {
                // Failures here are reported through the event as errors instead of being thrown
                // on the thread that raised Exited.
                TriggerEvent(string.Format("CMD Processus Exited Error : {0}",CalnoRix.General.sxDebug.GetRecursiveException(exp)) , true);
            }

        }
        /// <summary>
        /// Starts the output reader thread
        /// </summary>
        private void SetReader()
        {
            try
            {
                // A reader left from an earlier Start is stopped first; bCancel has to be cleared
                // only afterwards, because StopReading sets it to true.
                if (oReader != null)
                {
                    StopReading();
                }
                bCancel = false;
                oReader = new Thread(new ThreadStart(ThreadedReader));
                // Any exception while creating or starting the thread is swallowed, and the output
                // then goes unread.
                oReader.Start();
            }
            catch { }
        }
        /// <summary>
        /// Reads the standard output and error of the process
        /// </summary>
        private void ThreadedReader()
        {
            // If nothing is subscribed when the thread starts, output is read and discarded
            // without being reported. Later subscribers then get only the exit status.
            if (oEvent == null)
            {
                oProcess.StandardError.DiscardBufferedData();
                oProcess.StandardOutput.DiscardBufferedData();
                // Both streams are still read to the end, on separate threads, so the child can
                // keep writing instead of blocking on a full pipe.
                new Thread(new ThreadStart(delegate()
                {
                    try { oProcess.StandardError.ReadToEnd(); }
                    catch { }
                })).Start();
                try { oProcess.StandardOutput.ReadToEnd(); }
                catch { }
                return;
            }

            // stdout and stderr are read on separate threads, so error lines and output lines
            // may interleave.
            Thread oOutputReader = new Thread(new ThreadStart(delegate() { ReadLines(oProcess.StandardOutput, false); }));
            oOutputReader.Start();
            // Join keeps the reader thread alive until stdout has also reached its end, so it
            // finishes only after both streams are done.
            ReadLines(oProcess.StandardError, true);
            oOutputReader.Join();

        }
        /// <summary>
        /// Reports each line of one of the process's streams until it ends or reading is stopped
        /// </summary>
        private void ReadLines(System.IO.StreamReader oStream, bool bError)
        {
            try
            {
                string data = "";
                // bCancel is checked only between lines, so a ReadLine already blocked must return
                // a line or end of stream (null) before the loop sees the flag.
                while (!bCancel && (data = oStream.ReadLine()) != null)
                {
                    TriggerEvent(data, bError);
                }

            }
            catch { }
        }
        /// <summary>
        /// Stops the output reader thread
        /// </summary>
        public void StopReading()
        {
            try
            {
                // Setting the flag first lets the line loops leave on their own at the next line.
                bCancel = true;
                if (oReader != null)
                {
                    int iWaitMax = 2000;
                    DateTime oStart = DateTime.Now;

                    // Polls every 20 ms for up to 2000 ms while the thread reports the Running
                    // state, then aborts it if it still does; exceptions from the wait or the
                    // abort are swallowed.
                    while (oReader.ThreadState == System.Threading.ThreadState.Running &&
                        DateTime.Now.Subtract(oStart).TotalMilliseconds < iWaitMax)
                    {
                        System.Threading.Thread.Sleep(20);
                    }
                    
                    if (oReader.ThreadState == System.Threading.ThreadState.Running)
                        oReader.Abort();
                }
            }
            catch { }
        }
        /// <summary>
        /// Disposes the process and stops reading
        /// </summary>
        public void Dispose()
        {
            if (oProcess != null)
                oProcess.Dispose();

            StopReading();
        }

        public void WaitForExit(int p)
        {
            if (oProcess == null) return;

            // p is a timeout in milliseconds; the bool returned by Process.WaitForExit is
            // discarded, so check HasExited afterwards to learn whether the process ended.
            oProcess.WaitForExit(p);
        }

        public void Kill()
        {
            if (oProcess == null) return;
            // The Exited handler then reports the resulting exit code like that of any other exit.
            oProcess.Kill();

        }

        public bool HasExited
        {
            get
            {
                // With no Process object the command counts as exited.
                if (oProcess == null)
                    return true;

                return oProcess.HasExited;
            }
        }
    }
}
