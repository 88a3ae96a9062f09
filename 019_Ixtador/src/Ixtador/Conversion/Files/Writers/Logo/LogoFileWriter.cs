/*
 * Writes logo output as text: each overridden command method formats its coordinates with the
 * inherited NumberFormat and writes one line to the inherited Writer, using a format string taken
 * from StringTable.A. After the base handling of finished shapes runs, the writer is closed, so
 * commands can no longer be written.
 */
using System.Globalization;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;
using App.Fonts;

namespace Ixtador.Conversion.Files.Writers.Logo
{
	/// <summary>
	/// Class for writing logo files.
	/// </summary>
	[FileConversionComponent( ConversionType.Write, typeof( LogoFileWriter ), "LOGO" )]
	[FileConversionComponent( ConversionType.Write, typeof( LogoFileWriter ), "LOG" )]
	public sealed class LogoFileWriter :
		LogoWriter
	{
		#region Constructors

		public LogoFileWriter()
		{}

		#endregion
		#region Methods
		#region Protected Methods

		/// <summary>
		/// The float coordinates are written unrounded, so no rounding error is carried from one
		/// command to the next.
		/// </summary>
		protected override void WriteDrawCommand( float xDraw, float yDraw )
		{
			this.Writer.WriteLine( StringTable.A( 17073 ),
				xDraw.ToString( this.NumberFormat, CultureInfo.CurrentCulture ),
				yDraw.ToString( this.NumberFormat, CultureInfo.CurrentCulture ) );
		}

		protected override void WriteArcCommand(
			float xMoveStartToEnd,
			float yMoveStartToEnd,
			float xMoveStartToCenter,
			float yMoveStartToCenter )
		{
			// One arc line holds four values: the offset from start to end, then the offset from
			// start to center.
			this.Writer.WriteLine( StringTable.A( 17156 ),
				xMoveStartToEnd.ToString( this.NumberFormat, CultureInfo.InvariantCulture ),
				yMoveStartToEnd.ToString( this.NumberFormat, CultureInfo.InvariantCulture ),
				xMoveStartToCenter.ToString( this.NumberFormat, CultureInfo.InvariantCulture ),
				yMoveStartToCenter.ToString( this.NumberFormat, CultureInfo.InvariantCulture ) );
		}

		protected override void WriteMoveCommand( float xMove, float yMove )
		{
			this.Writer.WriteLine( StringTable.A( 17100 ),
				xMove.ToString( this.NumberFormat, CultureInfo.CurrentCulture ),
				yMove.ToString( this.NumberFormat, CultureInfo.CurrentCulture ) );
		}

		protected override void WritePointCommand( float xMove, float yMove )
		{
			this.Writer.WriteLine( StringTable.A( 17127 ),
				xMove.ToString( this.NumberFormat, CultureInfo.InvariantCulture ),
				yMove.ToString( this.NumberFormat, CultureInfo.InvariantCulture ) );
		}

		protected override void OnAfterWrittenShapes()
		{
			base.OnAfterWrittenShapes();

			// The null check skips closing when no writer was set.
			if ( this.Writer != null )
				this.Writer.Close();
		}
		#endregion
		#endregion
	}
}
