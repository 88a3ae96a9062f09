/*
 * Serial item that holds a fixed Text string and always reports its style as FixedText.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.Base
{
    public class TextSerialItem : SerialItem
    {
        /// <summary>
        /// The text string value
        /// </summary>
        [SmapiCppIncluded]
        public string Text { get; set; }

        [SmapiCppIgnored]
        public override SerialItemStyle SerialItemType
        {
            get
            {
                return SerialItemStyle.FixedText;
            }
        }
    }
}
