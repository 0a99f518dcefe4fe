/*
 * Represents one check (a web service reply, a Windows service lookup, or a folder's existence and
 * write access) and exposes its outcome as bindable image, message and result properties. A
 * constructor overload stores only the settings its check type needs, and InitPostCheck puts the
 * object in Pending. RunCheck, usually started on its own thread through RunCheckAsync, dispatches
 * on eCheckType, turns the returned value or the thrown message into a status through SetStatus,
 * and then signals the ManualResetEvent it was given. SetStatus updates the image, message, result
 * and error fields together and raises evtOnPropertyChanged on the calling thread, so listeners
 * must marshal to the UI themselves.
 */
using System;
using System.Drawing;
using EvlaRen.Properties;
using EvlaRen.WebService2Check;
using CalnoRix.Collections;
using CalnoRix.Servers;
using System.Threading;

namespace EvlaRen
{
    public class sxPostCheck : sxBindableObject
    {
        /// <summary>
        /// Pending is set at construction and stays until RunCheck finishes; SetStatus gives both
        /// Pending and Fail the nok image.
        /// </summary>
        public enum e_CheckResult
        {
            Pending,
            Fail,
            Success
        }
        /// <summary>
        /// The numeric value of each member becomes sLastErrNumber on Fail: 0 for typWebService, 1
        /// for typWindowsService, 2 for typFolderPermission.
        /// </summary>
        public enum e_CheckType
        {
            typWebService,
            typWindowsService,
            typFolderPermission
        }
        /// <summary>
        /// Only typWrite and typReadWrite trigger the test-file write; typRead checks that the
        /// folder exists and nothing more.
        /// </summary>
        public enum e_CheckPermissionType
        {
            typReadWrite,
            typRead,
            typWrite
        }

        #region event
        /// <summary>
        /// Raised from SetStatus on whichever thread called it, which after RunCheckAsync is the
        /// worker thread; during construction no handler is attached yet.
        /// </summary>
        public delegate void dlgSomePropertyChanged(sxPostCheck oPostCheck);
        public event dlgSomePropertyChanged evtOnPropertyChanged;
        #endregion
        #region Public members
        public Image imgStatus
        {
            get { return _imgStatus; }
            set { _imgStatus = value; }
        }
        public e_CheckType eCheckType
        {
            get { return _eCheckType; }
            set { _eCheckType = value; }
        }
        public string sDisplayText
        {
            get { return _sDisplayText; }
            set { _sDisplayText = value; }
        }
        public string sMessage
        {
            get { return _sMessage; }
            set { _sMessage = value; }
        }
        public e_CheckResult eCheckResult
        {
            get { return _eCheckResult; }
            set { _eCheckResult = value; }
        }        
        /// <summary>
        /// The link text and the error number that ucPostCheckProgress's link column binds; both
        /// are set on Fail only, the number being the check type's.
        /// </summary>
        public string sCheckForSolutionOnline
        {
            get { return _sCheckForSolutionOnline; }
        }
        public string sLastErrNumber
        {
            get { return _sLastErrNumber; }
        }
        #endregion
        #region Public constrctors
        /// <summary>
        /// The check type argument is not matched against the overload: eCheckType alone picks
        /// which check runs, and the settings of the other overloads stay null or default.
        /// </summary>
        public sxPostCheck(e_CheckType e_CheckType, string sDisplayText, string sWebServiceURL, string sWebServiceIsOnlineMethodName)
        {
            InitPostCheck(e_CheckType, sDisplayText);
            _sWebServiceURL = sWebServiceURL;
            _sWebServiceIsOnlineMethodName = sWebServiceIsOnlineMethodName;
        }
        public sxPostCheck(e_CheckType e_CheckType, string sDisplayText, string sServiceName, bool bStartIfStoped)
        {
            InitPostCheck(e_CheckType, sDisplayText);
            _sServiceName = sServiceName;
            _bServiceStartIfStoped = bStartIfStoped;
        }
        public sxPostCheck(e_CheckType e_CheckType, string sDisplayText, string sFolderPath, e_CheckPermissionType e_CheckPermissionType)
        {
            InitPostCheck(e_CheckType, sDisplayText);
            _sFolderPath = sFolderPath;
            _eCheckPermissionType = e_CheckPermissionType;
        }
        public sxPostCheck(e_CheckType e_CheckType, string sDisplayText)
        {
            InitPostCheck(e_CheckType, sDisplayText);
        }
        #endregion
        #region private members
        private string _sWebServiceURL;
        private string _sWebServiceIsOnlineMethodName;
        private string _sFolderPath;
        private string _sServiceName;
        private bool _bServiceStartIfStoped;

        private Image _imgStatus;
        private e_CheckType _eCheckType;
        /// <summary>
        /// Constructors other than the folder overload leave this at typRead.
        /// </summary>
        private e_CheckPermissionType _eCheckPermissionType = e_CheckPermissionType.typRead;
        private string _sDisplayText;
        private string _sMessage;
        private e_CheckResult _eCheckResult;
        private string _sCheckForSolutionOnline;
        private string _sLastErrNumber;
        #endregion
        #region private methods
        /// <summary>
        /// SetStatus runs before eCheckType is assigned, which does not matter because the error
        /// number is filled only on Fail. SetStatus also replaces the empty image with nok at once,
        /// since every result other than Success gets nok.
        /// </summary>
        private void InitPostCheck(e_CheckType e_CheckType, string sDisplayText)
        {
            imgStatus = Resources.EmptyImage;
            SetStatus(e_CheckResult.Pending, null);
            eCheckType = e_CheckType;
            this.sDisplayText = sDisplayText;
        }
        /// <summary>
        /// Each call starts a new thread and passes oMan through unchanged to RunCheck.
        /// </summary>
        public void RunCheckAsync(object oMan)
        {
            Thread th = new Thread(RunCheck);
            th.Start(oMan);
        }
        /// <summary>
        /// A type outside the three cases leaves the result Pending but still signals the event.
        /// </summary>
        public void RunCheck(object oMan)
        {
            ManualResetEvent man = oMan as ManualResetEvent; 
            try
            {
                switch (eCheckType)
                {
                    // A false result ends as Fail as well; a check with a reason throws it as the message.
                    case e_CheckType.typFolderPermission: SetStatus(CheckFolderPermission() ? e_CheckResult.Success : e_CheckResult.Fail, null);
                        break;
                    case e_CheckType.typWindowsService: SetStatus(CheckWindowsService() ? e_CheckResult.Success : e_CheckResult.Fail, null);
                        break;
                    case e_CheckType.typWebService: SetStatus(CheckWebService() ? e_CheckResult.Success : e_CheckResult.Fail, null);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                SetStatus(e_CheckResult.Fail, ex.Message );
            }
            finally
            {
                // Signaling in finally releases a waiter whether the check returned or threw.
                if (oMan != null) man.Set();
            }
        }

        /// <summary>
        /// Returns true or throws, never false. A missing service throws with a message, and the
        /// return value of the start request is not used, so a service that is found passes unless
        /// starting it throws.
        /// </summary>
        private bool CheckWindowsService()
        {
            bool bCheck = false;
            sxServiceCommands sXServiceCommand = null;
            try
            {
                sXServiceCommand = new sxServiceCommands();
                sxService oService = sXServiceCommand.GetService(_sServiceName);
                if (oService != null)
                {
                    if (_bServiceStartIfStoped) sXServiceCommand.StartServiceAndWiat(_sServiceName, 5000);
                    bCheck = true;
                }
                else
                {
                    throw new Exception("Failed to initialize '" + _sServiceName + "' service.");
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sXServiceCommand != null) sXServiceCommand.Dispose();
            }
            return bCheck;
        }
        /// <summary>
        /// Like the service check, this returns true or throws; the URL is set on the proxy before
        /// the call so that the configured endpoint is the one queried.
        /// </summary>
        private bool CheckWebService()
        {
            bool bCheck = false;
            SecReportWS ws = null;
            try
            {
                ws = new SecReportWS();
                ws.Url = _sWebServiceURL;
                string sResult = ws.IsConnectedAndOnline();
                // An empty reply, or "true" in any letter case, counts as online. Any other text is
                // the service's reason and is reported as Fail, and a null reply throws as well.
                if (sResult == string.Empty || sResult.ToLower() == "true") bCheck = true;
                else throw new Exception(sResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (ws != null) ws.Dispose();
            }
            return bCheck;
        }
        /// <summary>
        /// Returns false only when write access was requested and the test file could not be
        /// confirmed. A missing folder throws, and so does a failure inside WriteAllText, which
        /// reaches RunCheck as a Fail message.
        /// </summary>
        private bool CheckFolderPermission()
        {
            bool bCheck = false, bWrite = false;
            try
            {
                if (System.IO.Directory.Exists(_sFolderPath))
                {
                    bCheck = true;
                    //check write permission
                    if (!_sFolderPath.EndsWith("\\")) _sFolderPath += "\\";
                    if (_eCheckPermissionType == e_CheckPermissionType.typWrite || _eCheckPermissionType == e_CheckPermissionType.typReadWrite)
                    {
                        // A fresh GUID name keeps the test file from colliding with existing files
                        // or with another check on the same folder.
                        string fileName = Guid.NewGuid()+".txt";            
                        System.IO.File.WriteAllText(_sFolderPath + fileName, " ");
                        if (System.IO.File.Exists(_sFolderPath + fileName)) 
                        {
                            bWrite= true;
                            // A failed delete is swallowed, so the check still passes and the test
                            // file may stay behind.
                            try { System.IO.File.Delete(_sFolderPath + fileName); } catch{ }
                        }
                    }
                    //write permission was requested: its result decides
                    if (_eCheckPermissionType == e_CheckPermissionType.typWrite || _eCheckPermissionType == e_CheckPermissionType.typReadWrite)
                    {
                        return bWrite;
                    }
                    else return bCheck;
                }
                // A missing folder throws, and its message is reported as Fail.
                throw new Exception("Folder '" + _sFolderPath + "' was not found.");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// A null message falls back to the result's name: Fail with null gives sMessage "Fail",
        /// while a thrown reason replaces that text. The link text and error number are cleared for
        /// every result but Fail. The event fires last, so handlers see all fields already updated.
        /// </summary>
        private void SetStatus(e_CheckResult eCheckResult , string sMessage)
        {
            imgStatus = (eCheckResult == e_CheckResult.Success) ? Resources.ok : Resources.nok;
            this.sMessage = (sMessage == null) ? eCheckResult.ToString() : sMessage;
            this.eCheckResult = eCheckResult;
            _sCheckForSolutionOnline = (eCheckResult == e_CheckResult.Fail) ? "Check for Solution Online" : string.Empty;
            _sLastErrNumber = (eCheckResult == e_CheckResult.Fail) ? ((int)_eCheckType).ToString() : string.Empty;

            if (evtOnPropertyChanged != null) evtOnPropertyChanged(this);
        }
        #endregion
    }

}
