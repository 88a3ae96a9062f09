/*
 * Declares the COM IMalloc allocator interface, based on IUnknown with a fixed IID. It sits inside
 * a holder class, so managed code can call Alloc, Free, Realloc, GetSize, DidAlloc and
 * HeapMinimize.
 */
using System;
using System.Runtime.InteropServices;

namespace A
{
    class ComInterfaces
    {
        /// <summary>
        /// The private constructor means the class is never created; it only groups the interface.
        /// </summary>
        private ComInterfaces ()
        {
        }

        [ComImport()]
        [System.Security.SuppressUnmanagedCodeSecurity]
        [Guid("00000002-0000-0000-c000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMalloc
        {
            IntPtr Alloc(int size);

            void Free(IntPtr pointer);

            IntPtr Realloc(IntPtr pointer, int size);

            int GetSize(IntPtr pointer);

            int DidAlloc(IntPtr pointer);

            void HeapMinimize();
        }
    }
}
