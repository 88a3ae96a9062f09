using System;
using System.Collections.Generic;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Lays out a linear barcode from the engine's data: the bars are its module rectangles and
	/// the readable text its text rectangles (two opposite corners each). Outlines are the
	/// rectangles' edges, fills are hatch lines across them, HatchSpacing apart, running in the
	/// settings' LineDirection. All results are flat x, y lists of line start and end points.
	/// </summary>
	public class LinearBarcodePainter
	{
		private readonly LinearBarcodeSettings settings;

		public LinearBarcodePainter(LinearBarcodeSettings settings)
		{
			this.settings = settings;
		}

		public float[] GetBarlineDrawingData(BarcodeData barcodeData)
		{
			return BarcodeDataUtil.GetRectangleOutlines(barcodeData.ModuleRectFloats);
		}

		public float[] GetBarlineFillDrawingData(BarcodeData barcodeData)
		{
			return GetFillLines(barcodeData.ModuleRectFloats);
		}

		public float[] GetTextDrawingData(BarcodeData barcodeData)
		{
			return BarcodeDataUtil.GetRectangleOutlines(barcodeData.ReadableTextRectFloats);
		}

		public float[] GetTextFillDrawingData(BarcodeData barcodeData)
		{
			return GetFillLines(barcodeData.ReadableTextRectFloats);
		}

		/// <summary>
		/// Lines across each rectangle, running in LineDirection: the first on its left (or
		/// lower) edge, then one every HatchSpacing while inside; a spacing that is not positive
		/// gives one line through the middle.
		/// </summary>
		private float[] GetFillLines(float[] rectangles)
		{
			List<float> lines = new List<float>();
			bool vertical = settings.LineDirection == BarcodeScanDirection.TopToBottom || settings.LineDirection == BarcodeScanDirection.BottomToTop;
			float spacing = settings.HatchSpacing;
			for (int i = 0; rectangles != null && i + 3 < rectangles.Length; i += 4)
			{
				float left = Math.Min(rectangles[i], rectangles[i + 2]);
				float right = Math.Max(rectangles[i], rectangles[i + 2]);
				float bottom = Math.Min(rectangles[i + 1], rectangles[i + 3]);
				float top = Math.Max(rectangles[i + 1], rectangles[i + 3]);
				float start;
				float end;
				switch (settings.LineDirection)
				{
				case BarcodeScanDirection.TopToBottom:
					start = top;
					end = bottom;
					break;
				case BarcodeScanDirection.BottomToTop:
					start = bottom;
					end = top;
					break;
				case BarcodeScanDirection.RightToLeft:
					start = right;
					end = left;
					break;
				default:
					start = left;
					end = right;
					break;
				}

				float low = vertical ? left : bottom;
				float high = vertical ? right : top;
				float across = spacing > 0f ? low : (low + high) / 2f;
				do
				{
					lines.AddRange(vertical ? new[] { across, start, across, end } : new[] { start, across, end, across });
					across += spacing;
				}
				while (spacing > 0f && across <= high);
			}

			return lines.ToArray();
		}
	}
}
