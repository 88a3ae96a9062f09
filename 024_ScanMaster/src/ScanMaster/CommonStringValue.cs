using A;
using ScanMaster;
using System;

namespace ScanMaster {
    /// <summary>
    /// Reduces the text of several items to one common value, or to an empty string when they
    /// differ.
    /// </summary>
    internal class CommonStringValue {
        private string value;

        private bool isFirst;

        public string Value {
            get {
                return value;
            }

            private set {
                this.value = value;
            }
        }
        public CommonStringValue()
        {
        }

        /// <summary>
        /// While isFirst is set, the text becomes Value. After that, any text that differs
        /// ordinally, including by letter case, sets Value to empty.
        /// </summary>
        public void Add(string text) {
            if (isFirst) {
                isFirst = ConstantTable.Get(112) != 0;
                Value = text;
            } else {
                if (string.Compare(text, Value, StringComparison.Ordinal) != 0) {
                    Value = string.Empty;
                }
            }
        }

        internal void Reset() {
            isFirst = ConstantTable.Get(120) != 0;
            Value = string.Empty;
        }
    }
}
