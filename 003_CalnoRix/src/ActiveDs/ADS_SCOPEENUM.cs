/*
 * Search depth: BASE 0 covers the object itself, ONELEVEL 1 its direct children, and SUBTREE 2 the
 * whole tree below it.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SCOPEENUM
	{
		ADS_SCOPE_BASE,
		ADS_SCOPE_ONELEVEL,
		ADS_SCOPE_SUBTREE
	}
}
