/*
 * Adapts a TextEntity into an IShape that describes text laid along another shape. Most values are
 * read live from the wrapped entity: text, font, height, angle, gap, scale, alignment, direction,
 * offset, path, laser properties and hatch patterns. Elevation, Is_Deform, Dot_Duration and
 * Distance_To_Path ignore the entity and return fixed values from FYJ. Each getter hands any
 * exception, together with this object, to EZJ and rethrows it unchanged.
 */
using WelveVex.ScanDevice;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Drawing;
using System.Collections.Generic;

namespace A
{
	internal class ConvertedPathText : IShape
	{
		/// <summary>
		/// This is the only field; the constructor assigns it once.
		/// </summary>
		private TextEntity source;

		public string Shape
		{
			get
			{
				try
				{
					// The shape name comes from EYJ and does not depend on the entity.
					return EYJ.A(178137);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int Align
		{
			get
			{
				try
				{
					return source.Align;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int Direction
		{
			get
			{
				try
				{
					return source.Direction;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Start_Offset
		{
			get
			{
				try
				{
					return source.Start_Offset;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Elevation
		{
			get
			{
				try
				{
					// Elevation is not read from the entity; every instance returns the same FYJ
					// value.
					return FYJ.egw(33811);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public bool Is_Deform
		{
			get
			{
				try
				{
					// FYJ.A returns an integer here, and any nonzero value maps to true.
					return FYJ.A(33815) != 0;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public string Text
		{
			get
			{
				try
				{
					return source.Text;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int Dot_Duration
		{
			get
			{
				try
				{
					// Dot_Duration is a fixed FYJ value here, whereas ConvertedText reads
					// Dot_Duration from its entity.
					return FYJ.A(33819);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public IShape Path_Shape
		{
			get
			{
				try
				{
					// Whatever IShape the entity holds is returned as it is, so a null path comes
					// back as null.
					return source.Path_Shape;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public string Font_Name
		{
			get
			{
				try
				{
					return source.Font_Name;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public FontStyle Font_Style
		{
			get
			{
				try
				{
					return source.Font_Style;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Height
		{
			get
			{
				try
				{
					return source.Height;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Angle
		{
			get
			{
				try
				{
					return source.Angle;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Character_Gap
		{
			get
			{
				try
				{
					return source.Character_Gap;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<float> Scale
		{
			get
			{
				try
				{
					return source.Scale;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Distance_To_Path
		{
			get
			{
				try
				{
					// Distance_To_Path is another fixed FYJ value rather than a field of the
					// entity.
					return FYJ.egw(33823);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public LaserProperties Laser_Properties
		{
			get
			{
				try
				{
					return source.Laser_Properties;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
		{
			get
			{
				try
				{
					return source.Hatch_Patterns;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The entity is stored without a null check; a null fails only in getters that read
		/// source, while the FYJ-backed getters keep working.
		/// </summary>
		public ConvertedPathText(TextEntity source)
		{
			this.source = source;
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			try
			{
			}
			catch (Exception ex)
			{
				EZJ.D(ex, this, iShapeBase);
				throw;
			}
		}
	}
}
