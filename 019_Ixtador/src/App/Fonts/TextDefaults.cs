namespace App.Fonts
{
	using Ixtador.Conversion.Files.Readers.Gcm;

	/// <summary>
	/// State and logic for align, conline, justify and center line functions.
	/// </summary>
	internal struct TextDefaults
	{
		private static RingTextAlignment s_ringAlignment;
		private static float s_ringTextSeparation;

		/// <summary>
		/// Gets/sets the alignment type for ring text.
		/// </summary>
		public static RingTextAlignment RingAlignment
		{
			get
			{
				return TextDefaults.s_ringAlignment;
			}
			set
			{
				TextDefaults.s_ringAlignment = value;
			}
		}

		/// <summary>
		/// Gets/sets the angular extent used for separating text glyphs along the ring they are aligned around.
		/// </summary>
		public static float RingTextSeparation
		{
			get
			{
				return TextDefaults.s_ringTextSeparation;
			}
			set
			{
				TextDefaults.s_ringTextSeparation = value;
			}
		}

		/// <summary>
		/// Resets the alignment settings for ring text.
		/// </summary>
		public static void ResetDefaults()
		{
			// Ring text defaults to left alignment, with a separation extent of 360.
			TextDefaults.s_ringAlignment = RingTextAlignment.Left;
			TextDefaults.s_ringTextSeparation = 360;
		}
	}
}
