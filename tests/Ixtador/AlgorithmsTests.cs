using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Algorithms;
using ScanMaster.Customize;
using Xunit;

namespace Tests.Ixtador
{
    public class PolygonClipTests
    {
        private static Polygon Square(double x, double y, double size)
        {
            var polygon = new Polygon(null);
            var noCenter = new NodePoint(double.PositiveInfinity, double.PositiveInfinity);
            polygon.AddNode(new NodePoint(x, y), noCenter, 0);
            polygon.AddNode(new NodePoint(x + size, y), noCenter, 0);
            polygon.AddNode(new NodePoint(x + size, y + size), noCenter, 0);
            polygon.AddNode(new NodePoint(x, y + size), noCenter, 0);
            return polygon;
        }

        /// <summary>The corners of each result ring, as sorted "x,y" strings.</summary>
        private static List<string> Rings(Polygon result)
        {
            var rings = new List<string>();
            for (Polygon ring = result; ring != null; ring = ring.FirstNode.NextPolygon)
            {
                var corners = new List<string>();
                Node node = ring.FirstNode;
                do
                {
                    corners.Add(node.CurrentPoint.X + "," + node.CurrentPoint.Y);
                    node = node.Next;
                } while (node != ring.FirstNode);
                corners.Sort();
                rings.Add(string.Join(" ", corners));
            }
            return rings;
        }

        // Each clip operation on two overlapping squares, once with the first square's first corner
        // outside the second square and once inside it (each ring's entry flags come from a ray
        // test against the other ring).
        [Theory]
        [InlineData(5, ClipOperation.Intersection, "10,10 10,5 5,10 5,5")]
        [InlineData(5, ClipOperation.Union, "0,0 0,10 10,0 10,5 15,15 15,5 5,10 5,15")]
        [InlineData(5, ClipOperation.DifferenceAB, "0,0 0,10 10,0 10,5 5,10 5,5")]
        [InlineData(5, ClipOperation.DifferenceBA, "10,10 10,5 15,15 15,5 5,10 5,15")]
        [InlineData(-5, ClipOperation.Intersection, "0,0 0,5 5,0 5,5")]
        [InlineData(-5, ClipOperation.DifferenceAB, "0,10 0,5 10,0 10,10 5,0 5,5")]
        public void OverlappingSquaresClip(double offset, ClipOperation operation, string expected)
        {
            Polygon result = Square(0, 0, 10).Clip(Square(offset, offset, 10), operation);

            Assert.Equal(new[] { expected }, Rings(result));
        }

        [Fact]
        public void DisjointSquaresLeaveTheFirstForItsDifference()
        {
            Assert.Equal(new[] { "0,0 0,10 10,0 10,10" }, Rings(Square(0, 0, 10).Clip(Square(20, 20, 10), ClipOperation.DifferenceAB)));
            Assert.Empty(Rings(Square(0, 0, 10).Clip(Square(20, 20, 10), ClipOperation.Union)));
        }
    }
}
