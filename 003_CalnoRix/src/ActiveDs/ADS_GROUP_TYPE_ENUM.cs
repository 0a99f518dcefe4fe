/*
 * Group-type bits; SECURITY_ENABLED is the int sign bit, so a security-enabled global group is 2 |
 * int.MinValue = -2147483646.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_GROUP_TYPE_ENUM
	{
		ADS_GROUP_TYPE_GLOBAL_GROUP = 2,
		ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP = 4,
		/// <summary>
		/// Shares the value 4 with DOMAIN_LOCAL_GROUP, so ToString on 4 may print either name.
		/// </summary>
		ADS_GROUP_TYPE_LOCAL_GROUP = 4,
		ADS_GROUP_TYPE_UNIVERSAL_GROUP = 8,
		ADS_GROUP_TYPE_SECURITY_ENABLED = -2147483648
	}
}
