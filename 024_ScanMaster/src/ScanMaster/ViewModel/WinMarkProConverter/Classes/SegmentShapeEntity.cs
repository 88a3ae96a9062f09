/*
 * Reads one segment-shape record from a WinMarkPro archive and exposes its array layout settings
 * as properties. ReadEntity reads a header of version, mode and count, then four floats per
 * segment, then three more floats into Ax, By and C for one mode only, and finally the laser
 * property list into the object made in the constructor. Every accessor wraps its body in a
 * try/catch that hands the exception and context to QPK and rethrows, so callers still see the
 * original exception.
 */
using Archive = WinMarkProConverter.Archive;
using A;
namespace ScanMaster.ViewModel.WinMarkProConverter.Classes
{
	using ScanMaster.ViewModel.WinMarkProConverter;
	using ScanMaster.ViewModel.WinMarkProConverter.Variables;
	using System;
	internal class SegmentShapeEntity : BaseMarkEntity, ICommand
	{
		/// <summary>
		/// Ax, By and C are filled only by ReadEntity, and only in the second mode branch;
		/// otherwise they keep the float default of zero.
		/// </summary>
		private float ax;
		public float Ax
		{
			get
			{
				try {
					return ax;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
		}

		private float by;
		public float By
		{
			get
			{
				try {
					return by;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
		}

		private float c;
		public float C
		{
			get
			{
				try {
					return c;
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
		}

		private LaserProperties laserProperties;
		/// <summary>
		/// fileVersion decides in ReadEntity whether the stored mode is kept, so it must describe
		/// the archive that will be read.
		/// </summary>
		public SegmentShapeEntity(int fileVersion)
		{
			this.fileVersion = fileVersion;
			// This properties object receives the property list at the end of every ReadEntity
			// call.
			laserProperties = new LaserProperties();
		}

		private int fileVersion;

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

		/// <summary>
		/// Returns a fixed tag looked up from ROK, independent of any instance state; the vertex
		/// entity uses a different key.
		/// </summary>
		public MagicNumber CommandType
		{
			get
			{
				try {
					return (MagicNumber)(uint)ROK.A(36103);
				}
				catch (Exception ex) {
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
		{
			uint version = default;
			int mode = default, count = default;
			float x1 = default, y1 = default, x2 = default, y2 = default;
			int i = default, j = default;
			try {
				// The read order fixes the record layout: version, mode and count come before any
				// coordinates, and the version value read here is not checked afterwards.
				ar.Read(out version);
				ar.Read(out mode);
				ar.Read(out count);
				// For file versions from ROK.A(36111) up to but not including ROK.A(36115), the
				// stored mode is replaced with a fixed value; the mode field has still been read,
				// so the archive stays aligned for the reads that follow.
				if (fileVersion >= ROK.A(36111)) {
					if (fileVersion < ROK.A(36115)) {
						mode = ROK.A(36119);
					}
				}
				if (mode == ROK.A(36123)) {
					// Each iteration consumes four floats from the archive; the locals are
					// overwritten each time and keep only the last segment.
					for (i = ROK.A(36131); i < count; i += ROK.A(36135)) {
						ar.Read(out x1);
						ar.Read(out y1);
						ar.Read(out x2);
						ar.Read(out y2);
					}
				}
				else if (mode == ROK.A(36127)) {
					// Same four-float records as the first branch, but this mode is followed by
					// three more floats stored in ax, by and c; a mode matching neither branch
					// reads no coordinates at all.
					for (j = ROK.A(36139); j < count; j += ROK.A(36143)) {
						ar.Read(out x1);
						ar.Read(out y1);
						ar.Read(out x2);
						ar.Read(out y2);
					}
					ar.Read(out ax);
					ar.Read(out by);
					ar.Read(out c);
				}
				// Runs for every mode after the geometry, so the property list must follow the
				// coordinates in the archive; commonProp is passed by ref, so the callee can
				// reassign the caller's variable.
				ReadPropertyList(ar, _iCommand, laserProperties, ref commonProp);
			}
			catch (Exception ex) {
				// On failure all read state, including partly read locals and loop counters, goes
				// to QPK.A before the exception is rethrown.
				QPK.A(ex, new object[] { this, ar, _iCommand, commonProp, version, mode, count, x1, y1, x2, y2, i, j });
				throw;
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
