/*
 * Groups one method's arguments as a list of ArgumentProperty records. Write emits a short count,
 * then each argument's own recursive record. MethodArgumentCollection writes these objects in
 * turn, so this is the middle level of the three-level format.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace A
{
    internal class MethodArgument
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ArgumentProperty> arguments;
        /// <summary>
        /// The list is created here and the setter is private, so Arguments is never null; callers
        /// add to the list in place.
        /// </summary>
        public MethodArgument() => this.Arguments = new List<ArgumentProperty>();

        public List<ArgumentProperty> Arguments
        {
            get
            {
                try
                {
                    return this.arguments;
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
                    this.arguments = value;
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
            List<ArgumentProperty>.Enumerator enumerator = default;
            ArgumentProperty property = default;
            try
            {
                // The count is written as Int16 before the items, and a reader uses it to know how
                // many argument records follow. An empty list writes only two zero bytes.
                writer.Write((short)this.Arguments.Count);
                enumerator = this.Arguments.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        property = enumerator.Current;
                        property.Write(writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                OKK.E(ex, (object)this, (object)writer, (object)enumerator, (object)property);
                throw;
            }
        }
    }

}
