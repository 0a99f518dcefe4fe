/*
 * Password transmission modes; REQUIRE_SSL is 0, so a default-initialized value selects it, and
 * CLEAR is 1.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_PASSWORD_ENCODING_ENUM
	{
		ADS_PASSWORD_ENCODE_REQUIRE_SSL,
		ADS_PASSWORD_ENCODE_CLEAR
	}
}
