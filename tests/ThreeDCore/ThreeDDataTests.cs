using System;
using System.IO;
using System.Text;
using ThreeDCore;
using Xunit;

namespace Tests.ThreeDCore
{
    public class ThreeDDataTests
    {
        /// <summary>
        /// A box as a 3D model stores it: type tag, common part, matrix, sizes, index.
        /// </summary>
        private static byte[] SavedBox(string name, int matrixLength)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write((int)ShapeType.Box);
            writer.Write(0f);
            byte[] nameBytes = Encoding.Unicode.GetBytes(name);
            writer.Write(nameBytes.Length);
            writer.Write(nameBytes);
            writer.Write(1.0);
            writer.Write(2.0);
            writer.Write(3.0);
            writer.Write(true);
            writer.Write(matrixLength);
            for (int i = 0; i < matrixLength; i++)
            {
                writer.Write(i % 4 == 0 ? 1.0 : 0.5 * i);
            }

            writer.Write(10.0);
            writer.Write(5.0);
            writer.Write(20.0);
            writer.Write(7);
            return stream.ToArray();
        }

        private static Shape3D Load(byte[] saved)
        {
            var reader = new BinaryReader(new MemoryStream(saved));
            Shape3D shape = Shape3D.CreateShapeInstanceFromType((ShapeType)reader.ReadInt32());
            shape.Deserialize(reader);
            return shape;
        }

        [Fact]
        public void SavedBoxLoadsAndSavesUnchanged()
        {
            byte[] saved = SavedBox("Box1", 12);
            var box = Assert.IsType<BoxShape3D>(Load(saved));
            Assert.Equal("Box1", box.Name);
            Assert.Equal(3.0, box.LocationZ);
            Assert.True(box.Visibility);
            Assert.Equal(10.0, box.Width);
            Assert.Equal(5.0, box.Height);
            Assert.Equal(20.0, box.Length);

            var again = new MemoryStream();
            box.Serialize(new BinaryWriter(again));
            Assert.Equal(saved, again.ToArray());

            // An edit of the location queues the move from the loaded place.
            box.LocationX = 4.0;
            Assert.Equal(3.0, box.MovementX);
        }

        [Fact]
        public void TwoLocationEditsBeforeAMoveQueueTheWholeDistance()
        {
            Shape3D box = Load(SavedBox("Box1", 12));
            box.LocationX = 5.0;
            box.LocationX = 7.0;
            Assert.Equal(6.0, box.MovementX);
        }

        [Fact]
        public void LoadedGeneralShapeSavesItsGeometryBeforeItIsBuilt()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write((int)ShapeType.GeneralShape);
            writer.Write(0f);
            byte[] nameBytes = Encoding.Unicode.GetBytes("Part");
            writer.Write(nameBytes.Length);
            writer.Write(nameBytes);
            writer.Write(1.0);
            writer.Write(2.0);
            writer.Write(3.0);
            writer.Write(true);
            writer.Write(3);
            writer.Write(new byte[] { 7, 8, 9 });
            byte[] saved = stream.ToArray();

            var again = new MemoryStream();
            Load(saved).Serialize(new BinaryWriter(again));
            Assert.Equal(saved, again.ToArray());
        }

        [Fact]
        public void CorruptShapeStreamsAreRefused()
        {
            Assert.Throws<InvalidDataException>(() => Load(SavedBox("Box1", 11)));

            byte[] saved = SavedBox("Box1", 12);
            // A name length past the end of the stream.
            BitConverter.GetBytes(1 << 20).CopyTo(saved, 8);
            Assert.Throws<EndOfStreamException>(() => Load(saved));
        }

        /// <summary>
        /// Hatch patterns read a hidden constant when made (HatchPattern's constructor), so the
        /// section is saved without them here.
        /// </summary>
        [Fact]
        public void EngravingSectionSavesAndLoadsItsSettingsAndOrder()
        {
            var section = new EngravingSectionData { ColorG = 128, IsLayerGapMode = true, LayerGap = 0.05, NoOfLayers = 20, MinimumZ = -1, MaximumZ = 0.5, MinimumZLimit = -2, MaximumZLimit = 1 };
            section.EngravingLayerOrder = section.EngravingLayerOrderCollection[1];

            var stream = new MemoryStream();
            section.Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            var back = new EngravingSectionData().Clone();
            back.Deserialize(new BinaryReader(stream));

            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(new byte[] { 255, 128, 0 }, new[] { back.ColorR, back.ColorG, back.ColorB });
            Assert.True(back.IsLayerGapMode);
            Assert.Equal(20, back.NoOfLayers);
            Assert.Equal(0.05, back.LayerGap);
            Assert.Equal(0.5, back.MaximumZ);
            Assert.Equal(-2, back.MinimumZLimit);
            Assert.Equal(LayerOrder.Bottom_to_Top, back.Clone().EngravingLayerOrder.LayerOrder);
            Assert.Empty(back.HatchPatternList);
        }

        [Fact]
        public void SectionSavedBeforeVersion32EngravesBottomToTop()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(0);
            writer.Write(31.0);
            writer.Write(new byte[] { 0, 0, 255 });
            writer.Write(false);
            writer.Write(8);
            for (int i = 0; i < 5; i++)
            {
                writer.Write(0.25 * i);
            }

            stream.Position = 0;
            var section = new EngravingSectionData();
            section.Deserialize(new BinaryReader(stream));
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(8, section.NoOfLayers);
            Assert.Equal(LayerOrder.Bottom_to_Top, section.EngravingLayerOrder.LayerOrder);
        }
    }
}
