using System;
using System.Runtime.InteropServices;

namespace Melnotro.Performance.StackWalk.ComInterop
{
    /// <summary>
    /// Calls a native COM object through its vtable. Takes over the given reference: the object is
    /// queried for the interface, the given pointer released, and the interface released on
    /// Dispose. The owning library stays loaded while the wrapper lives.
    /// </summary>
    public abstract class CallableComWrapper : IDisposable
    {
        private const int IUnknownMethodCount = 3;
        private readonly SafeLibraryHandle owningLibrary;
        private bool libraryAddRef;
        private bool disposed;

        /// <summary>
        /// The first method of the interface after those of IUnknown.
        /// </summary>
        protected readonly IntPtr _vtable;

        protected CallableComWrapper(SafeLibraryHandle owningLibrary, Guid interfaceId, IntPtr pUnknown)
        {
            var hr = Marshal.QueryInterface(pUnknown, ref interfaceId, out var self);
            Marshal.Release(pUnknown);
            if (hr != HResult.S_OK)
            {
                throw new InvalidCastException($"Interface {interfaceId} is not supported ({new HResult(hr)}).");
            }
            Self = self;
            _vtable = Marshal.ReadIntPtr(self) + IUnknownMethodCount * IntPtr.Size;
            this.owningLibrary = owningLibrary;
            owningLibrary?.DangerousAddRef(ref libraryAddRef);
        }

        ~CallableComWrapper()
        {
            Dispose(false);
        }

        protected IntPtr Self { get; }

        protected static void InitDelegate<T>(ref T field, IntPtr function)
            where T : Delegate
        {
            if (field == null)
            {
                field = Marshal.GetDelegateForFunctionPointer<T>(function);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            Marshal.Release(Self);
            if (libraryAddRef)
            {
                owningLibrary.DangerousRelease();
            }
        }
    }
}
