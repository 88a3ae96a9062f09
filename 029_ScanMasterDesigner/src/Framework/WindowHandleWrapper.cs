/*
 * Wraps a raw window handle, fixed at construction, as an IWin32Window so it can be passed where
 * Windows Forms expects one.
 */
using System;

namespace ScanMasterDesigner.Framework
{
    class WindowHandleWrapper : System.Windows.Forms.IWin32Window
    {
        IntPtr mHandle;

        public WindowHandleWrapper(IntPtr handle) { mHandle = handle; }

        public IntPtr Handle
        {
            get
            {
                try { return mHandle; } catch (Exception ex) { global::A.SNK.A(ex, this); throw; }
            }
        }
    }
}
