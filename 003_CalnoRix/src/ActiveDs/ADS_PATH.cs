/*
 * Native path record: a uint Type, then UTF-16 volume name and path strings, laid out sequentially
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
	public struct ADS_PATH
	{
		public uint Type;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string VolumeName;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string Path;
	}
}
