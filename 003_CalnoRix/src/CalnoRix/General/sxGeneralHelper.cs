using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace CalnoRix.General
{
    /// <summary>
    /// Helpers for calling controls from worker threads.
    /// </summary>
    public static class sxGeneralHelper
    {
        /// <summary>
        /// Called first in a control method: when the caller is not on the control's thread, the
        /// calling method is queued (BeginInvoke) on the control's thread with the given
        /// arguments and true is returned, so the caller returns at once. Otherwise false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QueueSafeInvoke(Control oControl, params object[] args)
        {
            if (oControl == null || !oControl.InvokeRequired)
                return false;
            MethodBase oMethod = new StackFrame(1).GetMethod();
            oControl.BeginInvoke(new MethodInvoker(delegate { oMethod.Invoke(oControl, args); }));
            return true;
        }

        /// <summary>
        /// Waits up to iSeconds for the control's window handle; true when it exists.
        /// </summary>
        public static bool WaitForHandle(Control oControl, int iSeconds)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(iSeconds);
            while (!oControl.IsHandleCreated)
            {
                if (oControl.IsDisposed || DateTime.Now > dtEnd)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
