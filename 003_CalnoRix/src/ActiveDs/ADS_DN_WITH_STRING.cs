/*
 * Native layout of two pointers to null-terminated UTF-16 strings, a string value and a
 * distinguished name, which the marshaler converts to and from .NET strings.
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
	public struct ADS_DN_WITH_STRING
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pszStringValue;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string pszDNString;
	}
}
