/*
 * A single revision value, 4, for directory security descriptors; the enum default 0 matches no
 * member.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SD_REVISION_ENUM
	{
		ADS_SD_REVISION_DS = 4
	}
}
