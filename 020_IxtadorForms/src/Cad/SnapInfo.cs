using System;
using System.IO;
using Ixtador.Framework.Serialize;

namespace Ixtador.Forms.Cad
{
	/// <summary>
	/// Snap to grid, objects and their hotspots information of the canvas environment. The
	/// thresholds and the marker size are in pixels, the polar step in degrees.
	/// </summary>
	[Serializable]
	public class SnapInfo : IBinarySerializable
	{
		public SnapInfo()
		{
			// Defaults as the tray marking canvas sets them: 8 pixels of grid snapping, the
			// threshold given in pixels (not worked out from the grid).
			gridSnappingPixelThreshold = 8f;
			objectSnappingPixelThreshold = 8f;
			polarSnappingStepSize = 15f;
			snapMarkerPixelSize = 10f;
		}

		/// <summary>
		/// Distance in pixels within which a point snaps to a grid node.
		/// </summary>
		public float GridSnappingPixelThreshold
		{
			get { return gridSnappingPixelThreshold; }
			set { gridSnappingPixelThreshold = value; }
		}

		/// <summary>
		/// True: the grid threshold follows the grid spacing on screen; false: it is
		/// GridSnappingPixelThreshold.
		/// </summary>
		public bool GridSnappingThresholdMode
		{
			get { return gridSnappingThresholdMode; }
			set { gridSnappingThresholdMode = value; }
		}

		/// <summary>
		/// Distance in pixels within which a point snaps to a shape's snap point.
		/// </summary>
		public float ObjectSnappingPixelThreshold
		{
			get { return objectSnappingPixelThreshold; }
			set { objectSnappingPixelThreshold = value; }
		}

		/// <summary>
		/// Angle step in degrees of polar snapping.
		/// </summary>
		public float PolarSnappingStepSize
		{
			get { return polarSnappingStepSize; }
			set { polarSnappingStepSize = value; }
		}

		/// <summary>
		/// Size in pixels of the marker drawn on a snap point.
		/// </summary>
		public float SnapMarkerPixelSize
		{
			get { return snapMarkerPixelSize; }
			set { snapMarkerPixelSize = value; }
		}

		private float gridSnappingPixelThreshold;
		private bool gridSnappingThresholdMode;
		private float objectSnappingPixelThreshold;
		private float polarSnappingStepSize;
		private float snapMarkerPixelSize;

		public void Copy(SnapInfo source)
		{
			gridSnappingPixelThreshold = source.gridSnappingPixelThreshold;
			gridSnappingThresholdMode = source.gridSnappingThresholdMode;
			objectSnappingPixelThreshold = source.objectSnappingPixelThreshold;
			polarSnappingStepSize = source.polarSnappingStepSize;
			snapMarkerPixelSize = source.snapMarkerPixelSize;
		}

		public void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			gridSnappingPixelThreshold = reader.ReadSingle();
			gridSnappingThresholdMode = reader.ReadBoolean();
			objectSnappingPixelThreshold = reader.ReadSingle();
			polarSnappingStepSize = reader.ReadSingle();
			snapMarkerPixelSize = reader.ReadSingle();
		}

		public void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write(gridSnappingPixelThreshold);
			writer.Write(gridSnappingThresholdMode);
			writer.Write(objectSnappingPixelThreshold);
			writer.Write(polarSnappingStepSize);
			writer.Write(snapMarkerPixelSize);
		}
	}
}
