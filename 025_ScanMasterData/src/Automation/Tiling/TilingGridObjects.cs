/*
 * Defines the data model for tiling automation and how it is persisted. TilingAutomationObject
 * holds one TilingGridBase, a set of option objects and its own settings. It writes all of them to
 * a BinaryWriter in one fixed order, and its reader reads them back in that same order, with
 * version thresholds that skip fields absent from older files. A grid record begins with an
 * integer type tag, which CreateTilingGrid maps back to a grid class. The base grid fields are
 * always written before the fields of a derived grid. Clone and Copy make deep copies: the grid is
 * cloned or copied first, then everything else through CopyWithoutTilingGridData.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Ixtador.Framework.Serialize;
using System.Xml.Serialization;
using System.Windows;
using Ixtador.Framework;
using ScanMaster.Data.Project;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Hardware;

namespace ScanMaster.Data.Automation.Tiling
{
    /// <summary>
    /// Represents a rectangular grid based on X and Y axis positions.
    /// </summary>
    public class RectangularCellTilingGrid : TilingGridBase
    {
        /// <summary>
        /// Scanning order per cell, indexed [row][column]. It has YPositions.Count - 1 rows and
        /// XPositions.Count - 1 columns, because the positions are cell boundaries. Clone, Copy and
        /// Serialize walk it with those sizes, so it must be at least that large whenever the
        /// positions change. For files older than 20.20 its values also become the suffixes of the
        /// generated row names.
        /// </summary>
        private int[][] tileScanningOrder;
        /// <summary>
        /// Backing field for MarkingHeadSelectionMode. It is persisted together with the selected
        /// row and column indexes, and only for versions 23.00 and later.
        /// </summary>
        private CellSelectionMode markingHeadSelectionMode;

        /// <summary>
        /// A collection which represents the X-axis positions.
        /// </summary>
        public Collection<float> XPositions
        {
            // Boundary positions along X: n positions bound n - 1 columns. The setter is private,
            // but SetXPositions replaces the whole collection by reference.
            get;
            private set;
        }

        /// <summary>
        /// A collection which represents the Y-axis positions.
        /// </summary>
        public Collection<float> YPositions
        {
            // Boundary positions along Y: n positions bound n - 1 rows. They are written before
            // the X positions in the binary record.
            get;
            private set;
        }

        /// <summary>
        /// The tiling grid type.
        /// </summary>
        public override TilingGridType TilingGridType
        {
            get
            {
                // Fixed type tag. TilingAutomationObject.Serialize writes it ahead of the grid
                // data, and CreateTilingGrid maps it back to this class on load.
                return TilingGridType.RectangularCell;
            }
        }

        /// <summary>
        /// Represents the row name corresponding to each tiling cell.
        /// </summary>
        public IList<IList<string>> RowFriendlyNames { get; set; }

        /// <summary>
        /// Specifies how tiling cells are selected for marking.
        /// </summary>
        public CellSelectionMode MarkingHeadSelectionMode
        {
            // Written and read as an int cast of the enum, and only from version 23.00, so older
            // files keep the default value.
            get { return markingHeadSelectionMode; }
            set { markingHeadSelectionMode = value; }
        }

        /// <summary>
        /// The selected row index of the tiling cell within the grid.
        /// </summary>
        public int MarkingHeadSelectedRowIndex { get; set; }

        /// <summary>
        /// The selected column index of the tiling cell within the grid.
        /// </summary>
        public int MarkingHeadSelectedColumnIndex { get; set; }

        /// <summary>
        /// Specifies whether users can edit column size.
        /// </summary>
        public bool IsColumnSizeEditable { get; set; }

        /// <summary>
        /// Specifies whether users can edit row size.
        /// </summary>
        public bool IsRowSizeEditable { get; set; }

        /// <summary>
        /// Instantiates the RectangularCellTilingGrid instance.
        /// </summary>
        public RectangularCellTilingGrid()
        {
            // Every collection starts empty and non-null, so Clone, Copy and the serializers can
            // add to them or count them without null checks. tileScanningOrder stays null until
            // SetTileScanningOrder, Copy or Deserialize fills it.
            this.YPositions = new Collection<float>();
            this.XPositions = new Collection<float>();
            // The base Serialize calls into CellScanInfo and CellGridInfo unconditionally, so both
            // must exist before any save.
            this.CellScanInfo = new CellScanInfo();
            this.CellGridInfo = new CellGridInfo();
            this.RowFriendlyNames = new List<IList<string>>();
            // Both editable flags default to true and are read back only for versions above 23.04,
            // so files at or below 23.04 load with both set to true.
            this.IsColumnSizeEditable = true;
            this.IsRowSizeEditable = true;
            this.MarkingHeadSelectedFaceNumberList = new List<int>();
            // Defaults to true. For files between 24.02 and 41.0, a false value read from the file
            // makes the base Deserialize read a list of cell documents.
            this.IsSynchronizedWithScanImages = true;
            this.TilingGridCellList = new List<ShapeDocument>();
        }

        /// <summary>
        /// Moves the internal positions by the given distance
        /// </summary>
        /// <param name="dx">The delta x distance</param>
        /// <param name="dy">The delta y distance</param>
        public override void Move(float dx, float dy)
        {
            // Shifts every boundary by the delta and skips an axis whose delta is zero. For
            // example, XPositions {0, 10, 20} with dx = 5 become {5, 15, 25}. The cell width and
            // height, the XY table offsets and the cell documents are left unchanged.
            if (dx != 0)
            {
                for (int i = 0; i < this.XPositions.Count; i++)
                {
                    this.XPositions[i] += dx;
                }
            }
            if (dy != 0)
            {
                for (int i = 0; i < this.YPositions.Count; i++)
                {
                    this.YPositions[i] += dy;
                }
            }
        }

        /// <summary>
        /// Clones the instance.
        /// </summary>
        /// <returns>The clone instance.</returns>
        public override TilingGridBase Clone()
        {
            // The copy starts from constructor defaults, and each collection is then refilled with
            // new lists, so the two grids share no list instances. The Clear calls below act on
            // the new instance's own empty lists.
            RectangularCellTilingGrid tilingGridInfo = new RectangularCellTilingGrid();

            foreach (float xPosition in this.XPositions)
            {
                tilingGridInfo.XPositions.Add(xPosition);
            }

            foreach (float yPosition in this.YPositions)
            {
                tilingGridInfo.YPositions.Add(yPosition);
            }

            tilingGridInfo.CellScanInfo = CellScanInfo.Clone();

            // Cell counts follow from the boundary counts. For example, 3 Y positions and 4 X
            // positions give a 2 × 3 scanning-order array, copied element by element from this
            // grid.
            int numberOfRows = this.YPositions.Count - 1;
            int numberOfColumns = this.XPositions.Count - 1;
            tilingGridInfo.tileScanningOrder = new int[numberOfRows][];

            for (int i = 0; i < numberOfRows; i++)
            {
                tilingGridInfo.tileScanningOrder[i] = new int[numberOfColumns];
                for (int j = 0; j < numberOfColumns; j++)
                {
                    tilingGridInfo.tileScanningOrder[i][j] = this.tileScanningOrder[i][j];
                }
            }
            tilingGridInfo.XYTableXOffset = this.XYTableXOffset;
            tilingGridInfo.XYTableYOffset = this.XYTableYOffset;
            tilingGridInfo.CellGridInfo = this.CellGridInfo.Clone();

            tilingGridInfo.MarkingHeadSelectionMode = this.MarkingHeadSelectionMode;
            tilingGridInfo.MarkingHeadSelectedRowIndex = this.MarkingHeadSelectedRowIndex;
            tilingGridInfo.MarkingHeadSelectedColumnIndex = this.MarkingHeadSelectedColumnIndex;
            // This flag decides whether the cell documents are written by the base Serialize, so
            // it travels with the copied cell list below.
            tilingGridInfo.PreservePathOrderingNParamEdits = this.PreservePathOrderingNParamEdits;

            tilingGridInfo.RowFriendlyNames.Clear();
            // Each row gets a new List<string> holding the same strings. Editing the clone's rows
            // therefore never changes this grid's rows.
            foreach (IList<string> rowFriendlyNameList in this.RowFriendlyNames)
            {
                List<string> newRowFriendlyNameList = new List<string>();
                tilingGridInfo.RowFriendlyNames.Add(newRowFriendlyNameList);
                foreach(string str in rowFriendlyNameList)
                {
                    newRowFriendlyNameList.Add(str);
                }
            }
            tilingGridInfo.IsColumnSizeEditable = this.IsColumnSizeEditable;
            tilingGridInfo.IsRowSizeEditable = this.IsRowSizeEditable;

            tilingGridInfo.MarkingHeadSelectedFaceNumberList.Clear();
            for ( int i = 0; i < this.MarkingHeadSelectedFaceNumberList.Count; i++ )
            {
                tilingGridInfo.MarkingHeadSelectedFaceNumberList.Add(this.MarkingHeadSelectedFaceNumberList[i]);
            }
            tilingGridInfo.IsSynchronizedWithScanImages = this.IsSynchronizedWithScanImages;
            tilingGridInfo.TilingGridCellList.Clear();
            for ( int i = 0; i < this.TilingGridCellList.Count; i++)
            {
                // Each cell document is duplicated through
                // TilingSupportiveFunctions.CloneShapeDocument rather than added by reference.
                tilingGridInfo.TilingGridCellList.Add( TilingSupportiveFunctions.CloneShapeDocument( this.TilingGridCellList[i]));
            }

            return tilingGridInfo;
        }

        /// <summary>
        /// Copy the content of the source instance to this instance.
        /// </summary>
        /// <param name="source">The source instance.</param>
        public override void Copy(TilingGridBase source)
        {
            // The source is cast with 'as' and its members are read without a check, so it must be
            // a RectangularCellTilingGrid. State is overwritten in place: XPositions, YPositions,
            // MarkingHeadSelectedFaceNumberList and TilingGridCellList keep their object identity
            // and are refilled, so outside references to them see the new values.
            RectangularCellTilingGrid tilingGridInfo = source as RectangularCellTilingGrid;

            this.XPositions.Clear();
            foreach (float xPosition in tilingGridInfo.XPositions)
            {
                this.XPositions.Add(xPosition);
            }

            this.YPositions.Clear();
            foreach (float yPosition in tilingGridInfo.YPositions)
            {
                this.YPositions.Add(yPosition);
            }

            this.CellScanInfo = tilingGridInfo.CellScanInfo.Clone();

            // The sizes come from the source's positions, which this grid has just taken over, so
            // the new scanning-order array matches the refilled position collections.
            int numberOfRows = tilingGridInfo.YPositions.Count - 1;
            int numberOfColumns = tilingGridInfo.XPositions.Count - 1;
            this.tileScanningOrder = new int[numberOfRows][];

            for (int i = 0; i < numberOfRows; i++)
            {
                this.tileScanningOrder[i] = new int[numberOfColumns];
                for (int j = 0; j < numberOfColumns; j++)
                {
                    this.tileScanningOrder[i][j] = tilingGridInfo.tileScanningOrder[i][j];
                }
            }

            this.XYTableXOffset = tilingGridInfo.XYTableXOffset;
            this.XYTableYOffset = tilingGridInfo.XYTableYOffset;
            this.CellGridInfo = tilingGridInfo.CellGridInfo.Clone();
            this.MarkingHeadSelectionMode = tilingGridInfo.MarkingHeadSelectionMode;
            this.MarkingHeadSelectedRowIndex = tilingGridInfo.MarkingHeadSelectedRowIndex;
            this.MarkingHeadSelectedColumnIndex = tilingGridInfo.MarkingHeadSelectedColumnIndex;
            this.PreservePathOrderingNParamEdits = tilingGridInfo.PreservePathOrderingNParamEdits;

            // RowFriendlyNames keeps its outer list, but every row list is new, so no row list is
            // shared with the source.
            this.RowFriendlyNames.Clear();
            foreach (IList<string> rowFriendlyNameList in tilingGridInfo.RowFriendlyNames)
            {
                List<string> newRowFriendlyNameList = new List<string>();
                this.RowFriendlyNames.Add(newRowFriendlyNameList);
                foreach (string str in rowFriendlyNameList)
                {
                    newRowFriendlyNameList.Add(str);
                }
            }
            this.IsColumnSizeEditable = tilingGridInfo.IsColumnSizeEditable;
            this.IsRowSizeEditable = tilingGridInfo.IsRowSizeEditable;

            this.MarkingHeadSelectedFaceNumberList.Clear();
            for (int i = 0; i < tilingGridInfo.MarkingHeadSelectedFaceNumberList.Count; i++)
            {
                this.MarkingHeadSelectedFaceNumberList.Add(tilingGridInfo.MarkingHeadSelectedFaceNumberList[i]);
            }
            this.IsSynchronizedWithScanImages = tilingGridInfo.IsSynchronizedWithScanImages;
            // Existing cells are copied in place. Extra source cells are cloned and added, and
            // extra cells already here are removed, so the list matches the source.
            for (int i = 0; i < tilingGridInfo.TilingGridCellList.Count; i++)
            {
                if (i < this.TilingGridCellList.Count)
                {
                    TilingSupportiveFunctions.CopyShapeDocument(this.TilingGridCellList[i], tilingGridInfo.TilingGridCellList[i]);
                }
                else
                {
                    this.TilingGridCellList.Add(TilingSupportiveFunctions.CloneShapeDocument(tilingGridInfo.TilingGridCellList[i]));
                }
            }
            while (this.TilingGridCellList.Count > tilingGridInfo.TilingGridCellList.Count)
            {
                this.TilingGridCellList.RemoveAt(this.TilingGridCellList.Count - 1);
            }
        }

        /// <summary>
        /// Scales the tiling grid.
        /// </summary>
        /// <param name="scaleFactor">The tiling grid scaling factor.</param>
        public override void Scale(float scaleFactor)
        {
            // Multiplies every boundary by the factor, which scales the grid about the origin. For
            // example, X {10, 20} with factor 2 become {20, 40}. The cell width and height are
            // scaled by the same factor. The XY table offsets and the cell documents are left
            // unchanged.
            for (int i = 0; i < XPositions.Count; i++)
            {
                XPositions[i] = XPositions[i] * scaleFactor;
            }
            for (int i = 0; i < YPositions.Count; i++)
            {
                YPositions[i] = YPositions[i] * scaleFactor;
            }
            this.CellGridInfo.CellWidthValue *= scaleFactor;
            this.CellGridInfo.CellHeightValue *= scaleFactor;
        }

        /// <summary>
        /// Serialize the content of this instance to the provided BinaryWriter.
        /// </summary>
        /// <param name="writer">The BinaryWriter instance.</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Record order: base fields, the Y count, the X count, the Y values, the X values, the
            // scanning order row by row, the row names, the selection fields when the version is
            // 23.00 or later, then both editable flags. Deserialize reads the same order, so any
            // change must be made to both methods.
            base.Serialize(writer, serializeVersion);
            // Both counts are written before any values so the reader can size its loops and
            // recompute the scanning-order dimensions. The array sizes themselves are never
            // written.
            writer.Write(YPositions.Count);
            writer.Write(XPositions.Count);
            foreach (float yPosition in YPositions)
            {
                writer.Write(yPosition);
            }
            foreach (float xPosition in XPositions)
            {
                writer.Write(xPosition);
            }

            int numberOfRows = this.YPositions.Count - 1;
            int numberOfColumns = this.XPositions.Count - 1;

            // Row by row. For a 2 × 3 grid the six ints are written as [0][0], [0][1], [0][2],
            // [1][0], [1][1], [1][2].
            for (int i = 0; i < numberOfRows; i++)
            {
                for (int j = 0; j < numberOfColumns; j++)
                {
                    writer.Write(this.tileScanningOrder[i][j]);
                }
            }
            // Row names are written as a count of rows, then, for each row, a count of names
            // followed by the names. Their shape is not checked against the grid size.
            writer.Write(this.RowFriendlyNames.Count);
            foreach (IList<string> rowFriendlyNameList in this.RowFriendlyNames)
            {
                writer.Write(rowFriendlyNameList.Count);
                foreach (string rowFriendlyName in rowFriendlyNameList)
                {
                    SerializeHelper.SerializeStringAsBytes(writer, rowFriendlyName);
                }
            }
            // This gate matches the reader's gate at 23.00, so the three values appear only in
            // records that expect them.
            if (serializeVersion >= 23.00f)
            {
                writer.Write((int)this.MarkingHeadSelectionMode);
                writer.Write(this.MarkingHeadSelectedRowIndex);
                writer.Write(this.MarkingHeadSelectedColumnIndex);
            }
            // The editable flags are written whatever the version. The reader reads them only when
            // the version is above 23.04.
            writer.Write(this.IsColumnSizeEditable);
            writer.Write(this.IsRowSizeEditable);
        }

        /// <summary>
        /// Deserialize the content using the provided BinaryReader.
        /// </summary>
        /// <param name="reader">The BinaryReader instance.</param>
        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            // Positions are appended to the current collections, so this expects a freshly
            // constructed grid, such as one from CreateTilingGrid. For versions up to 20.08, the
            // scan info and the XY table offsets sit inside this record. The base method reads
            // them only from 20.09.
            base.Deserialize(reader, deserializeVersion);
            int yPositionsCount;
            int xPositionsCount;

            yPositionsCount = reader.ReadInt32();
            xPositionsCount = reader.ReadInt32();

            for (int i = 0; i < yPositionsCount; i++)
            {
                this.YPositions.Add(reader.ReadSingle());
            }
            for (int i = 0; i < xPositionsCount; i++)
            {
                this.XPositions.Add(reader.ReadSingle());
            }
            // Files up to 20.08 store CellScanInfo between the positions and the scanning order.
            // Reading it here keeps the stream aligned.
            if (deserializeVersion <= 20.08f)
            {
                this.CellScanInfo.Deserialize(reader);
            }
            // The boundary counts become cell counts. For example, 3 Y and 4 X positions give 2
            // rows of 3 scanning-order ints.
            yPositionsCount--;
            xPositionsCount--;
            this.tileScanningOrder = new int[yPositionsCount][];

            for (int i = 0; i < yPositionsCount; i++)
            {
                this.tileScanningOrder[i] = new int[xPositionsCount];
                for (int j = 0; j < xPositionsCount; j++)
                {
                    this.tileScanningOrder[i][j] = reader.ReadInt32();
                }
            }
            // Files up to 20.08 store the offsets after the scanning order rather than in the base
            // record.
            if (deserializeVersion <= 20.08f)
            {
                this.XYTableXOffset = reader.ReadSingle();
                this.XYTableYOffset = reader.ReadSingle();
            }

            // RowFriendlyNames is replaced with a new list. From 20.20 it is read in the layout
            // Serialize writes, and the two count variables are reused as the row count and the
            // per-row name count.
            this.RowFriendlyNames = new List<IList<string>>();
            if (deserializeVersion >= 20.20f)
            {
                yPositionsCount = reader.ReadInt32();
                for (int i = 0; i < yPositionsCount; i++)
                {
                    List<string> rowFriendlyNameList = new List<string>();
                    this.RowFriendlyNames.Add(rowFriendlyNameList);
                    xPositionsCount = reader.ReadInt32();
                    for (int j = 0; j < xPositionsCount; j++)
                    {
                        string rowFriendlyName = SerializeHelper.DeserializeStringAsBytes(reader);
                        rowFriendlyNameList.Add(rowFriendlyName);
                    }
                }
            }
            else
            {
                // Files older than 20.20 carry no names, so one is generated per cell from the
                // scanning order just read. A row {2, 1} becomes "ScanningHead_2",
                // "ScanningHead_1".
                string headNamePrefix = "ScanningHead_";
                int[][] scanningHeadSequenceList = this.GetTileScanningOrder();

                foreach( int [] scanningHeadSequenceListPerRow in scanningHeadSequenceList )
                {
                    List<string> rowFriendlyNameList = new List<string>();
                    this.RowFriendlyNames.Add(rowFriendlyNameList);
                    
                    for(int colIdx = 0; colIdx < scanningHeadSequenceListPerRow.Length; colIdx++ )
                    {
                        string scanningHeadName = headNamePrefix + scanningHeadSequenceListPerRow[colIdx].ToString();
                        rowFriendlyNameList.Add(scanningHeadName);
                    }
                }
            }                   
            if (deserializeVersion >= 23.00f)
            {
                this.MarkingHeadSelectionMode = (CellSelectionMode)reader.ReadInt32();
                this.MarkingHeadSelectedRowIndex = reader.ReadInt32();
                this.MarkingHeadSelectedColumnIndex = reader.ReadInt32();
            }
            // The test is strictly greater than 23.04, so a 23.04 file does not read the flags and
            // keeps the defaults of true.
            if (deserializeVersion > 23.04f)
            {
                this.IsColumnSizeEditable = reader.ReadBoolean();
                this.IsRowSizeEditable = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Sets the internal XPositions.
        /// </summary>
        /// <param name="xPositions">The XPositions collection.</param>
        public void SetXPositions(Collection<float> xPositions)
        {
            // The caller's collection itself is stored, so later Move, Scale or Copy calls change
            // that caller's collection too.
            XPositions = xPositions;
        }

        /// <summary>
        /// Sets the internal YPositions.
        /// </summary>
        /// <param name="yPositions">The YPositions collection.</param>
        public void SetYPositions(Collection<float> yPositions)
        {
            YPositions = yPositions;
        }

        /// <summary>
        /// Gets the tile scanning order.
        /// </summary>
        /// <returns>The tile scanning order.</returns>
        public int[][] GetTileScanningOrder()
        {
            // Returns the internal array itself. Edits made to it change this grid's scanning
            // order.
            return tileScanningOrder;
        }

        /// <summary>
        /// Sets the tile scanning order.
        /// </summary>
        public void SetTileScanningOrder(int[][] tileScanningOrder)
        {
            // Stores the array as given, with no size check. It must hold at least
            // (YPositions.Count - 1) rows of (XPositions.Count - 1) ints for Clone, Copy and
            // Serialize.
            this.tileScanningOrder = tileScanningOrder;
        }

        /// <summary>
        /// The lower left corner of the shapes of all the cells' documents.
        /// </summary>
        public IxtadorPoint GetMinPointFromAllCellDocument()
        {
            // Each call rebuilds the combined boundary from every cell document. Calling this and
            // GetMaxPointFromAllCellDocument therefore scans all shapes twice.
            return GetCellDocumentsBoundary().LowerLeftPoint;
        }

        /// <summary>
        /// The upper right corner of the shapes of all the cells' documents.
        /// </summary>
        public IxtadorPoint GetMaxPointFromAllCellDocument()
        {
            return GetCellDocumentsBoundary().UpperRightPoint;
        }

        private IxtadorRectangle GetCellDocumentsBoundary()
        {
            // Gathers every shape of every cell document into one flat list. ShapeUtil.Boundary
            // then fills a new rectangle that encloses them all.
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (ShapeDocument document in TilingGridCellList)
            {
                foreach (IxtadorShape shape in document)
                {
                    shapes.Add(shape);
                }
            }
            IxtadorRectangle boundary = new IxtadorRectangle();
            Ixtador.Framework.Util.ShapeUtil.Boundary(shapes, boundary);
            return boundary;
        }
    }

    /// <summary>
    /// Tiling automation step: a tiling grid plus scan image ids, function names, an optional XY
    /// table identity and the directional, path, join and post-process options. Serialize and
    /// Deserialize keep one field order, with version gates for older files.
    /// </summary>
    public class TilingAutomationObject : AutomationBase
    {
        /// <summary>
        /// Backing field for VariableName. It defaults to "tiling1" and is always the first string
        /// in the record.
        /// </summary>
        private string variableName;
        /// <summary>
        /// May be null. Serialize then writes -1 in place of a type tag, and Clone and Copy expect
        /// it to be set.
        /// </summary>
        private TilingGridBase tilingGrid;
        private float overlappingLength;
        private float interleaveDistance;

        /// <summary>
        /// Exposed through a getter only, but CopyWithoutTilingGridData replaces it with a new
        /// collection. References taken earlier then stop tracking this object's ids.
        /// </summary>
        private Collection<Guid> scanImageIds;
        private string beforeCellFunctionName;
        private string afterCellFunctionName;
        private TilingDirectionalOptimizeInfo tilingDirectionalOptimizeInfo;
        private TilingPathOptimizeInfo tilingPathOptimizeInfo;
        private TilingJoinOperationInfo tilingJoinInfo;
        /// <summary>
        /// Set only by the constructor that takes a ScanProject, and passed to
        /// TilingPostProcessData when a 20.20 or later file is read. Objects built by the
        /// parameterless constructor, including clones, leave it null.
        /// </summary>
        private ScanProject scanProject;

        public TilingDirectionalOptimizeInfo TilingDirectionalOptimizeInfo
        {
            get { return this.tilingDirectionalOptimizeInfo; }
            set { this.tilingDirectionalOptimizeInfo = value; }
        }

        public TilingPathOptimizeInfo TilingPathOptimizeInfo
        {
            get { return this.tilingPathOptimizeInfo; }
            set { this.tilingPathOptimizeInfo = value; }
        }

        public TilingJoinOperationInfo TilingJoinOperationInfo
        {
            get { return this.tilingJoinInfo; }
            set { this.tilingJoinInfo = value; }
        }

        public string BeforeCellFunctionName
        {
            get { return beforeCellFunctionName; }
            set { beforeCellFunctionName = value; }
        }

        public string AfterCellFunctionName
        {
            get { return afterCellFunctionName; }
            set { afterCellFunctionName = value; }
        }

        public TilingGridBase TilingGrid
        {
            get { return tilingGrid; }
            set { tilingGrid = value; }
        }

        public float OverlappingLength
        {
            get { return overlappingLength; }
            set { overlappingLength = value; }
        }

        public float InterleaveDistance
        {
            get { return interleaveDistance; }
            set { interleaveDistance = value;}
        }

        public Collection<Guid> ScanImageIds
        {
            get { return scanImageIds; }
        }

        public override string VariableName
        {
            get
            {
                return variableName;
            }
            set
            {
                variableName = value;
            }
        }

        /// <summary>
        /// Optional. It is written as a presence flag followed, when set, by the name and the int
        /// cast of the hardware type.
        /// </summary>
        public ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity XYTableIdentity { get; set; }

        public string AfterTilingFunctionName { get; set; }

        public string BeforeTilingFunctionName { get; set; }

        public float TotalPartSize { get; set; }

        public float PartGap { get; set; }

        public bool RecalculateTilingGridNeed { get; set; }

        public UpgradeGridOption UpgradeGridOption { get; set; }

        public bool IsDirectionalOptimizationApplied { get; set; }

        public TilingDataMode TilingDataMode { get; set; }

        public TilingPostProcessData TilingPostProcessData { get; set; }

        public bool IsPathOptimizationApplied { get; set; }

        public bool IsJoinOperationApplied { get; set; }

        /// <summary>
        /// The grid is left null, while each option object is created so Serialize and
        /// CopyWithoutTilingGridData can call into them without null checks. TilingDataMode starts
        /// as Relative.
        /// </summary>
        public TilingAutomationObject() : base()
        {
            this.variableName = "tiling1";
            this.scanImageIds = new Collection<Guid>();
            this.beforeCellFunctionName = string.Empty;
            this.afterCellFunctionName = string.Empty;
            this.BeforeTilingFunctionName = string.Empty;
            this.AfterTilingFunctionName = string.Empty;
            this.TilingDataMode = TilingDataMode.Relative;
            this.tilingDirectionalOptimizeInfo = new TilingDirectionalOptimizeInfo();
            this.TilingPostProcessData = new TilingPostProcessData();
            this.TilingPathOptimizeInfo = new TilingPathOptimizeInfo();
            this.TilingJoinOperationInfo = new TilingJoinOperationInfo();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, then keeps the project for use when
        /// TilingPostProcessData is deserialized.
        /// </summary>
        public TilingAutomationObject(ScanProject scanProject) : this()
        {
            this.scanProject = scanProject;
        }

        public override AutomationObjectType AutomationObjectType
        {
            get { return AutomationObjectType.Tiling; }
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            SerializeHelper.SerializeStringAsBytes(writer, variableName);

            // The grid is preceded by its type tag so Deserialize can pick the class to build. An
            // absent grid is marked with -1 and writes nothing further.
            if (tilingGrid != null)
            {
                writer.Write((int)tilingGrid.TilingGridType);
                tilingGrid.Serialize(writer, serializeVersion);
            }
            else
            {
                writer.Write(-1);
            }
            writer.Write(overlappingLength);

            // Ids are written as a count followed by 16 raw bytes from Guid.ToByteArray, which the
            // reader turns back with the Guid(byte[]) constructor.
            writer.Write(scanImageIds.Count);
            foreach (Guid id in scanImageIds)
            {
                writer.Write(id.ToByteArray(), 0, 16);
            }

            SerializeHelper.SerializeStringAsBytes(writer, this.beforeCellFunctionName);
            SerializeHelper.SerializeStringAsBytes(writer, this.afterCellFunctionName);
            // The presence flag lets the reader know whether a name and a hardware type follow.
            if (XYTableIdentity == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                SerializeHelper.SerializeStringAsBytes(writer, XYTableIdentity.Name);
                writer.Write((int)XYTableIdentity.HardwareType);
            }
            // From here on, the fields are written in the order the reader's version gates expect:
            // 20.13, 20.14, 20.20, the path and join blocks, 32.00, then the two 41 fields.
            SerializeHelper.SerializeStringAsBytes(writer, this.BeforeTilingFunctionName);
            SerializeHelper.SerializeStringAsBytes(writer, this.AfterTilingFunctionName);
            writer.Write(this.TotalPartSize);
            writer.Write(this.RecalculateTilingGridNeed);
            writer.Write(this.IsDirectionalOptimizationApplied);
            writer.Write((int)this.TilingDataMode);
            tilingDirectionalOptimizeInfo.Serialize(writer);
            TilingPostProcessData.Serialize(writer, serializeVersion);
            writer.Write(this.IsPathOptimizationApplied);
            tilingPathOptimizeInfo.Serialize(writer);
            writer.Write(IsJoinOperationApplied);
            tilingJoinInfo.Serialize(writer);
            writer.Write(this.interleaveDistance);
            // Version 41 (41.00)
            writer.Write((int)this.UpgradeGridOption);
            // Version 41(41.01)
            writer.Write(PartGap);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Each field is read in the order Serialize wrote it. A field missing from an older
            // file keeps its constructor default. Scan image ids are appended to the existing
            // collection.
            this.variableName = SerializeHelper.DeserializeStringAsBytes(reader);
            int tilingGridType = reader.ReadInt32();
            Array tilingGridTypes = Enum.GetValues(typeof(TilingGridType));
            // A tag counts as valid when it lies in 0 through one less than the number of
            // TilingGridType values. A -1 tag or any tag out of range reads no grid data and
            // leaves tilingGrid as it was.
            if ((tilingGridType >= 0) && (tilingGridType < tilingGridTypes.Length))
            {
                this.tilingGrid = TilingGridBase.CreateTilingGrid((TilingGridType)tilingGridType);
                this.tilingGrid.Deserialize(reader, deserializeVersion);
            }
            this.overlappingLength = reader.ReadSingle();

            int imageIdsCount = reader.ReadInt32();

            for (int n = 0; n < imageIdsCount; n++)
            {
                scanImageIds.Add(new Guid(reader.ReadBytes(16)));
            }
            if (deserializeVersion <= 20.07f)
            {
                // Files up to 20.07 hold an extra boolean here. It is read and discarded so the
                // next fields line up.
                reader.ReadBoolean();
            }
            this.beforeCellFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
            this.afterCellFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
            if (reader.ReadBoolean() == true)
            {
                string name = SerializeHelper.DeserializeStringAsBytes(reader);
                HardwareType type = (HardwareType)reader.ReadInt32();
                XYTableIdentity = new HardwareProfileIdentity() { Name = name, HardwareType = type };
            }
            if (deserializeVersion >= 20.13f)
            {
                this.BeforeTilingFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
                this.AfterTilingFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
                this.TotalPartSize = reader.ReadSingle();
                this.RecalculateTilingGridNeed = reader.ReadBoolean();
                this.IsDirectionalOptimizationApplied = reader.ReadBoolean();
                this.TilingDataMode = (TilingDataMode)reader.ReadInt32();
            }
            if (deserializeVersion >= 20.14f)
            {
                this.tilingDirectionalOptimizeInfo.Deserialize(reader);
            }
            if (deserializeVersion >= 20.20f)
            {
                // TilingPostProcessData is replaced with one built from this object's project
                // before its data is read.
                this.TilingPostProcessData = new TilingPostProcessData(this.scanProject);
                TilingPostProcessData.Deserialize(reader, deserializeVersion);
            }
            if (deserializeVersion >= 23.02f && deserializeVersion <= 23.04f || deserializeVersion >= 24.00f)
            {
                // Because && binds tighter than ||, this block is read for 23.02 through 23.04
                // inclusive or for 24.00 and later. For example, 23.03 reads it, 23.10 skips it
                // and 24.00 reads it.
                this.IsPathOptimizationApplied = reader.ReadBoolean();
                tilingPathOptimizeInfo.Deserialize(reader);
            }
            // After Release_d1 between Version 23.01 & 23.02 we didn't increase the TilingSerializeVersion.
            if (deserializeVersion > 23.01f && deserializeVersion < 23.02f || deserializeVersion >= 23.04f)
            {
                // The range is strictly between 23.01 and 23.02, or 23.04 and later. For example,
                // 23.015 reads the block, while 23.02 and 23.03 skip it. At 23.04 both the path
                // and the join blocks are read, the path block first.
                this.IsJoinOperationApplied = reader.ReadBoolean();
                tilingJoinInfo.Deserialize(reader);
            }
            if (deserializeVersion >= 32.00f)
            {
                // Files older than 32.00 leave interleaveDistance at its default of 0.
                interleaveDistance = reader.ReadSingle();
            }
            if (deserializeVersion >= 41.00f)
            {
                this.UpgradeGridOption = (UpgradeGridOption)reader.ReadInt32();
            }
            if (deserializeVersion >= 41.01f)
            {
                PartGap = reader.ReadSingle();
            }
        }
        public override AutomationBase Clone()
        {
            // The new object gets its own clone of the grid, so tilingGrid must be non-null here.
            // Everything else comes from CopyWithoutTilingGridData, and the clone's project
            // reference stays null.
            TilingAutomationObject automationObject = new TilingAutomationObject();
            automationObject.tilingGrid = tilingGrid.Clone();
            automationObject.CopyWithoutTilingGridData(this);
            return automationObject;
        }

        /// <summary>
        /// Copy the content of the source TilingAutomationObject instance to this instance.
        /// </summary>
        /// <param name="sourceTilingAutomationObject">The source TilingAutomationObject instance.</param>
        public void Copy(TilingAutomationObject sourceTilingAutomationObject)
        {
            // Copies the source grid into the existing grid in place. This object must already
            // hold a grid of the same kind; for example, RectangularCellTilingGrid.Copy casts its
            // source to its own type.
            this.tilingGrid.Copy(sourceTilingAutomationObject.tilingGrid);
            this.CopyWithoutTilingGridData(sourceTilingAutomationObject);
        }

        /// <summary>
        /// Copy the content from the TilingAutomationObject instance to this instance without coping the tiling grid data.
        /// </summary>
        /// <param name="sourceTilingAutomationObject">The source TilingAutomationObject instance.</param>
        public void CopyWithoutTilingGridData(TilingAutomationObject sourceTilingAutomationObject)
        {
            // A new id collection is built rather than the existing one being cleared, so the
            // source and this object never share the collection.
            this.scanImageIds = new Collection<Guid>();
            foreach (Guid imageId in sourceTilingAutomationObject.scanImageIds)
            {
                this.scanImageIds.Add(imageId);
            }

            this.beforeCellFunctionName = sourceTilingAutomationObject.beforeCellFunctionName;
            this.afterCellFunctionName = sourceTilingAutomationObject.afterCellFunctionName;
            this.variableName = sourceTilingAutomationObject.variableName;
            // The XY table identity is cloned when present, so the two objects never share one
            // identity instance.
            this.XYTableIdentity = sourceTilingAutomationObject.XYTableIdentity == null ? null : sourceTilingAutomationObject.XYTableIdentity.Clone();
            this.overlappingLength = sourceTilingAutomationObject.overlappingLength;
            this.interleaveDistance = sourceTilingAutomationObject.interleaveDistance;
            this.BeforeTilingFunctionName = sourceTilingAutomationObject.BeforeTilingFunctionName;
            this.AfterTilingFunctionName = sourceTilingAutomationObject.AfterTilingFunctionName;
            this.TotalPartSize = sourceTilingAutomationObject.TotalPartSize;
            this.PartGap = sourceTilingAutomationObject.PartGap;
            this.RecalculateTilingGridNeed = sourceTilingAutomationObject.RecalculateTilingGridNeed;
            this.UpgradeGridOption = sourceTilingAutomationObject.UpgradeGridOption;
            this.IsDirectionalOptimizationApplied = sourceTilingAutomationObject.IsDirectionalOptimizationApplied;
            this.TilingDataMode = sourceTilingAutomationObject.TilingDataMode;
            // TilingPostProcessData is replaced by a clone of the source's data. The three option
            // objects below are instead copied into the instances this object already holds.
            this.TilingPostProcessData = sourceTilingAutomationObject.TilingPostProcessData.Clone();
            this.TilingDirectionalOptimizeInfo.Copy(sourceTilingAutomationObject.TilingDirectionalOptimizeInfo);
            this.IsPathOptimizationApplied = sourceTilingAutomationObject.IsPathOptimizationApplied;
            this.TilingPathOptimizeInfo.Copy(sourceTilingAutomationObject.TilingPathOptimizeInfo);
            this.IsJoinOperationApplied = sourceTilingAutomationObject.IsJoinOperationApplied;
            this.TilingJoinOperationInfo.Copy(sourceTilingAutomationObject.TilingJoinOperationInfo);
        }
    }

    /// <summary>
    /// Represent the directional optimization options.
    /// </summary>
    public class TilingDirectionalOptimizeInfo
    {
        public SortDirection SortDirection { get; set; }

        public bool IsExplodeComplexShapes { get; set; }

        public float Tolerance { get; set; }

        public TilingDirectionalOptimizeInfo()
        {
            // Defaults are no explosion, the enum's default SortDirection and a tolerance of 10.
            this.IsExplodeComplexShapes = false;
            this.SortDirection = default(SortDirection);
            this.Tolerance = 10f;
        }

        /// <summary>
        /// Copy the data to data object from the given source.
        /// </summary>
        /// <param name="sourceInfo">The source TilingDirectionalOptimizeInfo instance.</param>
        public void Copy(TilingDirectionalOptimizeInfo sourceInfo)
        {
            this.IsExplodeComplexShapes = sourceInfo.IsExplodeComplexShapes;
            this.SortDirection = sourceInfo.SortDirection;
            this.Tolerance = sourceInfo.Tolerance;
        }

        /// <summary>
        /// Serialize the tilingDirectionalOptimizeInfo object to the provided BinaryWriter input.
        /// </summary>
        /// <param name="writer">The BinaryWriter object.</param>
        public void Serialize(BinaryWriter writer)
        {
            // Written as bool, int, float. Deserialize must read in exactly this order.
            writer.Write(this.IsExplodeComplexShapes);
            writer.Write((int)this.SortDirection);
            writer.Write(this.Tolerance);
        }

        /// <summary>
        /// Deserialize the tilingDirectionalOptimizeInfo object using the given BinaryReader input.
        /// </summary>
        /// <param name="reader">The BinaryReader object.</param>
        public void Deserialize(BinaryReader reader)
        {
            this.IsExplodeComplexShapes = reader.ReadBoolean();
            this.SortDirection = (SortDirection)reader.ReadInt32();
            this.Tolerance = reader.ReadSingle();
        }
    }

    /// <summary>
    /// Represents the tiling grid base class.
    /// </summary>
    public abstract class TilingGridBase
    {
        /// <summary>
        /// Gets the TilingGridType.
        /// </summary>
        public abstract TilingGridType TilingGridType { get; }

        /// <summary>
        /// Creates a TilingGridBase object for the given tiling grid type..
        /// </summary>
        /// <param name="tilingGridType">The tiling grid type.</param>
        /// <returns>A new instance of a tiling grid object.</returns>
        public static TilingGridBase CreateTilingGrid(TilingGridType tilingGridType)
        {
            // Maps a type tag to a new, empty grid of the matching class. An unlisted value
            // returns null. TilingAutomationObject.Deserialize checks the tag's range before
            // calling this.
            switch (tilingGridType)
            {
                case TilingGridType.RectangularCell:
                    return new RectangularCellTilingGrid();
                case TilingGridType.Mosaic:
                    return new MosaicCellTilingGrid();
                case TilingGridType.LinearCell:
                    return new LinearCellTilingGrid();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The X offset to the XY table origin.
        /// </summary>
        public float XYTableXOffset { get; set; }

        /// <summary>
        /// The Y offset to the XY table origin.
        /// </summary>
        public float XYTableYOffset { get; set; }

        /// <summary>
        /// The scanning serpentine information.
        /// </summary>
        public CellScanInfo CellScanInfo { get; set; }

        /// <summary>
        /// The tiling grid row height information.
        /// </summary>
        public CellGridInfo CellGridInfo { get; set; }

        /// <summary>
        /// Represents the face number of the tiling cells that will be marked. 
        /// If the value does exist in the collection, the tiling cells with this face number would not be marked.
        /// </summary>
        public IList<int> MarkingHeadSelectedFaceNumberList { get; set; }

        /// <summary>
        /// This will indicate whether tiling gris is synchronize with the scan image. Ex: When we load PPQ project.
        /// </summary>
        public bool IsSynchronizedWithScanImages { get; set; }

        /// <summary>
        /// This will indicate whether preserve path ordering and n-parameter pattern during grid upgradation.
        /// </summary>
        public bool PreservePathOrderingNParamEdits { get; set; }
        /// <summary>
        /// This property will return and set the TilingGridCell ( Scaled per cell, Moved per Cell, etc )
        /// </summary>
        public IList<ShapeDocument> TilingGridCellList { get; set; }

        /// <summary>
        /// Clone the instance of current TilingGridBase object.
        /// </summary>
        /// <returns>The TilingGridBase object</returns>
        public abstract TilingGridBase Clone();

        /// <summary>
        /// Copy the TilingGridBase object to current object.
        /// </summary>
        /// <param name="source">The TilingGridBase object.</param>
        public abstract void Copy(TilingGridBase source);

        /// <summary>
        /// Scales the tiling grid.
        /// </summary>
        /// <param name="scaleFactor">The tiling grid scaling factor.</param>
        public abstract void Scale(float scaleFactor);

        /// <summary>
        /// Moves the internal positions by the given distance
        /// </summary>
        /// <param name="dx">The delta x distance</param>
        /// <param name="dy">The delta y distance</param>
        public abstract void Move(float dx, float dy);

        /// <summary>
        /// Serialize the current TilingGridBase object using the specified BinaryWriter object.
        /// </summary>
        /// <param name="writer">The BinaryWriter object.</param>
        public virtual void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Base record order: the two offsets, the scan info, the grid info, the face-number
            // count and values, the sync flag, the preserve flag, then the cell documents when
            // that flag is true. Derived grids call this before writing their own fields.
            writer.Write(this.XYTableXOffset);
            writer.Write(this.XYTableYOffset);
            this.CellScanInfo.Serialize(writer);
            this.CellGridInfo.Serialize(writer, serializeVersion);
            writer.Write(this.MarkingHeadSelectedFaceNumberList.Count);
            for (int i = 0; i < this.MarkingHeadSelectedFaceNumberList.Count; i++)
            {
                writer.Write(this.MarkingHeadSelectedFaceNumberList[i]);
            }
            writer.Write(this.IsSynchronizedWithScanImages);
            writer.Write(this.PreservePathOrderingNParamEdits);
            // The cell documents are written only when PreservePathOrderingNParamEdits is true. A
            // 41.0 or later reader reads the same flag first to know whether they follow.
            if ( this.PreservePathOrderingNParamEdits)
            {
                writer.Write(this.TilingGridCellList.Count);
                for (int i = 0; i < this.TilingGridCellList.Count; i++)
                {
                    this.TilingGridCellList[i].Serialize(writer);
                }
            }
        }

        /// <summary>
        /// Deserialize a tiling grid object using the specified BinaryReader object.
        /// </summary>
        /// <param name="reader">The BinaryReader object.</param>
        public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Before 20.09, the offsets and the scan info are stored in the derived record, so
            // they are not read here. Before 20.13, CellGridInfo is not stored and keeps its
            // existing instance.
            if (deserializeVersion >= 20.09f)
            {
                this.XYTableXOffset = reader.ReadSingle();
                this.XYTableYOffset = reader.ReadSingle();
                this.CellScanInfo = new CellScanInfo();
                this.CellScanInfo.Deserialize(reader);
            }
            if (deserializeVersion >= 20.13f)
            {
                this.CellGridInfo = new CellGridInfo();
                this.CellGridInfo.Deserialize(reader, deserializeVersion);
            }
            // The face-number list is always replaced with a new list, and it stays empty for
            // files older than 24.01.
            this.MarkingHeadSelectedFaceNumberList = new List<int>();
            if (deserializeVersion >= 24.01f)
            {
                int markingHeadSelectedFaceNumberListCount = reader.ReadInt32();
                for (int i = 0; i < markingHeadSelectedFaceNumberListCount; i++)
                {
                    this.MarkingHeadSelectedFaceNumberList.Add(reader.ReadInt32());
                }
            }
            if ( deserializeVersion >= 24.02f)
            {
                this.IsSynchronizedWithScanImages = reader.ReadBoolean();
                // From 41.0, the preserve flag decides whether cell documents follow. Between
                // 24.02 and 41.0 they follow only when the sync flag is false. For example, a 30.0
                // file with sync false reads them, while a 41.0 file with preserve false reads
                // none whatever its sync value. When nothing is read, TilingGridCellList keeps its
                // current list.
                if (deserializeVersion >= 41.0f)
                {
                    this.PreservePathOrderingNParamEdits = reader.ReadBoolean();
                    if (this.PreservePathOrderingNParamEdits)
                    {
                        this.TilingGridCellList = new List<ShapeDocument>();
                        int tilingGridCellListCount = reader.ReadInt32();
                        for (int i = 0; i < tilingGridCellListCount; i++)
                        {
                            ShapeDocument shpDoc = new ShapeDocument();
                            shpDoc.Deserialize(reader);
                            this.TilingGridCellList.Add(shpDoc);
                        }
                    }
                }else if ( !this.IsSynchronizedWithScanImages )
                {
                    this.TilingGridCellList = new List<ShapeDocument>();
                    int tilingGridCellListCount = reader.ReadInt32();
                    for (int i = 0; i < tilingGridCellListCount; i++)
                    {
                        ShapeDocument shpDoc = new ShapeDocument();
                        shpDoc.Deserialize(reader);
                        this.TilingGridCellList.Add(shpDoc);
                    }
                }
            }
        }
    }

    /// <summary>
    /// TilingPathOptimizeInfo
    /// </summary>
    public class TilingPathOptimizeInfo
    {
        /// <summary>
        /// The only path-optimization option. It is persisted as a single boolean after
        /// IsPathOptimizationApplied.
        /// </summary>
        public bool IsExplodeComplexShapes { get; set; }

        /// <summary>
        /// TilingPathOptimizeInfo
        /// </summary>
        public TilingPathOptimizeInfo()
        {
            // Defaults to false, which is also the value a file without the path block leaves in
            // place.
            this.IsExplodeComplexShapes = false;
        }

        /// <summary>
        /// Copy the data to data object from the given source.
        /// </summary>
        /// <param name="sourceInfo">The source TilingPathOptimizeInfo instance.</param>
        public void Copy(TilingPathOptimizeInfo sourceInfo)
        {
            // Copies into this existing instance so references held to it stay valid.
            this.IsExplodeComplexShapes = sourceInfo.IsExplodeComplexShapes;
        }

        /// <summary>
        /// Serialize the pathOptimizeData object to the provided BinaryWriter input.
        /// </summary>
        /// <param name="writer">The BinaryWriter object.</param>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(IsExplodeComplexShapes);
        }

        /// <summary>
        /// Deserialize the pathOptimizeData object using the given BinaryReader input.
        /// </summary>
        /// <param name="reader">The BinaryReader object.</param>
        public void Deserialize(BinaryReader reader)
        {
            this.IsExplodeComplexShapes = reader.ReadBoolean();
        }
    }

    /// <summary>
    /// Represents the tiling Join Operation object.
    /// </summary>    
    public class TilingJoinOperationInfo
    {
        /// <summary>
        /// Join options. They are serialized as float, int, bool, float in this declaration order,
        /// and Deserialize reads them back in that same order.
        /// </summary>
        public float JoiningTolerance { get; set; }

        public ClosingOption JoinStyle { get; set; }

        public bool IsOverrideElevation { get; set; }

        public float ElevationValue { get; set; }

        /// <summary>
        /// Defaults to a tolerance of 0.01 with ExtendAndTrim closing; elevation override is off and the
        /// elevation is 0.
        /// </summary>
        public TilingJoinOperationInfo()
        {
            this.JoiningTolerance = 0.01f;
            this.JoinStyle = ClosingOption.ExtendAndTrim;
        }

        /// <summary>
        /// Copy the data to data object from the given source.
        /// </summary>
        /// <param name="sourceInfo">The source TilingJoinOperationInfo instance.</param>
        public void Copy(TilingJoinOperationInfo sourceInfo)
        {
            // All four values are copied into this existing instance, so references held to it
            // stay valid.
            this.JoiningTolerance = sourceInfo.JoiningTolerance;
            this.JoinStyle = sourceInfo.JoinStyle;
            this.IsOverrideElevation = sourceInfo.IsOverrideElevation;
            this.ElevationValue = sourceInfo.ElevationValue;
        }

        /// <summary>
        /// Serialize the tiling join operation object to the provided BinaryWriter input.
        /// </summary>
        /// <param name="writer">The BinaryWriter object.</param>
        public void Serialize(BinaryWriter writer)
        {
            // The field order here must match Deserialize: tolerance, the int cast of JoinStyle,
            // the override flag, then the elevation.
            writer.Write(this.JoiningTolerance);
            writer.Write((int)this.JoinStyle);
            writer.Write(this.IsOverrideElevation);
            writer.Write(this.ElevationValue);
        }

        /// <summary>
        /// Deserialize the tiling join operation object using the given BinaryReader input.
        /// </summary>
        /// <param name="reader">The BinaryReader object.</param>
        public void Deserialize(BinaryReader reader)
        {
            this.JoiningTolerance = reader.ReadSingle();
            this.JoinStyle = (ClosingOption)reader.ReadInt32();
            this.IsOverrideElevation = reader.ReadBoolean();
            this.ElevationValue = reader.ReadSingle();
        }
    }
}
