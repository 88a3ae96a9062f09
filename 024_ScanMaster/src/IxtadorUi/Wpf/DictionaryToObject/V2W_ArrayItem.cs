/*
 * Holds the child items of a JSON array in the order they were added, and reports its type as the
 * start of an array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxtadorUi.Wpf.DictionaryToObject
{
    class V2W_ArrayItem : PlainValueItemBase
    {
        private List<PlainValueItemBase> _items;

        public V2W_ArrayItem(JsonToken jsonToken)
        {
            _items = new List<PlainValueItemBase>();
        }

        public IReadOnlyList<PlainValueItemBase> Items
        {
            get => _items;
        }

        public override JsonToken PropertyType { get => JsonToken.StartArray; }

        /// <summary>
        /// Items are appended in call order, so duplicates are kept; the key plays no part in
        /// storage.
        /// </summary>
        public override void AddItem(string key, PlainValueItemBase item)
        {
            _items.Add(item);
        }
    }
}
