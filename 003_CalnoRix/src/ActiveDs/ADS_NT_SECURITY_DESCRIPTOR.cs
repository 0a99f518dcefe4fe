/*
 * A security descriptor held as a length and a raw pointer; only the pointer value crosses
 * interop, so callers read the data at lpValue themselves, bounded by dwLength.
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
	public struct ADS_NT_SECURITY_DESCRIPTOR
	{
		public uint dwLength;

		[ComConversionLoss]
		public IntPtr lpValue;
	}
}
