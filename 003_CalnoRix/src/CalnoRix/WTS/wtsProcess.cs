/*
 * Holds one process as reported by a session-based enumeration: session ID, PID, name, owner SID
 * and an optional machine name. The two constructors differ only in storing the machine name and
 * in the label used for PID 0. Values are fixed at construction and exposed through read-only
 * properties. GetObjectInfo formats them as tab-indented text.
 */
using System;
using System.Security.Principal;
using System.Text;
namespace CalnoRix.WTS
{
    public class wtsProcess
    {
        int iSession = 0;
        int iP = 0;
        string sP = null;
        /// <summary>
        /// Stays null when the constructor gets IntPtr.Zero for the SID.
        /// </summary>
        SecurityIdentifier oS = null;
        /// <summary>
        /// Stays null when the four-argument constructor is used.
        /// </summary>
        string sM = null;

        /// <summary>
        /// For PID 0 the given name is ignored and "{SYSTEM}" is stored. The SID pointer is read
        /// here, so it only has to stay valid during construction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public wtsProcess(int iSessionID, int iPID, string sName, IntPtr pSID)
        {
            sM = null;
            iSession = iSessionID;
            iP = iPID;

            if (iPID == 0)
            {
                sP = "{SYSTEM}";
            }
            else
            {
                sP = sName;
            }

            if (pSID != IntPtr.Zero)
            {
                oS = new SecurityIdentifier(pSID);
            }
        }

        /// <summary>
        /// Same as the other constructor, except that it keeps sMachine and labels PID 0 as "System
        /// Idle".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public wtsProcess(int iSessionID, int iPID, string sName, IntPtr pSID, string sMachine)
        {
            sM = sMachine;
            iSession = iSessionID;
            iP = iPID;

            if (iPID == 0)
            {
                sP = "System Idle";
            }
            else
            {
                sP = sName;
            }

            if (pSID != IntPtr.Zero)
            {
                oS = new SecurityIdentifier(pSID);
            }
        }

        #region PROPERTIES

        public int iSessionID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return iSession;
            }
        }

        public int iPID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return iP;
            }
        }

        public string sProcName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return sP;
            }
        }

        public SecurityIdentifier oSID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return oS;
            }
        }

        public string sMachine
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return sM;
            }
        }

        #endregion PROPERTIES

        /// <summary>
        /// Builds four lines, each starting with a tab and ending with a newline; for example PID 4
        /// named "System" gives "\tPID: 4" then "\tProcName: System". A null machine prints nothing
        /// after "machine: ". The SID is not included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetObjectInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("\tPID: {0}", iP));
            sb.AppendLine(string.Format("\tProcName: {0}", sP));
            sb.AppendLine(string.Format("\tSessionID: {0}", iSessionID));
            sb.AppendLine(string.Format("\tmachine: {0}", sMachine));
            return sb.ToString();
        }
    }
}
