/*
 * Reads one embedded bitmap mark entity from a binary archive: laser properties, then a block of
 * raw image bytes and corner points whose layout depends on the sub-version. Location, angle,
 * width and height are derived from those points, and the bytes are written to a newly numbered
 * file under folders built from the directory of BaseMarkEntity.MKHFullFillName. ReadEntity must
 * run before Path, Location, Width and Height hold values. Each call to CreateBitmapFileName
 * advances the per-instance fileIndex, so repeated reads on one object pick fresh names.
 * SaveProperties only updates the DPI pair, and CloneEntity gives a copy its own Location list.
 */
using Archive = WinMarkProConverter.Archive;
using A;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;

namespace ScanMaster.ViewModel.WinMarkProConverter.Entities
{
	internal class EmbeddedBitmapEntity : BaseMarkEntity, ICommand
	{
		/// <summary>
		/// Corner points in archive order, with Y negated as they are read; LowestPoint and
		/// FindAngle work over this list.
		/// </summary>
		private List<Point3D> points;

		private List<float> extents;

		private float rawWidth;

		private float rawHeight;

		/// <summary>
		/// Next candidate number for the bitmap file name; seeded in the constructor and advanced
		/// on every pass of CreateBitmapFileName, so it only grows for this instance.
		/// </summary>
		private int fileIndex;

		private LaserProperties laserProperties;

		private string path;

		private List<float> location;

		private float width;

		private float height;

		private float angle;

		private List<float> dpi;

		private List<float> energyProfile;

		private int arrayRows;

		private int arrayColumns;

		private float columnSpacing;

		private float rowSpacing;

		private float arrayAngle;

		private bool markArray;

		private bool showArray;

		public string Shape
		{
			get => StringPool.Get(109409);
		}

		public string Path
		{
			get => path;
			private set => path = value;
		}

		public List<float> Location
		{
			get
			{
				try
				{
					return location;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					location = value;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, value);
					throw;
				}
			}
		}

		public float Width
		{
			get => width;
			private set => width = value;
		}

		public float Height
		{
			get => height;
			private set => height = value;
		}

		public float Angle
		{
			get => angle;
			private set => angle = value;
		}

		/// <summary>
		/// These four values come from the constant pool, not from the archive, so they are the
		/// same for every instance.
		/// </summary>
		public bool Is_Flip_Horizontal => ConstantPool.Int(35351) != 0;

		public bool Is_Flip_Vertical => ConstantPool.Int(35355) != 0;

		public int Scan_Direction => ConstantPool.Int(35359);

		public int Pixlization_Direction => ConstantPool.Int(35363);

		public List<float> DPI
		{
			get => dpi;
			private set => dpi = value;
		}

		public List<float> Energy_Profile
		{
			get => energyProfile;
			private set => energyProfile = value;
		}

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
			get
			{
				try
				{
					return showArray;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					showArray = value;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, value);
					throw;
				}
			}
		}

		public MagicNumber CommandType => (MagicNumber)ConstantPool.Int(35367);

		public EmbeddedBitmapEntity()
		{
			points = new List<Point3D>();
			extents = new List<float>();
			laserProperties = new LaserProperties();
			fileIndex = ConstantPool.Int(35603);
		}

		public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
		{
			int subVersion = 0;
			int pointCount = 0;
			float x = 0f;
			float y = 0f;
			float z = 0f;
			uint dataSize = 0u;
			byte[] data = null;
			int reserved = 0;
			int orientationFlag = 0;
			int lowestIndex = 0;
			List<float> lowestLocation = null;
			string bitmapFile = null;
			int legacyIndex = 0;
			int pointIndex = 0;
			float swap = 0f;
			BinaryWriter writer = null;
			try
			{
				subVersion = ReadSubVersion(ar, (MagicNumber)ConstantPool.Int(35371));
				// These defaults stand when the sub-version matches neither branch below; the
				// orientation flag also keeps its default when the sub-version is too old to store
				// one.
				dataSize = (uint)ConstantPool.Int(35375);
				data = new byte[ConstantPool.Int(35379)];
				orientationFlag = ConstantPool.Int(35383);
				ReadPropertyList(ar, _iCommand, laserProperties, ref commonProp);
				// This first layout has no reserved integer and stores only X and Y per point, so
				// Z takes the pool default.
				if (subVersion == ConstantPool.Int(35387))
				{
					ar.Read(out dataSize);
					ar.Read(out data, (int)dataSize);
					ar.Read(out pointCount);
					for (legacyIndex = ConstantPool.Int(35399); legacyIndex < pointCount; legacyIndex += ConstantPool.Int(35403))
					{
						ar.Read(out x);
						ar.Read(out y);
						points.Add(new Point3D(x, -y, ConstantPool.Float(35415)));
					}
				}
				else if ((uint)(subVersion - ConstantPool.Int(35391)) <= (uint)ConstantPool.Int(35395))
				{
					// The branch is entered when subVersion lies in [low, low + span]: subtracting
					// low and comparing as uint turns values below low into huge numbers, so one
					// comparison checks both ends. With a low of 2 and a span of 3, for instance,
					// sub-versions 2 to 5 pass, while 1 wraps to 4294967295 and fails. This layout
					// starts with a reserved integer before the byte count.
					ar.Read(out reserved);
					ar.Read(out dataSize);
					ar.Read(out data, (int)dataSize);
					ar.Read(out pointCount);
					for (pointIndex = ConstantPool.Int(35407); pointIndex < pointCount; pointIndex += ConstantPool.Int(35419))
					{
						ar.Read(out x);
						ar.Read(out y);
						// Only sub-versions at or above this bound carry a Z per point; older ones
						// get the pool's default Z.
						if (subVersion >= ConstantPool.Int(35411))
						{
							ar.Read(out z);
							points.Add(new Point3D(x, -y, z));
						}
						else
						{
							points.Add(new Point3D(x, -y, ConstantPool.Float(35415)));
						}
					}
					// Only sub-versions after this bound store the orientation flag; otherwise the
					// default set earlier stays.
					if (subVersion > ConstantPool.Int(35423))
					{
						ar.Read(out orientationFlag);
					}
				}
				// With no points read, either this step or the indexing below throws; the catch
				// reports the error and rethrows it.
				lowestIndex = LowestPoint(points);
				lowestLocation = new List<float>
				{
					points[lowestIndex].X,
					points[lowestIndex].Y,
					points[lowestIndex].Z
				};
				// X, Y and Z are taken from the points at fixed pool indices, which may be a
				// different point for each axis; the swap case below replaces this with the lowest
				// point's coordinates.
				Location = new List<float>
				{
					points[ConstantPool.Int(35427)].X,
					points[ConstantPool.Int(35431)].Y,
					points[ConstantPool.Int(35435)].Z
				};

				// FindAngle returns extents and unrotated width and height through out parameters,
				// and it takes the point list by ref, so it may replace the list.
				Angle = FindAngle(ref points, out extents, out rawWidth, out rawHeight);
				// The swap case applies to older sub-versions whose angle differs from the pool
				// constant and whose orientation flag is zero. In that case width and height are
				// exchanged, the lowest point becomes the location and the angle is reset to a
				// pool constant.
				if (subVersion <= ConstantPool.Int(35439) && Angle != ConstantPool.Float(35443) && orientationFlag == 0)
				{
					swap = rawHeight;
					rawHeight = rawWidth;
					rawWidth = swap;
					Location = lowestLocation;
					Angle = ConstantPool.Float(35447);
				}
				Width = rawWidth;
				Height = rawHeight;
				bitmapFile = CreateBitmapFileName();
				if (data != null)
				{
					// The name was free on disk when CreateBitmapFileName chose it; the using
					// block closes the stream before Path is set.
					using (writer = new BinaryWriter(File.Open(bitmapFile, (FileMode)ConstantPool.Int(35451))))
					{
						writer.Write(data);
					}
					// Path is stored rooted, resolved against the executing assembly's folder when
					// the name was relative.
					Path = ResolvePath(bitmapFile);
				}
			}
			catch (Exception ex)
			{
				// This, the arguments and every local are packed into an array and reported, so
				// the report carries the partial read state; the exception is then rethrown
				// unchanged.
				object[] locals = new object[ConstantPool.Int(35455)];
				locals[ConstantPool.Int(35459)] = this;
				locals[ConstantPool.Int(35463)] = ar;
				locals[ConstantPool.Int(35467)] = _iCommand;
				locals[ConstantPool.Int(35471)] = commonProp;
				locals[ConstantPool.Int(35475)] = subVersion;
				locals[ConstantPool.Int(35479)] = pointCount;
				locals[ConstantPool.Int(35483)] = x;
				locals[ConstantPool.Int(35487)] = y;
				locals[ConstantPool.Int(35491)] = z;
				locals[ConstantPool.Int(35495)] = dataSize;
				locals[ConstantPool.Int(35499)] = data;
				locals[ConstantPool.Int(35503)] = reserved;
				locals[ConstantPool.Int(35507)] = orientationFlag;
				locals[ConstantPool.Int(35511)] = lowestIndex;
				locals[ConstantPool.Int(35515)] = lowestLocation;
				locals[ConstantPool.Int(35519)] = bitmapFile;
				locals[ConstantPool.Int(35523)] = legacyIndex;
				locals[ConstantPool.Int(35527)] = pointIndex;
				locals[ConstantPool.Int(35531)] = swap;
				locals[ConstantPool.Int(35535)] = writer;
				ErrorReporter.Report(ex, locals);
				throw;
			}
		}

		/// <summary>
		/// Rooted names are returned as given, and relative ones are joined to the directory that
		/// holds the executing assembly.
		/// </summary>
		private static string ResolvePath(string fileName)
		{
			string result = null;
			try
			{
				result = fileName;
				if (!System.IO.Path.IsPathRooted(fileName))
				{
					result = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
				}
				return result;
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, fileName, result);
				throw;
			}
		}

		/// <summary>
		/// Builds two nested folders from the directory of MKHFullFillName, creating each if
		/// absent, then tries numbered names until one does not exist on disk. Because fileIndex
		/// advances on every pass, the loop ends at the first free number and the next call starts
		/// after it. For example, with a step of 1, fileIndex at 5 and files 5 and 6 present, the
		/// result uses 7 and fileIndex becomes 8.
		/// </summary>
		private string CreateBitmapFileName()
		{
			string fullFillName = null;
			string text = null;
			string text2 = null;
			string text3 = null;
			int index = 0;
			try
			{
				fullFillName = "";
				do
				{
					text = System.IO.Path.GetDirectoryName(ScanMaster.ViewModel.WinMarkProConverter.BaseMarkEntity.MKHFullFillName);
					text2 = string.Format(StringPool.Get(181612), text);
					if (!Directory.Exists(text2))
					{
						Directory.CreateDirectory(text2);
					}
					text3 = string.Format(StringPool.Get(181651), text2);
					if (!Directory.Exists(text3))
					{
						Directory.CreateDirectory(text3);
					}
					index = fileIndex;
					fileIndex = index + ConstantPool.Int(35539);
					fullFillName = System.IO.Path.Combine(text3, string.Format(StringPool.Get(181680), index));
				}
				while (File.Exists(fullFillName));
				return fullFillName;
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, this, fullFillName, text, text2, text3, index);
				throw;
			}
		}

		/// <summary>
		/// Only one property name is recognised, and its value sets both entries of the DPI pair,
		/// so they stay equal. Other names are ignored; text that float.Parse cannot read throws
		/// after being reported.
		/// </summary>
		public void SaveProperties(string strProp, string strValue)
		{
			float num = 0f;
			try
			{
				if (strProp == StringPool.Get(180470))
				{
					num = float.Parse(strValue);
					DPI = new List<float>
					{
						num,
						num
					};
				}
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, this, strProp, strValue, num);
				throw;
			}
		}

		/// <summary>
		/// MemberwiseClone copies fields shallowly, so only Location gets a new list; points,
		/// extents, DPI, energy profile and laser properties stay shared with the original. A null
		/// Location makes the list copy throw.
		/// </summary>
		public EmbeddedBitmapEntity CloneEntity()
		{
			EmbeddedBitmapEntity clone = null;
			try
			{
				clone = (EmbeddedBitmapEntity)MemberwiseClone();
				clone.Location = new List<float>(Location);
				return clone;
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, this, clone);
				throw;
			}
		}
	}
}
