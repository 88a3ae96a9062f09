using System;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using Xunit;

namespace Tests.Ixtador
{
    public class ManipulatorGeometryTests
    {
        [Fact]
        public void DelayAndDotAreOnlyWhereTheyStand()
        {
            var delay = (IxtadorDelay)ShapeFactory.CreateShape(IxtadorShapeType.Delay);
            delay.X = 1;
            delay.Y = 1;
            var dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            dot.X = 1;
            dot.Y = 1;

            Assert.Equal(PointLocation.OnTheShape, delay.WhereThePointIs(new IxtadorPoint(1, 1)));
            Assert.Equal(PointLocation.Outside, delay.WhereThePointIs(new IxtadorPoint(50, 50)));
            Assert.Equal(PointLocation.Outside, dot.WhereThePointIs(new IxtadorPoint(50, 50)));
        }

        private static IxtadorEllipticalArc Ellipse()
        {
            var ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            ellipse.MajorLength = 2;
            ellipse.RatioMinorMajor = 0.5f;
            ellipse.SweepAngle = (float)(2 * Math.PI);
            return ellipse;
        }

        [Fact]
        public void EllipsesClosestPointIsTheFootOfTheNormalThroughThePoint()
        {
            IxtadorPoint closest = Ellipse().ClosestPointTo(new IxtadorPoint(3, 1));

            Assert.Equal(1.9058, closest.X, 3);
            Assert.Equal(0.3033, closest.Y, 3);
        }

        [Fact]
        public void EllipsesClosestPointMayBeAFootOfTheLastQuadraticFactor()
        {
            IxtadorPoint closest = Ellipse().ClosestPointTo(new IxtadorPoint(1, 0.2f));

            Assert.Equal(1.2294, closest.X, 3);
            Assert.Equal(0.7888, closest.Y, 3);
        }

        // The logo's displayed size and place equal its found bounds, so its path is drawn as is.
        private static IxtadorLogo Logo(params float[] cbn)
        {
            var logo = (IxtadorLogo)ShapeFactory.CreateShape(IxtadorShapeType.Logo);
            logo.SetCbnData(cbn);
            logo.SetLocation(logo.MinimumFoundBounds);
            logo.DisplayedHeight = logo.MaximumFoundBounds.X - logo.MinimumFoundBounds.X;
            logo.DisplayedWidth = logo.MaximumFoundBounds.Y - logo.MinimumFoundBounds.Y;
            return logo;
        }

        [Fact]
        public void LogoDrawsOnFromTheEndOfAnArc()
        {
            // An arc to (1, 1) about (1, 0), then a line on to (4, 3).
            var logo = Logo(LogoUtil.LogoArc, 1, 1, 1, 0, LogoUtil.LogoDraw, 3, 2);

            Assert.Equal(0, logo.ShortestDistanceFromPoint(new IxtadorPoint(4, 3)), 3);
        }

        [Fact]
        public void LogoLineFortyUnitsAcrossIsReadAsALine()
        {
            var logo = Logo(LogoUtil.LogoDraw, 40, 30);

            Assert.Equal(0, logo.ShortestDistanceFromPoint(new IxtadorPoint(40, 30)), 3);
        }

        [Fact]
        public void LogosDistanceFromAPointIsNotItsSquareRoot()
        {
            var logo = Logo(LogoUtil.LogoDraw, 4, 3);

            Assert.Equal(4, logo.ShortestDistanceFromPoint(new IxtadorPoint(4, 7)), 3);
        }

        [Fact]
        public void ScaledSimpleTextKeepsItsHeightAndSlant()
        {
            var text = (IxtadorSimpleText)ShapeFactory.CreateShape(IxtadorShapeType.SimpleText);
            text.Pivot = new IxtadorPoint(10, 5);

            text.Scale(2f);

            Assert.Equal(20, text.Pivot.X, 3);
            Assert.Equal(2, text.Width, 3);
            Assert.Equal(2, text.Height, 3);
            Assert.Equal(0, text.Slant, 3);
        }

        [Fact]
        public void ScaledTurnedSimpleTextKeepsItsOrientation()
        {
            var text = (IxtadorSimpleText)ShapeFactory.CreateShape(IxtadorShapeType.SimpleText);
            text.Orientation = (float)(Math.PI / 6);

            text.Scale(2f);

            Assert.Equal(Math.PI / 6, text.Orientation, 3);
            Assert.Equal(2, text.Height, 3);
            Assert.Equal(0, text.Slant, 3);
        }
    }
}
