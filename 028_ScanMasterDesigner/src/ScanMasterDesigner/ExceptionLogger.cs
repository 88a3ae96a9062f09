using System;
using System.Diagnostics;

namespace ScanMasterDesigner
{
    /// <summary>
    /// Traces where a call starts, with the values it was given, and where it finishes:
    /// LogStartFinish writes the start and the scope it returns writes the finish when disposed.
    /// </summary>
    internal static class ExceptionLogger
    {
        internal static IDisposable LogStartFinish(params object[] values)
        {
            var method = new StackFrame(1).GetMethod();
            string name = method == null ? string.Empty : method.DeclaringType?.Name + "." + method.Name;
            Trace.WriteLine("Start " + name + "(" + string.Join(", ", values) + ")");
            return new FinishScope(name);
        }

        private sealed class FinishScope : IDisposable
        {
            private readonly string name;

            internal FinishScope(string name)
            {
                this.name = name;
            }

            public void Dispose()
            {
                Trace.WriteLine("Finish " + this.name);
            }
        }
    }
}
