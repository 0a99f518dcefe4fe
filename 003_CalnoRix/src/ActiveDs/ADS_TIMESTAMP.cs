/*
 * Native timestamp record of two uints, WholeSeconds then EventID, 8 bytes in sequential layout
 * with 4-byte packing.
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
	public struct ADS_TIMESTAMP
	{
		public uint WholeSeconds;

		public uint EventID;
	}
}
