/*
 * Holds one overload entry for the insight window: header and description, both set as strings.
 * The header getter caches its first result, so setting Header after it has been read does not
 * change what Header returns.
 */
using System;

namespace ScriptEditor.ViewModel.Insight
{
    class MethodInsightItem :IInsightItem
    {
        private string headerText;
        private string description;

        private Object fancyHeader;
        public MethodInsightItem()
        {
        }
        private Object GenerateHeader()
        {
            return headerText;
        }

        public object Header
        {
            get
            {
                if (fancyHeader == null)
                {
                    fancyHeader = GenerateHeader();
                }
                return fancyHeader;
            }
            set { headerText = (string)value; }
        }

        public object Content
        {
            get
            {
                return description;
            }
            set
            {
                description = (string)value;
            }
        }
    }
}
