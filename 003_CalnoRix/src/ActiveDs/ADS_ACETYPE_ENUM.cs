/*
 * Numbers the kinds of access control entry; these are plain values compared for equality, not
 * flags to combine.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_ACETYPE_ENUM
	{
		ADS_ACETYPE_ACCESS_ALLOWED,
		ADS_ACETYPE_ACCESS_DENIED,
		ADS_ACETYPE_SYSTEM_AUDIT,
		/// <summary>
		/// Values 3 and 4 are unused, and the members after this one count up implicitly, so
		/// ALLOWED_CALLBACK is 9 and the last member is 16.
		/// </summary>
		ADS_ACETYPE_ACCESS_ALLOWED_OBJECT = 5,
		ADS_ACETYPE_ACCESS_DENIED_OBJECT,
		ADS_ACETYPE_SYSTEM_AUDIT_OBJECT,
		ADS_ACETYPE_SYSTEM_ALARM_OBJECT,
		ADS_ACETYPE_ACCESS_ALLOWED_CALLBACK,
		ADS_ACETYPE_ACCESS_DENIED_CALLBACK,
		ADS_ACETYPE_ACCESS_ALLOWED_CALLBACK_OBJECT,
		ADS_ACETYPE_ACCESS_DENIED_CALLBACK_OBJECT,
		ADS_ACETYPE_SYSTEM_AUDIT_CALLBACK,
		ADS_ACETYPE_SYSTEM_ALARM_CALLBACK,
		ADS_ACETYPE_SYSTEM_AUDIT_CALLBACK_OBJECT,
		ADS_ACETYPE_SYSTEM_ALARM_CALLBACK_OBJECT
	}
}
