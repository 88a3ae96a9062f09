/*
 * Holds the named child items of a JSON object in a dictionary and reports its type as the start
 * of an object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IxtadorUi.Wpf.DictionaryToObject
{
    class V2W_ObjectItem : PlainValueItemBase
    {
        protected Dictionary<string, PlainValueItemBase> _items;

        public V2W_ObjectItem()
        {
            _items = new Dictionary<string, PlainValueItemBase>();
        }

        public virtual IReadOnlyDictionary<string, PlainValueItemBase> Items
        {
            get => _items;
        }

        public override JsonToken PropertyType { get => JsonToken.StartObject; }

        public override void AddItem(string key, PlainValueItemBase item)
        {
            // Keys are lower-cased before storing, so "Name" and "name" map to the same entry, and
            // Dictionary.Add throws ArgumentException when the second of them arrives.
            _items.Add(key.ToLower(), item);
        }
    }
}
