using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ActiveDs
{
    /// <summary>
    /// activeds.tlb definitions that the rest of this interop copy refers to.
    /// </summary>
    [ComImport, Guid("9068270B-0939-11D1-8BE1-00C04FD8D503"), TypeLibType((short)0x1040)]
    public interface IADsLargeInteger
    {
        [DispId(2)]
        int HighPart { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(3)]
        int LowPart { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }

    [ComImport, Guid("451A0030-72EC-11CF-B03B-00AA006E0975"), TypeLibType((short)0x1040)]
    public interface IADsMembers : IEnumerable
    {
        [DispId(2)]
        int Count { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }

        [TypeLibFunc(1), DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(3)]
        object Filter { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

    [ComImport, Guid("72B945E0-253B-11CF-A988-00AA006BC149"), TypeLibType((short)0x1040)]
    public interface IADsCollection : IEnumerable
    {
        [TypeLibFunc(1), DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vItem);

        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string bstrItemToBeRemoved);

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetObject([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
    }

    [ComImport, Guid("A63251B2-5F21-474B-AB52-4A8EFAD10895"), TypeLibType((short)0x1040)]
    public interface IADsSecurityUtility
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSecurityDescriptor([In, MarshalAs(UnmanagedType.Struct)] object varPath, [In] int lPathFormat, [In] int lFormat);

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void SetSecurityDescriptor([In, MarshalAs(UnmanagedType.Struct)] object varPath, [In] int lPathFormat, [In, MarshalAs(UnmanagedType.Struct)] object varData, [In] int lDataFormat);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertSecurityDescriptor([In, MarshalAs(UnmanagedType.Struct)] object varSD, [In] int lDataFormat, [In] int lOutFormat);
    }

    /// <summary>The coclass interface of AccessControlListClass.</summary>
    [ComImport, Guid("B7EE91CC-9BDD-11D0-852C-00C04FD8D503"), CoClass(typeof(AccessControlListClass))]
    public interface AccessControlList : IADsAccessControlList
    {
    }

    /// <summary>The coclass interface of ADsSecurityUtilityClass.</summary>
    [ComImport, Guid("A63251B2-5F21-474B-AB52-4A8EFAD10895"), CoClass(typeof(ADsSecurityUtilityClass))]
    public interface ADsSecurityUtility : IADsSecurityUtility
    {
    }
}
