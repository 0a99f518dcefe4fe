/*
 * Name display modes numbered from 1, so FULL is 1 and VALUE_ONLY is 2; no member has the value 0.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_DISPLAY_ENUM
	{
		ADS_DISPLAY_FULL = 1,
		ADS_DISPLAY_VALUE_ONLY
	}
}
