/*
 * Native record pairing binary data with a distinguished name; lpBinaryValue crosses interop as a
 * raw pointer value only, so callers read its data themselves, bounded by dwLength.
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
	public struct ADS_DN_WITH_BINARY
	{
		public uint dwLength;

		[ComConversionLoss]
		public IntPtr lpBinaryValue;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string pszDNString;
	}
}
