using WelveVex.Extension.SMAPI.SurfaceMarking;
using Xunit;

namespace Tests.SMAPI
{
    public class OperationTests
    {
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
