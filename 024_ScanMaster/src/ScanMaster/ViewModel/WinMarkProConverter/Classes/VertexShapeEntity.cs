/*
 * Reads a vertex-list shape from a WinMarkPro archive and holds the marking settings parsed for
 * it. ReadEntity calls ReadSubVersion, reads a vertex count, turns each pair of floats into a
 * Point3D appended to VertexList, then calls LoadProperties. LoadShapeSpecificProperties maps
 * property name strings to typed fields; the raster, resolution, spot size and object position
 * settings have private setters, so that parser is their only writer here, while the array
 * settings and spot duration can also be set by callers. Every accessor catches, passes the
 * exception and context to QPK, and rethrows.
 */
using Archive = WinMarkProConverter.Archive;
using A;
#pragma warning disable 1571,1572,1573,1584,1658
namespace ScanMaster.ViewModel.WinMarkProConverter.Classes
{
	using ScanMaster.ViewModel.WinMarkProConverter;
	using ScanMaster.ViewModel.WinMarkProConverter.Variables;
	using System;
	using System.Collections.Generic;
	using WelveVex.ScanDevice.Base;
	internal class VertexShapeEntity : BaseMarkEntity, ICommand
	{
		/// <summary>
		/// VertexList starts as an empty list so ReadEntity can append at once; repeated reads on
		/// the same instance keep adding to this same list.
		/// </summary>
		public VertexShapeEntity()
		{
			VertexList = new List<Point3D>();
		}

		private List<Point3D> vertexList;
		/// <summary>
		/// The setter is public and accepts null, after which any ReadEntity that reaches a vertex
		/// throws NullReferenceException on Add.
		/// </summary>
		public List<Point3D> VertexList
		{
			get
			{
				try {
					return vertexList;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try {
					vertexList = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private int markObject;
		/// <summary>
		/// Written only by LoadShapeSpecificProperties, from an integer string.
		/// </summary>
		public int MarkObject
		{
			get
			{
				try {
					return markObject;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					markObject = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float offVectorResolution;
		public float OffVectorResolution
		{
			get
			{
				try {
					return offVectorResolution;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					offVectorResolution = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float resolution;
		public float Resolution
		{
			get
			{
				try {
					return resolution;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					resolution = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private int biDirectionalRaster;
		public int BiDirectionalRaster
		{
			get
			{
				try {
					return biDirectionalRaster;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					biDirectionalRaster = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private int rasterScanDir;
		public int RasterScanDir
		{
			get
			{
				try {
					return rasterScanDir;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					rasterScanDir = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float objectLeftPos;
		public float ObjectLeftPos
		{
			get
			{
				try {
					return objectLeftPos;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					objectLeftPos = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float objectRightPos;
		public float ObjectRightPos
		{
			get
			{
				try {
					return objectRightPos;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					objectRightPos = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float objectTopPos;
		public float ObjectTopPos
		{
			get
			{
				try {
					return objectTopPos;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					objectTopPos = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float objectBottomPos;
		public float ObjectBottomPos
		{
			get
			{
				try {
					return objectBottomPos;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					objectBottomPos = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float tag1;
		public float Tag1
		{
			get
			{
				try {
					return tag1;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					tag1 = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float tag2;
		public float Tag2
		{
			get
			{
				try {
					return tag2;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					tag2 = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float tag3;
		public float Tag3
		{
			get
			{
				try {
					return tag3;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					tag3 = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float tag4;
		public float Tag4
		{
			get
			{
				try {
					return tag4;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					tag4 = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float lensSpotSize;
		public float LensSpotSize
		{
			get
			{
				try {
					return lensSpotSize;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			private set
			{
				try {
					lensSpotSize = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float spotLaseDuration;
		/// <summary>
		/// Unlike the raster and position settings above, this one has a public setter, so callers
		/// can change it after parsing.
		/// </summary>
		public float SpotLaseDuration
		{
			get
			{
				try {
					return spotLaseDuration;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try {
					spotLaseDuration = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// These array layout fields match those of the segment entity, but here they are filled
		/// from property strings rather than from binary data.
		/// </summary>
		private int arrayRows;

		public int ArrayRows
		{
			get
			{
				try {
					return arrayRows;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					arrayRows = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private int arrayColumns;

		public int ArrayColumns
		{
			get
			{
				try {
					return arrayColumns;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					arrayColumns = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float columnSpacing;

		public float ColumnSpacing
		{
			get
			{
				try {
					return columnSpacing;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					columnSpacing = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float rowSpacing;

		public float RowSpacing
		{
			get
			{
				try {
					return rowSpacing;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					rowSpacing = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// ShowArrayShape and MarkArrayShape are integers parsed from text, while ShowArray and
		/// MarkArray further down are separate bools that neither ReadEntity nor the property
		/// parser sets.
		/// </summary>
		private int showArrayShape;

		public int ShowArrayShape
		{
			get
			{
				try {
					return showArrayShape;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					showArrayShape = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private int markArrayShape;

		public int MarkArrayShape
		{
			get
			{
				try {
					return markArrayShape;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					markArrayShape = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private float arrayAngle;

		public float ArrayAngle
		{
			get
			{
				try {
					return arrayAngle;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}

			set
			{
				try {
					arrayAngle = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
		{
			int subVersion = default;
			int count = default;
			float x = default, y = default;
			int i = default;
			int j = default;
			try {
				// ReadSubVersion is given this entity's tag constant, and its result decides which
				// of the two branches below runs.
				subVersion = ReadSubVersion(ar, (MagicNumber)(uint)ROK.A(35943));
				// Count is read for every sub-version, but when the sub-version matches neither
				// branch no vertex pairs are consumed and LoadProperties reads straight after the
				// count.
				ar.Read(out count);
				if (subVersion == ROK.A(35951)) {
					// Each iteration reads x then y and adds a Point3D whose z comes from ROK.esw,
					// so the archive stores only two floats per vertex.
					for (i = ROK.A(35959); i < count; i += ROK.A(35967))
					{
						ar.Read(out x);
						ar.Read(out y);
						VertexList.Add(new Point3D(x, y, ROK.esw(35963)));
					}
				}
				else if (subVersion == ROK.A(35955)) {
					// Same body as the first branch; only the ROK keys for the loop start, step
					// and z differ, so both sub-versions use the two-float vertex layout.
					for (j = ROK.A(35971); j < count; j += ROK.A(35979))
					{
						ar.Read(out x);
						ar.Read(out y);
						VertexList.Add(new Point3D(x, y, ROK.esw(35975)));
					}
				}
				// Runs after the vertices for any sub-version, so the property block must follow
				// the vertex data in the archive.
				LoadProperties(ar);
			}
			catch (Exception ex) {
				// All read state, including the last x and y and both loop counters, goes to QPK.H
				// before the exception is rethrown.
				QPK.H(ex, this, ar, _iCommand, commonProp, subVersion, count, x, y, i, j);
				throw;
			}
		}

		/// <summary>
		/// Overrides a base hook: the property name is compared against fixed keys from QOK, and
		/// the first match parses strValue into its property.
		/// </summary>
		protected override void LoadShapeSpecificProperties(string strProp, string strValue)
		{
			try {
				// A null or empty value leaves every property untouched, as does a name that
				// matches none of the keys.
				if (!string.IsNullOrEmpty(strValue)) {
					// int.Parse and float.Parse use the current culture and throw FormatException
					// or OverflowException on bad text, which goes to QPK.B and is rethrown. For
					// example, "0.5" parses as 0.5 under a culture whose decimal separator is a
					// dot, but as 5 under one where the dot separates thousands.
					if (strProp == QOK.A(180410)) {
						MarkObject = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180431)) {
						OffVectorResolution = float.Parse(strValue);
					}
					else if (strProp == QOK.A(180470)) {
						Resolution = float.Parse(strValue);
					}
					else if (strProp == QOK.A(180491)) {
						BiDirectionalRaster = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180530)) {
						RasterScanDir = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180774)) {
						LensSpotSize = float.Parse(strValue);
					}
					else if (strProp == QOK.A(182391)) {
						SpotLaseDuration = float.Parse(strValue);
					}
					else if (strProp == QOK.A(182279)) {
						ObjectLeftPos = float.Parse(strValue);
					}
					else if (strProp == QOK.A(182306)) {
						ObjectRightPos = float.Parse(strValue);
					}
					else if (strProp == QOK.A(182335)) {
						ObjectTopPos = float.Parse(strValue);
					}
					else if (strProp == QOK.A(182360)) {
						ObjectBottomPos = float.Parse(strValue);
					}
					else if (strProp == QOK.A(180557)) {
						ArrayRows = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180576)) {
						ArrayColumns = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180601)) {
						ColumnSpacing = float.Parse(strValue);
					}
					else if (strProp == QOK.A(180628)) {
						RowSpacing = float.Parse(strValue);
					}
					else if (strProp == QOK.A(180649)) {
						MarkArrayShape = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180668)) {
						ShowArrayShape = int.Parse(strValue);
					}
					else if (strProp == QOK.A(180687)) {
						ArrayAngle = float.Parse(strValue);
					}
				}
			}
			catch (Exception ex) {
				QPK.B(ex, this, strProp, strValue);
				throw;
			}
		}

		/// <summary>
		/// Fixed tag from ROK, independent of instance state and of anything ReadEntity has read.
		/// </summary>
		public MagicNumber CommandType
		{
			get
			{
				try {
					return (MagicNumber)(uint)ROK.A(36099);
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
		}

		private bool showArray;

		public bool ShowArray
		{
			get
			{
				try {
					return showArray;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try {
					showArray = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private bool markArray;

		public bool MarkArray
		{
			get
			{
				try {
					return markArray;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try {
					markArray = value;
				}
				catch (Exception ex) {
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public void SaveProperties(string strProp, string strValue)
		{
			try {
			}
			catch (Exception ex) {
				QPK.B(ex, this, strProp, strValue);
				throw;
			}
		}

	}
}
