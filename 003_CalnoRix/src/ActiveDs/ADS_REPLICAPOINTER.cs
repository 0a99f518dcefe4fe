/*
 * Native replica-pointer record: a UTF-16 server name, then three uints ending with Count, then
 * ReplicaAddressHints as a raw pointer whose target data is not marshaled automatically.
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
	public struct ADS_REPLICAPOINTER
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string ServerName;

		public uint ReplicaType;

		public uint ReplicaNumber;

		public uint Count;

		[ComConversionLoss]
		public IntPtr ReplicaAddressHints;
	}
}
