/*
 * Binds a set of checks to the grid, starts each one on its own thread, and raises
 * evtChecksFinished once every check has signaled its event. Each check's change event is
 * subscribed before the check starts, so no result is missed. The handler counts successes and
 * posts a repaint to the UI thread. A separate waiter thread compares the success count with the
 * number of checks.
 */
namespace EvlaRen
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    public partial class ucPostCheckProgress : UserControl
    {
        public enum e_ChecksStatus
        {
            Success,
            Fail
        }
        public delegate void dlgChecksFinished(e_ChecksStatus eChecksStatus);
        public event dlgChecksFinished evtChecksFinished;

        /// <summary>
        /// Incremented from check threads through Interlocked and read by the waiter thread after
        /// WaitAll.
        /// </summary>
        private int _iSuccessCount;
        private int _iChecksCount;

        public ucPostCheckProgress()
        {
            InitializeComponent();
        }
        public void InitChecks(sxPostCheck[] arrEvlaRen)
        {
            try
            {
                // Resetting the count lets the control run another batch.
                _iSuccessCount = 0;
                sxPostCheckBindableList oList = new sxPostCheckBindableList();
                _iChecksCount = arrEvlaRen.Length;
                ManualResetEvent[] arrwaiter = new ManualResetEvent[_iChecksCount];
                for (int ii = 0; ii < _iChecksCount; ++ii)
                {
                    oList.Add(arrEvlaRen[ii]);
                    arrwaiter[ii] = new ManualResetEvent(false);
                    arrEvlaRen[ii].evtOnPropertyChanged += new sxPostCheck.dlgSomePropertyChanged(check_evtOnPropertyChanged);
                    arrEvlaRen[ii].RunCheckAsync(arrwaiter[ii]);
                }
                // The list replaces the designer's BindingSource as the grid's data source.
                this.dataGridView1.DataSource = oList;
                this.dataGridView1.Refresh();
                // Waiting on another thread keeps the UI thread free. WaitAll takes at most 64
                // handles, so the check array must stay within that size.
                Thread th = new Thread(this.WaitAllThreads);
                th.Start(arrwaiter);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during Init.", ex);
            }
        }
        private void WaitAllThreads(object oArrEvents)
        {
            ManualResetEvent[] arrEvents = oArrEvents as ManualResetEvent[];
            WaitHandle.WaitAll(arrEvents);
            // Runs on the waiter thread, not the UI thread; for example, 3 checks with 2 successes
            // report Fail.
            if (evtChecksFinished != null)
                evtChecksFinished((_iChecksCount == _iSuccessCount) ? e_ChecksStatus.Success : e_ChecksStatus.Fail);
        }
        private void check_evtOnPropertyChanged(sxPostCheck oPostCheck)
        {
            if (oPostCheck.eCheckResult == sxPostCheck.e_CheckResult.Success)
                Interlocked.Increment(ref _iSuccessCount);

            // The repaint is posted with BeginInvoke because the grid belongs to the UI thread,
            // and it is skipped until the control has a window handle.
            if (this.IsHandleCreated)
                this.BeginInvoke(new dlgRefreshGrid(RefreshGrid));
        }
        private delegate void dlgRefreshGrid();
        private void RefreshGrid() 
        {
            this.dataGridView1.Refresh();
        }
    }
}
