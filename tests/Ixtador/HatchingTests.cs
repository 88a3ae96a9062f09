using System.IO;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Xunit;

namespace Tests.Ixtador
{
    public class HatchingTests
    {
        // A saved hatch with two associated boundary lines: after loading, each boundary the hatch
        // holds is the line loaded into the layer, whatever its place in the hatch's list.
        [Fact]
        public void LoadedHatchHoldsEachLoadedBoundaryLine()
        {
            var document = new ShapeDocument();
            var hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
            IxtadorShape[] lines = { ShapeFactory.CreateShape(IxtadorShapeType.Line), ShapeFactory.CreateShape(IxtadorShapeType.Line) };
            hatch.AddBoundaryShapes(lines);
            foreach (IxtadorShape line in lines)
            {
                document.LayerList[0].ShapeList.Add(line);
                var handler = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.HatchAndShape, document);
                handler.Initialize(hatch, line);
                document.ShapeAssociations.Register(line, handler);
            }
            document.LayerList[0].ShapeList.Add(hatch);
            var stream = new MemoryStream();
            document.Serialize(new BinaryWriter(stream));

            var loaded = new ShapeDocument();
            stream.Position = 0;
            loaded.Deserialize(new BinaryReader(stream));

            var shapes = loaded.LayerList[0].ShapeList;
            Assert.Same(shapes[0], ((IxtadorHatch)shapes[2]).BoundaryShapeList[0]);
            Assert.Same(shapes[1], ((IxtadorHatch)shapes[2]).BoundaryShapeList[1]);
        }
    }
}
