/*
 * Runs an external LicCodecHP.exe through CMDProcess. Each public call first runs
 * VBC6_SettingsInitial, which resets the shared result and done flag and resolves the executable
 * path. It then builds a quoted command string and starts a process. CodeStr and DeCodeStr
 * subscribe _oProcess_evntProcessOutput and wait, through waitFlag, up to two seconds for it to
 * set the done flag. PrintVBCodecStyle starts the process and returns at once. One process field
 * is reused across calls, and CodeStr and PrintVBCodecStyle start nothing while the previous
 * process still reports running.
 */
using System;
using CalnoRix;
using CalnoRix.General;

namespace CalnoRix.Crypto
{
    public class mdlCodec3
    {

        /// <summary>
        /// Shared by every call; its bRunning state decides whether CodeStr and PrintVBCodecStyle
        /// create a new process.
        /// </summary>
        private CMDProcess iVBC6Process;
        private String VBCFilePath;
        private String VBCClassName;
        private String VBCClassMethod;
        private String VBCResultString;
        /// <summary>
        /// Set by the output handler and cleared by VBC6_SettingsInitial; waitFlag polls it.
        /// </summary>
        private Boolean bVBCActionEnd;

        private string _sVBExecutablePath;
        public String sVBExecutablePath
        {
            get
            {
                return _sVBExecutablePath;
            }
            set
            {
                _sVBExecutablePath = value;
            }
        }

        public mdlCodec3()
        {
            iVBC6Process = null;
        }

        /// <summary>
        /// The encoded value is not taken from process output. It is read back from
        /// HKLM\SOFTWARE\CalnoRixNetwork, value DES_Value. Returns null if a codec process is
        /// already running.
        /// </summary>
        public String CodeStr(String sValue)
        {
            String sCodeString;

            Microsoft.Win32.RegistryKey _oReg;

            if(VBC6_SettingsInitial()==false)return null;

            // The value is wrapped in quotes without escaping, e.g. abc gives CODE "abc".
            sCodeString = "CODE \"" + sValue + "\"";
            if (iVBC6Process == null || iVBC6Process.bRunning == false)
            {
                iVBC6Process = new CMDProcess(VBCFilePath, sCodeString);
                iVBC6Process.evntProcessOutput += new CMDProcess.dlgProcessOutput(_oProcess_evntProcessOutput);
                iVBC6Process.Start();
                // Gives the process up to two seconds before the value is read back.
                waitFlag();

                _oReg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\CalnoRixNetwork");

                return (String)_oReg.GetValue("DES_Value", null);
            }

            return null;
        }
        private void waitFlag()
        {
            DateTime iTimeStart = DateTime.Now;

            while (bVBCActionEnd == false)
            {
                // Spins without sleeping until the flag is set or two seconds have passed since
                // the start.
                if (iTimeStart.AddSeconds(2.0) < DateTime.Now) break;
            }

        }
        public void PrintVBCodecStyle(String sLicFilePath,String sValue)
        {
            String sCodeString;

            if (VBC6_SettingsInitial() == false) return;

            // For example, value abc and path lic.dat give CODE "abc" PATH "lic.dat".
            sCodeString = "CODE \"" + sValue + "\" PATH \"" + sLicFilePath + "\"";


            if (iVBC6Process == null || iVBC6Process.bRunning == false)
            {
                iVBC6Process = new CMDProcess(VBCFilePath, sCodeString);

                if (iVBC6Process.oStartInfo != null)
                {
                    iVBC6Process.oStartInfo.UseShellExecute = false;
                }
                iVBC6Process.Start();


            }
        }

        public String DeCodeStr(String sValue)
        {
            String sCodeString;

            if (VBC6_SettingsInitial() == false) return null;
            // Produces DECODE "class" "method" "value", each field quoted in turn.
            sCodeString = String.Format("DECODE \"{0}\" \"{1}\" \"{2}\"",VBCClassName,VBCClassMethod, sValue); 

            if (iVBC6Process == null || iVBC6Process.bRunning == false)
            {
                iVBC6Process = new CMDProcess(VBCFilePath, sCodeString);
            }
            // The handler is subscribed each call, including when an existing process object is
            // reused.
            iVBC6Process.evntProcessOutput+=new CMDProcess.dlgProcessOutput(_oProcess_evntProcessOutput);

            iVBC6Process.Start();
            waitFlag();

            // Null if no output arrived within the wait, since VBC6_SettingsInitial cleared it.
            return VBCResultString;
        }

        public void _oProcess_evntProcessOutput(String Text, Boolean bError)
        {
            // Any output text becomes the result; bError is not checked.
            VBCResultString = Text;
            bVBCActionEnd = true;
        }

        private Boolean VBC6_SettingsInitial()
        {
            // Clearing the result and flag here is what lets waitFlag and the callers detect fresh
            // output from this call.
            VBCResultString = null;
            bVBCActionEnd = false;
            Boolean ReturnStatus = true;
            if (String.IsNullOrEmpty(_sVBExecutablePath))
            {
                System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
                String FullName = a.GetName().FullName;
                String strLocation;



                strLocation = a.Location;

                // Default location is the directory of the executing assembly, with a separator
                // appended.
                strLocation = System.IO.Path.GetDirectoryName(strLocation)+"\\";
                                           
               VBCFilePath =  strLocation + "LicCodecHP.exe";
            }
            else
            {
                // The configured path is joined without a separator, so "C:\Tools\" gives
                // "C:\Tools\LicCodecHP.exe" but "C:\Tools" gives "C:\ToolsLicCodecHP.exe".
                VBCFilePath = _sVBExecutablePath + "LicCodecHP.exe";
            }

            if (System.IO.File.Exists(VBCFilePath) == false)
            {
                throw new Exception("VBCcodec.xml does not exited!!");

            }

            // The method either throws above or returns true.
            ReturnStatus = true;
            return ReturnStatus;
        }

    }
}
