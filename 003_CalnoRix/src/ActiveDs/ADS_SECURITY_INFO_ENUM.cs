/*
 * Bits that select parts of a security descriptor: OWNER 1, GROUP 2, DACL 4, SACL 8; all four
 * together give 15.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SECURITY_INFO_ENUM
	{
		ADS_SECURITY_INFO_OWNER = 1,
		ADS_SECURITY_INFO_GROUP,
		ADS_SECURITY_INFO_DACL = 4,
		ADS_SECURITY_INFO_SACL = 8
	}
}
