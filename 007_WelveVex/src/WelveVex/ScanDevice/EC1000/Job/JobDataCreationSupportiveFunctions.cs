using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;
using WelveVex.ScanDevice.ScanInterface.Command;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace WelveVex.ScanDevice.EC1000.Job
{
    internal static class JobDataCreationSupportiveFunctions
    {
        /// <summary>
        /// Each edge of every exploded polyline becomes its own jump and mark pair. Even joined
        /// edges start with a jump, so the output holds every segment on its own.
        /// </summary>
        private static void AddHatchAfterExploding(BinaryVectorImage vectorImage, IxtadorHatch hatch, float zOffset, float maximumSegmentationError)
        {
            // Only polylines are used; any other shape from the exploder is left out.
            // maximumSegmentationError sets how closely curves are split into straight segments.
            foreach (var shape in ShapeExploder.ExplodeShapes(hatch, ExplodeOption.DotsAndPolylines, true, maximumSegmentationError).ResultShapes)
            {
                var shapeAsPolyline = shape as IxtadorPolyline;
                if (shapeAsPolyline != null)
                {
                    // A polyline with fewer than two vertices adds nothing here.
                    for (int i = 0; i < shapeAsPolyline.Vertices.Count - 1; i++)
                    {
                        var start = shapeAsPolyline.Vertices[i];
                        var end = shapeAsPolyline.Vertices[i + 1];
                        // zOffset is added to every vertex Z, so the whole hatch shifts in depth.
                        vectorImage.JumpAbs(start.X, start.Y, start.Z + zOffset);
                        vectorImage.MarkAbs(end.X, end.Y, end.Z + zOffset);
                    }

                    // A closed polyline gets one more segment, from its last vertex back to its
                    // first.
                    if (shapeAsPolyline.Closed)
                    {
                        var start = shapeAsPolyline.Vertices[shapeAsPolyline.Vertices.Count - 1];
                        var end = shapeAsPolyline.Vertices[0];
                        vectorImage.JumpAbs(start.X, start.Y, start.Z + zOffset);
                        vectorImage.MarkAbs(end.X, end.Y, end.Z + zOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a framework hatch from the command's patterns and boundaries, then explodes it
        /// into vectors.
        /// </summary>
        internal static void AddHatchAfterExploding(BinaryVectorImage vectorImage, HatchShapeScanCommand hatchScanCommand)
        {
            var hatch = ShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;

            var patternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (var pattern in hatchScanCommand.HatchPatternList)
            {
                patternList.Add(pattern.ToFrameworkHatchPattern());
            }
            hatch.AddHatchPatterns(patternList);

            hatch.AddBoundaryShapes(hatchScanCommand.BoundaryShapeList);

            AddHatchAfterExploding(vectorImage, hatch, hatchScanCommand.ZOffset, hatchScanCommand.MaximumSegmentationError);
        }
    }
}
