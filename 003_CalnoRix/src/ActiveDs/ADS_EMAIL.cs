/*
 * Native e-mail record: a UTF-16 address string followed by a uint Type, laid out sequentially
 * with 4-byte packing.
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
	public struct ADS_EMAIL
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Address;

		public uint Type;
	}
}
