/*
 * Reads operating system and logon session details through WMI. wmiOperatingSystem wraps one
 * Win32_OperatingSystem object and reads each property on demand, turning any failure into a
 * fallback such as Unknown, N/A or DateTime.MinValue. wmiStaticOperatingSystem queries the local
 * machine once and copies every property of that wrapper into public fields. wmiLogonSession holds
 * an id, account name and start time, and its static EnumLogonSessions builds those records from
 * Win32_LogonSession objects and their related accounts. Time parsing and encoding are handed to
 * wmiHelperFunctions.
 */
using System;
using System.Management;
using System.Runtime.CompilerServices;

namespace CalnoRix.WMI
{
    /// <summary>
    /// Every property reads the wrapped ManagementObject at call time, so each access repeats the
    /// lookup. A null object makes each property fall back through its catch.
    /// </summary>
    public class wmiOperatingSystem
    {
        private ManagementObject wmiObject;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public wmiOperatingSystem(ManagementObject wmiMO) 
        {

            wmiObject = wmiMO;

        }

        public string OSCaption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A missing or null property makes ToString throw, and the catch turns that into
                // the fallback text.
                try
                {
                    return wmiObject["Caption"].ToString();

                }
                catch
                {
                    return "Unknown";
                }
            }

        }

        public string CountryCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return wmiObject["CountryCode"].ToString();

                }
                catch
                {
                    return "N/A";
                }
            }
        }

        public string ServicePack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                 // Both a null CSDVersion and a failed read yield N/A.
                 try
                 {
                     string sServicePack = wmiObject["CSDVersion"].ToString();
                     if (sServicePack == null)
                     {
                         sServicePack = "N/A";
                     }
                     
                     return sServicePack;

                 }
                 catch
                 {
                     return "N/A";
                 }
            }

        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                 try
                 {
                     return wmiObject["Description"].ToString();

                 }
                 catch
                 {
                     return "N/A";
                 }
                
            }

        }

        public DateTime InstallDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // The WMI datetime string is converted by wmiHelperFunctions.ConvertWmiTime. A
                    // null property or a failed conversion yields DateTime.MinValue, which callers
                    // can test for as an unknown date.
                    string sMWIInstallData = wmiObject["InstallDate"].ToString();
                    if (sMWIInstallData == null)
                    {
                        return DateTime.MinValue;
                    }

                    return wmiHelperFunctions.ConvertWmiTime(sMWIInstallData);

                }
                catch
                {

                    return DateTime.MinValue;
                }
            }

        }

        public DateTime LastBootUpTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    string sMWILastBootUpTime = wmiObject["LastBootUpTime"].ToString();
                    if (sMWILastBootUpTime == null)
                    {
                        return DateTime.MinValue;
                    }

                    return wmiHelperFunctions.ConvertWmiTime(sMWILastBootUpTime);

                }
                catch
                {

                    return DateTime.MinValue;
                }
            }
        }

        public DateTime LocalDateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    string sMWILocalDateTime = wmiObject["LocalDateTime"].ToString();
                    if (sMWILocalDateTime == null)
                    {
                        return DateTime.MinValue;
                    }

                    return wmiHelperFunctions.ConvertWmiTime(sMWILocalDateTime);

                }
                catch
                {

                    return DateTime.MinValue;
                }
            }
        }

        public TimeSpan UpTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Uses two fresh reads. If only LastBootUpTime falls back to MinValue, the span
                // covers nearly the whole DateTime range; if both fall back, it is zero.
                TimeSpan span = this.LocalDateTime - this.LastBootUpTime;
                return span;
            }

        }

        public string Locale
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    string sLoc = wmiObject["Locale"].ToString();
                    // Locale is held as a hexadecimal string, so base 16 parsing turns 0010 into
                    // 16. Values from 8000 up parse as a negative Int16 that the UInt16 cast maps
                    // back, so 8000 gives -32768 and then 32768.
                    Int16 iLoc = System.Convert.ToInt16(sLoc, 16);
                    return wmiHelperFunctions.WmiEncode((UInt16)iLoc);

                }
                catch
                {
                    return "Unknown";
                }

            }
        }

        public string Organization
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return wmiObject["Organization"].ToString();

                }
                catch
                {
                    return "N/A";
                }

            }

        }

        public string OSLanguage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // Unboxing to UInt32 needs the boxed value to be exactly that type. Any other
                    // type, or null, ends in the catch and returns Unknown.
                    return wmiHelperFunctions.WmiEncode((UInt32)wmiObject["OSLanguage"]);

                }
                catch
                {
                    return "Unknown";
                }

            }

        }

        public string RegisteredUser
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return wmiObject["RegisteredUser"].ToString();

                }
                catch
                {
                    return "N/A";
                }
            }
        }

        public string SystemDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return wmiObject["SystemDirectory"].ToString();

                }
                catch
                {
                    return "Unknown";
                }

            }

        }

        public string WindowsDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return wmiObject["WindowsDirectory"].ToString();

                }
                catch
                {
                    return "Unknown";
                }

            }

        }

        public string OSVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    return wmiObject["Version"].ToString();
                }
                catch
                {
                    return "Unknown";
                }
            }

        }


    }

    /// <summary>
    /// Snapshot of the local operating system. Values are read once in the constructor and kept in
    /// plain public fields that nothing here refreshes.
    /// </summary>
    public class wmiStaticOperatingSystem
    {
        wmiOperatingSystem wmiOS;

        public string OSCaption;

        public string CountryCode;

        public string ServicePack;

        public string Description;

        public string Locale;

        public string Organization;

        public string OSLanguage;

        public string RegisteredUser;

        public string SystemDirectory;

        public string WindowsDirectory;

        public string OSVersion;

        public DateTime InstallDate;

        public DateTime LastBootUpTime;

        public DateTime LocalDateTime;

        public TimeSpan UpTime;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public wmiStaticOperatingSystem()
        {
            ManagementObjectCollection wmiColl = wmiHelperFunctions.GetManagementObjectCollection("localhost", "Win32_OperatingSystem");

            // When the query returns several objects, only the last is kept. When it returns none,
            // wmiOS stays null and the copies below throw NullReferenceException out of the
            // constructor.
            foreach (ManagementObject wmiMO in wmiColl)
            {
                wmiOS = new wmiOperatingSystem(wmiMO);
            }

            this.CountryCode = wmiOS.CountryCode;
            this.Description = wmiOS.Description;
            this.InstallDate = wmiOS.InstallDate;
            this.LastBootUpTime = wmiOS.LastBootUpTime;
            this.LocalDateTime = wmiOS.LocalDateTime;
            this.Locale = wmiOS.Locale;
            this.Organization = wmiOS.Organization;
            this.OSCaption = wmiOS.OSCaption;
            this.OSLanguage = wmiOS.OSLanguage;
            this.OSVersion = wmiOS.OSVersion;
            this.RegisteredUser = wmiOS.RegisteredUser;
            this.ServicePack = wmiOS.ServicePack;
            this.SystemDirectory = wmiOS.SystemDirectory;
            // UpTime is computed again by the wrapper from its own reads, not from the
            // LocalDateTime and LastBootUpTime fields just stored.
            this.UpTime = wmiOS.UpTime;
            this.WindowsDirectory = wmiOS.WindowsDirectory;

        }

    }

    /// <summary>
    /// Immutable record of one logon session: its id, account name and start time, set only by the
    /// constructor.
    /// </summary>
    public class wmiLogonSession
    {
        string mstrLogonId;
        string mstrLogonName;
        DateTime mdtStartTime;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public wmiLogonSession(string sLogonID, string sLogonName, DateTime dtLogonTime)
        {
            mstrLogonId = sLogonID;
            mdtStartTime = dtLogonTime;
            mstrLogonName = sLogonName;

        }

        public string sLogonID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mstrLogonId;
            }

        }

        public string sLogonName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mstrLogonName;
            }

        }

        public DateTime dtLogonTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mdtStartTime;
            }

        }

       

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static wmiLogonSession[] EnumLogonSessions(string sMachine)
        {
            ManagementObjectCollection moCollection = null;
            wmiLogonSession[] oRetColl = null;
            int i = 0;

            // A null machine name means the local computer.
            if (sMachine == null)
            {
                sMachine = "localhost";
            }

            // Only sessions matching the condition LogonType=2 are requested.
            moCollection = wmiHelperFunctions.GetManagementObjectCollection(sMachine, "Win32_LogonSession", "LogonType=2");


            foreach (ManagementObject moSession in moCollection)
            {

                // Each related Win32_Account adds one entry. A session linked to two accounts
                // appears twice, and a session with no account does not appear.
                foreach (ManagementObject moObject in moSession.GetRelated("Win32_Account"))
                {

                    // Array.Resize creates the array on the first pass and grows it by one each
                    // time, so index i always fits.
                    Array.Resize(ref oRetColl, i + 1);

                    string sLogonID = (string)moSession["LogonID"]; 
                    string sLogonName = (string)moObject["Name"];
                    // StartTime is a DMTF datetime string, which ManagementDateTimeConverter
                    // converts to a DateTime.
                    DateTime dtStartDate = ManagementDateTimeConverter.ToDateTime((string)moSession["StartTime"]);

                    oRetColl[i] = new wmiLogonSession(sLogonID, sLogonName, dtStartDate);
                    i++;
                }

            }

            // Returns null, not an empty array, when no session has a related account.
            return oRetColl;

        }


    }

}
