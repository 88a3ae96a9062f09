/*
 * Writes a two-level list to a BinaryWriter. A MethodCallList holds MethodArgumentList entries,
 * and each entry holds NYK items. MethodCallList.Write emits its entry count as a 16-bit value and
 * then calls Write on each entry with the same writer. Each MethodArgumentList.Write does the same
 * for its items, calling A on each NYK. The output is the outer count, then, for every entry, its
 * own count followed by its items, so a reader must consume them in that order. Accessors and
 * writers pass any exception and its context to CBL before rethrowing it.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class MethodCallList {
        /// <summary>
        /// Created empty by the constructor and only replaced through the private setter, so Write
        /// never sees null here.
        /// </summary>
        private List<MethodArgumentList> methodArguments;

        public MethodCallList() {
            this.MethodArguments = new List<MethodArgumentList>();
        }

        public List<MethodArgumentList> MethodArguments {
            get {
                try {
                    return this.methodArguments;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }

            private set {
                try {
                    this.methodArguments = value;
                } catch (Exception ex) {
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        
        public void Write(System.IO.BinaryWriter writer) {
            System.Collections.Generic.List<MethodArgumentList>.Enumerator enumerator = default(System.Collections.Generic.List<MethodArgumentList>.Enumerator);
            
            try {
                // The count is cast to short: up to 32767 entries are written as-is, while 32768
                // would be written as -32768.
                writer.Write((short)this.MethodArguments.Count);
                // Entries are written in list order, directly after the count.
                enumerator = this.MethodArguments.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        enumerator.Current.Write(writer);
                    }
                } finally { enumerator.Dispose(); }
            } catch (Exception ex) {
                CBL.B(ex, (object)this, (object)writer, (object)enumerator);
                throw;
            }
        }
    }

    /// <summary>
    /// Inner level: one list of NYK items for each entry of a MethodCallList.
    /// </summary>
    internal class MethodArgumentList {
        private List<NYK> arguments;

        public MethodArgumentList() {
            this.Arguments = new List<NYK>();
        }

        public List<NYK> Arguments {
            get {
                try {
                    return this.arguments;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }

            private set {
                try {
                    this.arguments = value;
                } catch (Exception ex) {
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        
        public void Write(System.IO.BinaryWriter writer) {
            System.Collections.Generic.List<NYK>.Enumerator enumerator = default(System.Collections.Generic.List<NYK>.Enumerator);
            
            try {
                // Uses the same 16-bit count prefix as the outer list, so three items produce the
                // count 3 followed by three A calls on the same writer.
                writer.Write((short)this.Arguments.Count);
                enumerator = this.Arguments.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        enumerator.Current.A(writer);
                    }
                } finally { enumerator.Dispose(); }
            } catch (Exception ex) {
                CBL.B(ex, (object)this, (object)writer, (object)enumerator);
                throw;
            }
        }
    }
}
