/*
 * Runtime-callable wrapper for the ADSI access control list COM class; the Guid is its CLSID, so
 * new AccessControlListClass() creates the native list. Entries are added and removed as IDispatch
 * ACE objects, CopyAccessList returns an IDispatch object, and GetEnumerator lets foreach walk the
 * entries.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Collections.Generic;

namespace ActiveDs
{
	[ComImport]
	[TypeLibType((short)2)]
	[Guid("b85ea052-9bdd-11d0-852c-00c04fd8d503")]
	[ClassInterface(ClassInterfaceType.None)]
	public class AccessControlListClass : IADsAccessControlList, AccessControlList, IEnumerable
	{
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void AddAce([In] [MarshalAs(UnmanagedType.IDispatch)] object pAccessControlEntry);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void RemoveAce([In] [MarshalAs(UnmanagedType.IDispatch)] object pAccessControlEntry);

		[return: MarshalAs(UnmanagedType.IDispatch)]
		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern object CopyAccessList();

		/// <summary>
		/// DispId -4 is the COM new-enum member; the custom marshaler wraps the IEnumVARIANT that
		/// comes back as an IEnumerator, and FRestricted hides the member from script type
		/// browsers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern IEnumerator GetEnumerator();
	}
}
