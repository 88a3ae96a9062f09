using Newtonsoft.Json;
using System;

namespace IxtadorUi.Wpf.DictionaryToObject
{
    /// <summary>
    /// A node of the tree read from a JSON dictionary: a plain value, an object or an array, told
    /// apart by PropertyType. Objects and arrays take children through AddItem.
    /// </summary>
    abstract class PlainValueItemBase
    {
        public abstract JsonToken PropertyType { get; }

        /// <summary>
        /// A plain value holds no children, so only the object and array nodes accept one.
        /// </summary>
        public virtual void AddItem(string key, PlainValueItemBase item)
        {
            throw new NotSupportedException();
        }
    }
}
