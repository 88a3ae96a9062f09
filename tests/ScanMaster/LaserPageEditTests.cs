using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.GUI.ScanProject;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMaster.Scan3D.ViewModel.Engraving;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice;
using Xunit;
using DistanceUnit = WelveVex.ScanDevice.Base.DistanceUnit;

namespace Tests.ScanMasterPart
{
    // Job 6 and 8, laser pages: an edit on a laser page reaches the object its owner marks with.
    // The editors cannot be made under Mono (the engraving editor's constructor needs the project
    // editor QPJ, a WPF view; the 2D laser panel's reads its hidden library folder name), so each
    // is taken with the state its constructor would give it.
    public class LaserPageEditTests
    {
        // An engraving section chosen in the editor's tree shows its laser properties on the
        // editor's laser page; the power entered there is the power the marking path gives the
        // section's scan image.
        [Fact]
        public void ASectionsPowerEditedOnItsPageIsMarked()
        {
            var process = new EngravingProcess();
            process.EngravingSectionList.Add(new EngravingSection(new LaserProperties { Power = 10f }));
            process.EngravingSectionList.Add(new EngravingSection(new LaserProperties { Power = 20f }));
            var editor = Uninitialized<Engraving3DVM>();
            Set(typeof(PropertyStoreViewModelBase), editor, "_store", new Dictionary<string, object>());
            Set(typeof(Engraving3DVM), editor, "_engravingProcess", process);
            typeof(Engraving3DVM).GetProperty("Units").SetValue(editor, Unit.Millimeters);
            Set(typeof(Engraving3DVM), editor, "laserPropertyPageVM", new ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.LaserPropertyPageVM(editor, false));
            var tree = new EngravingLayerTreeVM(editor);
            Set(typeof(Engraving3DVM), editor, "_engravingLayerTree", tree);
            Assert.Null(editor.LaserPropertyPageVM);

            EngravingSectionVM second = tree.EngravingSectionVMList[1];
            tree.SelectedSection = second;
            Assert.Same(second, editor.PropertyPage);
            editor.LaserPropertyPageVM.LaserProperties.Power = 55f;

            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            VectorImage image = document.CreateVectorImage("Section", DistanceUnit.Millimeters);
            typeof(Engraving3DVM).GetMethod("AddHatchOrCurve", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(VectorImage), typeof(EngravingLayerVM), typeof(EngravingSectionVM) }, null)
                .Invoke(editor, new object[] { image, new EngravingLayerVM(), second });
            Assert.Equal(55f, image.LaserProperties.MarkingPowerPercentage);
            Assert.Equal(10f, process.EngravingSectionList[0].LaserProperties.Power);
        }

        // The 2D laser panel: a layer that follows the image's laser properties is switched to its
        // own (one undo step), which start as the image's; the check box's echo of that choice is
        // no step; a power edited then is the layer's, and undo takes each step back. The panel's
        // refresh after each step stops at the material library's folder item, whose config file
        // name ships with no text.
        [Fact]
        public void ALayerTakesItsOwnLaserPropertiesAndEditsThem()
        {
            var image = new ScanImage(new ProjectSettings()) { LaserProperties = new LaserProperties { Power = 30f } };
            IxtadorLayer layer = image.ShapeDocument.LayerList[0];
            var stack = new UndoRedoStack();
            var binder = new IxtadorLaserPropertyBinder(null, null, null);
            binder.LaserPropertyChanged(stack);
            binder.ScanImagePropertyChanged(image);
            var panel = Uninitialized<YKJ>();
            Set(typeof(PropertyStoreViewModelBase), panel, "_store", new Dictionary<string, object>());
            foreach (FieldInfo field in typeof(YKJ).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(ObservableCollection<>) || field.FieldType == typeof(EJJ) || field.FieldType == typeof(FJJ))
                {
                    field.SetValue(panel, Activator.CreateInstance(field.FieldType));
                }
            }
            panel.Items = new ObservableCollection<MaterialLibraryMenuItemVM>();
            panel.FolderItems = new ObservableCollection<MaterialLibraryFolderVM>();
            typeof(YKJ).GetProperty("LaserPropertyBinderService").SetValue(panel, new Binder(binder).GetTransparentProxy());
            typeof(YKJ).GetProperty("SelectedLayer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, layer);
            Assert.Null(LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer));

            StopsAtTheLibraryFolder(() => panel.UseParentSettings = false);
            LaserProperties own = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer);
            Assert.Equal(30f, own.Power);
            Assert.NotSame(image.LaserProperties, own);
            Assert.False(panel.UseParentSettings);
            panel.UseParentSettings = false;
            Action<IxtadorShape, LaserProperties, float> setPower = (shape, properties, value) => properties.Power = value;
            StopsAtTheLibraryFolder(() => panel.WE(setPower, 45f));
            Assert.Equal(45f, LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer).Power);
            Assert.Equal(30f, image.LaserProperties.Power);

            stack.Undo();
            Assert.Equal(30f, LaserPropertiesUtilityFunctions.GetLayerLaserProperties(image.ShapeDocument.LayerList[0]).Power);
            stack.Undo();
            Assert.Null(LaserPropertiesUtilityFunctions.GetLayerLaserProperties(image.ShapeDocument.LayerList[0]));
        }

        // The image editor's binder, with what it reads from its project editor: the laser type's
        // settings, the project's settings and its (no) laser variables.
        private class Binder : RealProxy
        {
            private readonly IxtadorLaserPropertyBinder binder;
            private readonly Dictionary<string, object> project = new Dictionary<string, object>
            {
                ["get_FB"] = false, ["get_GB"] = new LaserSettings(), ["get_HB"] = Unit.Millimeters,
                ["get_JB"] = new ProjectSettings().PolygonScanningHeadSupportData, ["get_OB"] = new LaserVariable[0],
            };

            public Binder(IxtadorLaserPropertyBinder binder) : base(typeof(ZKJ)) { this.binder = binder; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = project.TryGetValue(call.MethodName, out object value) ? value : call.MethodBase.Invoke(binder, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static void StopsAtTheLibraryFolder(Action action)
        {
            var stop = Assert.Throws<ArgumentNullException>(action);
            Assert.Contains(nameof(MaterialLibraryFolderVM), stop.StackTrace);
        }

        private static T Uninitialized<T>()
        {
            return (T)FormatterServices.GetUninitializedObject(typeof(T));
        }

        private static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }
    }
}
