/*
 * Shows a small, semi-transparent, always-on-top "Loading" window on its own STA thread so the
 * calling thread stays free, and animates a dots label once a second. ShowLoading starts that
 * thread and blocks until ShowForm has built the form and stored it in the shared static field.
 * CloseForm later closes that stored instance and clears the field so a later ShowLoading can open
 * a new one. It closes the form directly when called on the form's own thread with a handle, and
 * otherwise marshals Close through BeginInvoke. The timer starts on Load and stops on FormClosing.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Diagnostics;
using System.Threading;
using CalnoRix.General;


namespace SecReport.Core.GUI
{
    public partial class frmSplash :Office2007RibbonForm
    {
        /// <summary>
        /// The one live splash instance shared by ShowLoading and CloseForm; null means none is
        /// shown, and CloseForm sets it back to null after closing.
        /// </summary>
        private static frmSplash _oSplash = null;
        /// <summary>
        /// Thread that runs the splash's modal message loop; CloseForm aborts it when the form
        /// cannot be closed the normal way.
        /// </summary>
        private static Thread _tFormLunchThread = null;
        private static readonly object _oSyncRoot = new object();
        /// <summary>
        /// ShowForm signals this once construction has finished or failed, which releases the
        /// waiting ShowLoading; auto-reset, so each wait consumes one signal.
        /// </summary>
        private static readonly AutoResetEvent _evtSplashCreated = new AutoResetEvent(false);
        private delegate void _dlgCloseForm();
        /// <summary>
        /// Cycled through 0 to 3 by the timer to choose how many dots are shown.
        /// </summary>
        private int DotesNumber;
        /// <summary>
        /// Thread entry point: builds the form, publishes it, then calls ShowDialog, which keeps
        /// this thread in its own message loop until the form closes.
        /// </summary>
        private static void ShowForm()
        {
          frmSplash oSplash = null;
          try
          {
              oSplash = new frmSplash();
              _oSplash = oSplash;
          }
          finally
          {
              // Set in finally so ShowLoading is released even if the constructor throws; without
              // it, ShowLoading's WaitOne would block forever.
              _evtSplashCreated.Set();
          }
          oSplash.ShowDialog();
        }

        public static void ShowLoading()
        {
           
            // The lock lets only one caller start a launch thread, and the null check inside it
            // turns repeated calls into no-ops while a splash exists.
            lock (_oSyncRoot)
            {
            if(_oSplash!=null)
                return;
            _tFormLunchThread = new Thread(new ThreadStart(ShowForm));
            // WinForms controls need a single-threaded apartment.
            _tFormLunchThread.SetApartmentState(ApartmentState.STA);
            _tFormLunchThread.Start();
            // Blocks until ShowForm has run its construction step, so a CloseForm called right
            // after ShowLoading finds the instance when construction succeeded.
            _evtSplashCreated.WaitOne();
            }
            
        }

        public static void CloseForm() 
        {
            try
            {
                if (_oSplash != null)
                {

                    // Close is called directly only when the handle exists and the caller is on
                    // the form's thread; any other case must marshal the call.
                    if (_oSplash.IsHandleCreated && !_oSplash.InvokeRequired)
                    {
                        _oSplash.Close();
                        _oSplash = null;
                    }
                    else
                    {

                        Debug.WriteLine("Waiting for splash form handle...");
                        // BeginInvoke needs a created handle, so this waits for it using the
                        // helper with 5; when the wait fails, the thrown exception leads to the
                        // abort path below.
                        if (sxGeneralHelper.WaitForHandle(_oSplash, 5))
                        {
                            Debug.WriteLine("Closing Splash form...");
                            // Queues Close on the splash thread and returns without waiting for it
                            // to run.
                            _oSplash.BeginInvoke(new _dlgCloseForm(_oSplash.Close));
                            _oSplash = null;
                        }
                        else
                        {
                            throw new Exception();
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Debug.WriteLine("An error occured while waiting for splash form handle.\n" + ex.Message);
                    // Last resort: aborting the launch thread ends its modal loop. If the abort
                    // itself fails, a new exception is thrown to the caller.
                    _tFormLunchThread.Abort();
                }
                catch 
                {
                    throw new Exception("Failed to force close loading form");
                }
            }
        }

    
        public frmSplash()
        {
            InitializeComponent();
        }

        private void frmSplash_Load(object sender, EventArgs e)
        {
            timer1.Start();
        }

        private void frmSplash_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
        }

        /// <summary>
        /// Runs every 1000 ms. The counter wraps from 3 back to 0, so the label cycles "", ".",
        /// "..", "...". For example, a counter at 3 becomes 4, is reset to 0, and the label goes
        /// blank.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DotesNumber++;
            if (DotesNumber > 3) DotesNumber = 0;
            switch (DotesNumber)
            {
                 case 0:
                       lblDotes.Text = "";
                       break;
                 case 1:
                       lblDotes.Text = ".";
                       break;
                 case 2:
                       lblDotes.Text = "..";
                       break;
                 case 3:
                       lblDotes.Text = "...";
                       break;
            }
            try
            {
                // Each tick re-asserts top-level, topmost and focus; any exception from these
                // calls is ignored so the animation keeps running.
                this.TopLevel = true;
                this.TopMost = true;
                this.BringToFront();
                this.Activate();
                this.Focus();
            }
            catch 
            {
                
            }
        }
    }
}
