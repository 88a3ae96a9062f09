using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using ScanMaster.Customize;
using ScanMaster.Data.Shapes;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Explode: with the designer's custom exploder set, as the 2D type manager sets it, a
    /// lead-in/lead-out shape exploded for viewing gives its original shape and counts as exploded.
    /// </summary>
    public class CustomShapeExploderTests
    {
        [Fact]
        public void ALeadInLeadOutShapeExplodesToItsOriginalForViewing()
        {
            var original = new IxtadorPolyline();
            original.Vertices.Add(new IxtadorPoint(0, 0));
            original.Vertices.Add(new IxtadorPoint(10, 0));
            var lilo = new LeadInLeadOutShape { OriginalShape = original };

            ShapeExploder.SetCustomExploder(new CustomShapeExploder());
            try
            {
                var result = ShapeExploder.ExplodeShapes(lilo, ExplodeOption.DotsAndLines, ExplodePurpose.ViewOrCopy, false, 0.01f);

                // The pieces are the original's lines (not lead shapes, which need lead properties).
                var first = Assert.IsType<IxtadorLine>(result.ResultShapes[0]);
                Assert.Equal(10f, first.EndPoint.X);
                Assert.Contains(lilo, result.ExplodedShapes);
                Assert.Empty(result.NonExplodedShapes);
            }
            finally
            {
                ShapeExploder.SetCustomExploder(null);
            }
        }
    }
}
