/*
 * Alias dereferencing modes for directory searches, numbered 0 to 3 in declaration order from
 * NEVER through ALWAYS.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_DEREFENUM
	{
		ADS_DEREF_NEVER,
		ADS_DEREF_SEARCHING,
		ADS_DEREF_FINDING,
		ADS_DEREF_ALWAYS
	}
}
