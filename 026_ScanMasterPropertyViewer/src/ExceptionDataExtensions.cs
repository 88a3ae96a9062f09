using System;
using System.Diagnostics;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Keeps the values of the method an exception passed through (the caller rethrows) in the
    /// exception's Data, under that method's name, so whoever handles it can report them.
    /// </summary>
    internal static class ExceptionDataExtensions
    {
        internal static void Data2(this Exception exception, params object[] values)
        {
            var method = new StackFrame(1, false).GetMethod();
            exception.Data[method == null ? string.Empty : method.DeclaringType + "." + method.Name] = values;
        }
    }
}
