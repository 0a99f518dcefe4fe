using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace CalnoRix.General
{ /// <summary>
  /// Describes the platform, version, edition and architecture of the current operating system.
  /// </summary>
    public class OperatingSystemVersion : OSVersionInfo
    { /// <summary>
      /// Provides a singleton instance for <see cref="OperatingSystemVersion"/> class.
      /// </summary>
        private static volatile OperatingSystemVersion _default;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingSystemVersion"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperatingSystemVersion()
        { /// First, the basic version information is read into a
          /// <see cref="LegacyOSVersionInfo"/> object.
            LegacyOSVersionInfo _osVersionInfo = new LegacyOSVersionInfo();
            /// A flag that indicates whether our object can be initialized by using <see cref="OSVersionInfoEx"/>
            /// structure or not.
            bool _isOSVersionInfoExSuccess = OperatingSystemVersion.IsOSVersionInfoExSuccess(_osVersionInfo);

            // Exactly one of the two version paths runs. The flag that chooses between them comes
            // from the basic structure already filled above.
            if (!_isOSVersionInfoExSuccess)
            { /// If the extended structure is not supported, the object is initialized
              /// from the basic values that have already been read.
                this.InitializeOSVersionInfo(_osVersionInfo);
            }
            else
            { /// Otherwise it is initialized by reading the extended
              /// <see cref="OSVersionInfoEx"/> structure.
                this.InitializeOSVersionInfoEx();
            }
            // Processor architecture is read after either version path. It is therefore set the
            // same way whether or not the extended structure was used.
            this.InitializeSystemInfo();
        }

        #endregion

        /// <summary>
        /// Service method that fills a <see cref="LegacyOSVersionInfo"/> object and decides
        /// whether the current operating system supports the extended version structure.
        /// </summary>
        /// <param name="osVersionInfo">The <see cref="LegacyOSVersionInfo"/> object to be filled.</param>
        /// <returns>A boolean flag,that indicates whether the extended structure can be used or not.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boolean IsOSVersionInfoExSuccess(LegacyOSVersionInfo osVersionInfo)
        { /// A flag indicates whether the current method succeeded or not.
            // The basic structure is read first. Its version numbers decide whether the extended
            // structure can be requested at all.
            Boolean _isSuccessful = NativeMethods.GetVersionEx(osVersionInfo);
            if (!_isSuccessful)
            { /// If a method is not succeeded, this exception presents the last occured error.
              /// Apart from this exception message,it is going to show the last error code from
              /// legacy functions with GetLastWin32Error function.
                Int32 ERROR_CODE_FROM_LEGACY_PINVOKE_FUNCTION = Marshal.GetLastWin32Error();
                // Marshal.GetLastWin32Error only returns the native error here because the import
                // declares SetLastError = true. The code is shown in hexadecimal.
                throw new InvalidOperationException("GetVersionEx method failed.ErrorCode: " + ERROR_CODE_FROM_LEGACY_PINVOKE_FUNCTION.ToString("X", CultureInfo.CurrentCulture));
            }
            /// These conditional statements check if current object has necessary attributes to be initialized.
            if (osVersionInfo.VersionMajor < 4)
                return false;
            // A major version above 4 is always treated as supporting the extended structure. For
            // example, 5.1 or 6.0 returns true, while 3.51 returns false at the check above.
            if (osVersionInfo.VersionMajor > 4)
                return true;
            if (osVersionInfo.VersionMinor < 0)
                return false;
            if (osVersionInfo.VersionMinor > 0)
                return true;
            // For major version 4 with minor version 0, only the exact service pack text "Service
            // Pack 1" enables the extended path. The comparison is an ordinal string match, so any
            // other text falls through to false.
            if (osVersionInfo.CsdVersion == "Service Pack 1")
                return true;

            return false;
        }

        #region Custom Methods
        /// <summary>
        /// Service method that initializes the basic values, if the extended structure is not supported.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeOSVersionInfo(LegacyOSVersionInfo osVersionInfo)
        {
            // The platform is converted first, so an unknown platform value throws before any
            // field of this instance is assigned.
            this.OSPlatformId = OperatingSystemVersion.ConvertIntegerToOSPlatformId(osVersionInfo.PlatformId);
            this.OSMajorVersion = osVersionInfo.VersionMajor;
            this.OSMinorVersion = osVersionInfo.VersionMinor;
            this.BuildNumber = osVersionInfo.BuildNumber;
            this.OSCSDVersion = osVersionInfo.CsdVersion;
        }
        /// <summary>
        /// Service method that initializes all values, extended ones included,
        /// from the <see cref="OSVersionInfoEx"/> structure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeOSVersionInfoEx()
        { /// Initialize a new instance of the <see cref="OSVersionInfoEx"/> structure.
            // A new extended structure is used here instead of reusing the basic one, because
            // GetVersionEx picks the layout by the size field set in the constructor.
            OSVersionInfoEx _osVersionInfoEx = new OSVersionInfoEx();
            /// A flag indicates whether the current method succeeded or not.
            Boolean _isSuccessful = NativeMethods.GetVersionEx(_osVersionInfoEx);

            if (!_isSuccessful)
            {
                Int32 ERROR_CODE_FROM_LEGACY_PINVOKE_FUNCTION = Marshal.GetLastWin32Error();
                throw new InvalidOperationException("GetVersionEx function failed.ErrorCode: " + ERROR_CODE_FROM_LEGACY_PINVOKE_FUNCTION.ToString("X",CultureInfo.CurrentCulture));
            }
            /// Configure the values of various fields
            this.OSPlatformId = ConvertIntegerToOSPlatformId(_osVersionInfoEx.PlatformId);
            this.OSMajorVersion = _osVersionInfoEx.VersionMajor;
            this.OSMinorVersion = _osVersionInfoEx.VersionMinor;
            this.BuildNumber = _osVersionInfoEx.BuildNumber;
            this.OSCSDVersion = _osVersionInfoEx.CsdVersion;
            // Suite, product type and service pack values exist only in the extended structure.
            // That is why the basic path leaves them unset.
            this.OSSuiteFlags = ConvertToOSSuites(_osVersionInfoEx.SuiteMask);
            this.OSProductType = ConvertOperationProductType(_osVersionInfoEx.ProductType);
            this.OSServicePackMajor = _osVersionInfoEx.ServicePackMajor;
            this.OSServicePackMinor = _osVersionInfoEx.ServicePackMinor;
            this.OSReserved = _osVersionInfoEx.Reserved;
            // This flag marks the suite, product type and service pack values as filled in. The
            // basic path never sets it, so those values keep their defaults there.
            ExtendedPropertiesAreSet = true;
        }
        /// <summary>
        /// Service method that converts a numerical value to <see cref="OSPlatformId"/> object.
        /// </summary>
        /// <param name="platformId">Integer to be converted.</param>
        /// <returns>Returns <see cref="OSPlatformId"/> value respectively.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static OSPlatformId ConvertIntegerToOSPlatformId(Int32 platformId)
        {
            // The case values are the numeric platform identifiers that GetVersionEx returns in
            // the platform field.
            switch (platformId)
            {
                case PlatformIdentifiedAs.Win32s: { return OSPlatformId.Win32s; }
                case PlatformIdentifiedAs.Win9x: { return OSPlatformId.Win32Windows; }
                case PlatformIdentifiedAs.WinNT: { return OSPlatformId.Win32NT; }
                case PlatformIdentifiedAs.WinCE: { return OSPlatformId.WinCE; }
                // A platform value outside 0 to 3 throws, and this fails the whole constructor on
                // either version path.
                default: { throw new InvalidOperationException("Unknown[0xFF] OSPlatformId(PlatformID) : " + platformId); }
            }
        }
        /// <summary>
        /// Service method that converts a numerical value to <see cref="OSSuites"/> flags.
        /// </summary>
        /// <param name="suiteMask"><see cref="UInt16"/> value to be converted.</param>
        /// <returns>Returns <see cref="OSSuites"/> value respectively.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static OSSuites ConvertToOSSuites(UInt16 suiteMask)
        {
            // The 16-bit mask is cast directly to OSSuites, so bits that have no named member are
            // kept as they are rather than dropped.
            OSSuites _osSuites = (OSSuites)suiteMask;
            return _osSuites;
        }
        /// <summary>
        /// Service method that converts a numerical value to <see cref="CalnoRix.General.OSProductType"/> object .
        /// </summary>
        /// <param name="productType"><see cref="Byte"/> value to be converted.</param>
        /// <returns>Returns <see cref="OSProductType"/> value respectively.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static OSProductType ConvertOperationProductType(Byte productType)
        {
            switch (productType)
            {
                case OperationProductType.Workstation: { return OSProductType.Workstation; }
                case OperationProductType.DomainController: { return OSProductType.DomainController; }
                case OperationProductType.Server: { return OSProductType.Server; }
                // Only product types 1, 2 and 3 are accepted. Any other byte, including 0, throws
                // and aborts construction.
                default: { throw new InvalidOperationException("Unknown value: " + productType); }
            }
        }
        /// <summary>
        /// Service method that initializes values with <see cref="SystemInfo"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeSystemInfo()
        {
            SystemInfo _systemInfo = new SystemInfo();
            // SystemInfo has no explicit layout attribute, so it uses the default sequential
            // layout of a struct. Its IntPtr fields change size with the process bitness, so field
            // order must match the native structure.
            NativeMethods.GetSystemInfo(ref _systemInfo);
            // ProcessorArc is the low 16 bits of the first 32-bit field of the native structure,
            // reached through the explicit-layout helper. Only this half is examined here.
            switch (_systemInfo.OemProperties.ProcessorArc)
            {
                // Value 0 is handled as 32-bit x86.
                case ProcessorArchtType.INTEL: { this.OSArchitecture = OSArchitecture.x86; break; }
                case ProcessorArchtType.IA64:
                case ProcessorArchtType.AMD64: { this.OSArchitecture = OSArchitecture.x64; break; }
                // Any architecture value other than the three listed ones stops construction,
                // including the 0xFFFF value defined as UNKNOWN. As a result, Current cannot
                // return an instance on such a system.
                default: { throw new ApplicationException("Unsupported OS Platform. Processor Architecture: " + _systemInfo.OemProperties.ProcessorArc); }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets a default instance for current class.
        /// </summary>
        public static OperatingSystemVersion Current
        {
            // NoInlining applies to the getter itself. The lazy creation below runs on each call
            // until an instance has been stored.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                /// These conditions check if the current object is not null.
                /// So,single instance modules will not be declared anymore.
                if (_default == null)
                {
                    // The instance is created on first access. If the constructor throws, _default
                    // stays null, so every later access repeats the detection and throws again.
                    _default = new OperatingSystemVersion();
                }
                return _default;
            }
        }
        #endregion
        #region P/Invoke Members
        /// <summary>
        /// Basic version information structure for method GetVersionEx.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class LegacyOSVersionInfo
        {
            /// <summary>
            /// Sequential layout means the field order must stay as declared. The marshaller copies
            /// fields by position, not by name.
            /// </summary>
            public int OSVersionInfoSize;
            public int VersionMajor;
            public int VersionMinor;
            public int BuildNumber;
            public int PlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string CsdVersion;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public LegacyOSVersionInfo()
            {
                // The size field must be set before the structure goes to GetVersionEx, because
                // the function reads it to tell the basic layout from the extended one.
                // Marshal.SizeOf gives the unmanaged size, which follows CharSet.Auto. With
                // two-byte characters that is 5 ints plus 128 chars, 20 + 256 = 276 bytes.
                OSVersionInfoSize = Marshal.SizeOf(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Reset()
            {
                VersionMajor = 0;
                VersionMinor = 0;
                BuildNumber = 0;
                PlatformId = 0;
                CsdVersion = string.Empty;
            }
        }
        /// <summary>
        /// Extended version information structure for method GetVersionEx.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class OSVersionInfoEx
        {
            public int OSVersionInfoSize;
            public int VersionMajor;
            public int VersionMinor;
            public int BuildNumber;
            public int PlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string CsdVersion;
            /// <summary>
            /// The extended fields are appended after a prefix that matches the basic structure
            /// exactly. Keep the order and the widths of these fields as they are, or the
            /// marshalled layout no longer matches what the function writes.
            /// </summary>
            public short ServicePackMajor;
            public short ServicePackMinor;
            public ushort SuiteMask;
            public byte ProductType;
            public byte Reserved;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public OSVersionInfoEx()
            {
                // The size is set here for the same reason as in the basic structure. The five
                // extra trailing fields add 2 + 2 + 2 + 1 + 1 = 8 bytes, so with two-byte
                // characters the size is 284 rather than 276. That difference is what tells
                // GetVersionEx to fill the extended fields.
                OSVersionInfoSize = Marshal.SizeOf(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Reset()
            {
                VersionMajor = 0;
                VersionMinor = 0;
                BuildNumber = 0;
                PlatformId = 0;
                CsdVersion = string.Empty;
                ServicePackMajor = 0;
                ServicePackMinor = 0;
                SuiteMask = 0;
                ProductType = 0;
                Reserved = 0;
            }
        }
        /// <summary>
        /// PlatformId flag types.
        /// </summary>
        private class PlatformIdentifiedAs
        {
            public const int Win32s = 0;
            public const int Win9x = 1;
            public const int WinNT = 2;
            public const int WinCE = 3;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private PlatformIdentifiedAs()
            {
            }
        }
        /// <summary>
        /// Suite Flag Types.
        /// </summary>
        private class SuiteSetFlagType
        {
            public const UInt32 ServerNT = 0x80000000;
            public const UInt32 WorkstationNT = 0x40000000;
            public const UInt16 Small = 1;
            public const UInt16 Enterprise = 2;
            public const UInt16 BackOffice = 4;
            public const UInt16 Communications = 8;
            public const UInt16 Terminal = 16;
            public const UInt16 SmallServer = 32;
            public const UInt16 EmbeddedNT = 64;
            public const UInt16 DataCenter = 128;
            public const UInt16 SingleUser = 256;
            public const UInt16 PersonalEdition = 512;
            public const UInt16 Blade = 1024;
            public const UInt16 EmbeddedRestricted = 2048;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private SuiteSetFlagType()
            {
            }
        }
        /// <summary>
        /// ProductTypeFlag Types.
        /// </summary>
        private class OperationProductType
        {
            /// <summary>
            /// The system is a workstation.
            /// </summary>
            public const Byte Workstation = 1;
            /// <summary>
            /// The system is a domain controller.
            /// </summary>
            public const Byte DomainController = 2;
            /// <summary>
            /// The system is a Server but not a domain controller.
            /// </summary>
            public const Byte Server = 3;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private OperationProductType()
            {
            }
        }
        /// <summary>
        /// ProcessorArchitecture flag types.
        /// </summary>
        private class ProcessorArchtType
        {
            public const UInt16 INTEL = 0;
            public const UInt16 IA64 = 6;
            public const UInt16 AMD64 = 9;
            public const UInt16 UNKNOWN = 0xFFFF;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private ProcessorArchtType()
            {
            }
        }
        /// <summary>
        /// The private constructor keeps this holder of extern declarations from being
        /// instantiated.
        /// </summary>
        private class NativeMethods
        {
            /// <summary>
            /// Gets version information about the current operating system.
            /// </summary>
            /// <param name="osVersionInfo">
            /// A <see cref="LegacyOSVersionInfo"/>, that contains System Version
            /// informations about the current operating system.
            /// </param>
            /// <returns>
            /// True, if the method succeeds else false.
            /// </returns>
            [DllImport("kernel32.dll", CharSet = CharSet.Auto, PreserveSig = true, SetLastError = true, EntryPoint = "GetVersionEx")]
            public static extern Boolean GetVersionEx(
                [In, Out] LegacyOSVersionInfo osVersionInfo);

            /// <summary>
            /// Gets version information about the current operating system.
            /// </summary>
            /// <param name="osVersionInfo">
            /// A <see cref="OSVersionInfoEx"/>, that contains System Version
            /// informations about the current operating system.
            /// </param>
            /// <returns>
            /// True, if the method succeeds else false.
            /// </returns>
            [DllImport("kernel32.dll", CharSet = CharSet.Auto, PreserveSig = true, SetLastError = true, EntryPoint = "GetVersionEx")]
            public static extern Boolean GetVersionEx(
                [In, Out] OSVersionInfoEx osVersionInfo);
            /// <summary>
            /// Gets system platform information about the current operating system.
            /// </summary>
            /// <param name="systemInfo">
            /// The <see cref="SystemInfo"/>, that contains System Platform
            /// informations about the current operating system.
            /// </param>
            [DllImport("kernel32.dll", CharSet = CharSet.Auto, PreserveSig = true, EntryPoint = "GetSystemInfo")]
            public static extern void GetSystemInfo(
                [MarshalAs(UnmanagedType.Struct)] ref SystemInfo systemInfo
            );

            [MethodImpl(MethodImplOptions.NoInlining)]
            private NativeMethods()
            {
            }
        }
        /// <summary>
        /// Interop helper structure that splits a <see cref="UInt32"/> into two <see cref="UInt16"/> values.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct UInt32_To_UShort
        {
            /// <summary>
            /// The all-inclusive <see cref="UInt32"/> value inside the struct.
            /// </summary>
            [FieldOffset(0)]
            internal UInt32 WholeNumber;
            /// <summary>
            /// The lower <see cref="UInt16"/> value inside the struct.
            /// </summary>
            [FieldOffset(0)]
            internal UInt16 ProcessorArc;
            /// <summary>
            /// The high <see cref="UInt16"/> value inside the struct.
            /// </summary>
            [FieldOffset(2)]
            internal UInt16 Reserved3;
        }
        /// <summary>
        /// System Information structure for method GetSystemInfo.
        /// </summary>
        private struct SystemInfo
        {
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            internal UInt32_To_UShort OemProperties;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public UInt32 PageSize;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public IntPtr MinimunAppAddress;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public IntPtr MaximumAppAddress;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public IntPtr ActiveProcessorMask;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public UInt32 NumberOfProcessors;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public UInt32 ProcessorType;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public UInt32 AllocationGranularity;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public UInt16 ProcessorLevel;
            /// <summary>
            /// Value inside the struct.
            /// </summary>
            public UInt16 ProcessorRevision;
        }
        #endregion
    }
}
