/*
 * Path set modes numbered from 1: FULL 1, PROVIDER 2, SERVER 3, DN 4; no member has the value 0.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SETTYPE_ENUM
	{
		ADS_SETTYPE_FULL = 1,
		ADS_SETTYPE_PROVIDER,
		ADS_SETTYPE_SERVER,
		ADS_SETTYPE_DN
	}
}
