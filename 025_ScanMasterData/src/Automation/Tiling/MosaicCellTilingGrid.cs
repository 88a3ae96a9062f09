/*
 * A tiling grid whose cells are the faces of a half-edge structure rather than a row-column
 * layout. It pairs that geometry with a scan order holding one entry per face except the last,
 * per-cell friendly names and a marking-head selection. Clone builds a fresh grid and Copy
 * overwrites an existing one, both duplicating every collection, while Scale and Move act on the
 * half-edge vertices only. Serialize and Deserialize put the base class data first, then the
 * half-edge structure, then version-gated fields. A loaded file may leave the scan order null
 * until ResetScanningOrder or Copy recreates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Util;

namespace ScanMaster.Data.Automation.Tiling
{

    #region MosaicCellTilingGrid
    public class MosaicCellTilingGrid : TilingGridBase
    {
        #region Private members

        /// <summary>
        /// Backing field for ScanningOrder; it is null after loading a file whose stored order was
        /// absent, and a collection otherwise.
        /// </summary>
        Collection<int> scanningOrder;

        #endregion

        #region Public Properties
        /// <summary>
        /// Stores the defintion of the cells of this grid
        /// </summary>
        public HalfEdgeStructure HalfEdgeStructure { get; set; }

        /// <summary>
        /// Stores the initial number of cells from which the cells were expanded.
        /// </summary>
        public int InitialRowCount { get; set; }

        /// <summary>
        /// Stores the type of Tiling Grid
        /// </summary>
        public override TilingGridType TilingGridType
        {
            get { return TilingGridType.Mosaic; }
        }

        /// <summary>
        /// Stores the order in which the cells are to be scanned across the scanning header.
        /// </summary>
        public Collection<int> ScanningOrder
        {
            get { return scanningOrder; }
            private set { scanningOrder = value; }
        }

        public IList<string> CellFriendlyNames
        {
            get;
            set;
        }

        public CellSelectionMode MarkingHeadSelectionMode { get; set; }
        /// <summary>
        /// Stored together with MarkingHeadSelectionMode, and written and read only at version 23
        /// or later.
        /// </summary>
        public int MarkingHeadSelectedCellIndex { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MosaicCellTilingGrid()
        {
            // Every collection starts empty and non-null, which Clone relies on when it adds into
            // the new instance's lists.
            CellScanInfo = new ScanMaster.Data.Automation.Tiling.CellScanInfo();
            HalfEdgeStructure = new HalfEdgeStructure();
            ScanningOrder = new Collection<int>();
            CellGridInfo = new ScanMaster.Data.Automation.Tiling.CellGridInfo();
            InitialRowCount = 0;
            CellFriendlyNames = new List<string>();
            MarkingHeadSelectedFaceNumberList = new List<int>();
            IsSynchronizedWithScanImages = true;
            TilingGridCellList = new List<ShapeDocument>();
        }
        #endregion

        #region Copy Methods
        /// <summary>
        /// Returns a clone of this object.
        /// </summary>
        /// <returns></returns>
        public override TilingGridBase Clone()
        {
            MosaicCellTilingGrid copy = new MosaicCellTilingGrid();
            copy.HalfEdgeStructure = HalfEdgeStructure.Clone();
            copy.CellScanInfo = CellScanInfo.Clone();
            // A null order, as left by loading, yields an empty order in the copy, because the
            // constructor already created one.
            if (ScanningOrder != null)
            {
                foreach (int order in scanningOrder)
                {
                    copy.scanningOrder.Add(order);
                }
            }
            copy.XYTableXOffset = this.XYTableXOffset;
            copy.XYTableYOffset = this.XYTableYOffset;
            copy.CellGridInfo = this.CellGridInfo.Clone();
            copy.InitialRowCount = this.InitialRowCount;
            copy.MarkingHeadSelectionMode = this.MarkingHeadSelectionMode;
            copy.MarkingHeadSelectedCellIndex = this.MarkingHeadSelectedCellIndex;
            copy.PreservePathOrderingNParamEdits = this.PreservePathOrderingNParamEdits;
            copy.CellFriendlyNames.Clear();
            foreach (string name in this.CellFriendlyNames)
            {
                copy.CellFriendlyNames.Add(name);
            }
            copy.MarkingHeadSelectedFaceNumberList.Clear();
            for (int i = 0; i < MarkingHeadSelectedFaceNumberList.Count; i++)
            {
                copy.MarkingHeadSelectedFaceNumberList.Add(MarkingHeadSelectedFaceNumberList[i]);
            }
            copy.IsSynchronizedWithScanImages = IsSynchronizedWithScanImages;
            copy.TilingGridCellList.Clear();
            for (int i = 0; i < TilingGridCellList.Count; i++)
            {
                copy.TilingGridCellList.Add(TilingSupportiveFunctions.CloneShapeDocument(TilingGridCellList[i]));
            }
            return copy;
        }

        /// <summary>
        /// Assumes source is a MosaicCellTilingGrid. Cell shapes are copied in place, extra source
        /// cells are cloned and added and extra cells here removed, so the cell count matches.
        /// </summary>
        public override void Copy(TilingGridBase source)
        {
            MosaicCellTilingGrid src = source as MosaicCellTilingGrid;
            this.HalfEdgeStructure = src.HalfEdgeStructure.Clone();
            this.CellScanInfo = src.CellScanInfo.Clone();
            // Uses the scanningOrder field, which is recreated if it was set to null when a file was
            // loaded.
            if (this.scanningOrder == null)
            {
                this.scanningOrder = new Collection<int>();
            }
            // The order is cleared before filling, so the result matches the source exactly rather
            // than being appended to an older order.
            this.scanningOrder.Clear();
            if (src.ScanningOrder != null)
            {
                foreach (int order in src.scanningOrder)
                {
                    this.scanningOrder.Add(order);
                }
            }
            this.XYTableXOffset = src.XYTableXOffset;
            this.XYTableYOffset = src.XYTableYOffset;
            this.CellGridInfo = src.CellGridInfo.Clone();
            this.InitialRowCount = src.InitialRowCount;
            this.MarkingHeadSelectionMode = src.MarkingHeadSelectionMode;
            this.MarkingHeadSelectedCellIndex = src.MarkingHeadSelectedCellIndex;
            this.PreservePathOrderingNParamEdits = src.PreservePathOrderingNParamEdits;
            this.CellFriendlyNames.Clear();
            foreach (string name in src.CellFriendlyNames)
            {
                this.CellFriendlyNames.Add(name);
            }
            this.MarkingHeadSelectedFaceNumberList.Clear();
            for (int i = 0; i < src.MarkingHeadSelectedFaceNumberList.Count; i++)
            {
                this.MarkingHeadSelectedFaceNumberList.Add(src.MarkingHeadSelectedFaceNumberList[i]);
            }
            this.IsSynchronizedWithScanImages = src.IsSynchronizedWithScanImages;
            // With 3 cells here and 5 in the source, cells 0 to 2 are overwritten in place and
            // cells 3 and 4 are cloned and appended. With 5 here and 3 in the source, the loop
            // below trims the last two.
            for (int i = 0; i < src.TilingGridCellList.Count; i++)
            {
                if (i < TilingGridCellList.Count)
                    TilingSupportiveFunctions.CopyShapeDocument(this.TilingGridCellList[i], src.TilingGridCellList[i]);
                else
                    this.TilingGridCellList.Add(TilingSupportiveFunctions.CloneShapeDocument(src.TilingGridCellList[i]));
            }
            while (this.TilingGridCellList.Count > src.TilingGridCellList.Count)
            {
                this.TilingGridCellList.RemoveAt(this.TilingGridCellList.Count - 1);
            }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Multiplies each vertex coordinate, so scaling is about the origin: a vertex at (10, 4)
        /// with factor 2 moves to (20, 8). The XY table offsets and TilingGridCellList are left
        /// unchanged.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            for (int i = 0; i < this.HalfEdgeStructure.VertexList.Count; i++)
            {
                this.HalfEdgeStructure.VertexList[i].X *= scaleFactor;
                this.HalfEdgeStructure.VertexList[i].Y *= scaleFactor;
            }
        }

        /// <summary>
        /// The non-uniform form: (10, 4) with factors 2 and 0.5 becomes (20, 2).
        /// </summary>
        public void Scale(float scaleFactorX, float scaleFactorY)
        {
            for (int i = 0; i < this.HalfEdgeStructure.VertexList.Count; i++)
            {
                this.HalfEdgeStructure.VertexList[i].X *= scaleFactorX;
                this.HalfEdgeStructure.VertexList[i].Y *= scaleFactorY;
            }
        }
        public override void Move(float dx, float dy)
        {
            this.HalfEdgeStructure.Move(dx, dy);
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // The base data comes first, so everything written after it must be read after
            // base.Deserialize in the same order.
            base.Serialize(writer, serializeVersion);
            HalfEdgeStructure.Serialize(writer, serializeVersion);
            // The order is written only when it holds exactly one entry per face except the last,
            // which is 4 entries for 5 faces. Any other count writes false, and the order is left
            // out of the stream.
            if (ScanningOrder == null || ScanningOrder.Count != HalfEdgeStructure.FaceList.Count - 1)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                for (int i = 0; i < ScanningOrder.Count; i++)
                {
                    writer.Write(ScanningOrder[i]);
                }
            }
            writer.Write(InitialRowCount);
            writer.Write(CellFriendlyNames.Count);
            foreach (string name in CellFriendlyNames)
            {
                SerializeHelper.SerializeStringAsBytes(writer, name);
            }
            // Gated at version 23 to match the read in Deserialize.
            if (serializeVersion >= 23)
            {
                writer.Write((int)MarkingHeadSelectionMode);
                writer.Write(MarkingHeadSelectedCellIndex);
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            // A new structure is created before reading, so nothing from the previous geometry
            // survives.
            HalfEdgeStructure = new HalfEdgeStructure();
            HalfEdgeStructure.Deserialize(reader, deserializeVersion);
            // Files at version 20.08 or below store CellScanInfo at this position, between the
            // geometry and the scan order.
            if (deserializeVersion <= 20.08f)
            {
                CellScanInfo.Deserialize(reader);
            }
            // The entry count is not stored but taken from the face count just read, which is why
            // Serialize writes the order only at that length.
            if (reader.ReadBoolean())
            {
                scanningOrder = new Collection<int>();
                for (int i = 0; i < HalfEdgeStructure.FaceList.Count - 1; i++)//we skipped the last face, which was outermost; Hence, -1
                {
                    ScanningOrder.Add(reader.ReadInt32());
                }
            }
            else
            {
                ScanningOrder = null;
            }
            // Versions are compared as floats, so 20.16 precedes 20.18 and 20.2, and 20.2 precedes
            // 23.
            if (deserializeVersion >= 20.16f)
            {
                InitialRowCount = reader.ReadInt32();
            }
            CellFriendlyNames = new List<string>();
            if (deserializeVersion >= 20.2f)
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string name = SerializeHelper.DeserializeStringAsBytes(reader);
                    CellFriendlyNames.Add(name);
                }
            }
            else
            {
                // Older files have no names, so one is built per scan order entry from the prefix
                // and the entry value: an order of 2, 0, 1 gives ScanningHead_2, ScanningHead_0,
                // ScanningHead_1. A null order leaves the list empty.
                string prefix = "ScanningHead_";
                Collection<int> scanOrder = this.ScanningOrder;
                for (int i = 0; scanOrder != null && i < scanOrder.Count; i++)
                {
                    string name = prefix + scanOrder[i].ToString();
                    CellFriendlyNames.Add(name);
                }
            }
            if (deserializeVersion >= 23)
            {
                MarkingHeadSelectionMode = (CellSelectionMode)reader.ReadInt32();
                MarkingHeadSelectedCellIndex = reader.ReadInt32();
            }
        }
        #endregion
        /// <summary>
        /// Leaves the order empty but non-null, whatever its previous state.
        /// </summary>
        public void ResetScanningOrder()
        {
            if (scanningOrder == null)
            {
                scanningOrder = new Collection<int>();
            }
            scanningOrder.Clear();
        }
    }
    #endregion
}
