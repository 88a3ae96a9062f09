/*
 * Base class for every scan shape. It holds the shared attributes (colour, markable and visible
 * flags, segmentation tolerance, name, optional laser parameters and named property extenders) and
 * copies, reads and writes them, leaving shape-specific data to subclasses. Copy clones the shared
 * part and then calls the subclass's CopyShape. Serialize writes the shared part and then hands
 * off to ScanShapeSupporter, and Deserialize reads back in the same order. Most shared members are
 * explicit IScanShape implementations, so code reaches them through an IScanShape cast.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
namespace WelveVex.ScanDevice
{
	[ComVisible(true)]
	public abstract class ScanShape : IScanShape
	{
		private Dictionary<string, IPropertyExtender> customizedProperties;

		[SmapiCppIncluded]
		public LaserParameters LaserParameters
		{
			get;
			set;
		}

		bool IScanShape.Markable { get; set; }

		bool IScanShape.Visible { get; set; }

		Color IScanShape.Color { get; set; }

		Dictionary<string, IPropertyExtender> IScanShape.CustomizedProperties => customizedProperties;

		float IScanShape.MaximumSegmentationError { get; set; }

		public abstract ScanShapeType ShapeType
		{
			get;
		}

		string IScanShape.ShapeName
		{
			get;
			set;
		}

		/// <summary>
		/// A new shape is markable, visible and black, with tolerance 0.0001, no laser parameters
		/// and an empty extender table. The name comes from ShapeType, for example Line for a line
		/// shape. Reading it calls the subclass override before the subclass constructor body has
		/// run.
		/// </summary>
		public ScanShape()
		{
			LaserParameters = null;
			((IScanShape)this).Markable = true;
			((IScanShape)this).Visible = true;
			((IScanShape)this).Color = Color.Black;
			((IScanShape)this).MaximumSegmentationError = 0.0001f;
			((IScanShape)this).ShapeName = ShapeType.ToString();
			customizedProperties = new Dictionary<string, IPropertyExtender>();
		}

		[SmapiCppIgnored]
		public void Copy(ScanShape sourceShape)
		{
			if (sourceShape.LaserParameters != null)
			{
				LaserParameters = sourceShape.LaserParameters.Clone();
			}
			((IScanShape)this).Color = ((IScanShape)sourceShape).Color;
			((IScanShape)this).Markable = ((IScanShape)sourceShape).Markable;
			((IScanShape)this).Visible = ((IScanShape)sourceShape).Visible;
			((IScanShape)this).MaximumSegmentationError = ((IScanShape)sourceShape).MaximumSegmentationError;
			((IScanShape)this).ShapeName = ((IScanShape)sourceShape).ShapeName;
			if (((IScanShape)sourceShape).CustomizedProperties != null)
			{
				customizedProperties = new Dictionary<string, IPropertyExtender>();
				foreach (KeyValuePair<string, IPropertyExtender> customizedProperty in ((IScanShape)sourceShape).CustomizedProperties)
				{
					string key = customizedProperty.Key;
					IPropertyExtender value = customizedProperty.Value.Clone();
					customizedProperties.Add(key, value);
				}
			}
			else
			{
				customizedProperties = null;
			}
			// Subclass data is copied last, after the shared fields.
			CopyShape(sourceShape);
		}

		public abstract ScanShape Clone();

		[SmapiCppIncluded]
		public void Move(float dx, float dy)
		{
			MoveHelper.Move(this, dx, dy);
		}

		[SmapiCppIncluded]
		public void Rotate(float angle, Point3D refPoint)
		{
			RotationHelper.Rotate(this, angle, refPoint);
		}

		[SmapiCppIgnored]
		protected abstract void CopyShape(ScanShape sourceShape);

		void IScanShape.Serialize(BinaryWriter writer, float serializeVersion)
		{
			// The field order here is the wire format that Deserialize reads back, and the colour
			// is stored as a 32-bit ARGB integer.
			writer.Write(((IScanShape)this).Color.ToArgb());
			writer.Write(((IScanShape)this).Markable);
			writer.Write(((IScanShape)this).Visible);
			writer.Write(((IScanShape)this).MaximumSegmentationError);
			SerializeHelper.SerializeStringAsBytes(writer, ((IScanShape)this).ShapeName);
			if (LaserParameters != null)
			{
				writer.Write(true);
				LaserParameters.Serialize(writer);
			}
			else
			{
				writer.Write(false);
			}
			// A null table writes false, while an empty one writes true followed by a count of 0.
			if (customizedProperties == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				writer.Write(customizedProperties.Count);
				foreach (KeyValuePair<string, IPropertyExtender> customizedProperty in customizedProperties)
				{
					SerializeHelper.SerializeStringAsBytes(writer, customizedProperty.Key);
					customizedProperty.Value.Serialize(writer, serializeVersion);
				}
			}
			ScanShapeSupporter.Serialize(this, writer, serializeVersion);
		}

		void IScanShape.Deserialize(BinaryReader reader, float deserializeVersion)
		{
			((IScanShape)this).Color = Color.FromArgb(reader.ReadInt32());
			((IScanShape)this).Markable = reader.ReadBoolean();
			((IScanShape)this).Visible = reader.ReadBoolean();
			((IScanShape)this).MaximumSegmentationError = reader.ReadSingle();
			// The name is present only from 32.02 on, so older streams keep the default name the
			// constructor set.
			if (deserializeVersion >= 32.02f)
			{
				((IScanShape)this).ShapeName = SerializeHelper.DeserializeStringAsBytes(reader);
			}
			// As in ScanLayer, the parameter flag exists only from 31.01 on.
			if (deserializeVersion >= 31.01f && reader.ReadBoolean())
			{
				LaserParameters = new LaserParameters();
				LaserParameters.Deserialize(reader);
			}
			bool hasCustomizedProperties = reader.ReadBoolean();
			if (hasCustomizedProperties)
			{
				int propertyCount = reader.ReadInt32();
				// Entries are added to any existing table, and a key that is already present makes
				// Dictionary.Add throw ArgumentException.
				if (customizedProperties == null)
				{
					customizedProperties = new Dictionary<string, IPropertyExtender>();
				}
				for (int i = 0; i < propertyCount; i++)
				{
					string propertyName = SerializeHelper.DeserializeStringAsBytes(reader);
					// The stored key chooses which extender type the factory builds, and that
					// extender then reads its own data.
					IPropertyExtender propertyExtender = ScanShapeCreator.CreateProperty(propertyName);
					propertyExtender.Deserialize(reader, deserializeVersion);
					customizedProperties.Add(propertyName, propertyExtender);
				}
			}
			ScanShapeSupporter.Deserialize(this, reader, deserializeVersion);
		}
	}
}
