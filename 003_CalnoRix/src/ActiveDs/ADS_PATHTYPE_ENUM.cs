/*
 * Path kinds numbered from 1: FILE 1, FILESHARE 2, REGISTRY 3; no member has the value 0.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_PATHTYPE_ENUM
	{
		ADS_PATH_FILE = 1,
		ADS_PATH_FILESHARE,
		ADS_PATH_REGISTRY
	}
}
