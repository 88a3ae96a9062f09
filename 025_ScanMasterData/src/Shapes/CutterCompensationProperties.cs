/*
 * Holds a cutter compensation width, direction and extension style as a shape property, and writes
 * them to a binary stream behind its own version flag. Serialize writes the latest flag and then
 * all three values. Deserialize reads the flag first and reads the extension style only when the
 * flag is at least Version2400. Clone makes a fresh instance and fills it through Copy.
 */
using System;
using System.IO;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Shapes
{
	public sealed class CutterCompensationProperties : IPropertyType, Ixtador.Framework.Serialize.IBinarySerializable, ICloneable
	{
		#region field

		/// <summary>
		/// Returned by PropertyType, so this number identifies the class among property types.
		/// </summary>
		public const int CutterCompensationPropertyType = 20014;

		/// <summary>
		/// The name a shape's extender keeps its cutter compensation under.
		/// </summary>
		public const string CutterCompensationPropertyName = "Cutter Compensation";

		private float width;

		private CutterCompensationDirection direction;

		private CutterCompensationExtensionStyle extensionStyle;

		private const int Version2000 = 0x7D0;

		private const int Version2400 = 0x960;

		#endregion

		#region property

		public float Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public CutterCompensationDirection Direction
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
			}
		}

		public CutterCompensationExtensionStyle ExtensionStyle
		{
			get
			{
				return extensionStyle;
			}
			set
			{
				extensionStyle = value;
			}
		}

		#endregion

		#region Internal property

		internal static int LatestVersion
		{
			get
			{
				return Version2400;
			}
		}

		#endregion

		#region function

		/// <summary>
		/// CutterCompensationProperty类的构造方法
		/// </summary>
		public CutterCompensationProperties()
		{
			width = 0;
			direction = CutterCompensationDirection.Outer;

			extensionStyle = CutterCompensationExtensionStyle.NoExtension;
		}

		public int PropertyType
		{
			get
			{
				return CutterCompensationPropertyType;
			}
		}

		public void Serialize(BinaryWriter writer, float serializeVersion)
		{
			// The serializeVersion argument is not used; the flag written is always LatestVersion,
			// so Deserialize on the same stream reads all three values.
			writer.Write(LatestVersion);
			writer.Write(width);
			writer.Write((int)direction);
			writer.Write((int)extensionStyle);
		}

		public void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			int versionFlag = reader.ReadInt32();

			width = reader.ReadSingle();
			direction = (CutterCompensationDirection)(reader.ReadInt32());

			// A stream whose flag is below Version2400 ends after direction, so extensionStyle
			// keeps its earlier value, such as NoExtension on a freshly built instance.
			if (versionFlag >= Version2400)
			{
				extensionStyle = (CutterCompensationExtensionStyle)(reader.ReadInt32());
			}
		}

		/// <summary>
		/// 复制CutterCompensationProperty的属性
		/// </summary>
		public void Copy(CutterCompensationProperties source)
		{
			Width = source.Width;
			Direction = source.Direction;
			ExtensionStyle = source.ExtensionStyle;
		}
		public object Clone()
		{
			CutterCompensationProperties refCutterCompensationProperty = new CutterCompensationProperties();

			refCutterCompensationProperty.Copy(this);

			return refCutterCompensationProperty;

		}
		#endregion function

	}
}
