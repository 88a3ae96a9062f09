using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Rulers;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.IxtadorForms
{
    /// <summary>
    /// The canvas rulers: the top ruler's ticks and position marker (the canvas itself, whose
    /// environment holds WPF colours, does not load here).
    /// </summary>
    public class RulerTests
    {
        /// <summary>A view 0..100 wide in document units, 4 pixels a unit.</summary>
        private class View : RealProxy
        {
            public View() : base(typeof(IActionReceiver)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "get_ClippingRectangleLeft") result = 0f;
                if (call.MethodName == "get_ClippingRectangleRight") result = 100f;
                if (call.MethodName == "DistanceToPixel") result = (float)call.Args[0] * 4f;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void TopRuler_DrawsATickEachStepAndTheMouseMarker()
        {
            var info = new RulerInfo { ShowLeftRuler = false, ShowRightRuler = false };
            var ruler = new TopRuler();
            ruler.Initialize((IActionReceiver)new View().GetTransparentProxy(), new RulerManager(info));
            ruler.MouseMove(new CanvasMouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 0, new IxtadorPoint(50, 0), System.Windows.Forms.Keys.None));
            using (var bitmap = new Bitmap(400, 20))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    ruler.Draw(graphics);
                // A span of 100 gives a step of 25 (a tenth of it, 10, is read as a float just
                // above 10): ticks one pixel left of 25, 50 and 75, at 4 pixels a unit.
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(99, 15).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(299, 15).ToArgb());
                Assert.Equal(info.RulerBackgroundColor, bitmap.GetPixel(150, 15).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(200, 15).ToArgb());
            }
        }
    }
}
