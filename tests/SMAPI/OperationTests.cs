using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.Extension.SMAPI.SurfaceMarking;
using WelveVex.Extension.SMAPI.Util;
using Xunit;

namespace Tests.SMAPI
{
    public class OperationTests
    {
        private static object Call(object target, string method, params object[] args)
        {
            foreach (MethodInfo candidate in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = candidate.GetParameters();
                if (candidate.Name == method && parameters.Length == args.Length && parameters[0].ParameterType.IsInstanceOfType(args[0]))
                {
                    return candidate.Invoke(target, args);
                }
            }
            throw new MissingMethodException(method);
        }

        /// <summary>
        /// The keystone correction's work, as Execute does it once the licence has passed (the
        /// licence refuses here, so the test begins behind the check): a 50% vertical ratio
        /// narrows the edge at the box's low Y to its middle half and keeps the other.
        /// </summary>
        [Fact]
        public void KeystoneCorrectionNarrowsOneEdgeOfTheShapes()
        {
            var operation = (KeystoneCorrectionOperation)FormatterServices.GetUninitializedObject(typeof(KeystoneCorrectionOperation));
            typeof(KeystoneCorrectionOperation).GetField("m_horizontalRatioPercentage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(operation, 1.0);
            typeof(KeystoneCorrectionOperation).GetField("m_verticalRatioPercentage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(operation, 0.5);
            var square = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            square.Points.AddRange(new[] { new IxtadorPoint(0, 0), new IxtadorPoint(100, 0), new IxtadorPoint(100, 100), new IxtadorPoint(0, 100) });
            var layer = new IxtadorLayer();
            layer.Shapes.Add(square);
            var leftTop = new IxtadorPoint(10000, 10000);
            var rightDown = new IxtadorPoint(-10000, -10000);

            UtilHelper.GetLayerTransformAxisAlignedBoundingBox(new List<IxtadorLayer> { layer }, leftTop, rightDown);
            Call(operation, "CalculateTheTrapezoidalDomain", (double)leftTop.X, (double)leftTop.Y, (double)rightDown.X, (double)rightDown.Y);
            Call(operation, "DoKeystoneCorrection", square);

            Assert.Equal(new[] { 25f, 75f, 100f, 0f }, square.Points.ConvertAll(p => p.X));
            Assert.Equal(new[] { 0f, 0f, 100f, 100f }, square.Points.ConvertAll(p => p.Y));
        }

        /// <summary>
        /// A revolve model keeps its wire from the low end to the high one, shifted to start at
        /// height 0 (the transformed readings read hidden constants and are not tested).
        /// </summary>
        [Fact]
        public void RevolveModelStoresItsWireFromTheLowEnd()
        {
            var model = new RevolveModel(new double[,] { { 3, 10 }, { 5, 4 } });
            Assert.Equal(new double[,] { { 5, 0 }, { 3, 6 } }, model.ProfilePoints);
        }
    }
}
