/*
 * Referral-chasing modes as bits; ALWAYS (0x60) equals SUBORDINATE 0x20 OR EXTERNAL 0x40, and
 * NEVER is zero, with no bits set.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_CHASE_REFERRALS_ENUM
	{
		ADS_CHASE_REFERRALS_NEVER = 0,
		ADS_CHASE_REFERRALS_SUBORDINATE = 0x20,
		ADS_CHASE_REFERRALS_EXTERNAL = 0x40,
		ADS_CHASE_REFERRALS_ALWAYS = 0x60
	}
}
