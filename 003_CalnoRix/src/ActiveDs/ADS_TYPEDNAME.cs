/*
 * Native typed-name record: a UTF-16 object name followed by the uints Level and Interval, laid
 * out sequentially with 4-byte packing for interop.
 */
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
	public struct ADS_TYPEDNAME
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string ObjectName;

		public uint Level;

		public uint Interval;
	}
}
