/*
 * Holds the settings of one piece of Gcm text while the reader fills them in: alignment and
 * border-fill settings, writing direction, font face and style, spacing, slant, height, the string
 * itself, a first alignment point and hatch patterns. The constructor starts with horizontal,
 * empty text of height 1 and default alignment and border fill.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Util;
using Ixtador.Conversion.Files.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    /*
     * All the text elements are kept in this structure as the string is translated into its characters.
     */
    class GcmText
    {
        TextAlignmentSettings txtAllignmentSettings;
        TextBorderFill txtBorderFill;
        TextDirection txtWritingDirection;
        TtfFontStyle fontStyle;
        float spacing;
        float slantAngle;
        float textHeight;
        string textString;
        string fontFace;
        IxtadorPoint firstAllignPoint;
        List<HatchPattern> hatchPatternList;

        public TextAlignmentSettings TxtAllignmentSettings
        {
            get
            {
                return txtAllignmentSettings;
            }

            set
            {
                txtAllignmentSettings = value;
            }
        }

        public TextBorderFill TxtBorderFill
        {
            get
            {
                return txtBorderFill;
            }

            set
            {
                txtBorderFill = value;
            }
        }

        public TextDirection TxtWritingDirection
        {
            get
            {
                return txtWritingDirection;
            }

            set
            {
                txtWritingDirection = value;
            }
        }

        public TtfFontStyle FontStyle
        {
            get
            {
                return fontStyle;
            }

            set
            {
                fontStyle = value;
            }
        }

        public float Spacing
        {
            get
            {
                return spacing;
            }

            set
            {
                spacing = value;
            }
        }

        public float SlantAngle
        {
            get
            {
                return slantAngle;
            }

            set
            {
                slantAngle = value;
            }
        }

        public string TextString
        {
            get
            {
                return textString;
            }

            set
            {
                textString = value;
            }
        }

        public string FontFace
        {
            get
            {
                return fontFace;
            }

            set
            {
                fontFace = value;
            }
        }

        /// <summary>
        /// This property has only a getter, so callers set the first alignment point by writing
        /// into the object the constructor created.
        /// </summary>
        public IxtadorPoint FirstAllignPoint
        {
            get
            {
                return firstAllignPoint;
            }
        }

        /// <summary>
        /// This property has only a getter, so callers add hatch patterns to this list, which
        /// starts empty and is only ever assigned in the constructor.
        /// </summary>
        public List<HatchPattern> HatchPatternList
        {
            get
            {
                return hatchPatternList;
            }
        }

        public float TextHeight
        {
            get
            {
                return textHeight;
            }

            set
            {
                textHeight = value;
            }
        }

        /// <summary>
        /// Font style, spacing, slant angle and font face are left at their field defaults here, so
        /// callers set them when the text needs them.
        /// </summary>
        public GcmText()
        {
            txtAllignmentSettings.InitializeToDefaultValues();
            txtBorderFill.InitializeToDefaultValues();
            txtWritingDirection = TextDirection.Horizontal;
            textHeight = 1;
            // Starting empty means that reading TextString before the reader sets it gives an
            // empty string rather than null.
            textString = String.Empty;
            firstAllignPoint = new IxtadorPoint();
            textHeight = 1.0f;
            hatchPatternList = new List<HatchPattern>();
        }
    }
}
