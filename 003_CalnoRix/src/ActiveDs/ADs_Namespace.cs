/*
 * Declares two COM interop views of one directory-service print job: IADsPrintJob exposes its
 * descriptive and scheduling properties, and IADsPrintJobOperations exposes its live status and
 * pause/resume control. Both extend IADs and first redeclare the IADs members with dispatch IDs 2
 * through 14, then add their own members. Every member is InternalCall, so the runtime forwards
 * each call to the native COM object and holds no managed state. A caller obtains either view by
 * casting a COM object to the interface.
 */
namespace ActiveDs
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Read-only members have only getters; Description, Priority, StartTime, UntilTime, Notify and
    /// NotifyPath also have setters that write through to the native job.
    /// </summary>
    [ComImport, TypeLibType(((short) 0x1040)), Guid("32FB6780-1ED0-11CF-A988-00AA006BC149")]
    public interface IADsPrintJob : IADs
    {
        /// <summary>
        /// The inherited IADs members are repeated here because .NET interop does not place base
        /// interface members into a derived ComImport vtable. With no InterfaceType attribute the
        /// interface is dual, so declaration order is slot order, and moving or dropping any member
        /// would make every later call reach the wrong native method.
        /// </summary>
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Class { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string GUID { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string ADsPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string Schema { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfo();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void SetInfo();
        /// <summary>
        /// UnmanagedType.Struct marshals the return as a VARIANT, so the caller receives a boxed
        /// value or array typed by the native property.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// lnControlCode is passed through unchanged; this interface does not check it.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// Job-specific members start at dispatch ID 15, directly after the IADs block that ends at
        /// 14.
        /// </summary>
        [DispId(15)]
        string HostPrintQueue { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x10)]
        string User { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x11)]
        string UserPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// A DateTime marshals as an OLE DATE, so values keep only the precision that format can
        /// hold.
        /// </summary>
        [DispId(0x12)]
        DateTime TimeSubmitted { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)] get; }
        [DispId(0x13)]
        int TotalPages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)] get; }
        /// <summary>
        /// This ID breaks the sequence that otherwise runs from 0x13 to 20. Late-bound callers look
        /// the property up by this number, so it must stay as declared.
        /// </summary>
        [DispId(0xea)]
        int Size { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xea)] get; }
        [DispId(20)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// The setter marshals the value as a 4-byte signed integer, and the native object handles
        /// any range checks.
        /// </summary>
        [DispId(0x15)]
        int Priority { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)] get; [param: In, MarshalAs(UnmanagedType.I4)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)] set; }
        [DispId(0x16)]
        DateTime StartTime { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)] set; }
        [DispId(0x17)]
        DateTime UntilTime { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)] set; }
        [DispId(0x18)]
        string Notify { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x19)]
        string NotifyPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// Same IADs prefix and slot-order rule as IADsPrintJob, followed by the run-time state and
    /// control of a queued job.
    /// </summary>
    [ComImport, Guid("9A52DB30-1ECF-11CF-A988-00AA006BC149"), TypeLibType(((short) 0x1040))]
    public interface IADsPrintJobOperations : IADs
    {
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Class { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string GUID { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string ADsPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string Schema { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void SetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// Status, TimeElapsed and PagesPrinted are read-only integers returned as the native
        /// object reports them, with no interpretation here.
        /// </summary>
        [DispId(0x1a)]
        int Status { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)] get; }
        [DispId(0x1b)]
        int TimeElapsed { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)] get; }
        [DispId(0x1c)]
        int PagesPrinted { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)] get; }
        /// <summary>
        /// Position is the only writable job-specific property on this interface; setting it asks
        /// the native queue to move the job.
        /// </summary>
        [DispId(0x1d)]
        int Position { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)] [param: In] set; }
        /// <summary>
        /// Pause and Resume take no arguments. A failing HRESULT from the native call surfaces as a
        /// COMException.
        /// </summary>
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        void Resume();
    }
}
