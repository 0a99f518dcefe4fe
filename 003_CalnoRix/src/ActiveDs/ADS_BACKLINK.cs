/*
 * Sequential layout with 4-byte packing matches the native back-link record: a uint ID, then a
 * pointer to a null-terminated UTF-16 object name.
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
	public struct ADS_BACKLINK
	{
		public uint RemoteID;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string ObjectName;
	}
}
