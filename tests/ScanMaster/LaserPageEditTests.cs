using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.GUI.ScanProject;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMaster.Scan3D.ViewModel.Engraving;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Xunit;
using DistanceUnit = WelveVex.ScanDevice.Base.DistanceUnit;

namespace Tests.ScanMasterPart
{
    // Laser pages: an edit on a laser page reaches the object its owner marks with.
    // The editors cannot be made under Mono (the engraving editor's constructor needs the project
    // editor TwoDScanProjectEditorVM, a WPF view; the 2D laser panel's reads its hidden library folder name), so each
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
        // refresh after each step stops at the material library's hidden file pattern.
        [Fact]
        public void ALayerTakesItsOwnLaserPropertiesAndEditsThem()
        {
            var image = new ScanImage(new ProjectSettings()) { LaserProperties = new LaserProperties { Power = 30f } };
            IxtadorLayer layer = image.ShapeDocument.LayerList[0];
            var stack = new UndoRedoStack();
            var binder = new IxtadorLaserPropertyBinder(null, null, null);
            binder.LaserPropertyChanged(stack);
            binder.ScanImagePropertyChanged(image);
            LaserPropertiesPanelVM panel = Panel(new Binder(binder), Path.GetTempPath());
            typeof(LaserPropertiesPanelVM).GetProperty("SelectedLayer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, layer);
            Assert.Null(LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer));

            StopsAtTheLibrarysHiddenNames(panel, () => panel.UseParentSettings = false);
            LaserProperties own = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer);
            Assert.Equal(30f, own.Power);
            Assert.NotSame(image.LaserProperties, own);
            Assert.False(panel.UseParentSettings);
            panel.UseParentSettings = false;
            Action<IxtadorShape, LaserProperties, float> setPower = (shape, properties, value) => properties.Power = value;
            StopsAtTheLibrarysHiddenNames(panel, () => panel.ApplyPropertyValue(setPower, 45f));
            Assert.Equal(45f, LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer).Power);
            Assert.Equal(30f, image.LaserProperties.Power);

            stack.Undo();
            Assert.Equal(30f, LaserPropertiesUtilityFunctions.GetLayerLaserProperties(image.ShapeDocument.LayerList[0]).Power);
            stack.Undo();
            Assert.Null(LaserPropertiesUtilityFunctions.GetLayerLaserProperties(image.ShapeDocument.LayerList[0]));
        }

        // The 2D laser panel's library and clipboard paths, on a new machine. A shape's laser
        // properties saved to the library (the save window and its name dialog are WPF: the
        // profile is written to the dialog's file as its OK does) are listed in the load dialog's
        // tree, read when chosen there and come onto another shape with their values and their
        // variable. Properties applied to two shapes, as a paste applies an unnamed profile after
        // the clipboard (WPF), stay each shape's own. The continuous wave row sets its value.
        [Fact]
        public void ALibraryProfileAndPastedPropertiesReachTheShapes()
        {
            string profileFolder = ApplicationFolders.ProfileFolder;
            string folder = Path.Combine(Path.GetTempPath(), "panel-" + Guid.NewGuid().ToString("N"));
            try
            {
                ApplicationFolders.ProfileFolder = folder;
                string library = Path.Combine(folder, "Laser Profiles");
                var image = new ScanImage(new ProjectSettings());
                IxtadorShape first = Line(image), second = Line(image), third = Line(image);
                LaserPropertiesUtilityFunctions.SetShapeLaserProperties(first, new LaserProperties { Power = 42f, MarkingSpeed = 900f, BreakAngle = 0.5f });
                var stack = new UndoRedoStack();
                var binder = new IxtadorLaserPropertyBinder(null, null, null);
                binder.LaserPropertyChanged(stack);
                binder.ScanImagePropertyChanged(image);
                var service = new Binder(binder);
                LaserPropertiesPanelVM panel = Panel(service, library);

                MaterialLibrarySaveVM save = null;
                service.Save = properties => save = new MaterialLibrarySaveVM(null, new ProjectSettings(), properties, image.ShapeDocument.Units);
                StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { first }));
                StopsAtTheLibrarysHiddenNames(panel, () => Call(panel, "SaveLaserProperties"));
                var name = new MaterialLibrarySaveViewModel(save) { ProfileName = "Steel-A" };
                Assert.Equal(Path.Combine(library, "Steel-A.profile"), name.FilePath);
                save.LaserProfileVM.SetLaserProfile();
                save.LaserProfileVM.LaserProfile.SaveLaserProfile(name.FilePath, ProfileSaveOption.Xml);

                var editor = new MaterialLibraryLoadEditorVM(null, image.ShapeDocument.Units, false, false);
                LaserProfileVM listed = editor.RootFolder.Items.OfType<LaserProfileVM>().Single();
                Assert.Equal("Steel-A", listed.Name);
                listed.SelectionCommand.Execute(listed);
                service.Library = () => ((LaserProfileVM)editor.SelectedItem).LaserProfile;
                StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { second }));
                StopsAtTheLibrarysHiddenNames(panel, () => Call(panel, "AssignFromMaterialLibrary"));
                LaserProperties loaded = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(second);
                Assert.Equal(42f, loaded.Power);
                Assert.Equal(900f, loaded.MarkingSpeed);
                Assert.Equal(0.5f, loaded.BreakAngle);
                Assert.Equal("Steel-A", loaded.VariableName);

                StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { second, third }));
                Call(panel, "ApplyLaserProperties", new LaserProperties { Power = 30f });
                StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { second }));
                Action<IxtadorShape, LaserProperties, float> setPower = (shape, properties, value) => properties.Power = value;
                StopsAtTheLibrarysHiddenNames(panel, () => panel.ApplyPropertyValue(setPower, 55f));
                Assert.Equal(55f, LaserPropertiesUtilityFunctions.GetShapeLaserProperties(second).Power);
                Assert.Equal(30f, LaserPropertiesUtilityFunctions.GetShapeLaserProperties(third).Power);

                // The continuous wave row as the panel makes its rows (its label is hidden).
                Func<LaserPropertiesVM, LaserPropertyUIConfig<bool>> config = item => item.LaserPropertiesUIConfig.CWMode;
                Delegate setCWMode = typeof(LaserPropertiesPanelVM).GetMethod("SetCWMode", BindingFlags.NonPublic | BindingFlags.Instance).CreateDelegate(typeof(Action<IxtadorShape, LaserProperties, bool>), panel);
                Call(panel, "AddGeneralBoolProperty", "CW", config, setCWMode);
                StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { third }));
                BoolLaserRowVM continuousWave = panel.GeneralLaserProperties.OfType<BoolLaserRowVM>().Single();
                Assert.False(continuousWave.Value);
                StopsAtTheLibrarysHiddenNames(panel, () => continuousWave.Value = true);
                Assert.Equal(LaserPropertyUtil.GetDefaultPulseWaveform(true, panel.LaserSettings), LaserPropertiesUtilityFunctions.GetShapeLaserProperties(third).PulseWaveform);
            }
            finally
            {
                ApplicationFolders.ProfileFolder = profileFolder;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        // The panel's Variables button on a shape with its own settings and no variable (the row
        // is enabled by CanAssignUseVariable): the binder's variable editor (a WPF window, made here
        // as the binder makes it) lists the project's variables and adds one of the shape's
        // properties under the name typed; chosen on another shape, which then uses it.
        [Fact]
        public void AVariableMadeFromThePanelIsChosenOnAnotherShape()
        {
            var image = new ScanImage(new ProjectSettings());
            IxtadorShape first = Line(image), second = Line(image);
            LaserPropertiesUtilityFunctions.SetShapeLaserProperties(first, new LaserProperties { Power = 42f });
            var binder = new IxtadorLaserPropertyBinder(null, null, null);
            binder.LaserPropertyChanged(new UndoRedoStack());
            binder.ScanImagePropertyChanged(image);
            var service = new Binder(binder);
            LaserPropertiesPanelVM panel = Panel(service, Path.GetTempPath());
            LaserVariableEditorVM editor = null;
            service.VariableEditor = (unit, properties, name) => editor = new LaserVariableEditorVM(service.Service, properties, name);

            StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { first }));
            Assert.True(panel.CanAssignUseVariable);
            Assert.False(panel.CanAssignVariable);
            StopsAtTheLibrarysHiddenNames(panel, () => panel.ShowVariableEditorCommand.Execute(null));
            Assert.Empty(editor.Variables);
            editor.Name = "Cut-1";
            editor.AddCommand.Execute(null);
            LaserVariable variable = Assert.Single(editor.Variables);
            Assert.Same(variable, editor.SelectedVariable);
            Assert.Equal("Cut-1", variable.LaserProperties.VariableName);
            Assert.Equal(42f, variable.LaserProperties.Power);

            StopsAtTheLibrarysHiddenNames(panel, () => panel.SelectShapes(new[] { second }));
            StopsAtTheLibrarysHiddenNames(panel, () => panel.UseParentSettings = false);
            Assert.Contains(variable, panel.ActiveVariables);
            // The list's choice compares names with a hidden constant (ROK); the setter's step after it.
            Assert.Contains("ROK", Assert.ThrowsAny<Exception>(() => panel.LaserVariable = "Cut-1").StackTrace);
            Delegate setLaserVariable = typeof(LaserPropertiesPanelVM).GetMethod("SetLaserVariable", BindingFlags.NonPublic | BindingFlags.Instance).CreateDelegate(typeof(Action<IxtadorShape, LaserProperties, string>), panel);
            StopsAtTheLibrarysHiddenNames(panel, () => panel.ApplyPropertyValue((Action<IxtadorShape, LaserProperties, string>)setLaserVariable, "Cut-1"));
            LaserProperties chosen = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(second);
            Assert.Equal("Cut-1", chosen.VariableName);
            Assert.Equal(42f, chosen.Power);
        }

        // The image editor's binder, with what it reads from its project editor: the laser type's
        // settings, the project's settings and its laser variables.
        private class Binder : RealProxy
        {
            private readonly IxtadorLaserPropertyBinder binder;
            private readonly Dictionary<string, object> project = new Dictionary<string, object>
            {
                ["get_ShowModulationAsFrequency"] = false, ["get_LaserSettings"] = new LaserSettings(), ["get_CurrentUnit"] = Unit.Millimeters,
                ["get_PolygonScanningHeadSupportData"] = new ProjectSettings().PolygonScanningHeadSupportData,
            };

            public Binder(IxtadorLaserPropertyBinder binder) : base(typeof(ILaserPropertyBinder)) { this.binder = binder; }

            // The project's laser variables, kept as the binder's AddLaserVariable keeps them in
            // the project editor (which does not load here): a variable of the profile's
            // properties under its name. The project holds no other variables, so every name is
            // free.
            public List<LaserVariable> Variables { get; } = new List<LaserVariable>();

            // What the binder's WPF windows are given and hand back: the load dialog's profile,
            // the properties to save, the variable editor's properties and chosen variable.
            public Func<LaserProfile> Library { get; set; }

            public Action<LaserProperties> Save { get; set; }

            public Action<Unit, LaserProperties, string> VariableEditor { get; set; }

            public ILaserPropertyBinder Service => (ILaserPropertyBinder)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "get_LaserVariables": result = Variables; break;
                    case "CanBind": result = true; break;
                    case "AddLaserVariable": result = AddVariable((LaserProfile)call.Args[0]); break;
                    case "LoadMaterialLibraryEditor": result = Library(); break;
                    case "SaveMaterialToLibraryEditor": Save((LaserProperties)call.Args[0]); result = null; break;
                    case "UpdatePropertyPageUi": VariableEditor((Unit)call.Args[0], (LaserProperties)call.Args[1], (string)call.Args[2]); result = null; break;
                    default: result = project.TryGetValue(call.MethodName, out object value) ? value : call.MethodBase.Invoke(binder, call.Args); break;
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            private LaserVariable AddVariable(LaserProfile profile)
            {
                var variable = new LaserVariable(profile.LaserProperties, profile.Color);
                variable.LaserProperties.VariableName = profile.ProfileName;
                Variables.Add(variable);
                return variable;
            }
        }

        // The panel as its constructor leaves it, over the given binder and library folder (the
        // constructor reads the folder's hidden name; the rows' labels are hidden too).
        private static LaserPropertiesPanelVM Panel(Binder binder, string library)
        {
            var panel = Uninitialized<LaserPropertiesPanelVM>();
            Set(typeof(PropertyStoreViewModelBase), panel, "_store", new Dictionary<string, object>());
            foreach (FieldInfo field in typeof(LaserPropertiesPanelVM).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(ObservableCollection<>) || field.FieldType == typeof(SharedFlagState) || field.FieldType == typeof(SharedTextState))
                {
                    field.SetValue(panel, Activator.CreateInstance(field.FieldType));
                }
            }
            panel.Items = new ObservableCollection<MaterialLibraryMenuItemVM>();
            panel.FolderItems = new ObservableCollection<MaterialLibraryFolderVM>();
            Set(typeof(LaserPropertiesPanelVM), panel, "materialLibraryPath", library);
            typeof(LaserPropertiesPanelVM).GetProperty("LaserPropertyBinderService").SetValue(panel, binder.Service);
            return panel;
        }

        // The panel's refresh ends by reading its library again, whose profile file pattern is a
        // hidden string; the refresh flag it clears after that is cleared here.
        private static void StopsAtTheLibrarysHiddenNames(LaserPropertiesPanelVM panel, Action action)
        {
            var stop = Assert.Throws<NullReferenceException>(action);
            Assert.Contains("QOK", stop.StackTrace);
            Set(typeof(LaserPropertiesPanelVM), panel, "isRefreshing", false);
        }

        private static IxtadorShape Line(ScanImage image)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint = new IxtadorPoint(10, 0);
            image.ShapeDocument.LayerList[0].ShapeList.Add(line);
            return line;
        }

        private static void Call(LaserPropertiesPanelVM panel, string method, params object[] args)
        {
            try
            {
                typeof(LaserPropertiesPanelVM).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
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
