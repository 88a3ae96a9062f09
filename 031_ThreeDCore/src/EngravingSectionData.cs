/*
 * Models one engraving section and moves it to and from a binary stream: Z range and limits, layer
 * count or layer gap, an RGB color, the chosen layer order and a list of hatch patterns. Serialize
 * writes a pattern count and a version number first. Deserialize reads that version and hands it
 * to each pattern's reader, so streams written with fewer fields still load. Each pattern is
 * stored as a style tag followed by the pattern's own data, and line patterns are read back as the
 * subclass that adds an incremental angle. Clone and CopyFrom produce copies whose hatch patterns
 * are cloned rather than shared.
 */
namespace ThreeDCore
{
    using Ixtador.Framework;
    using Ixtador.Framework.Hatch;
    using System;
    using System.Collections.ObjectModel;
    using System.IO;

    /// <summary>
    /// Pairs a LayerOrder value with a display name; only the enum value goes into the section's
    /// stream.
    /// </summary>
    public class EngravingLayerOrder
    {
        private string orderName;

        private LayerOrder layerOrder;

        /// <summary>
        /// This is for UI only.
        /// This variable does not been serialized and deserialized.
        /// </summary>
        public string OrderName
        {
            get
            {
                return this.orderName;
            }
            set
            {
                this.orderName = value;
            }
        }

        public LayerOrder LayerOrder
        {
            get
            {
                return this.layerOrder;
            }
            set
            {
                this.layerOrder = value;
                // Setting the order refreshes the name from the enum's ToString, so the two stay
                // in step; setting OrderName alone leaves LayerOrder unchanged.
                this.orderName = this.layerOrder.ToString();
            }
        }
    }

    /// <summary>
    /// A line hatch pattern that carries one extra float, IncrementalAngle, which it appends after
    /// the base pattern's data in the stream.
    /// </summary>
    public class HatchPatternLineWithIncrementalAngle : HatchPatternLine
    {
        /// <summary>
        /// Builds a new instance and copies each listed base property plus IncrementalAngle; a base
        /// property left out of this initializer would keep its default in the copy.
        /// </summary>
        public override HatchPattern Clone()
        {
            var hatchPattern = new HatchPatternLineWithIncrementalAngle()
            {
                Angle = this.Angle,
                BaseX = this.BaseX,
                BaseY = this.BaseY,
                BorderGap = this.BorderGap,
                BorderGapDirection = this.BorderGapDirection,
                CornerStyle = this.CornerStyle,
                IncrementalAngle = this.IncrementalAngle,
                LineStyle = this.LineStyle,
                OffsetAlgorithm = this.OffsetAlgorithm,
                Spacing = this.Spacing,
                WithOffset = this.WithOffset,
                IndividualHatchLineRepeatCount = this.IndividualHatchLineRepeatCount
            };

            return hatchPattern;
        }

        public float IncrementalAngle { get; set; }

        public HatchPatternLineWithIncrementalAngle() : base()
        {
            // Zero is the value a pattern keeps when it is read from a stream that has no angle
            // field.
            this.IncrementalAngle = 0;
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            // The angle goes after all base data, as a 4-byte float, so Deserialize must read the
            // base first and then this value.
            writer.Write(this.IncrementalAngle);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            // The angle is read only for streams whose version is above 21.03; for older ones
            // nothing more is consumed and the angle stays 0.
            if (deserializeVersion > 21.03f)
            {
                this.IncrementalAngle = reader.ReadSingle();
            }
        }
    }

    /// <summary>
    /// 3D Core engraving section data
    /// </summary>
    public class EngravingSectionData
    {
        #region Fields

        private bool isLayerGapMode;
        private double layerGap;
        private int noOfLayers;
        private double minimumZ;
        private double maximumZ;
        private double minimumZLimit;
        private double maximumZLimit;
        private byte colorR;
        private byte colorG;
        private byte colorB;
        /// <summary>
        /// Holds the section's patterns in stream order; the constructor creates it, and
        /// Deserialize and CopyFrom clear it before refilling it.
        /// </summary>
        private Collection<HatchPattern> hatchPatternList;

        private EngravingLayerOrder engravingLayerOrder;

        /// <summary>
        /// Each section gets its own two entries: index 0 is built as Top_to_Bottom and index 1 as
        /// Bottom_to_Top. The selected order is stored as a reference to one of these entries.
        /// </summary>
        public ObservableCollection<EngravingLayerOrder> EngravingLayerOrderCollection = new ObservableCollection<EngravingLayerOrder>
        { new EngravingLayerOrder { LayerOrder = LayerOrder.Top_to_Bottom }, new EngravingLayerOrder { LayerOrder = LayerOrder.Bottom_to_Top } };

        #endregion

        #region Properties

        public Collection<HatchPattern> HatchPatternList
        {
            get
            {
                return this.hatchPatternList;
            }
        }

        public byte ColorR
        {
            get
            {
                return colorR;
            }
            set
            {
                colorR = value;
            }
        }

        public byte ColorG
        {
            get
            {
                return colorG;
            }
            set
            {
                colorG = value;
            }
        }

        public byte ColorB
        {
            get
            {
                return colorB;
            }
            set
            {
                colorB = value;
            }
        }

        public bool IsLayerGapMode
        {
            get
            {
                return this.isLayerGapMode;
            }
            set
            {
                this.isLayerGapMode = value;
            }
        }
        public int NoOfLayers
        {
            get
            {
                return this.noOfLayers;
            }
            set
            {
                this.noOfLayers = value;
            }
        }
        public double LayerGap
        {
            get
            {
                return this.layerGap;
            }
            set
            {
                this.layerGap = value;
            }
        }
        public double MinimumZ
        {
            get
            {
                return this.minimumZ;
            }
            set
            {
                this.minimumZ = value;
            }
        }
        public double MaximumZ
        {
            get
            {
                return this.maximumZ;
            }
            set
            {
                this.maximumZ = value;
            }
        }
        public double MinimumZLimit
        {
            get
            {
                return minimumZLimit;
            }
            set
            {
                minimumZLimit = value;
            }
        }
        public double MaximumZLimit
        {
            get
            {
                return maximumZLimit;
            }
            set
            {
                maximumZLimit = value;
            }
        }

        public EngravingLayerOrder EngravingLayerOrder
        {
            get
            {
                return this.engravingLayerOrder;
            }
            set
            {
                this.engravingLayerOrder = value;
            }
        }

        #endregion

        #region Constructors

        public EngravingSectionData()
        {
            this.hatchPatternList = new Collection<HatchPattern>();
            // Only red is set, so a new section starts as RGB (255, 0, 0).
            this.colorR = 255;
            // New sections default to the first entry, Top_to_Bottom.
            this.engravingLayerOrder = this.EngravingLayerOrderCollection[0];
        }

        #endregion

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Cloned EngravingSectionData</returns>
        public EngravingSectionData Clone()
        {
            EngravingSectionData cloned = new EngravingSectionData();
            // The copy starts from a freshly built section, so it gets its own pattern list and
            // its own order collection before the values are copied in.
            cloned.CopyFrom(this);

            return cloned;
        }

        /// <summary>
        /// Copy from existing section data
        /// </summary>
        /// <param name="source">source</param>
        public void CopyFrom(EngravingSectionData source)
        {
            this.isLayerGapMode = source.isLayerGapMode;
            this.layerGap = source.layerGap;
            this.noOfLayers = source.noOfLayers;
            this.minimumZ = source.minimumZ;
            this.maximumZ = source.maximumZ;
            this.minimumZLimit = source.minimumZLimit;
            this.maximumZLimit = source.maximumZLimit;
            this.colorR = source.colorR;
            this.colorG = source.colorG;
            this.colorB = source.colorB;
            // The order object itself is shared with the source, so the copy may point at an entry
            // of the source's collection rather than its own.
            this.engravingLayerOrder = source.engravingLayerOrder;
            // Clearing first means repeated copies replace the patterns instead of piling them up;
            // each pattern is then cloned so later edits do not reach the source.
            this.hatchPatternList.Clear();
            foreach (var item in source.hatchPatternList)
            {
                this.HatchPatternList.Add(item.Clone());
            }
        }

        #region Serialize/Deserialize

        public void Serialize(BinaryWriter writer)
        {
            // The count comes before the version, so Deserialize reads an Int32 and then a double,
            // in that order.
            writer.Write(this.hatchPatternList.Count);

            var latestSerializeVersion = IxtadorVersion.LatestVersion;

            // The version is written widened to a double; Deserialize narrows it back to a float
            // before comparing it with version thresholds.
            writer.Write((double)latestSerializeVersion);
            foreach (var pattern in this.hatchPatternList)
            {
                HatchingStyle hatchType = pattern.Style;
                // The style tag is written before the pattern data so that the reader can create
                // the matching subclass before it reads anything else.
                writer.Write((int)hatchType);
                switch (hatchType)
                {
                    case HatchingStyle.Helix:
                        (pattern as HatchPatternHelix).Serialize(writer, latestSerializeVersion);
                        break;
                    case HatchingStyle.Line:
                        (pattern as HatchPatternLineWithIncrementalAngle).Serialize(writer, latestSerializeVersion);
                        break;
                    case HatchingStyle.Offset:
                        (pattern as HatchPatternOffset).Serialize(writer, latestSerializeVersion);
                        break;
                }
            }

            // These fixed fields follow the patterns: three color bytes, a bool, an Int32 layer
            // count, then five doubles; Deserialize must match this sequence exactly.
            writer.Write(this.colorR);
            writer.Write(this.colorG);
            writer.Write(this.colorB);
            writer.Write(this.isLayerGapMode);
            writer.Write(this.noOfLayers);
            writer.Write(this.layerGap);
            writer.Write(this.minimumZ);
            writer.Write(this.maximumZ);
            writer.Write(this.minimumZLimit);
            writer.Write(this.maximumZLimit);

            // The order is written last, as an Int32; Deserialize reads it only when the stored
            // version is 32 or higher.
            writer.Write((int)EngravingLayerOrder.LayerOrder);
        }

        public void Deserialize(BinaryReader reader)
        {
            var latestSerializeVersion = IxtadorVersion.LatestVersion;
            var hatchCount = reader.ReadInt32();

            // Narrowed to a float so it can be compared with the float thresholds used here and in
            // the pattern readers.
            var deserializeVersion = (float)reader.ReadDouble();

            if (this.hatchPatternList == null)
            {
                this.hatchPatternList = new Collection<HatchPattern>();
            }

            // Reading replaces any patterns already present instead of adding to them.
            this.hatchPatternList.Clear();

            for (int readCount = 0; readCount < hatchCount; readCount++)
            {
                HatchingStyle hatchType = (HatchingStyle)reader.ReadInt32();
                HatchPattern hatchPattern = null;
                // The tag decides which subclass is created; a Line tag yields the
                // incremental-angle subclass, which matches the cast used in Serialize.
                switch (hatchType)
                {
                    case HatchingStyle.Helix:
                        hatchPattern = new HatchPatternHelix();
                        break;
                    case HatchingStyle.Line:
                        hatchPattern = new HatchPatternLineWithIncrementalAngle();
                        break;
                    case HatchingStyle.Offset:
                        hatchPattern = new HatchPatternOffset();
                        break;
                    default:
                        break;
                }

                // Only a recognised style is deserialized and added; for any other tag, nothing
                // further is read for that entry.
                if (hatchPattern != null)
                {
                    hatchPattern.Deserialize(reader, deserializeVersion);
                    this.hatchPatternList.Add(hatchPattern);
                }
            }

            // These reads mirror the write order in Serialize: color bytes, the mode flag, layer
            // count, gap, then the Z values and their limits.
            this.colorR = reader.ReadByte();
            this.colorG = reader.ReadByte();
            this.colorB = reader.ReadByte();
            this.isLayerGapMode = reader.ReadBoolean();
            this.noOfLayers = reader.ReadInt32();
            this.layerGap = reader.ReadDouble();
            this.minimumZ = reader.ReadDouble();
            this.maximumZ = reader.ReadDouble();
            this.minimumZLimit = reader.ReadDouble();
            this.maximumZLimit = reader.ReadDouble();

            // Streams at version 32 or later carry the layer order as a trailing Int32.
            if (deserializeVersion >= 32f)
            {
                var layerOrderValue = reader.ReadInt32();
                // A stored 0 selects the first entry (built as Top_to_Bottom); any other number
                // selects the second (Bottom_to_Top). For example, a stored 1 or 7 both give
                // Bottom_to_Top.
                if (layerOrderValue == 0)
                {
                    this.engravingLayerOrder = this.EngravingLayerOrderCollection[0];
                }
                else
                {
                    this.engravingLayerOrder = this.EngravingLayerOrderCollection[1];
                }
            }
            else
            {
                // Older streams have no order value, so they are given Bottom_to_Top rather than
                // the constructor's Top_to_Bottom default.
                this.engravingLayerOrder = this.EngravingLayerOrderCollection[1];
            }
        }
        #endregion
    }
}
