/*
 * Carries a key and a flag, read back through read-only properties, to event handlers.
 */
using System;

namespace IxtadorUi.Wpf.DictionaryToObject
{
    class V2W_EventArgsObject: EventArgs
    {
        private string _key;
        private bool _bRemove;

        public V2W_EventArgsObject(string key, bool bRemove)
        {
            _key = key;
            _bRemove = bRemove;
        }

        public string Key { get => _key; }
        public bool BRemove {get => _bRemove;}
    }
}
