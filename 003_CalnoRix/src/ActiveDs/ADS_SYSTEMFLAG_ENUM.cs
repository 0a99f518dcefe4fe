/*
 * systemFlags bits; DISALLOW_DELETE is the int sign bit, bit 31, hence the negative literal, and
 * OR-ing it with CONFIG_ALLOW_RENAME gives -1073741824.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SYSTEMFLAG_ENUM
	{
		ADS_SYSTEMFLAG_DISALLOW_DELETE = -2147483648,
		ADS_SYSTEMFLAG_CONFIG_ALLOW_RENAME = 1073741824,
		ADS_SYSTEMFLAG_CONFIG_ALLOW_MOVE = 536870912,
		ADS_SYSTEMFLAG_CONFIG_ALLOW_LIMITED_MOVE = 268435456,
		ADS_SYSTEMFLAG_DOMAIN_DISALLOW_RENAME = 134217728,
		ADS_SYSTEMFLAG_DOMAIN_DISALLOW_MOVE = 67108864,
		ADS_SYSTEMFLAG_CR_NTDS_NC = 1,
		ADS_SYSTEMFLAG_CR_NTDS_DOMAIN = 2,
		/// <summary>
		/// Shares the value 1 with CR_NTDS_NC, so a raw 1 matches both names and ToString prints
		/// only one of them.
		/// </summary>
		ADS_SYSTEMFLAG_ATTR_NOT_REPLICATED = 1,
		ADS_SYSTEMFLAG_ATTR_IS_CONSTRUCTED = 4
	}
}
