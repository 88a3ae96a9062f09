namespace App.Fonts
{
	using Ixtador.Conversion.Files.Readers.Gcm;
	using Ixtador.Framework.Hatch;
	using Ixtador.Framework.Shapes;
	using Ixtador.Framework.Util;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Represents the settings used for Justify or Align tags.
	/// </summary>
	internal class TextStyle3
	{
		private TextAlignmentSettings alignment = default(TextAlignmentSettings);
		private TextBorderFill borderFill = default(TextBorderFill);
		private TextDirection direction = TextDirection.Horizontal;
		private TtfFontStyle style;
		private float height;
		private float width;
		private float lineSpacing;
		private string text = string.Empty;
		private string fontName;
		private IxtadorPoint origin = new IxtadorPoint();
		private List<HatchPattern> hatches = new List<HatchPattern>();

		public TextStyle3()
		{
			// The field is changed directly because the struct is held in a field. Going through
			// the Alignment property would change a returned copy, and the default values would be
			// lost.
			this.alignment.InitializeToDefaultValues();
			// Like the alignment, the border struct is set up through its field so the defaults
			// stay in this object.
			this.borderFill.InitializeToDefaultValues();
			this.Direction = TextDirection.Horizontal;
			this.LineSpacing = 1;
			this.Text = string.Empty;
			this.origin = new IxtadorPoint();
			// This repeats the LineSpacing assignment above. Line spacing starts at 1 either way.
			this.lineSpacing = 1;
			this.hatches = new List<HatchPattern>();
		}

		/// <summary>
		/// Gets/sets the alignment settings.
		/// </summary>
		public TextAlignmentSettings Alignment
		{
			get
			{
				return this.alignment;
			}
			set
			{
				this.alignment = value;
			}
		}

		/// <summary>
		/// Gets/sets border settings of the text.
		/// </summary>
		public TextBorderFill BorderFill
		{
			get
			{
				return this.borderFill;
			}
			set
			{
				this.borderFill = value;
			}
		}

		/// <summary>
		/// Gets/sets text direction (vertical or horizontal).
		/// </summary>
		public TextDirection Direction
		{
			get
			{
				return this.direction;
			}
			set
			{
				this.direction = value;
			}
		}

		/// <summary>
		/// Gets/sets the text style.
		/// </summary>
		public TtfFontStyle Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		/// <summary>
		/// Gets/sets the height of the text (height of the bounding box). 
		/// </summary>
		public float Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		/// <summary>
		/// Gets/sets the width of the bounding box. Only relevant for text that supports it.
		/// </summary>
		public float Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		/// <summary>
		/// Gets/sets the text that is displayed.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		/// <summary>
		/// Gets/sets the font name.
		/// </summary>
		public string FontName
		{
			get
			{
				return this.fontName;
			}
			set
			{
				this.fontName = value;
			}
		}

		/// <summary>
		/// Gets the origin of the first letter of the text, and hence the text itself.
		/// </summary>
		public IxtadorPoint Origin
		{
			get
			{
				// The returned point is the object this style holds. Changing its X or Y moves the
				// text; there is no setter.
				return this.origin;
			}
		}

		/// <summary>
		/// Gets the hatch pattern white-space separated hatch identifiers. 
		/// Length of the list will be equal to total # of printed characters, i.e. excluding any non-printable 
		/// characters in the text.
		/// </summary>
		public List<HatchPattern> Hatches
		{
			get
			{
				// Callers fill this list in place. It is never replaced after construction.
				return this.hatches;
			}
		}

		/// <summary>
		/// Gets/sets the height of the box the text is in, or if only text is given, the overal 
		/// height of the text.
		/// </summary>
		public float LineSpacing
		{
			get
			{
				return this.lineSpacing;
			}
			set
			{
				this.lineSpacing = value;
			}
		}
	}

	internal struct HatchEntry
	{
		private HatchPattern hatch;
		private int textWidth;

		public HatchEntry(HatchPattern hatch, int txtWidth)
		{
			this.hatch = hatch;
			this.textWidth = txtWidth;
		}

		/// <summary>
		/// Two entries match when their text widths are equal and their hatch styles are equal.
		/// Other hatch settings are not compared.
		/// </summary>
		public bool Index(HatchEntry hatchTxtWidth)
		{
			if (this.textWidth != hatchTxtWidth.textWidth)
			{
				return false;
			}

			if (this.hatch.Style != hatchTxtWidth.Hatch.Style)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// The hash is the digit count of the text width, so equal widths always give equal
			// hashes. For example, widths 120 and 512 both give 3, and -5 gives 2.
			return this.textWidth.ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
		}

		public override bool Equals(object obj)
		{
			if (obj is HatchEntry)
			{
				// Any boxed HatchEntry is compared by width and hatch style. Objects of other
				// types never match.
				return this.Index((HatchEntry)obj);
			}

			return false;
		}

		public static bool IsEqual(HatchEntry hatchTxtWidth1, HatchEntry hatchTxtWidth2)
		{
			return hatchTxtWidth1.Index(hatchTxtWidth2);
		}

		public static bool IsNotEqual(HatchEntry hatchTxtWidth1, HatchEntry hatchTxtWidth2)
		{
			return !hatchTxtWidth1.Index(hatchTxtWidth2);
		}

		/// <summary>
		/// Gets the hatch pattern.
		/// </summary>
		public HatchPattern Hatch
		{
			get
			{
				return this.hatch;
			}
		}

		/// <summary>
		/// Gets the width of the text the hatch pattern represents, up to the first non-printable character.
		/// </summary>
		public int TextWidth
		{
			get
			{
				return this.textWidth;
			}
		}
	}
}
