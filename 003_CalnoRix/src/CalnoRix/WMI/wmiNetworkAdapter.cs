/*
 * Reads network adapters from WMI in two forms. The first is a live wrapper that reads each
 * Win32_NetworkAdapter property from its ManagementObject on every access. The second is a
 * snapshot class that copies those properties once into public fields. GetAdapters runs the query,
 * wraps each result in the live wrapper and builds one snapshot per adapter, keyed by DeviceID.
 * Each snapshot also fills a configuration snapshot for the same DeviceID. The wrapper's typed
 * readers all go through one string reader, so a missing property becomes an empty string or null,
 * and failures are rethrown with the property name attached.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace CalnoRix.WMI
{
    /// <summary>
    /// Live view over one WMI adapter object: nothing is cached, so every property read goes to the
    /// held ManagementObject and can throw if that read fails.
    /// </summary>
    public class wmiNetworkAdapter
    {
        private ManagementObject m_WMIObject;

        public wmiNetworkAdapter(ManagementObject wmiMO)
        {
            m_WMIObject = wmiMO;
        }

        /// <summary>
        /// Uses the connection name (netconnectionid) as the label in error messages below, and
        /// falls back to the default type name only when Name is null.
        /// </summary>
        public override string ToString()
        {
            if (this.Name == null)
                return base.ToString();
            else
                return this.Name;
        }


        public void Enable()
        {
            try
            {
                // Invokes the WMI method named enable with no arguments; any failure is rethrown
                // with this adapter's label and the original as inner exception, so the caller
                // sees which adapter failed.
                this.m_WMIObject.InvokeMethod("enable", null);
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to enable " + this.ToString(), ex);
            }
        }


        public void Disable()
        {
            try
            {
                // Same pattern as Enable, calling the WMI disable method instead.
                this.m_WMIObject.InvokeMethod("disable", null);
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to disable " + this.ToString(), ex);
            }
        }


        public string DisplayName
        {
            get
            {
                // DisplayName reads the WMI name property, while Name below reads netconnectionid;
                // the two are separate values.
                string sValue = GetManagementObjectPropertyValueString("name");
                return sValue;
            }
        }

        public string Name
        {
            get
            {
                string sValue = GetManagementObjectPropertyValueString("netconnectionid");
                return sValue;
            }
        }

        public string AdapterType
        {
            get
            {
                string sValue = GetManagementObjectPropertyValueString("adaptertype");
                return sValue;
            }
        }

        public int? AdapterTypeID
        {
            get
            {
                int? iValue = GetManagementObjectPropertyValueNullableInt("adaptertypeid");
                return iValue;
            }
        }

        public string ConnectionStatus
        {
            get
            {
                // Returns null when the status property is empty, otherwise the text that
                // wmiHelperFunctions maps from the numeric code.
                UInt16? iValue = GetManagementObjectPropertyValueNullableUInt16("netconnectionstatus");
                if (iValue != null)
                    return wmiHelperFunctions.GetNetConnectionStatus((UInt16)iValue);
                else
                    return null;
            }
        }

        public string Description
        {
            get
            {
                string sValue = GetManagementObjectPropertyValueString("description");
                return sValue;
            }
        }

        public string DeviceID
        {
            get
            {
                string sValue = GetManagementObjectPropertyValueString("deviceid");
                return sValue;
            }
        }

        public string MACAddress
        {
            get
            {
                string sValue = GetManagementObjectPropertyValueString("macaddress");
                return sValue;
            }
        }

        public string Manufacturer
        {
            get
            {
                string sValue = GetManagementObjectPropertyValueString("manufacturer");
                return sValue;
            }
        }

        public wmiNetworkAdapterConfiguration Configuration
        {
            get
            {
                // Queries WMI again on every read, matching the configuration Index to this
                // adapter's DeviceID and keeping only IP-enabled entries; for DeviceID 7 the
                // condition is Index = 7 and IPEnabled = true. The whole result collection goes to
                // wmiNetworkAdapterConfiguration.
                ManagementObjectCollection oMOCollection = wmiHelperFunctions.GetManagementObjectCollection(".", "Win32_NetworkAdapterConfiguration", "Index = " + this.DeviceID.ToString() + " and IPEnabled = true");
                wmiNetworkAdapterConfiguration oNICConfig = new wmiNetworkAdapterConfiguration(oMOCollection);
                return oNICConfig;
            }
        }

        /// <summary>
        /// Single point of property access for every getter: a null WMI value becomes an empty
        /// string, so a value returned from here is never null.
        /// </summary>
        private string GetManagementObjectPropertyValueString(string sPropName)
        {
            object oTmp;

            try
            {
                oTmp = this.m_WMIObject[sPropName];
                if (oTmp != null)
                    return oTmp.ToString();
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                // Uses base.ToString rather than this.ToString, because this.ToString reads Name,
                // which calls back into this method and could fail the same way again.
                throw new Exception("Unable to get value for " + sPropName + " for " + base.ToString(), ex);
            }
        }

        /// <summary>
        /// Empty text maps to null, digits parse to a value ("2" gives 2) and anything else throws;
        /// the outer catch then wraps that error once more with the property name and adapter
        /// label.
        /// </summary>
        private UInt16? GetManagementObjectPropertyValueNullableUInt16(string sPropName)
        {
            string sTmp;
            UInt16 iRtn;

            try
            {
                sTmp = GetManagementObjectPropertyValueString(sPropName);
                if (!string.IsNullOrEmpty(sTmp))
                {
                    if (UInt16.TryParse(sTmp, out iRtn))
                        return iRtn;
                    else
                        throw new Exception("Unable to convert value \"" + sTmp + "\" to UInt16.");
                }
                else
                {
                    UInt16? aRtn = null;
                    return aRtn;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to get value for " + sPropName + " for " + this.ToString(), ex);
            }
        }

        /// <summary>
        /// Same rules as the UInt16 reader but parsing into Int32, used for adaptertypeid.
        /// </summary>
        private Int32? GetManagementObjectPropertyValueNullableInt(string sPropName)
        {
            string sTmp;
            Int32 iRtn;

            try
            {
                sTmp = GetManagementObjectPropertyValueString(sPropName);
                if (!string.IsNullOrEmpty(sTmp))
                {
                    if (Int32.TryParse(sTmp, out iRtn))
                        return iRtn;
                    else
                        throw new Exception("Unable to convert value \"" + sTmp + "\" to int.");
                }
                else
                {
                    Int32? iRtn2 = null;
                    return iRtn2;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to get value for " + sPropName + " for " + this.ToString(), ex);
            }
        }
    }


    /// <summary>
    /// Snapshot of one adapter: the public fields are copied by FillValues and stay as they are
    /// until GetInfo is called again, while the live wrapper remains reachable through oWmiNIC.
    /// </summary>
    public class wmiStaticNetworkAdapter
    {
        public string DisplayName, Name, AdapterType, ConnectionStatus, Description, DeviceID, MACAddress, Manufacturer;
        public int? AdapterTypeID;
        public wmiStaticNetworkAdapterConfiguration Configuration;

        public wmiNetworkAdapter oWmiNIC { get { return m_oWmiNIC; } }
        private wmiNetworkAdapter m_oWmiNIC;

        /// <summary>
        /// Leaves every field null; call GetInfo with a DeviceID to populate it.
        /// </summary>
        public wmiStaticNetworkAdapter() { }

        /// <summary>
        /// Used by GetAdapters; copies values at once, so constructing it runs every property read
        /// plus the configuration query.
        /// </summary>
        private wmiStaticNetworkAdapter(wmiNetworkAdapter oNICObj)
        {
            m_oWmiNIC = oNICObj;
            FillValues();
        }

        public static Dictionary<string, wmiStaticNetworkAdapter> GetAdapters(wmiHelperFunctions.dlgNonCriticalErrorOccured NonCriticalErrorCallBack, string sFilter)
        {
            Dictionary<string, wmiStaticNetworkAdapter> dicReturn = new Dictionary<string, wmiStaticNetworkAdapter>();
            ManagementObjectCollection oMOC;
            object oLock = new object();
            wmiNetworkAdapter oNIC;

            try
            {
                lock (oLock)
                {
                    // With no filter the overload taking true is used; otherwise sFilter is passed
                    // as the query condition.
                    if (string.IsNullOrEmpty(sFilter))
                        oMOC = wmiHelperFunctions.GetManagementObjectCollection(".", "Win32_NetworkAdapter", true);
                    else
                        oMOC = wmiHelperFunctions.GetManagementObjectCollection(".", "Win32_NetworkAdapter", sFilter);

                    foreach (ManagementObject mo in oMOC)
                    {
                        // Each adapter is handled in its own try, so a failing adapter is reported
                        // through NonCriticalErrorCallBack, when one was given, and skipped while
                        // the rest are still collected.
                        try
                        {
                            oNIC = new wmiNetworkAdapter(mo);
                            // When two results share a DeviceID, the first one is kept and later
                            // ones are dropped without a callback.
                            if (!dicReturn.ContainsKey(oNIC.DeviceID))
                                dicReturn.Add(oNIC.DeviceID, new wmiStaticNetworkAdapter(oNIC));
                        }
                        catch (Exception ex)
                        {
                            if (NonCriticalErrorCallBack != null)
                                NonCriticalErrorCallBack(new Exception("Exception occured while trying to get an wmiNetworkAdapter", ex));
                        }
                    }

                    return dicReturn;
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-adapter handling, such as the query itself failing, end
                // the call with a wrapped exception.
                throw new Exception("Unable to get list of wmiNetworkAdapter(s).", ex);
            }
        }

        private void FillValues()
        {
            // Reads each live property once in this order; if a read throws, fields already
            // assigned keep their new values and the rest keep their old ones.
            DisplayName = m_oWmiNIC.DisplayName;
            Name = m_oWmiNIC.Name;
            AdapterType = m_oWmiNIC.AdapterType;
            ConnectionStatus = m_oWmiNIC.ConnectionStatus;
            Description = m_oWmiNIC.Description;
            DeviceID = m_oWmiNIC.DeviceID;
            MACAddress = m_oWmiNIC.MACAddress;
            Manufacturer = m_oWmiNIC.Manufacturer;
            AdapterTypeID = m_oWmiNIC.AdapterTypeID;
            
            // Configuration is rebuilt as a separate snapshot looked up from the DeviceID just
            // copied.
            Configuration = new wmiStaticNetworkAdapterConfiguration();
            Configuration.GetInfo(DeviceID);
        }

        public void GetInfo(string DeviceID)
        {
            // DeviceID goes into the condition as given, without quotes; if several objects match,
            // the last one is kept, and if none match, the adapter held before, if any, is the one
            // refilled.
            foreach (ManagementObject oMO in wmiHelperFunctions.GetManagementObjectCollection(".", "Win32_NetworkAdapter", "DeviceID = " + DeviceID))
                m_oWmiNIC = new wmiNetworkAdapter(oMO);
            FillValues();
        }

        public override string ToString()
        {
            // Needs an adapter to have been set by the private constructor or by GetInfo before it
            // is called.
            return this.m_oWmiNIC.ToString();
        }
    }
}
