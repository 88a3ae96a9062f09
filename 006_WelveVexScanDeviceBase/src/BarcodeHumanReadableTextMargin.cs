/*
 * Holds the four margins around a barcode's human-readable text. Any setter that changes a value
 * raises an internal Invalidated flag, which code in the same assembly can read and clear.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class BarcodeHumanReadableTextMargin
    {
        private float leftMargin;
        private float topMargin;
        private float bottomMargin;
        private float rightMargin;
        private bool invalidated;

        public float LeftMargin
        {
            get { return leftMargin; }
            set
            {
                // Assigning the current value leaves the flag untouched. The comparison uses exact
                // float equality.
                if (leftMargin != value)
                {
                    leftMargin = value;
                    invalidated = true;
                }
            }
        }

        public float TopMargin
        {
            get { return topMargin; }
            set
            {
                if (topMargin != value)
                {
                    topMargin = value;
                    invalidated = true;
                }
            }
        }

        public float BottomMargin
        {
            get { return bottomMargin; }
            set
            {
                if (bottomMargin != value)
                {
                    bottomMargin = value;
                    invalidated = true;
                }
            }
        }

        public float RightMargin
        {
            get { return rightMargin; }
            set
            {
                if (rightMargin != value)
                {
                    rightMargin = value;
                    invalidated = true;
                }
            }
        }

        internal bool Invalidated
        {
            get { return invalidated; }
            set { invalidated = value; }
        }

        /// <summary>
        /// The fields are assigned directly, bypassing the setters, so a new instance starts with
        /// Invalidated false.
        /// </summary>
        public BarcodeHumanReadableTextMargin()
        {
            leftMargin = 0;
            rightMargin = 0;
            topMargin = 0.0254f;
            bottomMargin = 0.0254f;
        }

        public BarcodeHumanReadableTextMargin Clone()
        {
            // Copies through the setters of a fresh default instance. A top margin of 0.05 differs
            // from the 0.0254 default and raises the clone's flag, while copying default values
            // leaves it false. The source's own flag is not copied.
            return new BarcodeHumanReadableTextMargin() { LeftMargin = LeftMargin, RightMargin = RightMargin, BottomMargin = BottomMargin, TopMargin = TopMargin };
        }
    }
}
