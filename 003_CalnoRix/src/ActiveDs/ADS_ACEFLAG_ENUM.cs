/*
 * Bit flags on an access control entry that control inheritance and access auditing; each member
 * is one bit, and members combine with bitwise OR.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_ACEFLAG_ENUM
	{
		ADS_ACEFLAG_INHERIT_ACE = 2,
		ADS_ACEFLAG_NO_PROPAGATE_INHERIT_ACE = 4,
		ADS_ACEFLAG_INHERIT_ONLY_ACE = 8,
		ADS_ACEFLAG_INHERITED_ACE = 0x10,
		/// <summary>
		/// ANDing with 0x1F keeps bits 0x01 through 0x10 and clears the 0x40 and 0x80 access bits.
		/// </summary>
		ADS_ACEFLAG_VALID_INHERIT_FLAGS = 0x1F,
		ADS_ACEFLAG_SUCCESSFUL_ACCESS = 0x40,
		ADS_ACEFLAG_FAILED_ACCESS = 0x80
	}
}
