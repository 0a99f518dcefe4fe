/*
 * Tracks whether a named server is reachable and exposes that state for binding. Subclasses
 * override GetAvailabilityStatus to probe the server; UpdateAvailabilityStatus calls it either
 * directly, on a short-lived thread, or repeatedly from a background loop. When the result differs
 * from the stored status, the new value is stored, AvailabilityStatusChanged is raised with the
 * name, status and matching icon, and two property-change notifications follow. The loop runs
 * while _bAvailabilityThread_Active is true, so clearing that flag is how it is stopped.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Net.Sockets;
using CalnoRix.Collections;
using System.Diagnostics;
using libCalnoRixCommon.Properties;

namespace CalnoRix.Servers
{
    public class sxProtocolBase : sxBindableObject
    {
        #region "Sonstiges" :D

        public delegate void AvailabilityStatusChangedHandler(object sender, AvailabilityStatusChangedEventArgs e);
        public event AvailabilityStatusChangedHandler AvailabilityStatusChanged;

        protected virtual void onAvailabilityStatusChanged(e_Availability_Status NewStatus)
        {
            if (AvailabilityStatusChanged != null)
                AvailabilityStatusChanged(this, new AvailabilityStatusChangedEventArgs(_sServerName, imgServerIcon, NewStatus));
        }

        /// <summary>
        /// When bAsync is false, the probe runs on the calling thread before the constructor
        /// returns. Because the probe is virtual, a subclass override runs before the subclass
        /// constructor body has run.
        /// </summary>
        public sxProtocolBase(string sServerName, bool bAsync)
        {
            this._sServerName = sServerName;

            if (!bAsync) UpdateAvailabilityStatus();
            else UpdateAvailabilityStatusNow();

            ConstructorFinished();
        }

        public sxProtocolBase(string sServerName, int Update_Availability_Interval_In_Seconds)
        {
            this._sServerName = sServerName;

            StartAvailabilityLoop(Update_Availability_Interval_In_Seconds);

            ConstructorFinished();
        }        
        
        /// <summary>
        /// A non-null icon set replaces the defaults; with null, ConstructorFinished installs the
        /// built-in resource icons instead.
        /// </summary>
        public sxProtocolBase(string sServerName, int Update_Availability_Interval_In_Seconds, sxAvailabilitysIconSet Server_Icons)
        {
            this._sServerName = sServerName;

            StartAvailabilityLoop(Update_Availability_Interval_In_Seconds);

            if (Server_Icons != null)
                this.oServerIcons = Server_Icons;
            else
                ConstructorFinished();
        }

        /// <summary>
        /// Only clears the flag; the loop thread notices it after its current sleep and then exits.
        /// </summary>
        ~sxProtocolBase()
        {
            _bAvailabilityThread_Active = false;
        }

        public virtual void Dispose()
        {
            StopAvailabiltyThread();
        }

        /// <summary>
        /// Does not wait for the thread; it ends once its current sleep finishes, so it can take up
        /// to one interval.
        /// </summary>
        public void StopAvailabiltyThread()
        {
            this._bAvailabilityThread_Active = false;
        }

        /// <summary>
        /// Example: an interval of 30 probes once immediately on a separate thread, then the loop
        /// waits 30000 ms between probes. With 0 or less, no loop thread starts, but the flag stays
        /// true, so later calls return at the guard.
        /// </summary>
        public void StartAvailabilityLoop(int iInterval)
        {
            if (_bAvailabilityThread_Active) return;

            _bAvailabilityThread_Active = true;

            this._iAvailabilityUpdateInterval = iInterval;

            UpdateAvailabilityStatusNow();     

            if (_iAvailabilityUpdateInterval>0)
            {
                _oAvailabilityUpdateThread = new Thread(new ThreadStart(_fAvailabilityThread));
                _oAvailabilityUpdateThread.IsBackground = true;
                _oAvailabilityUpdateThread.Start();
            }
        }

        /// <summary>
        /// Unlike the loop thread, this thread is not marked as background.
        /// </summary>
        protected void UpdateAvailabilityStatusNow()
        {
            Thread oThread = new Thread(new ThreadStart(UpdateAvailabilityStatus));
            oThread.Start();
        }

        public void UpdateAvailabilityStatusNow_NotAsync()
        {
            UpdateAvailabilityStatus();
        }

        public e_Availability_Status eAvailabilityStatus
        {
            get
            {
                return _eAvailabilityStatus;
            }
        }

        /// <summary>
        /// Any value outside the three known states yields null.
        /// </summary>
        public Image imgServerIcon
        {
            get
            {
                switch (_eAvailabilityStatus)
                {
                    case e_Availability_Status.OFFLINE:
                        return oServerIcons._imgServerIconOffline;
                    case e_Availability_Status.ONLINE:
                        return oServerIcons._imgServerIconOnline;
                    case e_Availability_Status.UKNOWN:
                        return oServerIcons._imgServerIconUnknown; 
                    default:
                        return null;
                }
            }
        }

        public string sLastError
        {
            get
            {
                return _sLastError;
            }
        }

        public string sServerName
        {
            get
            {
                return _sServerName;
            }
        }

        private void ConstructorFinished()
        {
            oServerIcons = new sxAvailabilitysIconSet();
            
            oServerIcons._imgServerIconOffline = Resources.ADComputer_Red_16;
            oServerIcons._imgServerIconOnline = Resources.ADComputer_Green_16;
            oServerIcons._imgServerIconUnknown = Resources.ADComputer_Faded16;
        }

        #endregion

        #region "Availability"

        /// <summary>
        /// UKNOWN is 0, the default that _eAvailabilityStatus starts with.
        /// </summary>
        public enum e_Availability_Status
        {
            UKNOWN = 0,
            ONLINE = 1,
            OFFLINE = 2
        }

        public class AvailabilityStatusChangedEventArgs : EventArgs
        {

            public e_Availability_Status eNewStatus;
            public string sServerName;
            public Image imgServer;

            public AvailabilityStatusChangedEventArgs(string ServerName, Image Icon, e_Availability_Status NewStatus)
            {
                eNewStatus = NewStatus;
                sServerName = ServerName;
                this.imgServer = Icon;
            }
        }

        /// <summary>
        /// Only a change notifies, so a probe that returns UKNOWN while the status is still UKNOWN
        /// raises nothing. The event is raised before the property-change notifications.
        /// </summary>
        private void UpdateAvailabilityStatus()
        {
            e_Availability_Status eNewStatus = GetAvailablityStatus();

            if (eNewStatus != this._eAvailabilityStatus)
            {
                this._eAvailabilityStatus = eNewStatus;

                onAvailabilityStatusChanged(eNewStatus);

                FirePropertyChanged("eAvailabilityStatus");
                FirePropertyChanged("AvailabilityStatusChangedEventArgs");
            }
        }

        private object oObjectLock = new Object();
        public sxAvailabilitysIconSet oServerIcons;
        private int _iAvailabilityUpdateInterval = 0;  
        private Thread _oAvailabilityUpdateThread;
        private bool _bAvailabilityThread_Active = false;
   
        protected e_Availability_Status _eAvailabilityStatus = e_Availability_Status.UKNOWN;
        protected string _sServerName;
        protected string _sLastError;

        /// <summary>
        /// Sleeps first because StartAvailabilityLoop has already probed once. The flag is checked
        /// only after each sleep.
        /// </summary>
        private void _fAvailabilityThread()
        {
            Debug.WriteLine("Availability loop started for " + _sServerName);

            Thread.Sleep(_iAvailabilityUpdateInterval * 1000);

            while (_bAvailabilityThread_Active)
            {
                UpdateAvailabilityStatus();
                Thread.Sleep(_iAvailabilityUpdateInterval * 1000);
            }
        }

        /// <summary>
        /// Forwards to the virtual probe so subclass overrides are used.
        /// </summary>
        private e_Availability_Status GetAvailablityStatus()
        {
            e_Availability_Status eStatus = GetAvailabilityStatus();
            return eStatus;
        }

        /// <summary>
        /// The base version records a message in _sLastError and reports UKNOWN; subclasses
        /// override it to perform the real check.
        /// </summary>
        protected virtual e_Availability_Status GetAvailabilityStatus()
        {
            _sLastError = "GetAvailabilityStatus is not available for this server";
            return e_Availability_Status.UKNOWN;
        }

        #endregion

    }
}
