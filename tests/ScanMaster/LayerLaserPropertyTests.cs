using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Laser properties: a shape with no laser properties of its own marks with its
    /// layer's; copying it (ShapeGeometryUtil.CloneShapeWithLaserProperties, as the editor copies
    /// shapes) gives the copy the layer's values as its own.
    /// </summary>
    public class LayerLaserPropertyTests
    {
        [Fact]
        public void AShapeOnALayerTakesTheLayersLaserProperties()
        {
            var document = new ShapeDocument();
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(0, 0);
            line.EndPoint = new IxtadorPoint(10, 0);
            document.LayerList[0].ShapeList.Add(line);
            var layerProperties = new LaserProperties { Power = 42f, MarkingSpeed = 250f };
            LaserPropertiesUtilityFunctions.SetLayerLaserProperties(document.LayerList[0], layerProperties);

            IxtadorShape copy = A.ShapeGeometryUtil.CloneShapeWithLaserProperties(line, new ShapeCompositeIndexSearcher(document), new LaserProperties { Power = 5f }, document);

            LaserProperties own = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(copy);
            Assert.Equal(42f, own.Power);
            Assert.Equal(250f, own.MarkingSpeed);
            Assert.NotSame(layerProperties, own);
            Assert.Null(LaserPropertiesUtilityFunctions.GetShapeLaserProperties(line));
        }
    }
}
