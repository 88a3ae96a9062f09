/*
 * Holds raster array settings for a mark entity: array size, spacing, angle, shape flags and
 * raster scan options. ReadEntity takes only the sub-version marker from the binary archive. The
 * settings arrive as name and value strings: LoadFromArchive hands the archive to the base
 * LoadProperties, and the LoadShapeSpecificProperties override parses each recognised name into
 * its field.
 */
using Archive = WinMarkProConverter.Archive;
using A;
using System;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace ScanMaster.ViewModel.WinMarkProConverter.Entities
{
	internal class RasterArrayEntity : BaseMarkEntity, ICommand
	{
		private int arrayRows;

		private int arrayColumns;

		private float columnSpacing;

		private float rowSpacing;

		private float arrayAngle;

		private bool markArray;

		private bool showArray;

		/// <summary>
		/// Kept as the raw parsed integer; no range is enforced here.
		/// </summary>
		private int biDirectionalRaster;

		private int rasterScanDir;

		private int showArrayShape;

		private int markArrayShape;

		public int ArrayRows
		{
			get => arrayRows;
			set => arrayRows = value;
		}

		public int ArrayColumns
		{
			get => arrayColumns;
			set => arrayColumns = value;
		}

		public float ColumnSpacing
		{
			get => columnSpacing;
			set => columnSpacing = value;
		}

		public float RowSpacing
		{
			get => rowSpacing;
			set => rowSpacing = value;
		}

		public float ArrayAngle
		{
			get => arrayAngle;
			set => arrayAngle = value;
		}

		public bool MarkArray
		{
			get => markArray;
			set => markArray = value;
		}

		public bool ShowArray
		{
			get => showArray;
			set => showArray = value;
		}

		public int BiDirectionalRaster
		{
			get => biDirectionalRaster;
			// The setter is private, so outside this class only the parse step below changes it.
			private set => biDirectionalRaster = value;
		}

		public int RasterScanDir
		{
			get => rasterScanDir;
			private set => rasterScanDir = value;
		}

		public int ShowArrayShape
		{
			get => showArrayShape;
			set => showArrayShape = value;
		}

		public int MarkArrayShape
		{
			get => markArrayShape;
			set => markArrayShape = value;
		}

		public MagicNumber CommandType => (MagicNumber)ConstantPool.Int(35607);

		public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
		{
			try
			{
				// Only the sub-version is read; nothing else of this entity is taken from the
				// archive here.
				int subVersion = ReadSubVersion(ar, (MagicNumber)ConstantPool.Int(35611));
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, this, ar, _iCommand, commonProp);
				throw;
			}
		}

		public void SaveProperties(string Prop, string strValue)
		{
		}

		public void LoadFromArchive(Archive archive)
		{
			try
			{
				// Errors from the base loader are reported together with this entity and the
				// archive, then rethrown.
				LoadProperties(archive);
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, this, archive);
				throw;
			}
		}

		protected override void LoadShapeSpecificProperties(string strProp, string strValue)
		{
			try
			{
				// Null or empty values are skipped, leaving the field at its prior value, and a
				// name that matches no branch is ignored. int.Parse and float.Parse throw on
				// malformed or out-of-range text, such as an integer past int.MaxValue. The catch
				// then reports the name and value before rethrowing.
				if (!string.IsNullOrEmpty(strValue))
				{
					if (strProp == StringPool.Get(180530))
					{
						RasterScanDir = int.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180491))
					{
						BiDirectionalRaster = int.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180557))
					{
						ArrayRows = int.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180576))
					{
						ArrayColumns = int.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180601))
					{
						ColumnSpacing = float.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180628))
					{
						RowSpacing = float.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180649))
					{
						MarkArrayShape = int.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180668))
					{
						ShowArrayShape = int.Parse(strValue);
					}
					else if (strProp == StringPool.Get(180687))
					{
						ArrayAngle = float.Parse(strValue);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, this, strProp, strValue);
				throw;
			}
		}
	}
}
