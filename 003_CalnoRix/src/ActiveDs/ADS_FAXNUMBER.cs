/*
 * Native fax-number record: a UTF-16 telephone number, a uint NumberOfBits, and Parameters as a
 * raw IntPtr whose data is not marshaled and must be read by hand.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	[ComConversionLoss]
	public struct ADS_FAXNUMBER
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string TelephoneNumber;

		public uint NumberOfBits;

		[ComConversionLoss]
		public IntPtr Parameters;
	}
}
