/*
 * Converts a TextEntity into a TextShape for the scan device. The getters read the entity live.
 * AddShapeFromExtentionDLL copies their values into a new TextShape and scales each length by one
 * FYJ factor: location, line space, text box and character height. Scale ratios, italic angle and
 * character gap are passed through unscaled, and the angle is converted with two more FYJ values.
 * The alignment integers are cast straight to the device's enums, so their numbering must match.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Drawing;
using System.Collections.Generic;

namespace A
{
	internal class ConvertedText : IShape
	{
		/// <summary>
		/// This is the only field, set once by the constructor.
		/// </summary>
		private TextEntity source;

		public string Shape
		{
			get
			{
				try
				{
					// The shape name comes from EYJ rather than from the entity.
					return EYJ.A(93867);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<float> Location
		{
			get
			{
				try
				{
					return source.Location;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Italic_Angle
		{
			get
			{
				try
				{
					return source.Italic_Angle;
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

		public float Line_Space
		{
			get
			{
				try
				{
					return source.Line_Space;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public TextLineSpaceStyle Line_Space_Style
		{
			get
			{
				try
				{
					return source.Line_Space_Style;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<float> Text_Box
		{
			get
			{
				try
				{
					return source.Text_Box;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public bool Is_Enable_Word_Wrapping
		{
			get
			{
				try
				{
					return source.Is_Enable_Word_Wrapping;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int Horizontal_Align
		{
			get
			{
				try
				{
					return source.Horizontal_Align;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int Vertical_Align
		{
			get
			{
				try
				{
					return source.Vertical_Align;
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
					return source.Dot_Duration;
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
		/// The entity is stored without a null check; a null fails only when a getter or the shape
		/// builder reads it.
		/// </summary>
		public ConvertedText(TextEntity source)
		{
			this.source = source;
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			// These are declared before the try so that the catch can pass their current values to
			// EZJ.E.
			float unitScale = default(float);
			TextShape textShape = null;
			try
			{
				unitScale = FYJ.egw(33887);
				textShape = new TextShape();
				// Angle is multiplied by one FYJ value and divided by another, in the same form
				// ConvertedRectangle uses but with different FYJ entries. ItalicAngle is not
				// converted this way.
				textShape.Angle = Angle * FYJ.egw(33891) / FYJ.egw(33895);
				textShape.DotDurationMicroseconds = Dot_Duration;
				// These casts do no range check, so an integer outside the enum's defined values
				// becomes an undefined enum value instead of raising an error.
				textShape.HorizontalAlign = (TextHorizontalAlign)Horizontal_Align;
				textShape.ItalicAngle = Italic_Angle;
				// This reads source.Line_Space directly; the Line_Space getter would return the
				// same value.
				textShape.LineSpace = source.Line_Space * unitScale;
				textShape.LineSpaceStyle = Line_Space_Style;
				// Location must hold entries at all three FYJ indices, or the indexer throws
				// before the shape is added.
				textShape.Location = new Point3D(Location[FYJ.A(33899)] * unitScale, Location[FYJ.A(33903)] * unitScale, Location[FYJ.A(33907)] * unitScale);
				// The scale ratios are copied as they are; the unit factor is not applied to them.
				textShape.ScaleX = Scale[FYJ.A(33911)];
				textShape.ScaleY = Scale[FYJ.A(33915)];
				// Text_Box supplies height and width at two FYJ indices, and both are scaled.
				textShape.TextBoxHeight = Text_Box[FYJ.A(33919)] * unitScale;
				textShape.TextBoxWidth = Text_Box[FYJ.A(33923)] * unitScale;
				textShape.VerticalAlign = (TextVerticalAlign)Vertical_Align;
				textShape.WordWrap = Is_Enable_Word_Wrapping;
				// AddText runs after every layout property has been set. The height is scaled, but
				// Character_Gap is passed exactly as read.
				textShape.AddText(Text, Font_Name, Font_Style, Height * unitScale, Character_Gap);
				// The shape is added only when every step above succeeds, so a failure leaves the
				// collection untouched.
				iShapeBase.Add(textShape);
			}
			catch (Exception ex)
			{
				EZJ.E(ex, this, iShapeBase, unitScale, textShape);
				throw;
			}
		}
	}
}
