namespace Ixtador.Conversion.Files.Readers.Gcm
{
	using System.Globalization;

	/// <summary>
	/// Represents the settings used for Justify or Align tags.
	/// </summary>
	public struct TextAlignmentSettings
	{
		private TextAlignDirection direction;
		private float alignmentValue;

		/// <summary>
		/// Gets/sets the text alignment direction.
		/// </summary>
		public TextAlignDirection TxtAlignDirection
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
		/// Gets/sets value by which text will be aligned. 
		/// </summary>
		public float AlignmentValue
		{
			get
			{
				return this.alignmentValue;
			}
			set
			{
				this.alignmentValue = value;
			}
		}

		/// <summary>
		/// Initializes the structure to default values as specified in GCM reference
		/// manual.
		/// </summary>
		public void InitializeToDefaultValues()
		{
			// Text aligns to the right with no alignment value unless a tag sets otherwise.
			TxtAlignDirection = TextAlignDirection.ToRight;
			AlignmentValue = 0;
		}

		/// <summary>
		/// Equality indicator.
		/// </summary>
		/// <param name="alignSettings">The second structure.</param>
		/// <returns>True if both structures represent equal data.</returns>
		public bool Equals(TextAlignmentSettings alignSettings)
		{
			// Float values are compared exactly, so a NaN value never equals anything, including
			// itself.
			if (this.alignmentValue != alignSettings.alignmentValue)
			{
				return false;
			}

			if (this.direction != alignSettings.direction)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets a hash code value for this text settings object
		/// </summary>
		/// <returns>A hash code value for this text settings object</returns>
		public override int GetHashCode()
		{
			// The hash is the length of the invariant text of the value, so equal values give
			// equal hashes. For example, 1.5 gives "1.5", which is 3.
			return this.AlignmentValue.ToString(CultureInfo.InvariantCulture).Length;
		}

		/// <summary>
		/// Determines whether another text settings object is equal to this text settings object
		/// </summary>
		/// <param name="obj">Another text settings object to compare this text settings object with</param>
		/// <returns>True if the other text settings object is equal to this text settings object</returns>
		public override bool Equals(object obj)
		{
			if (obj is TextAlignmentSettings)
			{
				return Equals((TextAlignmentSettings)obj);
			}

			return false;
		}

		/// <summary>
		/// Determines whether two text settings objects are equal
		/// </summary>
		/// <param name="setting1">The first text settings object</param>
		/// <param name="setting2">The second text settings object</param>
		/// <returns>True if the text settings objects are equal</returns>
		public static bool operator ==(TextAlignmentSettings setting1, TextAlignmentSettings setting2)
		{
			return setting1.Equals(setting2);
		}

		/// <summary>
		/// Determines whether two text settings objects are unequal
		/// </summary>
		/// <param name="setting1">The first text settings object</param>
		/// <param name="setting2">The second text settings object</param>
		/// <returns>True if the text settings objects are unequal</returns>
		public static bool operator !=(TextAlignmentSettings setting1, TextAlignmentSettings setting2)
		{
			return !setting1.Equals(setting2);
		}
	}
}
