/*
 * Selects the query dialect for ADSI searches: LDAP filter syntax is 0 and SQL-style statements
 * are 1.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADSI_DIALECT_ENUM
	{
		ADSI_DIALECT_LDAP,
		ADSI_DIALECT_SQL
	}
}
