using System;
using System.Management;
using System.Threading;

namespace CalnoRix.Servers
{
    public delegate void dlgGeneral();

    /// <summary>
    /// Lets the caller adjust the ConnectionOptions (credentials, authentication) before a WMI
    /// connection is made.
    /// </summary>
    public delegate void dlgAdjestWMIConnection(ConnectionOptions oConnectionOptions);

    /// <summary>
    /// Base of the remote command classes: holds the protocol of the server they work on and the
    /// last error, which the commands report instead of throwing.
    /// </summary>
    public class sxCommandsBase
    {
        protected sxProtocolBase _oProtocolBase;
        protected string _sLastError;

        public sxCommandsBase()
        {
        }

        public sxCommandsBase(sxProtocolBase oProtocol)
        {
            _oProtocolBase = oProtocol;
        }

        /// <summary>
        /// The error of the last command, empty or null when it succeeded.
        /// </summary>
        public string sLastError
        {
            get { return _sLastError; }
        }

        /// <summary>
        /// Loads the commands' data; derived classes override it and call the base first.
        /// </summary>
        protected virtual void Init()
        {
            _sLastError = "";
        }

        /// <summary>
        /// Runs Init on a thread-pool thread and returns at once.
        /// </summary>
        protected void InitAsync()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o) { Init(); }));
        }
    }
}
