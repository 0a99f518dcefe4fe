using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;

namespace CalnoRix.General
{
    /// <summary>
    /// Runs the current thread as another Windows account (LogonUser + impersonation) until
    /// UndoImpersonation; plus SecureString helpers.
    /// </summary>
    public class sxImpersonator
    {
        private string _sUserName;
        private string _sDomain;
        private SecureString _oPassword;
        private WindowsImpersonationContext _oContext = null;

        public sxImpersonator(string sUserName, string sDomain, SecureString oPassword)
        {
            _sUserName = sUserName;
            _sDomain = sDomain;
            _oPassword = oPassword;
        }

        /// <summary>
        /// True when the thread now runs as the account.
        /// </summary>
        public bool Impersonate()
        {
            IntPtr hToken = IntPtr.Zero;
            try
            {
                if (CalnoRix.API.sxAdvApi32.LogonUser(_sUserName, _sDomain, SecureStringToString(_oPassword),
                        (int)CalnoRix.API.sxAdvApi32.e_LOGON_TYPE.LOGON32_LOGON_INTERACTIVE,
                        (int)CalnoRix.API.sxAdvApi32.e_LOGON_TYPE.LOGON32_PROVIDER_DEFAULT, ref hToken) == 0)
                    return false;
                // WindowsIdentity keeps its own duplicate of the token.
                using (WindowsIdentity oIdentity = new WindowsIdentity(hToken))
                    _oContext = oIdentity.Impersonate();
                return true;
            }
            finally
            {
                if (hToken != IntPtr.Zero)
                    CloseHandle(hToken);
            }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        public void UndoImpersonation()
        {
            if (_oContext != null)
            {
                _oContext.Undo();
                _oContext = null;
            }
        }

        public static string SecureStringToString(SecureString oSecure)
        {
            if (oSecure == null)
                return null;
            IntPtr pStr = Marshal.SecureStringToGlobalAllocUnicode(oSecure);
            try
            {
                return Marshal.PtrToStringUni(pStr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pStr);
            }
        }

        public static SecureString StringToSecureString(string sValue)
        {
            SecureString oSecure = new SecureString();
            if (sValue != null)
            {
                foreach (char c in sValue)
                    oSecure.AppendChar(c);
            }
            oSecure.MakeReadOnly();
            return oSecure;
        }
    }
}
