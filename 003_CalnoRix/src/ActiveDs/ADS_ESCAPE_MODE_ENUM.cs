/*
 * Escaping modes numbered from 1: DEFAULT 1, ON 2, OFF 3, OFF_EX 4; no member has the value 0.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_ESCAPE_MODE_ENUM
	{
		ADS_ESCAPEDMODE_DEFAULT = 1,
		ADS_ESCAPEDMODE_ON,
		ADS_ESCAPEDMODE_OFF,
		ADS_ESCAPEDMODE_OFF_EX
	}
}
