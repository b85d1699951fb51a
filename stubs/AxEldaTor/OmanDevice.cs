/*
 * STAND-IN for the handheld driver (a radio base station and its handhelds, a device this machine
 * lacks). Not the maker's code and not a simulator: it only plays the driver's COM event source.
 * OmanDevice is the connection-point container of the outgoing interface EldaTor._DOmanEvents; the
 * connection point it hands out is a native COM object (a vtable built from delegates), so the
 * runtime treats it as a COM object and EldaTor's event provider can Advise, Unadvise and release it
 * the way it does with the real driver.
 */
namespace AxEldaTor
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using EldaTor;

    public sealed class OmanDevice : IConnectionPointContainer
    {
        private const int S_OK = 0;
        private const int E_NOINTERFACE = unchecked((int) 0x80004002);
        private const int E_NOTIMPL = unchecked((int) 0x80004001);
        private const int CONNECT_E_NOCONNECTION = unchecked((int) 0x80040200);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int QueryInterfaceFn(IntPtr self, ref Guid iid, out IntPtr ppv);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint RefCountFn(IntPtr self);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetGuidFn(IntPtr self, out Guid iid);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetPointerFn(IntPtr self, out IntPtr pp);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int AdviseFn(IntPtr self, IntPtr pUnkSink, out int pdwCookie);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int UnadviseFn(IntPtr self, int dwCookie);

        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private static readonly Guid IID_IConnectionPoint = typeof(IConnectionPoint).GUID;

        // One vtable for all devices, kept for the process's life. A connection point object is three
        // pointers: the vtable, its reference count and a handle to its device.
        private static readonly Delegate[] methods =
        {
            new QueryInterfaceFn(QueryInterface),
            new RefCountFn(AddRef),
            new RefCountFn(Release),
            new GetGuidFn(GetConnectionInterface),
            new GetPointerFn(NotImplemented),
            new AdviseFn((IntPtr self, IntPtr pUnkSink, out int pdwCookie) => DeviceOf(self).Advise(pUnkSink, out pdwCookie)),
            new UnadviseFn((self, dwCookie) => DeviceOf(self).Unadvise(dwCookie)),
            new GetPointerFn(NotImplemented),
        };
        private static readonly IntPtr vtable = CreateVtable();

        private readonly Dictionary<int, _DOmanEvents> sinks = new Dictionary<int, _DOmanEvents>();
        private int nextCookie = 1;

        /// <summary>Number of sinks the event provider has advised and not yet unadvised.</summary>
        public int Connections
        {
            get { lock (sinks) return sinks.Count; }
        }

        /// <summary>Calls every advised sink, the way the driver fires an event.</summary>
        public void Fire(Action<_DOmanEvents> call)
        {
            List<_DOmanEvents> list;
            lock (sinks) list = new List<_DOmanEvents>(sinks.Values);
            foreach (_DOmanEvents sink in list)
                call(sink);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_DOmanEvents).GUID)
                Marshal.ThrowExceptionForHR(CONNECT_E_NOCONNECTION);
            // Every call gets its own COM object, so one that was released is never handed out again.
            IntPtr obj = Marshal.AllocHGlobal(3 * IntPtr.Size);
            Marshal.WriteIntPtr(obj, vtable);
            Marshal.WriteIntPtr(obj, IntPtr.Size, new IntPtr(1));
            Marshal.WriteIntPtr(obj, 2 * IntPtr.Size, GCHandle.ToIntPtr(GCHandle.Alloc(this)));
            ppCP = (IConnectionPoint) Marshal.GetObjectForIUnknown(obj);
            Marshal.Release(obj);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        private static IntPtr CreateVtable()
        {
            IntPtr table = Marshal.AllocHGlobal(IntPtr.Size * methods.Length);
            for (int i = 0; i < methods.Length; i++)
                Marshal.WriteIntPtr(table, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(methods[i]));
            return table;
        }

        private static OmanDevice DeviceOf(IntPtr self)
        {
            return (OmanDevice) GCHandle.FromIntPtr(Marshal.ReadIntPtr(self, 2 * IntPtr.Size)).Target;
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            ppv = (iid == IID_IUnknown || iid == IID_IConnectionPoint) ? self : IntPtr.Zero;
            if (ppv == IntPtr.Zero)
                return E_NOINTERFACE;
            AddRef(self);
            return S_OK;
        }

        private static uint AddRef(IntPtr self)
        {
            long count = Marshal.ReadIntPtr(self, IntPtr.Size).ToInt64() + 1;
            Marshal.WriteIntPtr(self, IntPtr.Size, new IntPtr(count));
            return (uint) count;
        }

        private static uint Release(IntPtr self)
        {
            long count = Marshal.ReadIntPtr(self, IntPtr.Size).ToInt64() - 1;
            Marshal.WriteIntPtr(self, IntPtr.Size, new IntPtr(count));
            if (count == 0)
            {
                GCHandle.FromIntPtr(Marshal.ReadIntPtr(self, 2 * IntPtr.Size)).Free();
                Marshal.FreeHGlobal(self);
            }
            return (uint) count;
        }

        private static int GetConnectionInterface(IntPtr self, out Guid iid)
        {
            iid = typeof(_DOmanEvents).GUID;
            return S_OK;
        }

        private static int NotImplemented(IntPtr self, out IntPtr pp)
        {
            pp = IntPtr.Zero;
            return E_NOTIMPL;
        }

        private int Advise(IntPtr pUnkSink, out int pdwCookie)
        {
            lock (sinks)
            {
                pdwCookie = nextCookie++;
                sinks.Add(pdwCookie, (_DOmanEvents) Marshal.GetObjectForIUnknown(pUnkSink));
            }
            return S_OK;
        }

        private int Unadvise(int dwCookie)
        {
            lock (sinks) return sinks.Remove(dwCookie) ? S_OK : CONNECT_E_NOCONNECTION;
        }
    }
}
