/*
 * A COM-visible settings object for the human-readable text printed with a barcode: whether it is
 * shown, how it is hatch-filled, its font and height, marking order, justification and margins.
 * The constructor sets the defaults, and Clone makes a copy whose margin object is duplicated, so
 * editing a clone's margins does not change the original.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class BarcodeHumanReadableData
    {
        /// <summary>
        /// Each property passes straight through to its field with no validation, so any value is
        /// accepted, including negative gaps or heights.
        /// </summary>
        private bool showHumanReadableText;
        private BarcodeHumanReadableHatchType humanReadableHatchType;
        private float humanReadableHatchLineGap;
        private float humanReadableHatchLineAngle;
        private float humanReadableTextHeight;
        private string humanReadableFontName;
        /// <summary>
        /// Backs the AutoCalculateTextHeight property.
        /// </summary>
        private bool useDefaultTextHeight;
        private MarkingOrder humanReadableTextMarkingOrder;
        private bool justifyText;
        private bool autoCalculateTextMargin;
        private BarcodeHumanReadableTextMargin textMargin;
        
        [SmapiCppIncluded]
        public bool ShowHumanReadableText
        {
            get { return showHumanReadableText; }
            set { showHumanReadableText = value; }
        }

        [SmapiCppIncluded]
        public BarcodeHumanReadableHatchType HatchType
        {
            get { return humanReadableHatchType; }
            set { humanReadableHatchType = value; }
        }

        [SmapiCppIncluded]
        public float HatchLineGap
        {
            get { return humanReadableHatchLineGap; }
            set { humanReadableHatchLineGap = value; }
        }

        [SmapiCppIncluded]
        public float HatchLineAngle
        {
            get { return humanReadableHatchLineAngle; }
            set { humanReadableHatchLineAngle = value; }
        }

        public float TextHeight
        {
            get { return humanReadableTextHeight; }
            set { humanReadableTextHeight = value; }
        }

        [SmapiCppIncluded]
        public string FontName
        {
            get { return humanReadableFontName; }
            set { humanReadableFontName = value; }
        }

        [SmapiCppIncluded]
        public bool AutoCalculateTextHeight
        {
            get { return useDefaultTextHeight; }
            set { useDefaultTextHeight = value; }
        }

        [SmapiCppIncluded]
        public MarkingOrder MarkingOrder
        {
            get { return humanReadableTextMarkingOrder; }
            set { humanReadableTextMarkingOrder = value; }
        }

        [SmapiCppIncluded]
        public bool JustifyText
        {
            get { return justifyText; }
            set { justifyText = value; }
        }

        [SmapiCppIncluded]
        public bool AutoCalculateTextMargin
        {
            get { return autoCalculateTextMargin; }
            set { autoCalculateTextMargin = value; }
        }

        [SmapiCppIncluded]
        public BarcodeHumanReadableTextMargin TextMargin
        {
            get { return textMargin; }
            set { textMargin = value; }
        }

        /// <summary>
        /// Defaults: hatch line gap 0.254, text height 0.5, angle 0, text hidden, height and margin
        /// auto-calculated, text justified, and a fresh default margin object. HatchType and
        /// MarkingOrder keep their enums' zero value, and FontName stays null.
        /// </summary>
        [SmapiCppIncluded]
        public BarcodeHumanReadableData()
        {
            humanReadableHatchLineGap = 0.254f;
            humanReadableTextHeight = 0.5f;
            justifyText = true;
            autoCalculateTextMargin = true;
            showHumanReadableText = false;
            useDefaultTextHeight = true;
            humanReadableHatchLineAngle = 0;
            textMargin = new BarcodeHumanReadableTextMargin();
        }

        [SmapiCppIgnored]
        public BarcodeHumanReadableData Clone()
        {
            // Value and string settings are copied directly, while TextMargin is cloned, so
            // TextMargin must not be null when Clone is called.
            return new BarcodeHumanReadableData()
            {
                ShowHumanReadableText = ShowHumanReadableText,
                AutoCalculateTextMargin = AutoCalculateTextMargin,
                FontName = FontName,
                HatchLineAngle = HatchLineAngle,
                HatchLineGap = HatchLineGap,
                HatchType = HatchType,
                TextHeight = TextHeight,
                MarkingOrder = MarkingOrder,
                JustifyText = JustifyText,
                TextMargin = TextMargin.Clone(),
                AutoCalculateTextHeight = AutoCalculateTextHeight
            };
        }
    }
}
