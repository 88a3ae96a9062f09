using System;
using System.IO;

namespace Ixtador.Framework
{
	/// <summary>
	/// A length unit, converting values between units through their size in inches.
	/// </summary>
	[Serializable]
	public class Unit
	{
		private UnitType unitType;
		private float unitsPerInch = 1f;
		private string unitName;

		public Unit()
		{
		}

		public Unit(UnitType unitType)
		{
			this.unitType = unitType;
			this.unitName = unitType.ToString();
			// A point is 1/72 inch; a pixel is 1/90 inch, as the SVG reader counts it.
			if (unitType == UnitType.Point)
			{
				this.unitsPerInch = 72f;
			}
			else if (unitType == UnitType.Pixel)
			{
				this.unitsPerInch = 90f;
			}
		}

		/// <summary>
		/// A unit with its own size: how many of it make one inch (used by the types that have no
		/// fixed size, such as Custom or Point), and its display name.
		/// </summary>
		public Unit(UnitType unitType, float unitsPerInch, string unitName)
		{
			this.unitType = unitType;
			this.unitsPerInch = unitsPerInch;
			this.unitName = unitName;
		}

		public string UnitName
		{
			get { return unitName; }
			set { unitName = value; }
		}

		public static Unit Inches
		{
			get { return new Unit(UnitType.Inch); }
		}

		public static Unit Millimeters
		{
			get { return new Unit(UnitType.Millimeter); }
		}

		/// <summary>
		/// The type of a unit with its own size (UnitType.Custom), as callers compare UnitType with it.
		/// </summary>
		public static UnitType CustomUnits
		{
			get { return UnitType.Custom; }
		}

		public UnitType UnitType
		{
			get { return unitType; }
			set { unitType = value; }
		}

		/// <summary>
		/// Gets how many of this unit make one inch, e.g. 25.4 for millimetres.
		/// </summary>
		public float CustomUnitsPerInch
		{
			get
			{
				switch (unitType)
				{
					case UnitType.Millimeter:
						return 25.4f;
					case UnitType.Centimeter:
						return 2.54f;
					case UnitType.Micrometer:
						return 25400f;
					case UnitType.Hundred:
						// hundredths of a millimetre
						return 2540f;
					default:
						return unitsPerInch;
				}
			}
		}

		/// <summary>
		/// Writes the unit; Deserialize reads it back.
		/// </summary>
		public void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write((int)unitType);
		}

		public void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			unitType = (UnitType)reader.ReadInt32();
		}

		/// <summary>
		/// Converts a length from the source unit to the destination unit, e.g. 1 inch to 25.4
		/// millimetres.
		/// </summary>
		public static float ConvertToUnits(Unit sourceUnit, Unit destinationUnit, float value)
		{
			return value * destinationUnit.CustomUnitsPerInch / sourceUnit.CustomUnitsPerInch;
		}
	}
}
