using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using Xunit;
using RecordingService = Tests.PropertyViewer.ShapeTreeAndPageBaseTests.RecordingService;

namespace Tests.PropertyViewer
{
    public class PageFactoryTests
    {
        /// <summary>A manipulator that only tells its kind (the drill shape's lives in the designer).</summary>
        private class KindOnly : RealProxy
        {
            private readonly IxtadorManipulatorType kind;
            public KindOnly(IxtadorManipulatorType kind) : base(typeof(IShapeManipulator)) { this.kind = kind; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(call.MethodName == "get_ManipulatorType" ? (object)kind : null, null, 0, call.LogicalCallContext, call);
            }
        }

        private static IxtadorPolyline Rectangle()
        {
            var rect = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            rect.Closed = true;
            rect.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
            return rect;
        }

        private static IxtadorShape DynamicText()
        {
            var text = ShapeFactory.CreateShape(IxtadorShapeType.Text);
            text.Extender = new PropertyExtender();
            text.Extender.RegisterProperty(TextProperties.PropertyName, new TextProperties { IsDynamic = true });
            return text;
        }

        private static IxtadorBarcode Barcode(BarcodeSettings settings)
        {
            var barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
            barcode.Extender = new PropertyExtender();
            barcode.Extender.RegisterProperty(BarcodeProperties.PropertyName, new BarcodeProperties());
            settings.HatchPattern = new LineBarcodeHatchPattern();
            barcode.BarcodeSettings = settings;
            return barcode;
        }

        private static DrillShape Drill()
        {
            return new DrillShape { Manipulator = (IShapeManipulator)new KindOnly(IxtadorManipulatorType.DrillShape).GetTransparentProxy() };
        }

        private static ObservableCollection<Shape2DViewModel> ListOf(RecordingService service, IxtadorShape shape)
        {
            return new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(shape, service) };
        }

        // Every page that overrides a hook of its base (rectangle, dynamic text, the barcode
        // pages) cannot be loaded by Mono here: the base's IsAutoScrollNeed is typed by WPF's
        // ScrollBarVisibility. The factory's grouping, its mixed page and the pages without
        // overrides can.
        [Fact]
        public void TheFactoryGroupsTheSelectionByKindAndGivesAMixedOneTheAllShapesPage()
        {
            var rect = Rectangle();
            var drill = Drill();
            var text = DynamicText();
            var dataMatrix = Barcode(new DataMatrixSettings());
            var factory = new PropertyPageTwoDViewModel { Shape2DPropertyPageService = new RecordingService() };

            factory.SetShapeList(new IxtadorShape[] { dataMatrix, text, drill, rect });

            Assert.Equal(new IxtadorShape[] { dataMatrix, text, drill, rect }, factory.ShapeLists[0].Select(vm => vm.Shape));
            Assert.Equal(new IxtadorShape[] { rect, drill, text, dataMatrix }, factory.ShapeLists.Skip(1).Select(list => Assert.Single(list).Shape));
            Assert.Same(factory.ShapeLists[0], factory.SelectedShapeList);
            Assert.IsType<AllShapesPropertyPageVM>(factory.PropertyPageVM);
            Assert.True(factory.IsPropertyPageVMExist);
        }

        [Fact]
        public void ABarcodePageSetsTheHeightOfItsBarcodesAndRefusesOneOutOfRange()
        {
            var service = new RecordingService();
            var settings = new DataMatrixSettings { Height = 5f };
            var page = new BarcodePropertyPageVM(ListOf(service, Barcode(settings)), service);

            page.Height = 12f;
            Assert.Equal(12f, settings.Height);
            page.Height = 5000f;
            Assert.Equal(12f, page.Height);
        }

        [Fact]
        public void ADrillPassEditChangesThePassOfTheSelectedShapes()
        {
            var service = new RecordingService();
            var drill = Drill();
            var passRecipe = new JumpAndDrillPassRecipe { PassName = "P1" };
            drill.DrillRecipeOfManualMode.AddPassRecipe(passRecipe);
            var pass = new JumpAndDrillPassRecipeVM(new DrillShapePropertyPageVM(ListOf(service, drill), service), passRecipe);

            pass.PulseWidth1 = 7f;
            Assert.Equal(7f, passRecipe.PulseWidth1);
            Assert.Equal(7f, pass.PulseWidth1);
        }

        [Fact]
        public void APassEditSkipsASelectedShapeWithoutAPassOfThatName()
        {
            // Bounding box editing: the drill stand-in's manipulator gives no bounds to keep.
            var service = new RecordingService { EditingMode = ShapeEditingStyle.BoundingBoxEditing };
            var withCircle = Drill();
            var circlePass = new CirclePassRecipe { PassName = "P1" };
            withCircle.DrillRecipeOfManualMode.AddPassRecipe(circlePass);
            var page = new DrillShapePropertyPageVM(new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(withCircle, service), Shape2DViewModel.Create(Drill(), service) }, service);

            new CirclePassRecipeVM(page, circlePass).UseShapeLaserProperties = false;
            Assert.False(circlePass.UseShapeLaserProperties);
        }

        [Fact]
        public void APulseWidthEditSkipsASelectedShapeWithoutAPassOfThatName()
        {
            var service = new RecordingService();
            var withJump = Drill();
            var jumpPass = new JumpAndDrillPassRecipe { PassName = "P1" };
            withJump.DrillRecipeOfManualMode.AddPassRecipe(jumpPass);
            var page = new DrillShapePropertyPageVM(new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(withJump, service), Shape2DViewModel.Create(Drill(), service) }, service);

            new JumpAndDrillPassRecipeVM(page, jumpPass).PulseWidth1 = 7f;
            Assert.Equal(7f, jumpPass.PulseWidth1);
        }

        [Fact]
        public void BarcodesOfHorizontalLinesAndOfCirclesEnableNeitherScanDirectionGroup()
        {
            var service = new RecordingService();
            var lines = Barcode(new DataMatrixSettings());
            var circles = Barcode(new DataMatrixSettings());
            ((LineBarcodeHatchPattern)lines.BarcodeSettings.HatchPattern).Vertical = false;
            circles.BarcodeSettings.HatchPattern = new CircleBarcodeHatchPattern();
            var page = new ScanMaster.PropertyViewer.ChildClasses.TwoDBarcodePropertyPageVM(new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(lines, service), Shape2DViewModel.Create(circles, service) }, service);

            Assert.Null(page.HatchPatternVertical);
            Assert.False(page.IsVerticalScanDirectionEnabled);
            Assert.False(page.IsHorizontalScanDirectionEnabled);
        }

        private class BeamOf : IHatchPatternHelper
        {
            public float BeamWidth { get; set; }
            public float HatchPatternLocationMinimumValue => -1000f;
            public float HatchPatternLocationMaximumValue => 1000f;
            public float HatchPatternLineGapMinimumValue => 0.001f;
            public float HatchPatternLineGapMaximumValue => 100f;
            public float HatchPatternBeamOverlapPercentageMinimumValue => -100f;
            public HatchPatternVM ActiveHatchPatternVM { get; set; }
            public global::Ixtador.Forms.Wpf.Controls.ErrorContainer ErrorContainer { get; set; }
            public bool IsHatchPatternPropertyEditable => true;
            public IxtadorPolyline RectangleHatchPatternBoundaryShape => null;
        }

        [Fact]
        public void AnOffsetHatchPageSetsItsGapAndTheBeamOverlapItMakes()
        {
            // A hatch pattern's constructor reads a hidden constant, not shipped: made without it.
            var pattern = (HatchPatternOffset)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(HatchPatternOffset));
            pattern.Extender = new PropertyExtender();
            pattern.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, new HatchPatternGapProperties());
            var page = (OffsetHatchPatternVM)HatchPatternVM.CreatePattern(pattern, false, false, null, new BeamOf { BeamWidth = 0.1f }, null);

            page.OffsetGap = 0.075f;
            Assert.Equal(0.075f, pattern.OffsetGap);
            Assert.Equal(25f, page.BeamOverlapPercentage.Value, 3);
            Assert.Equal(25f, pattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap).BeamOverlapPercentage, 3);
        }
    }
}
