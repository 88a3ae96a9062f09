using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using System.IO;

namespace ScanMaster.Data.Shapes {
	/// <summary>
	/// One line of a text hatch pattern: spacing, angle, style and repeat count.
	/// </summary>
	public class TextHatchPatternLine {
		public float LineSpace {
			get { return lineSpace; }
			set { lineSpace = value; }
		}
        private float lineSpace;

		public float Angle {
			get { return angle; }
			set { angle = value; }
		}
    private float angle;

		public HatchLineStyle Style {
      get { return style; }
      set { style = value; }
    }
    private HatchLineStyle style;

		/// <summary>
		/// Gets or sets the repeat count of this hatch fill pattern line.
		/// </summary>
		public int RepeatCount {
			get { return repeatCount; }
			set { 
				repeatCount = value; 
			}
		}
    private int repeatCount;

    /// <summary>
    /// Constructor
    /// </summary>
    public TextHatchPatternLine() {
			lineSpace = 0.1f;
			style = HatchLineStyle.Unidirectional;
			// Angle is left at 0.
			repeatCount = 1;
		} // TextHatchPatternLine

    /// <summary>
    /// Deserialize method 
    /// </summary>
    /// <param name="reader">Binary reader</param>
    /// <param name="readVersion">Deserialize version</param>
		public void Deserialize(BinaryReader reader, float readVersion) {
			lineSpace = reader.ReadSingle();
			angle = reader.ReadSingle();
			// Style is stored as Int16, so enum values must fit in a short.
			style = (HatchLineStyle)(reader.ReadInt16()); 
			// The repeat count is present only from stream version 25. Older data keeps the
			// default of 1.
			if (readVersion >= 25f) { 
				repeatCount = reader.ReadInt32(); 
			} 
		} // Deserialize

    /// <summary>
    /// Serialize method
    /// </summary>
    /// <param name="writer">Binary writer</param>
		public void Serialize(BinaryWriter writer) {
			// Always writes the repeat count. Readers must pass a version of 25 or higher to
			// consume it.
			writer.Write(lineSpace);
			writer.Write(angle);
			writer.Write((short)style);
			writer.Write(repeatCount);
		} // Serialize

  } // TextHatchPatternLine

}
