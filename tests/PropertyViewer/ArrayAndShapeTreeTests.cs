using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using Xunit;
using RecordingService = Tests.PropertyViewer.ShapeTreeAndPageBaseTests.RecordingService;

namespace Tests.PropertyViewer
{
    public class ArrayAndShapeTreeTests
    {
        /// <summary>Records what the tree tells its host (the image's canvas host in the designer).</summary>
        private class RecordingHost : IMultiSelectShapeTreeSupportive, IMultiSelectShapeTreeService
        {
            public readonly List<string> Calls = new List<string>();
            public IxtadorLayer CanvasCurrentLayer => null;
            public bool CanAddLayer => true;
            public string RootName => "Image";
            public void UpdateCanvas() { Calls.Add("UpdateCanvas"); }
            public void OnEachShapePropertyChanging(IxtadorShape shape) { Calls.Add("Changing"); }
            public void OnEachShapePropertyChanged(IxtadorShape shape) { Calls.Add("Changed"); }
            public void OnAllShapePropertyChanged() { Calls.Add("All"); }
            public void OnShapeVisibilityChanged(ShapeItemViewModel item) { Calls.Add("Visibility"); }
            public void LayerPropertyChanging(IxtadorLayer layer) { Calls.Add("LayerChanging"); }
            public void LayerPropertyChanged(IxtadorLayer layer) { Calls.Add("LayerChanged"); }
            public void SelectLayer(IxtadorLayer layer, bool multiSelectionEnabled) { Calls.Add("Select " + layer.LayerName); }
            public void ClearSelection() { }
            public void SelectImage() { }
            public void SelectShape(IxtadorLayer layer, IxtadorShape shape, bool multiSelectionEnabled) { }
            public void SelectShapes(IxtadorLayer layer, IList<IxtadorShape> shapeList, bool multiSelectionEnabled) { }
            public void DeselectShape(IxtadorLayer layer, IxtadorShape shape, bool multiSelectionEnabled) { }
            public void DeselectShapes(IxtadorLayer layer, IList<IxtadorShape> shapeList, bool multiSelectionEnabled) { }
        }

        /// <summary>A canvas as the tree reads it: its document, undo stack and id.</summary>
        private class CanvasOf : RealProxy
        {
            private readonly ShapeDocument document;
            private readonly UndoRedoStack stack;
            public CanvasOf(ShapeDocument document, UndoRedoStack stack) : base(typeof(ICanvas)) { this.document = document; this.stack = stack; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_Document" ? document : call.MethodName == "get_UndoRedoStack" ? (object)stack : call.MethodName == "get_CanvasId" ? (object)7 : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void AnArrayIsSelectedAndTheTreeHidesALayerWithItsShapesAndAddsALayer()
        {
            // Selecting arrays: each gets its view model, and the two the mixed page. (A page of one
            // kind comes from GetViewModel, which Mono cannot compile here: it names pages whose
            // base has a WPF-typed hook.)
            var polar = ShapeFactory.CreateShape(IxtadorShapeType.PolarArray);
            var rectangular = ShapeFactory.CreateShape(IxtadorShapeType.RectangularArray);
            var factory = new PropertyPageTwoDViewModel { Shape2DPropertyPageService = new RecordingService() };
            factory.SetShapeList(new[] { polar, rectangular });
            Assert.Equal(new[] { "PolarArrayViewModel", "RectangularArrayViewModel" }, factory.ShapeLists[0].Select(vm => vm.GetType().Name));
            Assert.IsType<AllShapesPropertyPageVM>(factory.PropertyPageVM);

            // The tree: hiding a layer hides its shapes, as one change of the host.
            var document = new ShapeDocument();
            IxtadorLayer layer = document.LayerList[0];
            layer.LayerName = "Layer1";
            layer.ShapeList.Add(ShapeFactory.CreateShape(IxtadorShapeType.Line));
            layer.ShapeList.Add(ShapeFactory.CreateShape(IxtadorShapeType.Dot));
            var host = new RecordingHost();
            var stack = new UndoRedoStack();
            var tree = new MultiSelectShapeTreeVM(host, host, (ICanvas)new CanvasOf(document, stack).GetTransparentProxy());
            tree.UpdateShapeTree();
            var layerItem = (LayerItemViewModel)tree.ImageItem.Children[0];

            layerItem.IsHidden = true;
            Assert.Equal(IxtadorLayerFlags.Hidden, layer.LayerFlag);
            Assert.All(layer.ShapeList, shape => Assert.Equal(IxtadorShapeFlags.Hidden, shape.ShapeFlag));
            Assert.True(layerItem.Children[1].IsHidden);
            Assert.Equal(new[] { "LayerChanging", "LayerChanged", "Changing", "Changed", "Visibility", "Changing", "Changed", "Visibility", "All", "UpdateCanvas" }, host.Calls);

            // A layer added from the tree is the next free name, one undo step, and active.
            host.Calls.Clear();
            tree.AddLayerCommand.Execute(null);
            Assert.Equal(new[] { "Layer1", "Layer2" }, document.LayerList.Select(l => l.LayerName));
            Assert.Equal("Layer2", tree.ImageItem.Children[1].DisplayName);
            Assert.Equal(new[] { "Select Layer2" }, host.Calls);
            stack.Undo();
            Assert.Single(document.LayerList);
        }
    }
}
