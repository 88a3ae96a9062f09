using System;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    /// <summary>
    /// The name by which the tree drop behaviour passes a caught exception and its values to the
    /// error reporter before rethrowing.
    /// </summary>
    internal class MyDebug
    {
        internal void StackTrace(Exception exception, params object[] values)
        {
            A.HEL.CaptureArgumentArray(exception, values);
        }
    }
}
