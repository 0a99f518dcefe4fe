/*
 * Search preference status: S_OK is 0, while INVALID_SEARCHPREF 1 and INVALID_SEARCHPREFVALUE 2
 * report a rejected preference or a rejected value.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_STATUSENUM
	{
		ADS_STATUS_S_OK,
		ADS_STATUS_INVALID_SEARCHPREF,
		ADS_STATUS_INVALID_SEARCHPREFVALUE
	}
}
