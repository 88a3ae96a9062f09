/*
 * Holds a named, ordered list of scan shapes together with layer-wide flags and optional laser
 * parameters, and reads and writes that state as a binary block. Serialize and Deserialize must
 * stay in step field by field. The order is version, name, markable, visible, a presence flag with
 * parameters, then a count and each shape as a type code followed by its own body. Clone builds a
 * fresh layer and fills it with Copy, which clones the parameters and every shape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
namespace WelveVex.ScanDevice
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[SmapiCppIncluded]
	public class ScanLayer
	{
		private List<ScanShape> shapeList;

		[ComVisible(false)]
		public IList<ScanShape> ShapeList => shapeList;

		[SmapiCppIncluded]
		public LaserParameters LaserParameters
		{
			get;
			set;
		}

		[SmapiCppIncluded]
		public bool Markable
		{
			get;
			set;
		}

		[SmapiCppIncluded]
		public bool Visible
		{
			get;
			set;
		}

		[SmapiCppIncluded]
		public string LayerName
		{
			get;
			set;
		}

		/// <summary>
		/// A new layer is markable and visible, has no shapes and no layer parameters, and is named
		/// Layer1.
		/// </summary>
		public ScanLayer()
		{
			shapeList = new List<ScanShape>();
			LaserParameters = null;
			Markable = true;
			Visible = true;
			LayerName = "Layer1";
		}

		[ComVisible(true)]
		public void AddToShapeList(ScanShape scanShape)
		{
			// Null shapes are dropped here, though the list returned by ShapeList accepts them
			// directly.
			if (scanShape != null)
			{
				shapeList.Add(scanShape);
			}
		}

		[SmapiCppIgnored]
		public ScanLayer Clone()
		{
			ScanLayer scanLayer = new ScanLayer();
			scanLayer.Copy(this);
			return scanLayer;
		}

		[SmapiCppIncluded]
		public void Copy(ScanLayer sourceLayer)
		{
			if (sourceLayer.LaserParameters != null)
			{
				LaserParameters = sourceLayer.LaserParameters.Clone();
			}
			foreach (ScanShape item in sourceLayer.shapeList)
			{
				ShapeList.Add(item.Clone());
			}
			LayerName = sourceLayer.LayerName;
			Markable = sourceLayer.Markable;
			Visible = sourceLayer.Visible;
		}

		[SmapiCppIgnored]
		public void Serialize(BinaryWriter writer)
		{
			// Every layer is written under the latest version, and that same value goes to each
			// shape so its body matches the header.
			float latestVersion = ScanShapeVersion.LatestVersion;
			writer.Write(latestVersion);
			SerializeHelper.SerializeStringAsBytes(writer, LayerName);
			writer.Write(Markable);
			writer.Write(Visible);
			if (LaserParameters != null)
			{
				writer.Write(true);
				LaserParameters.Serialize(writer);
			}
			else
			{
				writer.Write(false);
			}
			writer.Write(ShapeList.Count);
			for (int i = 0; i < ShapeList.Count; i++)
			{
				if (ShapeList[i] == null)
				{
					// A null entry writes type code 0 and no body, which keeps the number of
					// entries equal to ShapeList.Count.
					writer.Write(0);
					continue;
				}
				writer.Write((int)ShapeList[i].ShapeType);
				((IScanShape)ShapeList[i]).Serialize(writer, latestVersion);
			}
		}

		[SmapiCppIgnored]
		public void Deserialize(BinaryReader reader)
		{
			float version = reader.ReadSingle();
			LayerName = SerializeHelper.DeserializeStringAsBytes(reader);
			Markable = reader.ReadBoolean();
			Visible = reader.ReadBoolean();
			// Streams older than 31.01 have no presence flag for parameters, and the && skips the
			// boolean read for them.
			if (version >= 31.01f && reader.ReadBoolean())
			{
				LaserParameters = new LaserParameters();
				LaserParameters.Deserialize(reader);
			}
			int shapeCount = reader.ReadInt32();
			for (int i = 0; i < shapeCount; i++)
			{
				ScanShape scanShape = ScanShapeCreator.CreateShape((ScanShapeType)reader.ReadInt32());
				// A code for which CreateShape returns null is skipped without reading any body
				// bytes, so the layer can end up with fewer shapes than shapeCount.
				if (scanShape != null)
				{
					((IScanShape)scanShape).Deserialize(reader, version);
					ShapeList.Add(scanShape);
				}
			}
		}
	}
}
