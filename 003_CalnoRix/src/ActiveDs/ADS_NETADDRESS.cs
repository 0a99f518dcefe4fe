/*
 * Native network-address record: the uints AddressType and AddressLength come before a raw Address
 * pointer whose bytes are not marshaled and must be read by hand.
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
	public struct ADS_NETADDRESS
	{
		public uint AddressType;

		public uint AddressLength;

		[ComConversionLoss]
		public IntPtr Address;
	}
}
