/*
 * Wraps a single integer value and always reports its type as JsonToken.Integer, whatever token
 * the constructor receives.
 */
using Newtonsoft.Json;

namespace IxtadorUi.Wpf.DictionaryToObject
{
    class V2W_PlainValueItem : PlainValueItemBase
    {
        private int _value;
        public V2W_PlainValueItem(JsonToken jsonToken, int value)
        {            
            PropertyValue = value;
        }

        public int PropertyValue
        {
            get => _value; set => _value = value;
        }

        public override JsonToken PropertyType { get => JsonToken.Integer; }
    }
}
