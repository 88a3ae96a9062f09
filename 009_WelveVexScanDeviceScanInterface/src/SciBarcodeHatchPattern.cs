/*
 * Defines barcode hatch patterns: an abstract base with static factory methods and five concrete
 * subclasses, each holding only its own parameters. Every subclass writes its fields to a
 * BinaryWriter in a fixed order and reads them back in the same order. Fields added later are read
 * only when the caller-supplied version is high enough, so older streams still load. Serialize
 * always writes every field, so output always uses the newest layout. Clone builds a new instance
 * of the same subclass and copies each field.
 */
using WelveVex.ScanDevice.Base;
using System.IO;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// ComVisible with AutoDual exposes the class to COM with an automatically generated dual
    /// interface, which covers its public members.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class SciBarcodeHatchPattern
    {
        /// <summary>
        /// Each subclass returns a constant here, so the value identifies which concrete class an
        /// instance is.
        /// </summary>
        public abstract SciBarcodeHatchPatternType BarcodeHatchPatternType { get; }
        [SmapiCppIgnored]
        public abstract void Serialize(BinaryWriter writer);
        [SmapiCppIgnored]
        public abstract void Deserialize(BinaryReader reader, float deserializeVersion);
        /// <summary>
        /// Every override copies all fields into a new object; the fields are floats, ints and
        /// bools, so the copy shares no state with the original.
        /// </summary>
        [SmapiCppIgnored]
        public abstract SciBarcodeHatchPattern Clone();

        [SmapiCppIncluded]
        public static SciBarcodeHatchPattern CreateLineHatchPattern(float lineSpace, bool vertical, bool serpentine)
        {
            return new SciLineBarcodeHatchPattern { LineSpace = lineSpace, Serpentine = serpentine, Vertical = vertical };
        }

        /// <summary>
        /// The three-argument overload above leaves MergeCells at the constructor default of false;
        /// this one sets it explicitly.
        /// </summary>
        public static SciBarcodeHatchPattern CreateLineHatchPattern(float lineSpace, bool vertical, bool serpentine, bool mergeCells)
        {
            return new SciLineBarcodeHatchPattern { LineSpace = lineSpace, Serpentine = serpentine, Vertical = vertical, MergeCells = mergeCells };
        }
        [SmapiCppIncluded]
        public static SciBarcodeHatchPattern CreateHelixHatchPattern(float lineSpace)
        {
            return new SciHelixBarcodeHatchPattern { LineSpace = lineSpace };
        }
        [SmapiCppIncluded]
        public static SciBarcodeHatchPattern CreateDotHatchPattern(int dotDuration)
        {
            return new SciDotBarcodeHatchPattern { DotDuration = dotDuration };
        }
        [SmapiCppIncluded]
        public static SciBarcodeHatchPattern CreateCircleHatchPattern(float circleRadius)
        {
            return new SciCircleBarcodeHatchPattern { CircleRadius = circleRadius };
        }
        [SmapiCppIncluded]
        public static SciBarcodeHatchPattern CreateDotCircleHatchPattern(float circleRadius, int dotsPerCircle, int dotDuration)
        {
            return new SciDotCircleBarcodeHatchPattern { CircleRadius = circleRadius, DotsPerCircle = dotsPerCircle, DotDuration = dotDuration };
        }

        [SmapiCppIncluded]
        protected internal SciBarcodeHatchPattern()
        {
        }
    }

    [SmapiCppIgnored]
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SciLineBarcodeHatchPattern : SciBarcodeHatchPattern
    {
        private float lineSpace;
        private bool serpentine;
        private bool vertical;
        private bool mergeCells;

        public float LineSpace { get => lineSpace; set => lineSpace = value; }
        public bool Serpentine { get => serpentine; set => serpentine = value; }
        public bool Vertical { get => vertical; set => vertical = value; }
        public bool MergeCells { get => mergeCells; set => mergeCells = value; }

        /// <summary>
        /// Default line space is 0.01; Serpentine and Vertical start false, as does MergeCells.
        /// </summary>
        public SciLineBarcodeHatchPattern()
        {
            lineSpace = 0.01f;
            this.mergeCells = false;
        }

        public override SciBarcodeHatchPatternType BarcodeHatchPatternType => SciBarcodeHatchPatternType.Line;

        /// <summary>
        /// The float and the two bools are read in the order Serialize writes them and are present
        /// in every version.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.lineSpace = reader.ReadSingle();
            this.serpentine = reader.ReadBoolean();
            this.vertical = reader.ReadBoolean();
            // Streams older than 40.02 carry no merge-cells byte, so that read is skipped and
            // mergeCells keeps its current value, false on a new instance. Example: version 40.01
            // consumes 6 bytes (4 + 1 + 1), while 40.02 and later consume 7.
            if (deserializeVersion >= 40.02f)
            {
                this.mergeCells = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Always writes all four fields (7 bytes), which matches the layout Deserialize expects
        /// for version 40.02 and later; a reader given an older version number would leave the last
        /// byte unread.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(lineSpace);
            writer.Write(this.serpentine);
            writer.Write(this.vertical);
            writer.Write(this.mergeCells);
        }

        public override SciBarcodeHatchPattern Clone()
        {
            return new SciLineBarcodeHatchPattern { LineSpace = this.LineSpace, Serpentine = this.Serpentine, Vertical = this.Vertical, MergeCells = this.MergeCells };
        }
    }

    [SmapiCppIgnored]
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SciHelixBarcodeHatchPattern : SciBarcodeHatchPattern
    {
        private float lineSpace;

        public float LineSpace { get => lineSpace; set => lineSpace = value; }

        public override SciBarcodeHatchPatternType BarcodeHatchPatternType => SciBarcodeHatchPatternType.Helix;

        public SciHelixBarcodeHatchPattern()
        {
            lineSpace = 0.01f;
        }

        /// <summary>
        /// The single float is read whatever the version, because this layout has no version-gated
        /// fields.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.lineSpace = reader.ReadSingle();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(lineSpace);
        }

        public override SciBarcodeHatchPattern Clone()
        {
            return new SciHelixBarcodeHatchPattern { LineSpace = this.LineSpace };
        }
    }

    [SmapiCppIgnored]
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SciDotBarcodeHatchPattern : SciBarcodeHatchPattern
    {
        private int dotDuration;

        public int DotDuration { get => dotDuration; set => dotDuration = value; }

        public override SciBarcodeHatchPatternType BarcodeHatchPatternType => SciBarcodeHatchPatternType.Dot;

        /// <summary>
        /// Duration starts at 100 unless the factory or a setter replaces it.
        /// </summary>
        public SciDotBarcodeHatchPattern()
        {
            dotDuration = 100;
        }

        /// <summary>
        /// Reads exactly one 4-byte int, matching the one value Serialize writes.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.dotDuration = reader.ReadInt32();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(dotDuration);
        }

        public override SciBarcodeHatchPattern Clone()
        {
            return new SciDotBarcodeHatchPattern { DotDuration = this.DotDuration };
        }
    }

    [SmapiCppIgnored]
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class SciCircleBarcodeHatchPattern : SciBarcodeHatchPattern
    {
        private float circleRadius;

        public float CircleRadius { get => circleRadius; set => circleRadius = value; }

        public override SciBarcodeHatchPatternType BarcodeHatchPatternType => SciBarcodeHatchPatternType.Circle;

        /// <summary>
        /// Default radius is 0.005, half the default line space of the line and helix patterns.
        /// </summary>
        public SciCircleBarcodeHatchPattern()
        {
            circleRadius = 0.005f;
        }

        /// <summary>
        /// Reads one 4-byte float in every version.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.circleRadius = reader.ReadSingle();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(circleRadius);
        }

        public override SciBarcodeHatchPattern Clone()
        {
            return new SciCircleBarcodeHatchPattern { CircleRadius = this.CircleRadius };
        }
    }

    [SmapiCppIgnored]
    public class SciDotCircleBarcodeHatchPattern : SciBarcodeHatchPattern
    {
        private float circleRadius;
        private int dotsPerCircle;
        private int dotDuration;

        public int DotDuration { get => dotDuration; set => dotDuration = value; }
        public int DotsPerCircle { get => dotsPerCircle; set => dotsPerCircle = value; }
        public float CircleRadius { get => circleRadius; set => circleRadius = value; }

        public override SciBarcodeHatchPatternType BarcodeHatchPatternType => SciBarcodeHatchPatternType.DotCircle;

        /// <summary>
        /// dotDuration is not set here, so a new instance starts with 0.
        /// </summary>
        public SciDotCircleBarcodeHatchPattern()
        {
            circleRadius = 0.005f;
            dotsPerCircle = 10;
        }

        /// <summary>
        /// Reads radius, dots per circle and, from version 40.05, dot duration, the same order
        /// Serialize writes them.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            circleRadius = reader.ReadSingle();
            dotsPerCircle = reader.ReadInt32();
            // Streams older than 40.05 end after the dot count, so dotDuration is not read and
            // keeps its prior value, 0 on a fresh instance. Example: version 40.04 reads 8 bytes,
            // while 40.05 reads 12.
            if (deserializeVersion >= 40.05f)
            {
                dotDuration = reader.ReadInt32();
            }
        }

        /// <summary>
        /// Writes 12 bytes (float, int, int) in the same order as Deserialize, always including
        /// dotDuration.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(circleRadius);
            writer.Write(dotsPerCircle);
            writer.Write(dotDuration);
        }

        /// <summary>
        /// Copies all three fields so the clone keeps its duration, even though a fresh constructor
        /// would reset it to 0.
        /// </summary>
        public override SciBarcodeHatchPattern Clone()
        {
            return new SciDotCircleBarcodeHatchPattern { CircleRadius = this.CircleRadius, DotsPerCircle = this.DotsPerCircle, DotDuration = this.DotDuration };
        }
    }
}
