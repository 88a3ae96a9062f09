using System;

using System.Drawing;
using System.IO;
using Ixtador.Framework.Serialize;

namespace Ixtador.Forms.Cad
{

    /// <summary>
    /// Defines the canvas Tool tip information.
    /// </summary>
    [Serializable]
    public class CanvasTooltipInfo: IBinarySerializable 
    {
        #region Private Fields

        /// <summary>
        /// The tooltip style lives in these fields; setters raise CanvasTooltipInfoChanged, while
        /// Copy and Deserialize assign them directly and raise nothing.
        /// </summary>
        private Font tooltipFont;
        private int backgroundCenterColor;
        private int backgroundOuterColor;
        private int tooltipTextColor;
        private bool tooltipsEnabled;

        #endregion //Private Fields

        #region Constructor

        /// <summary>
        /// To initializes a new instance of the Ixtador.Forms.Cad.CanvasTooltipInfo class
        /// </summary>
        public CanvasTooltipInfo()
        {
            this.tooltipFont = SystemFonts.DefaultFont;
            // Colors are stored as packed ARGB integers; the first argument is alpha, so both
            // background colors are partly transparent (120 and 100 of 255) and the text color is
            // opaque black.
            this.backgroundCenterColor = Color.FromArgb(120, 210, 154, 49).ToArgb();
            this.backgroundOuterColor = Color.FromArgb(100, 227, 193, 130).ToArgb();
            this.tooltipTextColor = Color.FromArgb(255, 0, 0, 0).ToArgb();
            this.tooltipsEnabled = true;
        }
        #endregion // Constructor
        #region Public Interface

        /// <summary>
        /// Gets or sets the TooltipTextColor
        /// </summary>
        public int TooltipTextColor
        {
            get { return this.tooltipTextColor; }
            set 
            {
                this.tooltipTextColor = value;
                // Raised on every assignment, even when the value is unchanged, so listeners may
                // redraw more often than needed.
                this.NotifyCanvasTooltipInfoChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this tooltip enabled
        /// </summary>
        public bool TooltipsEnabled
        {
            get { return this.tooltipsEnabled; }
            set 
            {
                this.tooltipsEnabled = value;
                this.NotifyCanvasTooltipInfoChanged();
            }
        }

        /// <summary>
        /// Gets or sets the BackgroundCenterColor
        /// </summary>
        public int BackgroundCenterColor
        {
            get { return this.backgroundCenterColor; }
            set 
            {
                this.backgroundCenterColor = value;
                this.NotifyCanvasTooltipInfoChanged();
            }
        }

        /// <summary>
        /// Gets or sets the BackgroundOuterColor
        /// </summary>
        public int BackgroundOuterColor
        {
            get { return this.backgroundOuterColor; }
            set 
            {
                this.backgroundOuterColor = value;
                this.NotifyCanvasTooltipInfoChanged();
            }
        }

        /// <summary>
        /// Gets or sets the tooltip font.
        /// </summary>
        public Font TooltipFont
        {
            get { return this.tooltipFont; }
            set 
            {
                this.tooltipFont = value;
                this.NotifyCanvasTooltipInfoChanged();
            }
        }

        /// <summary>
        /// Occurs when value of the canvas settings is changed.
        /// </summary>
        public event EventHandler CanvasTooltipInfoChanged;

        /// <summary>
        /// To notify if the canvas settings has been changed.
        /// </summary>
        private void NotifyCanvasTooltipInfoChanged()
        {
            if (this.CanvasTooltipInfoChanged != null)
            {
                // Handlers run synchronously on the thread that set the property.
                this.CanvasTooltipInfoChanged(this, EventArgs.Empty);
            }//if (this.CanvasTooltipInfoChanged != null)
        }

        /// <summary>
        /// To copy the informations from the other object.
        /// </summary>
        /// <param name="source">The other object.</param>
        public void Copy(CanvasTooltipInfo source)
        {
            // Copy raises no change event; callers that need a redraw must trigger it themselves.
            // The font reference is shared with the source, not duplicated.
            this.tooltipFont = source.tooltipFont;
            this.backgroundCenterColor = source.backgroundCenterColor;
            this.backgroundOuterColor = source.backgroundOuterColor;
            this.tooltipsEnabled = source.tooltipsEnabled;
            this.tooltipTextColor = source.tooltipTextColor;
        }
        #endregion // Public Interface

        #region IBinarySerializable Members

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Field order must match Serialize exactly: font string, center color, outer color,
            // text color, enabled flag. The version argument is not consulted, so any change to
            // this layout breaks existing streams.
            string strFont = SerializeHelper.DeserializeStringAsBytes(reader);
            this.tooltipFont = (Font)StringSerializer.Decode(typeof(System.Drawing.Font), strFont);
            this.backgroundCenterColor = reader.ReadInt32();
            this.backgroundOuterColor = reader.ReadInt32();
            this.tooltipTextColor = reader.ReadInt32();
            this.tooltipsEnabled = IxtadorBinaryIO.ReadBool(reader);
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // The font is written as an encoded string rather than binary, and the three colors as
            // raw 32-bit integers.
            string result = StringSerializer.Encode(typeof(System.Drawing.Font), this.tooltipFont);
            SerializeHelper.SerializeStringAsBytes(writer, result);
            IxtadorBinaryIO.WriteInt(writer, this.backgroundCenterColor);
            IxtadorBinaryIO.WriteInt(writer, this.backgroundOuterColor);
            IxtadorBinaryIO.WriteInt(writer, this.tooltipTextColor);
            IxtadorBinaryIO.WriteBool(writer, this.tooltipsEnabled);
        }
        #endregion
    }
}
