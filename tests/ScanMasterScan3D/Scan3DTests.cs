using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Laser;
using ScanMaster.Scan3D.UndoRedoCommands;
using ScanMaster.Scan3D.Util;
using ScanMaster.Scan3D.ViewModel.Engraving;
using ThreeDCore;
using Xunit;

namespace Tests.ScanMasterScan3D
{
    public class SurfaceMarkingUndoRedoTests
    {
        private sealed class Targets : IUndoRedoInfoProvider
        {
            public object List;
            public object GetTargetById(int targetId) { return List; }
        }

        // The undo stack spills commands to disk with the binary formatter; a command read back
        // must still restore its projection image.
        private static T ThroughDisk<T>(T command)
        {
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, command);
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }

        [Fact]
        public void AddedProjectionImageIsUndoneAndRedoneAfterTheCommandWasStored()
        {
            var image = new ProjectionModelData { PositionX = 3, ViewDirectionY = 0.5, LaserProperties = new LaserProperties() };
            var list = new ObservableCollection<SurfaceMarkingModelData> { new WrappingModelData(), image };
            var targets = new Targets { List = list };
            var command = ThroughDisk(new SurfaceMarkingImageAddCommand(1, image, 1));

            command.Undo(targets);
            Assert.Single(list);
            command.Redo(targets);

            var restored = Assert.IsType<ProjectionModelData>(list[1]);
            Assert.Equal(3, restored.PositionX);
            Assert.Equal(0.5, restored.ViewDirectionY);
        }

        [Fact]
        public void PropertyChangeSwapsTheLiveImageBetweenItsSnapshots()
        {
            var image = new ProjectionModelData { Angle = 10, LaserProperties = new LaserProperties() };
            var before = (ProjectionModelData)image.Clone();
            image.Angle = 45;
            image.ViewDirectionX = 1;
            var list = new ObservableCollection<SurfaceMarkingModelData> { image };
            var targets = new Targets { List = list };
            var command = ThroughDisk(new SurfaceMarkingImagePropertyChangeCommand(1, image, before, 0));
            image.Angle = 90;

            command.Undo(targets);
            Assert.Same(image, list[0]);
            Assert.Equal(10, image.Angle);
            Assert.Equal(0, image.ViewDirectionX);
            command.Redo(targets);
            Assert.Equal(45, image.Angle);
            Assert.Equal(1, image.ViewDirectionX);
        }

        [Fact]
        public void DeletedImageReturnsToItsPlace()
        {
            var first = new ProjectionModelData();
            var deleted = new WrappingModelData { LaserProperties = new LaserProperties(), WrappingShapeId = "Box1" };
            deleted.SetWrappingFaceIndexes(new[] { 2 });
            var list = new ObservableCollection<SurfaceMarkingModelData> { first, new ProjectionModelData() };
            var targets = new Targets { List = list };
            var command = ThroughDisk(new SurfaceMarkingImageDeleteCommand(1, deleted, 1));

            command.Undo(targets);
            Assert.Equal("Box1", Assert.IsType<WrappingModelData>(list[1]).WrappingShapeId);
            Assert.Equal(3, list.Count);
            command.Redo(targets);
            Assert.Equal(2, list.Count);
        }
    }

    public class UnitHelper3DTests
    {
        // The 3D unit follows the designer's 2D unit, and values convert between them.
        [Fact]
        public void InchSettingsGiveInchModelsAndValuesConvert()
        {
            Assert.Equal(Unit.Inch, UnitHelper3D.Get3DUnit(global::Ixtador.Framework.Unit.Inches));
            Assert.Equal(Unit.Millimeter, UnitHelper3D.Get3DUnit(global::Ixtador.Framework.Unit.Millimeters));
            Assert.Equal(0.01f, UnitHelper3D.Convert(Unit.Millimeter, Unit.Inch, 0.254f), 5);
            Assert.Equal(25.4f, UnitHelper3D.Convert(global::Ixtador.Framework.Unit.Inches, Unit.Millimeter, 1f), 4);
        }
    }

    public class EngravingSectionTests
    {
        // A section from -10 to 10 mm, engraved from 0 to 1 mm with layers 0.3 mm apart.
        private static EngravingSectionVM Section(out EngravingSectionData data)
        {
            var section = new EngravingSection(new LaserProperties());
            data = section.EngravingSectionData;
            data.MinimumZLimit = -10;
            data.MaximumZLimit = 10;
            data.MaximumZ = 1;
            data.IsLayerGapMode = true;
            data.LayerGap = 0.3;
            data.NoOfLayers = 1;
            return new EngravingSectionVM(section, Unit.Millimeter);
        }

        [Fact]
        public void LayerCountFollowsTheGapAndTheGapFollowsTheCount()
        {
            var vm = Section(out var data);
            Assert.Equal(4, data.NoOfLayers);
            Assert.False(vm.IsSectionDirty);

            vm.IsLayerGapMode = false;
            vm.NoOfLayers = 5;
            Assert.Equal(0.25, data.LayerGap, 6);
            Assert.True(vm.IsGeneralSectionDataDirty);

            vm.NoOfLayers = 0;
            Assert.Equal(5, data.NoOfLayers);
        }

        [Fact]
        public void DepthsStayWithinTheLimitsAndAnEmptySectionIsAnError()
        {
            var vm = Section(out var data);
            vm.MinimumZ = -20;
            Assert.Equal(0, data.MinimumZ);
            Assert.False(vm.HasError);

            vm.MaximumZ = 0;
            Assert.True(vm.HasError);
            Assert.Contains(vm.MinimumSectionHeight.ToString(System.Globalization.CultureInfo.CurrentCulture), vm.SectionHeightZeroError);
            Assert.Equal(1, data.NoOfLayers);

            vm.MaximumZ = 2;
            Assert.False(vm.HasError);
        }

        [Fact]
        public void UnitChangeConvertsTheDepthsAndKeepsTheLayers()
        {
            var vm = Section(out var data);
            vm.OnUnitChange(Unit.Inch);

            Assert.Equal(Unit.Inch, vm.Unit);
            Assert.Equal(10 / 25.4, data.MaximumZLimit, 5);
            Assert.Equal(1 / 25.4, data.MaximumZ, 5);
            Assert.Equal(0.3 / 25.4, data.LayerGap, 5);
            Assert.Equal(4, data.NoOfLayers);
            Assert.Equal(EngravingSectionVM.MinimumSectionHeightInInch, vm.MinimumSectionHeight);
        }
    }
}
