/*
 * Top level of the serialized argument format. Write emits a short count of MethodArgument
 * entries, then each entry, which writes its own count and ArgumentProperty records. Example: one
 * method with two leaf arguments gives the short 1, the short 2, then two records that each end in
 * the short 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace A
{
    internal class MethodArgumentCollection
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<MethodArgument> methodArguments;
        /// <summary>
        /// The list is built here and only the private setter can replace it, so MethodArguments is
        /// never null.
        /// </summary>
        public MethodArgumentCollection() => this.MethodArguments = new List<MethodArgument>();

        public List<MethodArgument> MethodArguments
        {
            get
            {
                try
                {
                    return this.methodArguments;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this.methodArguments = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public void Write(BinaryWriter writer)
        {
            List<MethodArgument>.Enumerator enumerator = default;
            MethodArgument argument = default;
            try
            {
                // Cast to short, so a count above 32767 wraps to a negative number while the loop
                // still writes every entry.
                writer.Write((short)this.MethodArguments.Count);
                enumerator = this.MethodArguments.GetEnumerator();
                // The finally disposes the enumerator even when an entry's Write throws, before
                // the outer catch runs.
                try
                {
                    while (enumerator.MoveNext())
                    {
                        argument = enumerator.Current;
                        argument.Write(writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                OKK.E(ex, (object)this, (object)writer, (object)enumerator, (object)argument);
                throw;
            }
        }
    }

}
