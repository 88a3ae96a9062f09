using System;
using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Fills the modules of a barcode with lines. StartPoint and EndPoint mark the ends of each
	/// line and UseSpacing leaves a space between the lines; together they pick the generator's
	/// line style.
	/// </summary>
	public class LineBarcodeHatchPattern : BarcodeHatchPattern
	{
		public LineBarcodeHatchPattern()
		{
		}

		/// <summary>
		/// Lines of the given spacing, as the barcode dialog builds them.
		/// </summary>
		public LineBarcodeHatchPattern(float spacing, bool vertical, bool serpentine, bool mergeCells)
		{
			Spacing = spacing;
			Vertical = vertical;
			Serpentine = serpentine;
			MergeCells = mergeCells;
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Line; }
		}

		/// <summary>
		/// Gets or sets the spacing between the lines, in inches.
		/// </summary>
		public float Spacing { get; set; }

		public bool StartPoint { get; set; }

		public bool EndPoint { get; set; }

		public bool UseSpacing { get; set; }

		// members the scan device API sets
		public bool Serpentine { get; set; }
		public bool Vertical { get; set; }
		public bool MergeCells { get; set; }

		/// <summary>
		/// Gets the spacing in the generator's points, at the 300 points per inch it is
		/// initialised with.
		/// </summary>
		public int ToGapPoints()
		{
			return (int)Math.Round(Spacing * 300f);
		}

		public override BarcodeHatchPattern Clone()
		{
			return (BarcodeHatchPattern)MemberwiseClone();
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write(Spacing);
			writer.Write(StartPoint);
			writer.Write(EndPoint);
			writer.Write(UseSpacing);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			Spacing = reader.ReadSingle();
			StartPoint = reader.ReadBoolean();
			EndPoint = reader.ReadBoolean();
			UseSpacing = reader.ReadBoolean();
		}
	}
}
