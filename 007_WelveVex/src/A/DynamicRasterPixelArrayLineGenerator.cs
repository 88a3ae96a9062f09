/*
 * Supplies a raster scan one line of byte samples at a time, taken from a Magick image. The
 * constructor reads the image's pixels once and sets the line count and line length from the
 * scanning direction. Left or right scanning walks rows, while top or bottom scanning walks
 * columns. Prepare fills the base class's LineSegment for the current LineIndex with the first
 * channel of each pixel, reversing the order when mirrored. It returns early when that line is
 * already prepared.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

using Ixtador.Framework.Image;
using Ixtador.Framework.Shapes;

using ImageMagick;
using System.Drawing.Imaging;

using Shape = Ixtador.Framework.Shapes.IxtadorShape;

namespace A;

internal class DynamicRasterPixelArrayLineGenerator : LineGeneratorBase
{
	private readonly IPixelCollection<byte> _pixelCollection;
	private readonly int _channelCount;
	private int _currentIndex;

	public DynamicRasterPixelArrayLineGenerator(RasterScanCommand rasterCommand, MagickImage image)
		: base(rasterCommand)
	{
		this._pixelCollection = image.GetPixels();
		this._channelCount = _pixelCollection.Channels;
		switch (rasterCommand.RasterScanningDirection)
		{
			case RasterScanningDirection.LeftToRight:
			case RasterScanningDirection.RightToLeft:
				this.NoOfLines = image.Height;
				this.LengthOfLine = image.Width;
				break;
			case RasterScanningDirection.TopToBottom:
			case RasterScanningDirection.BottomToTop:
				this.NoOfLines = image.Width;
				this.LengthOfLine = image.Height;
				break;
		}
		// A value of -1 means no line has been prepared yet, so the first Prepare call always
		// fills the segment.
		_currentIndex = -1;
	}

	protected override void Prepare()
	{
		if (this._currentIndex == this.LineIndex)
		{
			return;
		}

		if (RasterCommand.RasterScanningDirection == RasterScanningDirection.LeftToRight
			|| RasterCommand.RasterScanningDirection == RasterScanningDirection.RightToLeft)
		{
			int y = this.LineIndex;
			// Row scanning reads row y as an area one pixel high and LengthOfLine pixels wide.
			var pixels = _pixelCollection.GetArea(0, y, LengthOfLine, 1);

			if (RasterCommand.MirrorHorizontal)
			{
				// Mirroring reads the row from its last pixel backward; for a line length of 4,
				// the segment receives pixels 3, 2, 1 and 0.
				var j = LengthOfLine - 1;
				for (int i = 0; i < this.LineSegment.Length; ++i)
				{
					// Pixel values are interleaved by channel, so pixel j's first channel sits at
					// j times the channel count; with 3 channels, pixel 2 is read from index 6.
					this.LineSegment[i] = pixels[j * _channelCount];
					j--;
				}
			}
			else
			{
				var j = 0;
				for (int i = 0; i < this.LineSegment.Length; ++i)
				{
					this.LineSegment[i] = pixels[j * _channelCount];
					j++;
				}
			}
		}
		else
		{
			int x = this.LineIndex;
			// Column scanning reads column x as an area one pixel wide and LengthOfLine pixels
			// high, and only MirrorVertical applies here.
			var pixels = _pixelCollection.GetArea(x, 0, 1, LengthOfLine);

			if (RasterCommand.MirrorVertical)
			{
				var j = LengthOfLine - 1;
				for (int i = 0; i < this.LineSegment.Length; ++i)
				{
					this.LineSegment[i] = pixels[j * _channelCount];
					j--;
				}
			}
			else
			{
				var j = 0;
				for (int i = 0; i <= LengthOfLine - 1; ++i)
				{
					this.LineSegment[i] = pixels[j * _channelCount];
					j++;
				}
			}
		}

		// The prepared index is recorded so that repeated Prepare calls for the same line skip the
		// copy.
		_currentIndex = this.LineIndex;
	}
}
