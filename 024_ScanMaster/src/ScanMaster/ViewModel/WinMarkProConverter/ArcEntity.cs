/*
 * Builds an arc or ellipse entity from a converter archive. ReadEntity reads a point list whose
 * layout depends on the sub-version, derives the major-axis angle from the first two points, calls
 * ReadPropertyList with this entity's laser properties, and then takes the first point as the
 * center. LoadShapeSpecificProperties parses name/value strings into the geometry, raster, spot
 * and array fields. The getters turn the stored start, end and clockwise values into a signed
 * start angle and sweep. Only the parameterless constructor creates the point list, so ReadEntity
 * needs an instance made that way.
 */
using Archive = WinMarkProConverter.Archive;
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using System.Globalization;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
	internal class ArcEntity : BaseMarkEntity, ICommand
	{
		private float arcRadius;
		private float arcMinorRadius;
		private float arcStart;
		private float arcEnd;
		/// <summary>
		/// Major-axis angle in degrees, which Start_Angle subtracts from arcStart. Only the
		/// sloped-axis branch of LoadShapeProperties sets it; otherwise it stays 0.
		/// </summary>
		private float angleOffset;
		private float majorAxisAngle; 
		private bool clockwise;
		/// <summary>
		/// Points read by ReadEntity, with Y negated. Index 0 becomes the center, and indexes 0 and
		/// 1 give the axis direction.
		/// </summary>
		private List<Point3D> coords;
		private ICommonProperties properties;
		private LaserProperties laserProperties;
 
		private List<HatchLine> hatchptnsMinXSortedList;
		private int arcFilled;
		private int arcMarkOutline;
		private float arcOutlinePower;

		private float resolution;
		private int biDirectionalRaster;
		private int rasterScanDir;

		private List<float> center;
		/// <summary>
		/// Set true only when the first two points share a Y value. It swaps which stored radius
		/// Major_Length and Minor_Length return.
		/// </summary>
		private bool isCircle;

		private float arrayAngle;
		private bool markArray;
		private bool showArray;
		private float columnSpacing;
		private float rowSpacing;
		private int arrayColumns;
		private int arrayRows;
		private int showArrayShape;
		private int markArrayShape;

		private int markObject;
		private float offVectorResolution;
		private int spotMarkingStyle;
		private float spotMarkDuration;
		private float lensSpotSize;

		public ArcEntity()
		{
			coords = new List<Point3D>();
			laserProperties = new LaserProperties(); 
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one does not create coords, so the instance
		/// cannot collect points in ReadEntity.
		/// </summary>
		public ArcEntity(float radius, List<float> arcCenter, LaserProperties laserProperties)
		{ 
			this.Radius = radius;
			center = arcCenter;
			this.laserProperties = laserProperties;
		}

		private bool arcClockwise
		{
			get { return this.clockwise; }
			set { this.clockwise = value; }
		}

		public List<float> Center
		{
			get {
				return center;
			}
			set {
				center = value;
			}
		}

		public float Radius
		{
			get {
				return arcRadius;
			}
			set {
				arcRadius = value;
			}
		}

		public bool Is_Clockwise
		{
			get {
				return arcClockwise;
			}
		}

		/// <summary>
		/// When isCircle is true, the stored radii are returned swapped: Major_Length gives
		/// arcMinorRadius and Minor_Length gives Radius.
		/// </summary>
		public float Major_Length
		{
			get {
				return isCircle ? arcMinorRadius : Radius;
			}
		}

		public float Minor_Length
		{
			get {
				return isCircle ? Radius : arcMinorRadius;
			}
		}

		public float Major_Axis_Angle
		{
			get {
				return majorAxisAngle;
			}
		}


		/// <summary>
		/// C# % keeps the dividend's sign, so the clockwise result is never positive. Example:
		/// arcStart 30 and angleOffset 0 give 30 counter-clockwise, and (30 − 360) % 360 = −330
		/// when clockwise.
		/// </summary>
		public float Start_Angle
		{
			get {
				return Is_Clockwise ?
					 (arcStart - angleOffset - 360) % 360 : (arcStart - angleOffset) % 360;
			}
		}


		/// <summary>
		/// Adding 360 before % keeps the counter-clockwise sweep in 0..359. Example: start 30 and
		/// end 90 give 60, and clockwise gives 60 − 360 = −300. Equal start and end give 0
		/// counter-clockwise and −360 clockwise.
		/// </summary>
		public float Sweep_Angle
		{
			get {
				return Is_Clockwise ? 
					(arcEnd - arcStart + 360) % 360 - 360 : (arcEnd - arcStart + 360) % 360;
			}           
		}

		public LaserProperties Laser_Properties
		{
			get {
				return laserProperties;
			}		
		}

		public List<HatchLine> Hatch_Patterns
		{
			get {
				return hatchptnsMinXSortedList;
			}
		}

		public int ArrayRows
		{
			get {
				return arrayRows;
			}
			set
			{
				arrayRows = value; 
			}
		}

		public int ArrayColumns
		{
			get {
				return arrayColumns; 
			}
			set
			{
				arrayColumns = value;
			}
		}

		public float ColumnSpacing
		{
			get {
				 return columnSpacing;
			 }
			set {   
				columnSpacing = value; 
			 }
		}

		public float RowSpacing
		{
			get {
				 return rowSpacing; 
			 }
			set
			{
				rowSpacing = value; 
			}
		}

		public float ArrayAngle
		{
			get {
				return arrayAngle;
			}
			set {
				arrayAngle = value; 
			}
		}

		public bool MarkArray
		{
			get {
				return markArray;
			}
			set {
				markArray = value; 
			}
		}

		public bool ShowArray
		{
			get {
				return showArray;
			}
			set
			{
				showArray = value; 
			}
		}

		/// <summary>
		/// Does nothing unless at least three points were read. The direction from point 0 to point
		/// 1 decides the case. A horizontal axis (diffy 0, which includes identical points) marks
		/// isCircle with angle 0. A vertical axis gives 90 with isCircle false.
		/// </summary>
		private void LoadShapeProperties()
		{
			float diffx, diffy; float ptX1, ptY1, ptX2, ptY2;
			

			if (coords.Count >= 3)
			{
				ptX1 = coords[0].X;
				ptY1 = coords[0].Y;
				ptX2 = coords[1].X;
				ptY2 = coords[1].Y;

				diffx = ptX2 - ptX1;
				diffy = ptY2 - ptY1;
				if (diffy == 0)
				{
					isCircle = true;
					majorAxisAngle = 0;
				}
				else if(diffx == 0){
					isCircle = false;
					majorAxisAngle = 90;
				}
				else
				{
					// Atan returns radians in (−π/2, π/2), so the degree result lies between −90
					// and 90. Example: points (0,0) and (1,1) give atan(1) = π/4, which is 45°.
					// That value is stored both as angleOffset and as majorAxisAngle.
					majorAxisAngle = (float) Math.Atan(diffy / diffx);
					angleOffset = (float) (majorAxisAngle * 180 / Math.PI);
					majorAxisAngle = angleOffset;
				}
			}
		}

		private List<float> ArcCenter(Point3D coords)
		{
			return new List<float> { coords.X, coords.Y, coords.Z };
		}
		private float ArcRadius
		{
			get {
				return arcRadius;
			}
			set {
				arcRadius = value;
			}
		}

		private float ArcMinorRadius
		{
			get {
				return arcMinorRadius;
			}
			set {
				arcMinorRadius = value;
			}
		}

		private float ArcStart
		{
			get {
				return arcStart;
			}
			set {
				arcStart = value;
			}
		}

		private float ArcEnd
		{
			get {
				return arcEnd;
			}
			set {
				arcEnd = value;
			}
		}

		public int ArcFilled
		{
			get {
				return arcFilled;
			}
			private set
			{
				arcFilled = value; 
			}
		}

		public int ArcMarkOutline
		{
			get {
				return arcMarkOutline;
			}
			set {
				arcMarkOutline = value; 
			}
		}

		public float ArcOutlinePower
		{
			get {
				return arcOutlinePower; 
			}
			set
			{
				arcOutlinePower = value; 
			}
		}

		public float Resolution
		{
			get {
				return resolution;
			}
			private set
			{
				resolution = value; 
			}
		}

		public int BiDirectionalRaster
		{
			get {
				return biDirectionalRaster;
			}
			private set {
				biDirectionalRaster = value;
			}
		}

		public int RasterScanDir
		{
			get {
				return rasterScanDir;
			}
			private set {
				rasterScanDir = value;
			}
		}

		public int ShowArrayShape
		{
			get {
				return showArrayShape;
			}
			set {
				showArrayShape = value;
			}
		}

		public int MarkArrayShape
		{
			get {
				return markArrayShape;
			}
			set {
				markArrayShape = value;
			}
		}

		public int MarkObject
		{
			get {
				return markObject;
			}
			private set {
				markObject = value;
			}
		}

		public float OffVectorResolution
		{
			get {
				return offVectorResolution;
			}
			private set {
				offVectorResolution = value;
			}
		}
		
		public int SpotMarkingStyle
		{
			get {
				return spotMarkingStyle;
				
			}
			private set {
				spotMarkingStyle = value;
				
			}
		}
		
		public float SpotMarkDuration
		{
			get {
				return spotMarkDuration;
			}
			private set {
				spotMarkDuration = value;
			}
		}

		public float LensSpotSize
		{
			get {
				return lensSpotSize;
			}
			private set {
				lensSpotSize = value;
			}
		}

		/// <summary>
		/// Reports the ARC shape code, cast to MagicNumber, as this command's type.
		/// </summary>
		public MagicNumber CommandType
		{
			get {
				return (MagicNumber)ShapeProp.ARC;
			}
		}

		

		public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
		{
			int subVer, size;
			float fx; float fy; float fz; int i;

			subVer = ReadSubVersion(ar, (MagicNumber)ShapeProp.SUPER);

			// size counts floats, not points, so the loops below step by 2 or 3 per point.
			ar.Read(out size);

			switch (subVer)
			{  
				case (int)_ARC.arcBasic:
				case (int)_ARC.arcAdvanced:
				// Each pass reads one X,Y pair. A size of 4 gives two points, and Y is negated on
				// storage.
				for (i = 0; i < size; i = i + 2)
				{
					ar.Read(out fx);
					ar.Read(out fy);
					Console.WriteLine("i/fx/fy: " + i + "/" + fx + "/" + fy);
					coords.Add(new Point3D(fx, -fy, 0));
				}
				break;

				// 3D arcs store X,Y,Z triples. Y is negated here too.
				case (int)_ARC.arc3D:
				for (i = 0; i < size; i = i + 3)
				{
					ar.Read(out fx);
					ar.Read(out fy);
					ar.Read(out fz);
					coords.Add(new Point3D(fx, -fy, fz));
				}
				
				// Any other sub-version reads no points. In that case coords[0] below throws
				// ArgumentOutOfRangeException on the empty list.
				break;
			}

			// The axis angle is taken from the points before ReadPropertyList runs. Property
			// values read afterwards therefore do not change angleOffset.
			LoadShapeProperties();
			ReadPropertyList(ar, _iCommand, this.laserProperties, ref commonProp);  
			center = ArcCenter(coords[0]);
		}

		public void SaveProperties(string strProp, string strValue)
		{           
			properties = this.laserProperties;
		}
			

		protected override void LoadShapeSpecificProperties(string strProp, string strValue)
		{  
			properties = this.laserProperties;

			// Keys not listed here are ignored. The four geometry values use the invariant
			// culture, while the remaining float.Parse calls follow the current culture.
			switch (strProp)
			{
				case StrConst.ARC_RADIUS:
					// float.Parse uses the invariant culture, so the decimal separator in strValue
					// is '.' whatever the machine settings.
					ArcRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
					break;
				case StrConst.ARC_MINOR_RADIUS: //Ellipse Minor radius
					ArcMinorRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
					break;
				case StrConst.ARC_START:
					ArcStart = float.Parse(strValue, CultureInfo.InvariantCulture);
					break;
				case StrConst.ARC_END:
					ArcEnd = float.Parse(strValue, CultureInfo.InvariantCulture);
					// % keeps the sign, so a negative end stays negative but within one turn.
					// Example: −450 becomes −90, while −90 is left unchanged.
					if (ArcEnd < 0) ArcEnd = ArcEnd % 360;
					break;
				case StrConst.ARC_CLOCKWISE: //Clockwise - clockwise flag
					// Only the integer 1 sets clockwise. Any other number clears it, and text that
					// is not a number makes Convert.ToInt16 throw FormatException.
					arcClockwise = (Convert.ToInt16(strValue) == 1) ? true : false;
					break;
				case StrConst.ARC_FILLED: //Filled - fill flag
					ArcFilled = Convert.ToInt16(strValue);
					break;
				case StrConst.ARC_OUTLINE:
					ArcMarkOutline = int.Parse(strValue);
					break;
				case StrConst.ARC_OUTLINE_POWER:
					ArcOutlinePower = float.Parse(strValue);
					break;
				case StrConst.MARK_OBJ:
					MarkObject = int.Parse(strValue);
					break;
				case StrConst.NTH_VECTOR_RESOLUT:
					OffVectorResolution = float.Parse(strValue);
					break;
				case StrConst.RESOLUTION:
					Resolution = float.Parse(strValue);
					break;
				case StrConst.BDIR_RASTERING:
					BiDirectionalRaster = int.Parse(strValue);
					break;
				case StrConst.RASTER_DIR:
					RasterScanDir = int.Parse(strValue);
					break;
				case StrConst.ARRAY_ROWS:
					ArrayRows = int.Parse(strValue);
					break;
				
				case StrConst.ARRAY_COLUMNS:
					ArrayColumns = int.Parse(strValue);
					break;
				case StrConst.COLUMN_SPACING:
					ColumnSpacing = float.Parse(strValue);
					break;
				case StrConst.ROW_SPACING:
					RowSpacing = float.Parse(strValue);
					break;
				case StrConst.MARK_ARRAY_SHAPE:
					MarkArrayShape = int.Parse(strValue);
					break;
				case StrConst.SHOW_ARRAY_SHAPE:
					ShowArrayShape = int.Parse(strValue);
					break;
				case StrConst.ARRAY_ANGLE: //array angle
					ArrayAngle = float.Parse(strValue);
					break;
				case StrConst.SPOT_MARK_STYLE:
					SpotMarkingStyle = int.Parse(strValue);
					break;
				case StrConst.SPOT_DURATION:
					SpotMarkDuration = float.Parse(strValue);
					break;
				case StrConst.LENS_SPOT_SIZE:
					LensSpotSize = float.Parse(strValue);
					break;
			}

		}

		/// <summary>
		/// MemberwiseClone copies field values, so reference fields such as coords and
		/// laserProperties still point at the same objects as in the original.
		/// </summary>
		public ArcEntity ShallowClone()
		{
			ArcEntity other = (ArcEntity)this.MemberwiseClone();			
			Center.CopyTo(other.Center.ToArray());
			return other;
		}

	}
}
