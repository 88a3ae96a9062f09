/*
 * Holds an ordered list of scan layers and a distance unit, and stores them in a binary format.
 * The format is a float header, the unit as an int, the layer count, then for each layer a
 * presence flag followed by the layer's own data. A new document starts with one empty layer in
 * millimetres.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Controls;

public class ShapeDocument
{
	private List<ScanLayer> layerList;

	private DistanceUnit distanceUnit;

	public DistanceUnit DistanceUnit
	{
		get
		{
			return distanceUnit;
		}
		set
		{
			distanceUnit = value;
		}
	}

	public IList<ScanLayer> LayerList => layerList;

	public ShapeDocument()
	{
		layerList = new List<ScanLayer>();
		DistanceUnit = DistanceUnit.Millimeters;
		layerList.Add(new ScanLayer());
	}

	public void Serialize(BinaryWriter writer)
	{
		// The header is written first; Deserialize reads it and discards it.
		float systemVersion = 6.1f;
		writer.Write(systemVersion);
		writer.Write((int)DistanceUnit);
		writer.Write(layerList.Count);
		for (int i = 0; i < layerList.Count; i++)
		{
			ScanLayer layer = layerList[i];
			// A null slot is written as a false flag with no data, so Deserialize restores a null
			// at the same index.
			if (layer == null)
			{
				writer.Write(false);
				continue;
			}
			writer.Write(true);
			layer.Serialize(writer);
		}
	}

	public void Deserialize(BinaryReader reader)
	{
		reader.ReadSingle();
		DistanceUnit = (DistanceUnit)reader.ReadInt32();
		int count = reader.ReadInt32();
		// Clearing first discards the default layer added by the constructor, so the list ends
		// with exactly count entries.
		layerList.Clear();
		for (int i = 0; i < count; i++)
		{
			if (reader.ReadBoolean())
			{
				ScanLayer item = new ScanLayer();
				item.Deserialize(reader);
				layerList.Add(item);
			}
			else
			{
				layerList.Add(null);
			}
		}
	}
}
