#pragma warning disable 1591

namespace ActiveDs
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Permissions;

    /// <summary>
    /// Without an InterfaceType attribute, the runtime treats this as a dual interface, so its
    /// slots begin after those of IDispatch. Moving or inserting a member shifts every later call
    /// onto the wrong native method.
    /// </summary>
    [ComImport, Guid("FD8256D0-FD15-11CE-ABC4-02608C9E7553"), TypeLibType((short) 0x1040)]
    public interface IADs
    {
        /// <summary>
        /// A read-only property takes a single getter slot. The returned BSTR is converted to a
        /// managed string, and the interop marshaler frees the native copy.
        /// </summary>
        [DispId(2)]
        string Name { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Class { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string GUID { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string ADsPath { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string Parent { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string Schema { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT from GetInfo or SetInfo surfaces as a
        /// managed exception rather than a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void GetInfo();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void SetInfo();
        /// <summary>
        /// Struct on an object return means VARIANT, so the result arrives as whatever managed type
        /// the VARIANT carries and callers must cast or type-check it.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// vProp is packed into a VARIANT from its managed runtime type, so an int becomes VT_I4
        /// and a string becomes VT_BSTR.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// lnControlCode is passed by value with no conversion, and the native side interprets it.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
    }

    /// <summary>
    /// Only methods are declared here, each taking its slot in this order. DispIds 11 to 14
    /// identify them to late-bound callers independently of that order.
    /// </summary>
    [ComImport , Guid("5BB11929-AFD1-11D2-9CB9-0000F87A369E"), TypeLibType((short)0x1040)]
    public interface IADsADSystemInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAnyDCName();
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDCSiteName([In, MarshalAs(UnmanagedType.BStr)] string szServer);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void RefreshSchemaCache();
        /// <summary>
        /// The trees come back as a VARIANT wrapped in object, so the caller must inspect its
        /// runtime type before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetTrees();
    }

    /// <summary>
    /// The interface derives from IEnumerable but declares GetEnumerator again so that it fills a
    /// slot of this interface, after CopyAccessList.
    /// </summary>
    [ComImport, Guid("B7EE91CC-9BDD-11D0-852C-00C04FD8D503"), TypeLibType((short)0x1040)]
    public interface IADsAccessControlList : IEnumerable
    {
        /// <summary>
        /// Each entry is marshaled as an IDispatch pointer, so the argument must be a COM-visible
        /// object that exposes IDispatch.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void AddAce([In, MarshalAs(UnmanagedType.IDispatch)] object pAccessControlEntry);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAce([In, MarshalAs(UnmanagedType.IDispatch)] object pAccessControlEntry);
        /// <summary>
        /// The copy comes back as a bare IDispatch wrapped in object, so it must be cast to a
        /// declared interface before early-bound use.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CopyAccessList();

        /// <summary>
        /// DispId -4 is the standard COM new-enum id. The custom marshaler wraps the native
        /// enumerator as a managed IEnumerator so foreach can walk the entries, and its
        /// assembly-qualified name must resolve when the call is made.
        /// </summary>
        [TypeLibFunc(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        IEnumerator GetEnumerator();

    }

    /// <summary>
    /// Each read-write property below takes two slots, so this interface has seven slots after
    /// IDispatch.
    /// </summary>
    [ComImport , Guid("8452D3AB-0869-11D1-A377-00C04FB950DC"), TypeLibType((short)0x1040)]
    public interface IADsAcl
    {
        /// <summary>
        /// Each property declares the getter before the setter; that order is significant for slot
        /// layout and must not be swapped.
        /// </summary>
        [DispId(2)]
        string ProtectedAttrName { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(3)]
        string SubjectName { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Privileges crosses as a plain 32-bit int in both directions, with no conversion.
        /// </summary>
        [DispId(4)]
        int Privileges { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// Like CopyAccessList, the copy comes back as an untyped IDispatch pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CopyAcl();
    }

    /// <summary>
    /// InterfaceIsIUnknown means the slots start right after IUnknown with no IDispatch layer, so
    /// late binding is unavailable and only declaration order places these four methods.
    /// </summary>
    [ComImport, Guid("1346CE8C-9039-11D0-8528-00C04FD8D503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IADsAggregatee
    {
        /// <summary>
        /// The managed object is passed as its IUnknown pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectAsAggregatee([MarshalAs(UnmanagedType.IUnknown)] object pOuterUnknown);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectAsAggregatee();
        /// <summary>
        /// riid is passed by reference, so the native side receives a pointer to the caller's Guid
        /// variable, not a copy of its 16 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RelinquishInterface(ref Guid riid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RestoreInterface(ref Guid riid);
    }

    /// <summary>
    /// This interface uses the same IUnknown-only layout as IADsAggregatee, with two slots in
    /// declaration order.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("52DB5FB0-941F-11D0-8529-00C04FD8D503")]
    public interface IADsAggregator
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectAsAggregator([MarshalAs(UnmanagedType.IUnknown)] object pAggregatee);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectAsAggregator();
    }

    /// <summary>
    /// A ComImport interface does not take slots from its base interface declaration. For that
    /// reason each IADs member is declared again with new, in the same order, before the
    /// class-specific members, and dropping one would shift all of them.
    /// </summary>
    [ComImport, Guid("C8F93DD0-4AE0-11CF-9E73-00AA004A5691"), TypeLibType((short)0x1040)]
    public interface IADsClass : IADs
    {
        [DispId(2)]
        new string Name { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        new string Class { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        new string GUID { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        new string ADsPath { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        new string Parent { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        new string Schema { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        new void GetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        new void SetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        new void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        new void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        new void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// The IADs slots end here, and IADsClass's own slots follow in declaration order.
        /// </summary>
        [DispId(15)]
        string PrimaryInterface { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Each read-write property here places its getter slot before its setter slot.
        /// </summary>
        [DispId(0x10)]
        string CLSID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x11)]
        string OID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// In COM interop a bool defaults to the 2-byte VARIANT_BOOL, so the native true value is
        /// converted to managed true.
        /// </summary>
        [DispId(0x12)]
        bool Abstract { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)] [param: In] set; }
        /// <summary>
        /// Auxiliary carries DispId 0x1a yet sits between 0x12 and 0x13. Slots follow declaration
        /// order, not DispId, so the members must not be sorted by DispId.
        /// </summary>
        [DispId(0x1a)]
        bool Auxiliary { [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// These object properties travel as VARIANTs, so a managed object[] passed to a setter
        /// becomes a SAFEARRAY of VARIANT.
        /// </summary>
        [DispId(0x13)]
        object MandatoryProperties { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x1d)]
        object OptionalProperties { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        /// <summary>
        /// DispIds 30 and 20 are written in decimal. They equal 0x1e and 0x14, so 0x14 is declared
        /// after 0x1d and 0x1e.
        /// </summary>
        [DispId(30)]
        object NamingProperties { [DispId(30), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(30), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(20)]
        object DerivedFrom { [DispId(20), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(20), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x1b)]
        object AuxDerivedFrom { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x1c)]
        object PossibleSuperiors { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x15)]
        object Containment { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x16)]
        bool Container { [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x17)]
        string HelpFileName { [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// HelpFileContext is a plain int that is copied in both directions.
        /// </summary>
        [DispId(0x18)]
        int HelpFileContext { [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// Marshaling as Interface wraps the returned pointer in a runtime wrapper typed to
        /// IADsCollection.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IADsCollection Qualifiers();
    }
}

#pragma warning restore 1591
