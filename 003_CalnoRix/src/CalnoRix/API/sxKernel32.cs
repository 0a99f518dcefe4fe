using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CalnoRix.API
{
    /// <summary>
    /// kernel32 declarations and the access-right bits of an access mask.
    /// </summary>
    public class sxKernel32
    {
        #region Enums

        public enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
            ComputerNameMax
        }

        /// <summary>
        /// The generic rights, the four high bits of an access mask.
        /// </summary>
        [Flags]
        public enum e_GENERIC_ACCESS_RIGHTS : uint
        {
            GENERIC_ALL = 0x10000000,
            GENERIC_EXECUTE = 0x20000000,
            GENERIC_WRITE = 0x40000000,
            GENERIC_READ = 0x80000000
        }

        /// <summary>
        /// The standard rights (bits 16-20 of an access mask) and the file right FILE_DELETE_CHILD.
        /// </summary>
        [Flags]
        public enum e_STANDARD_ACCESS_RIGHTS : uint
        {
            FILE_DELETE_CHILD = 0x00000040,
            DELETE = 0x00010000,
            READ_CONTROL = 0x00020000,
            WRITE_DAC_CONTROL = 0x00040000,
            WRITE_OWNER_CONTROL = 0x00080000,
            SYNCHRONIZE = 0x00100000,
            STANDARD_RIGHTS_REQUIRED = 0x000F0000,
            STANDARD_RIGHTS_ALL = 0x001F0000
        }

        #endregion

        #region External Functions

        /// <summary>
        /// nSize holds the buffer's capacity in characters on the way in and the length written on
        /// the way out.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, StringBuilder lpBuffer, ref uint nSize);

        #endregion
    }
}
