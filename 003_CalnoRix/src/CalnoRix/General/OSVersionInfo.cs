using System;

namespace CalnoRix.General
{
    public enum OSPlatformId
    {
        Win32s = 0,
        Win32Windows = 1,
        Win32NT = 2,
        WinCE = 3
    }

    /// <summary>
    /// The OSVERSIONINFOEX wSuiteMask bits.
    /// </summary>
    [Flags]
    public enum OSSuites : ushort
    {
        None = 0,
        SmallBusiness = 1,
        Enterprise = 2,
        BackOffice = 4,
        Communications = 8,
        Terminal = 16,
        SmallBusinessRestricted = 32,
        EmbeddedNT = 64,
        DataCenter = 128,
        SingleUserTS = 256,
        Personal = 512,
        Blade = 1024,
        EmbeddedRestricted = 2048
    }

    public enum OSProductType
    {
        Unknown = 0,
        Workstation = 1,
        DomainController = 2,
        Server = 3
    }

    public enum OSArchitecture
    {
        x86,
        x64
    }

    /// <summary>
    /// The operating system's version values; OperatingSystemVersion fills them.
    /// </summary>
    public class OSVersionInfo
    {
        public OSPlatformId OSPlatformId { get; protected set; }
        public int OSMajorVersion { get; protected set; }
        public int OSMinorVersion { get; protected set; }
        public int BuildNumber { get; protected set; }
        public string OSCSDVersion { get; protected set; }
        public OSSuites OSSuiteFlags { get; protected set; }
        public OSProductType OSProductType { get; protected set; }
        public short OSServicePackMajor { get; protected set; }
        public short OSServicePackMinor { get; protected set; }
        public byte OSReserved { get; protected set; }
        public OSArchitecture OSArchitecture { get; protected set; }
        /// <summary>
        /// True when suite, product type and service pack values were read.
        /// </summary>
        public bool ExtendedPropertiesAreSet { get; protected set; }
    }
}
