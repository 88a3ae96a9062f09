/*
 * Stores the gap mode and beam overlap percentage for the inside and the outside offsets of an
 * offset in-out hatch, which ExtendedHatchPatternFactory registers on that style's extender.
 * Serialize writes the inside mode as int, the inside percentage, the outside mode and the outside
 * percentage, and Deserialize reads them in the same order. The layout carries no version flag, so
 * it cannot change without breaking saved data. Clone fills a fresh instance through the private
 * Copy.
 */
using System;
using System.IO;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Shapes
{
	public class HatchPatternOffsetInOutProperties : ICloneable, IPropertyType, Ixtador.Framework.Serialize.IBinarySerializable
	{
		#region Field

		/// <summary>
		/// Returned by PropertyType to identify this property kind.
		/// </summary>
		public const int HatchPatternOffsetInOutPropertyType = 20016;

		#endregion Field

		#region Property

        public HatchGapMode InsideOffsetGapMode { get; set; }
        public float InsideOffsetBeamOverlapPercentage { get; set; }

        public HatchGapMode OutsideOffsetGapMode { get; set; }
        public float OutsideOffsetBeamOverlapPercentage { get; set; }

		#endregion Property

		#region function

		/// <summary>
		/// Private, so the only way to copy outside the class is Clone.
		/// </summary>
		private void Copy(HatchPatternOffsetInOutProperties linePatternProperties)
		{
			InsideOffsetGapMode = linePatternProperties.InsideOffsetGapMode;
            InsideOffsetBeamOverlapPercentage = linePatternProperties.InsideOffsetBeamOverlapPercentage;

            OutsideOffsetGapMode = linePatternProperties.OutsideOffsetGapMode;
            OutsideOffsetBeamOverlapPercentage = linePatternProperties.OutsideOffsetBeamOverlapPercentage;
		}

        public HatchPatternOffsetInOutProperties()
        {
            // Both modes start as Absolute, while both percentages start at 0.
            this.InsideOffsetGapMode = HatchGapMode.Absolute;
            this.OutsideOffsetGapMode = HatchGapMode.Absolute;
        }

		public object Clone()
		{
			HatchPatternOffsetInOutProperties hatchPatternOffsetInOutProperties = new HatchPatternOffsetInOutProperties();

			hatchPatternOffsetInOutProperties.Copy(this);

			return hatchPatternOffsetInOutProperties;
		}

		public int PropertyType
		{
			get { return HatchPatternOffsetInOutPropertyType; }
		}

		public void Serialize(BinaryWriter writer, float serializeVersion)
		{
			// Gap modes go to the stream as Int32 and come back through a cast, so their enum
			// values must stay stable.
			writer.Write((int)InsideOffsetGapMode);
			writer.Write(InsideOffsetBeamOverlapPercentage);

            writer.Write((int)OutsideOffsetGapMode);
			writer.Write(OutsideOffsetBeamOverlapPercentage);
		}

		public void Deserialize(BinaryReader reader, float deserializeVersion)
		{
            this.InsideOffsetGapMode = (HatchGapMode)reader.ReadInt32();
			this.InsideOffsetBeamOverlapPercentage = reader.ReadSingle();

            this.OutsideOffsetGapMode = (HatchGapMode)reader.ReadInt32();
            this.OutsideOffsetBeamOverlapPercentage = reader.ReadSingle();
		}

		#endregion function
	}
}
