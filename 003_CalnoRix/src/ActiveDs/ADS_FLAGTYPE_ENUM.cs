/*
 * Bit flags saying which object-type fields of an object ACE are present; setting both flags gives
 * 3.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_FLAGTYPE_ENUM
	{
		ADS_FLAG_OBJECT_TYPE_PRESENT = 1,
		ADS_FLAG_INHERITED_OBJECT_TYPE_PRESENT = 2
	}
}
