/*
 * Turns a hatch scan command into jump and mark moves on a StipInterface. Build creates a
 * framework hatch, converts each device hatch pattern into a framework pattern, and adds the
 * command's boundary shapes. ScanHatchLines then explodes the hatch into lines. It traces each
 * polyline segment by jumping to its start and marking to its end, with every Z raised by the
 * command's ZOffset. A closed polyline gets one more segment from its last vertex back to its
 * first.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace A;

internal static class Extensions_HatchShapeScanCommand_Build
{
	private const ExplodeOption ExplodeToLines = (ExplodeOption) 4;

	private static void ScanHatchLines(StipInterface stipInterface, IxtadorHatch hatch, float zOffset, float maximumSegmentationError)
	{
		// The maximum segmentation error is passed on to the exploder, and any exploded shape that
		// is not a polyline is skipped.
		foreach (var shape in ShapeExploder.ExplodeShapes(hatch, ExplodeToLines, true, maximumSegmentationError).ResultShapes)
		{
			var polyline = shape as IxtadorPolyline;
			if (polyline == null)
			{
				continue;
			}

			// A polyline with n vertices gives n minus 1 segments, and each segment starts with a
			// jump even when its start equals the previous end.
			for (var i = 0; i < polyline.Vertices.Count - 1; ++i)
			{
				var start = polyline.Vertices[i];
				var end = polyline.Vertices[i + 1];
				stipInterface.JumpTo(start.X, start.Y, start.Z + zOffset);
				stipInterface.MarkTo(end.X, end.Y, end.Z + zOffset);
			}

			if (polyline.Closed)
			{
				var last = polyline.Vertices[polyline.Vertices.Count - 1];
				var first = polyline.Vertices[0];
				stipInterface.JumpTo(last.X, last.Y, last.Z + zOffset);
				stipInterface.MarkTo(first.X, first.Y, first.Z + zOffset);
			}
		}
	}

	internal static void Build(StipInterface stipInterface, HatchShapeScanCommand command)
	{
		var hatch = ShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;

		var hatchPatterns = new List<Ixtador.Framework.Hatch.HatchPattern>();
		// Each device pattern is converted one by one, so the hatch receives the patterns in the
		// command's list order.
		foreach (WelveVex.ScanDevice.Base.HatchPattern renbetix_pattern in command.HatchPatternList)
		{
			hatchPatterns.Add(renbetix_pattern.ToFrameworkHatchPattern());
		}

		hatch.AddHatchPatterns(hatchPatterns);
		hatch.AddBoundaryShapes(command.BoundaryShapeList);

		ScanHatchLines(stipInterface, hatch, command.ZOffset, command.MaximumSegmentationError);
	}
}
