/*
 * Produces hatch output by repeated offsetting. GenerateShapes shifts the whole contour set pass
 * by pass, feeding each pass's new loops into the next pass and collecting them all. GenerateHatch
 * converts the input shapes to contours, runs that loop and flattens the results into a float
 * array.
 */
using System.Collections.Generic;

using A;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
	class HatchGenerator
	{
		private static List<HatchResultShape> GenerateShapes(IList<HatchContour> contours, HatchPatternOffset offset)
		{
			double step = -WP.A(JJ.A(offset));
			int count = ZCD.A(contours);
			List<HatchContour> current = SCD.A();
			List<HatchContour> offsets = SCD.A();
			List<HatchContour> next = SCD.A();
			List<HatchResultShape> result = YCD.A();
			SB.A(contours, current);
			// The pass limit is a value of the current set, scaled down by 1e6 and divided by the
			// step size; the int cast truncates toward zero.
			int maxPasses = (int)(SB.A(current) / 1E+06 / SP.A(step));
			int pass = 0;
			// As a do-while, this runs at least one pass even when the limit is zero or negative;
			// it stops at the limit or when a pass yields no loops.
			do
			{
				SB.B(current);
				VCD.A(next);
				count = UCD.A(current);
				int index;
				for (index = 0; index < count; index += 1)
				{
					CurveOffsetter.OffsetCurveByPieces(step, XCD.A(current, index), offsets, IM.A(offset), true);
				}
				OffsetLoopBuilder.BuildLoopCurves(next, offsets, current, step);
				int shapeIndex = 0;
				while (shapeIndex < UCD.A(next))
				{
					WCD.A(result, XCD.A(next, shapeIndex));
					shapeIndex += 1;
				}
				VCD.A(offsets);
				VCD.A(current);
				SB.A(next, current);
				pass += 1;
			} while (pass < maxPasses && UCD.A(next) != 0);
			if ((int)HM.A(offset) == ID.A(22936))
			{
				TCD.A(result);
			}
			return result;
		}

		public static float[] GenerateHatch(IEnumerable<IxtadorShape> shapes, HatchPatternOffset offset)
		{
			List<HatchResultShape> results = HatchGenerator.GenerateShapes(HatchGeometry.ToContours(shapes), offset);
			List<double> coordinates = KS.A();
			HatchPoint origin = BDD.A();
			ADD.A(coordinates, results, origin);
			// Each coordinate is narrowed from double to float here.
			float[] values = new float[GS.A(coordinates)];
			for (int index = 0; index < GS.A(coordinates); index += 1)
			{
				values[index] = (float)IS.A(coordinates, index);
			}
			return values;
		}
	}
}
