namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
	/// <summary>
	/// Represents the text state var.
	/// </summary>
	internal sealed class PdfTextState
	{
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextState"/> class.
        /// </summary>
        public PdfTextState()
        {
            // Both matrices begin as new TransformationMatrix instances.
            textMatrix = new TransformationMatrix();
            lineMatrix = new TransformationMatrix();
            // The horizontal scale is a factor, so 1 leaves glyph widths unchanged. Every other
            // numeric field starts at 0, and the font tag name starts as null.
            horizonatalScale = 1;
        }
        #endregion

		#region Private Fields
		/// <summary>
		/// Transformation matrix of the text.
		/// </summary>
		private TransformationMatrix textMatrix;

		/// <summary>
		/// Line matrix of the text.
		/// </summary>
		private TransformationMatrix lineMatrix;

		/// <summary>
		/// Rendering mode.
		/// </summary>
		private int rendering;

		/// <summary>
		/// Character padding.
		/// </summary>
		private double charSpace;

		/// <summary>
		/// Space for each word.
		/// </summary>
		private double wordSpace;

		/// <summary>
		/// Horizontal scaling factor.
		/// </summary>
		private double horizonatalScale;

		/// <summary>
		/// Space between lines.
		/// </summary>
		private double leading;

		/// <summary>
		/// Size of the font.
		/// </summary>
		private double fontSize;

		/// <summary>
		/// Name of the font tag.
		/// </summary>
		private string fontTagName;

		/// <summary>
		/// Super script like scaling factor.
		/// </summary>
		private double rise;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the text transform.
		/// </summary>
		/// <value>The text matrix.</value>
		public TransformationMatrix TextMatrix
		{
			get { return textMatrix; }
			// The setter stores the given instance as it is, so any later change made through
			// another reference also shows up here.
			set { textMatrix = value; }
		}

		/// <summary>
		/// Gets or sets the line transform.
		/// </summary>
		/// <value>The line matrix.</value>
		public TransformationMatrix LineMatrix
		{
			get { return lineMatrix; }
			// The line matrix is held apart from the text matrix so that a new line can be placed
			// relative to it and not to the current text position.
			set { lineMatrix = value; }
		}

		/// <summary>
		/// Gets or sets the rendering mode.
		/// </summary>
		/// <value>The rendering.</value>
		public int Rendering
		{
			get { return rendering; }
			set { rendering = value; }
		}

		/// <summary>
		/// Gets or sets the character padding.
		/// </summary>
		/// <value>The char space.</value>
		public double CharSpace
		{
			get { return charSpace; }
			set { charSpace = value; }
		}

		/// <summary>
		/// Gets or sets the extra spacing applied to space characters.
		/// </summary>
		/// <value>The word space.</value>
		public double WordSpace
		{
			get { return wordSpace; }
			set { wordSpace = value; }
		}

		/// <summary>
		/// Gets or sets the horizonatal scale.
		/// </summary>
		/// <value>The horizonatal scale.</value>
		public double HorizonatalScale
		{
			get { return horizonatalScale; }
			set { horizonatalScale = value; }
		}

		/// <summary>
		/// Gets or sets the amount of leading.
		/// </summary>
		/// <value>The leading.</value>
		public double Leading
		{
			get { return leading; }
			set { leading = value; }
		}

		/// <summary>
		/// Gets or sets the text Font Size.
		/// </summary>
		/// <value>The font size.</value>
		public double FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}

		/// <summary>
		/// Gets or sets the name of the font tag.
		/// </summary>
		/// <value>The name of the font tag.</value>
		public string FontTagName
		{
			get { return fontTagName; }
			set { fontTagName = value; }
		}

		/// <summary>
		/// Gets or sets the text rise.
		/// </summary>
		/// <value>The rise.</value>
		public double Rise
		{
			get { return rise; }
			set { rise = value; }
		}
		#endregion
	}
}
