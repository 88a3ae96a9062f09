using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using Xunit;

namespace Tests.PropertyViewer
{
    public class ShapeTreeAndPageBaseTests
    {
        /// <summary>Records the notices the tree and the pages send to the canvas.</summary>
        internal class RecordingService : IShape2DPropertyPageService
        {
            public readonly List<string> Calls = new List<string>();
            public ShapeEditingStyle EditingMode = ShapeEditingStyle.SpecificShapeEditing;
            public string UsedName;

            public void UpdateCanvas() { Calls.Add("UpdateCanvas"); }
            public void OnEachShapePropertyChanging(IxtadorShape shape) { Calls.Add("Changing"); }
            public void OnEachShapePropertyChanged(IxtadorShape shape) { Calls.Add("Changed"); }
            public void OnAllShapePropertyChanged() { Calls.Add("All"); }
            public void LayerPropertyChanging(IxtadorLayer layer) { Calls.Add("LayerChanging"); }
            public void LayerPropertyChanged(IxtadorLayer layer) { Calls.Add("LayerChanged"); }
            public bool VariableNameAlreadyExisting(string newName) { return string.Equals(newName, UsedName, StringComparison.OrdinalIgnoreCase); }
            public ShapeEditingStyle ShapeEditingMode { get { return EditingMode; } }
            public float CanvasMaximumLimit { get { return 1000f; } }

            public Unit CanvasDocumentUnit { get { return new Unit(); } }
            public float DeviceScaleFactor { get { throw new NotImplementedException(); } }
            public IxtadorLayer CanvasCurrentLayer { get { throw new NotImplementedException(); } }
            public void OnSelectedShapeChanged(ObservableCollection<IxtadorShape> selectedShapes) { Calls.Add("Selected"); }
            public void OnShapeVisibilityChanged(ShapeItemViewModel shape2DVM) { throw new NotImplementedException(); }
            public void ShowShapeEditDialog() { throw new NotImplementedException(); }
            public ShapeDocument ShapeDocument { get { throw new NotImplementedException(); } }
            public ILaserPropertyEditingHelperService LaserPropertyEditingHelperService { get { throw new NotImplementedException(); } }
            public ScanImage ScanImage { get { throw new NotImplementedException(); } }
            public ScanProject ScanProject { get { throw new NotImplementedException(); } }
            public ISerialNumberServices SerialNumberServices { get { return new NoProjectSerialNumbers(); } }
            public float LaserModulationDelay { get { throw new NotImplementedException(); } }
            public float LaserPulseSkew { get { throw new NotImplementedException(); } }
            public float LaserOffLag { get { throw new NotImplementedException(); } }
            public bool ShowSerializationVaraibleEditDialog(bool addNewVaraible, ObservableCollection<SerialNumberVariableSettings> list, SerialNumberVariableSettings selected, bool ignoreNewLine) { throw new NotImplementedException(); }
            public SerialNumberVariableSettings DeleteSerializationVariableAndGetNextVariable(ObservableCollection<SerialNumberVariableSettings> list, SerialNumberVariableSettings selected) { throw new NotImplementedException(); }
        }

        /// <summary>Serial number services without a project: no variables.</summary>
        internal class NoProjectSerialNumbers : ISerialNumberServices
        {
            public string GetState(SerialNumberVariableSettings variable, bool ignoreControlChars) { return null; }
            public string GetState(int variableId, bool ignoreControlChars) { return null; }
            public bool AddVariable(SerialNumberVariableSettings variable) { return false; }
            public void MoveNextState(int variableId) { }
            public void ResetState(int variableId) { }
            public ScanProject ScanProject { get { return null; } }
            public ScanImage ScanImage { get { return null; } }
            public void UpdateSerializationVariableStates() { }
        }

        private static IxtadorLine Line(float x0, float x1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x0, 0);
            line.EndPoint = new IxtadorPoint(x1, 0);
            return line;
        }

        private static Layer2DVM LayerOf(RecordingService service, params IxtadorShape[] shapes)
        {
            var layer = new IxtadorLayer();
            foreach (var shape in shapes)
                layer.ShapeList.Add(shape);
            var layerVM = new Layer2DVM { Layer = layer, Shape2DPropertyPageService = service };
            layerVM.UpdateShapes();
            return layerVM;
        }

        [Fact]
        public void ALayerShowsEachShapeByItsKindAndLeavesOutKindsTheTreeDoesNotShow()
        {
            var circle = new IxtadorEllipticalArc { RatioMinorMajor = 1f, SweepAngle = (float)(2 * Math.PI) };
            var arc = new IxtadorEllipticalArc { RatioMinorMajor = 1f, SweepAngle = 1f };
            var polygon = new IxtadorPolyline { Closed = true };
            var layerVM = LayerOf(new RecordingService(), Line(0, 1), circle, arc, polygon, new IxtadorHeightMap());

            Assert.Equal(new[] { "LineViewModel", "CircleViewModel", "ArcViewModel", "PolygonViewModel" },
                         layerVM.Shapes.Select(s => s.GetType().Name));
            Assert.Same(circle, layerVM.Shapes[1].Shape);
            // Fewer than 5000 shapes: no pages, the layer is each shape's parent.
            Assert.Equal(4, layerVM.ShapeNodes.Count);
            Assert.Same(layerVM, layerVM.Shapes[0].Parent);
        }

        [Fact]
        public void ALayerOfMoreThan5000ShapesIsShownInPages()
        {
            var shapes = new IxtadorShape[5001];
            for (int i = 0; i < shapes.Length; i++)
                shapes[i] = Line(0, 1);
            var layerVM = LayerOf(new RecordingService(), shapes);

            Assert.Equal(2, layerVM.ShapeNodes.Count);
            Assert.Equal("0 - 4999", layerVM.ShapeNodes[0].ContainerName);
            Assert.Equal("5000 - 5000", layerVM.ShapeNodes[1].ContainerName);
            Assert.Same(layerVM.ShapeNodes[1], layerVM.Shapes[5000].Parent);
        }

        [Fact]
        public void ALayerOf5000ShapesTheTreeShowsAndOneItDoesNotIsShownFlat()
        {
            var shapes = new IxtadorShape[5001];
            for (int i = 0; i < 5000; i++)
                shapes[i] = Line(0, 1);
            shapes[5000] = new IxtadorHeightMap();
            var layerVM = LayerOf(new RecordingService(), shapes);

            Assert.Equal(5000, layerVM.ShapeNodes.Count);
        }

        [Fact]
        public void MakingALayerUnmarkableMarksItAndItsShapesNotMarkableAndBack()
        {
            var service = new RecordingService();
            var layerVM = LayerOf(service, Line(0, 1), Line(2, 3));

            layerVM.IsMarkable = false;

            Assert.False(layerVM.IsMarkable);
            Assert.Equal(IxtadorLayerFlags.NotMarkable, layerVM.Layer.LayerFlag);
            Assert.All(layerVM.Shapes, s => Assert.False(s.IsMarkable));
            Assert.All(layerVM.Shapes, s => Assert.Equal(IxtadorShapeFlags.NotMarkable, s.Shape.ShapeFlag));
            // The shapes' changes join the layer's: one overall notice, not one a shape.
            Assert.Equal(1, service.Calls.FindAll(c => c == "All").Count);
            Assert.Equal(2, service.Calls.FindAll(c => c == "Changed").Count);

            layerVM.IsMarkable = true;
            Assert.Equal(IxtadorLayerFlags.None, layerVM.Layer.LayerFlag);
            Assert.True(layerVM.Shapes[1].IsMarkable);
        }

        private static TwoDShapePropertyPageVM PageOf(RecordingService service, params IxtadorShape[] shapes)
        {
            var list = new ObservableCollection<Shape2DViewModel>();
            foreach (var shape in shapes)
                list.Add(Shape2DViewModel.Create(shape, service));
            return new TwoDShapePropertyPageVM(list, service);
        }

        [Fact]
        public void APageEditKeepsTheBasePointOnlyWhenAskedAndInNormalEditing()
        {
            var service = new RecordingService();
            var line = Line(0, 10);
            var page = PageOf(service, line);
            Action<IxtadorShape, float> setEndX = (shape, x) => ((IxtadorLine)shape).EndPoint = new IxtadorPoint(x, 0);
            var before = line.BasePoint.X;

            Assert.True(page.SetFloatPropertyValue(setEndX, 30f, true));
            Assert.Equal(before, line.BasePoint.X, 4);
            Assert.Equal(new[] { "Changing", "Changed", "All", "UpdateCanvas" }, service.Calls);

            service.EditingMode = ShapeEditingStyle.BoundingBoxEditing;
            var line2 = Line(0, 10);
            before = line2.BasePoint.X;
            PageOf(service, line2).SetFloatPropertyValue(setEndX, 30f, true);
            Assert.NotEqual(before, line2.BasePoint.X);
        }

        [Fact]
        public void ABarcodesHatchPatternSwitchKeepsItsLineSpacing()
        {
            var service = new RecordingService();
            var barcode = new IxtadorBarcode { Extender = new PropertyExtender() };
            barcode.Extender.RegisterProperty(BarcodeProperties.PropertyName, new BarcodeProperties());
            barcode.BarcodeSettings.HatchPattern = new LineBarcodeHatchPattern { Spacing = 0.02f };
            var page = new BarcodePropertyPageVM(new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(barcode, service) }, service);

            page.HatchPattern = BarcodeHatchPatternType.Helix;
            Assert.Equal(0.02f, ((HelixBarcodeHatchPattern)barcode.BarcodeSettings.HatchPattern).Pitch);
            page.HatchPattern = BarcodeHatchPatternType.Line;
            Assert.Equal(0.02f, page.HatchPatternLineSpace);
            Assert.True(((LineBarcodeHatchPattern)barcode.BarcodeSettings.HatchPattern).Vertical);
        }

        [Fact]
        public void AMixedBoolEditChangesNothing()
        {
            var service = new RecordingService();
            var page = PageOf(service, Line(0, 1));

            Assert.False(page.SetBoolPropertyValue((shape, v) => shape.ShapeFlag = IxtadorShapeFlags.Hidden, null));
            Assert.Empty(service.Calls);
            Assert.Equal(IxtadorShapeFlags.None, page.ShapeList[0].Shape.ShapeFlag);
        }

        [Fact]
        public void AVariableNameMustBeAnIdentifierAndUnusedUnlessItIsTheShapesOwn()
        {
            var service = new RecordingService { UsedName = "Serial1" };
            var page = PageOf(service, Line(0, 1));

            Assert.Equal(string.Empty, page.ValidateVariableName("Old", "Var_2"));
            Assert.NotEmpty(page.ValidateVariableName("Old", "2Var"));
            Assert.NotEmpty(page.ValidateVariableName("Old", "Var 2"));
            Assert.NotEmpty(page.ValidateVariableName("Old", ""));
            Assert.Equal(A.VPK.ErrorMsg_General_VariableNameAlreadyUsed, page.ValidateVariableName("Old", "serial1"));
            Assert.Equal(string.Empty, page.ValidateVariableName("SERIAL1", "Serial1"));
        }
    }
}
