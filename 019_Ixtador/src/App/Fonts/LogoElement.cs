namespace App.Fonts
{
	using Ixtador.Conversion.Files.Readers.Gcm;
	using Ixtador.Framework.Shapes;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a logo include.
	/// </summary>
	internal sealed class LogoElement : IncludeItem
	{
		private LogoIncludeType logoType;
		private IList<IxtadorShape> shapes;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LogoElement()
		{

		}

		/// <summary>
		/// Initializing the include.
		/// </summary>
		/// <param name="tagNumber">Tag number of the tag that caused this include or 0 if include is located in window table.</param>
		/// <param name="tagAlpha">Alpha used for tag (i.e. 'B' in tag number 4.B).</param>
		/// <param name="logoType">logo type.</param>
		public LogoElement(int tagNumber, string tagAlpha, LogoIncludeType logoType)
		{
			this.TagNumber = tagNumber;
			this.TagAlpha = tagAlpha;
			this.LogoType = logoType;
			// A new list is given to each logo built with tag data, so Shapes starts empty rather
			// than null.
			this.Shapes = new List<IxtadorShape>();
			this.IncludeType = IncludeType.Logo;
		}

		/// <summary>
		/// Gets/sets the logo type.
		/// </summary>
		public LogoIncludeType LogoType
		{
			get
			{
				return this.logoType;
			}
			set
			{
				this.logoType = value;
			}
		}

		/// <summary>
		/// Gets/sets the shapes for this logo.
		/// </summary>
		public IList<IxtadorShape> Shapes
		{
			get
			{
				return this.shapes;
			}
			set
			{
				this.shapes = value;
			}
		}
	}
}
