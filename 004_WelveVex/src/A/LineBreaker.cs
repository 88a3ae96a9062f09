using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;

namespace A
{
    /// <summary>
    /// The break operation's work: a copy of the layer whose outlines are cut into straight lines
    /// no longer than the maximum length (each shape is first exploded into lines and polylines,
    /// as the scan document does; dots pass through).
    /// </summary>
    internal static class LineBreaker
    {

        internal static IxtadorLayer BreakLayer(IxtadorLayer layer, float maximumLength, OperationCompleteEventHandler context)
        {
            IxtadorLayer brokenLayer = new IxtadorLayer();
            brokenLayer.Copy(layer);
            foreach (IxtadorShape shape in layer.Shapes)
            {
                List<IxtadorShape> pieces = new List<IxtadorShape>();
                ShapeExplodeResult exploded = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, DefaultValue.MinimumSegmentSize);
                foreach (IxtadorShape piece in exploded.ResultShapes)
                {
                    if (piece is IxtadorPolyline polyline)
                    {
                        IList<IxtadorPoint> vertices = polyline.Vertices;
                        int count = polyline.Closed ? vertices.Count + 1 : vertices.Count;
                        for (int i = 1; i < count; i++)
                        {
                            Break(vertices[i - 1], vertices[i % vertices.Count], maximumLength, pieces);
                        }
                    }
                    else if (piece is IxtadorLine line)
                    {
                        Break(line.StartPoint, line.EndPoint, maximumLength, pieces);
                    }
                    else
                    {
                        pieces.Add(piece);
                    }
                }
                IxtadorToScanConverter.CopyLaserParameters(shape, pieces);
                brokenLayer.AddShapes(pieces);
            }
            return brokenLayer;
        }

        private static void Break(IxtadorPoint start, IxtadorPoint end, float maximumLength, List<IxtadorShape> pieces)
        {
            float length = IxtadorPoint.DistanceBetween(start, end);
            int count = maximumLength > 0 ? Math.Max(1, (int)Math.Ceiling(length / maximumLength)) : 1;
            for (int i = 0; i < count; i++)
            {
                IxtadorLine line = new IxtadorLine();
                line.StartPoint = Between(start, end, (float)i / count);
                line.EndPoint = Between(start, end, (float)(i + 1) / count);
                pieces.Add(line);
            }
        }

        private static IxtadorPoint Between(IxtadorPoint start, IxtadorPoint end, float t)
        {
            return new IxtadorPoint(start.X + (end.X - start.X) * t, start.Y + (end.Y - start.Y) * t, start.Z + (end.Z - start.Z) * t);
        }
    }

    /// <summary>
    /// The join operation's work: each layer's shapes joined end to end where their ends lie
    /// within the tolerance (021's gap closer), into a copy of the layer; the joined shapes come
    /// first, those that joined nothing after them.
    /// </summary>
    internal static class LayerJoiner
    {
        internal static IList<IxtadorLayer> JoinLayers(IList<IxtadorLayer> layers, float tolerance)
        {
            List<IxtadorLayer> result = new List<IxtadorLayer>();
            foreach (IxtadorLayer layer in layers)
            {
                IxtadorLayer joinedLayer = new IxtadorLayer();
                joinedLayer.Copy(layer);
                GapCloseResult joined = GapCloser.JoinShapes(layer.Shapes, tolerance, ClosingOption.Close, new GapCloserElevationInfo());
                joinedLayer.AddShapes(joined.JoinedShapes);
                joinedLayer.AddShapes(joined.NonJoinedShapes);
                result.Add(joinedLayer);
            }
            return result;
        }
    }
}
