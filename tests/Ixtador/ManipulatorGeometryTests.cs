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
    }
}
