/*
 * Targets for initializing name translation, numbered from 1: DOMAIN 1, SERVER 2, GC 3; no member
 * has the value 0.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_NAME_INITTYPE_ENUM
	{
		ADS_NAME_INITTYPE_DOMAIN = 1,
		ADS_NAME_INITTYPE_SERVER,
		ADS_NAME_INITTYPE_GC
	}
}
