/*
 * Describes where a tile scan starts and which way it runs, and turns that into a per-cell scan
 * index for a grid. GetCellIndexes picks one of four corner builders from StartingCell, and each
 * builder fills a [row][col] jagged array with the position each cell takes in the scan.
 * GetScanningOrderAsList can then flatten such an array column by column. Changing the start cell
 * or the direction through the properties clears the IsCustomized flag, which only SetCustomized
 * raises again; Clone, Serialize and Deserialize carry the flag along with the two settings.
 */
using System.Collections.Generic;
using System.Collections;
using Ixtador.Framework.DataStructures;
using System.IO;

namespace ScanMaster.Data.Automation.Tiling
{
    #region CellScanInfo

    public class CellScanInfo
    {
        #region Private Member Variables
        CellScanDirection cellScanDirection;
        StartingCell startingCell;
        /// <summary>
        /// Set by SetCustomized and cleared whenever StartingCell or CellScanDirection is assigned
        /// through its property; a direct field write, as in the constructors and Deserialize,
        /// leaves it alone.
        /// </summary>
        bool isCustomized;
        #endregion

        #region Public Properties
        public bool IsCustomized
        {
            get { return isCustomized; }
            set { isCustomized = value; }
        }
        public CellScanDirection CellScanDirection
        {
            get
            {
                return cellScanDirection;
            }
            set
            {
                cellScanDirection = value;
                // Assigning any value, even the current one, clears the flag.
                isCustomized = false;
            }
        }
        public StartingCell StartingCell
        {
            get
            {
                return startingCell;
            }
            set
            {
                startingCell = value;
                isCustomized = false;
            }
        }

        /// <summary>
        /// This is the only member that raises the flag, so callers must call it after setting
        /// StartingCell and CellScanDirection, since either setter clears it again.
        /// </summary>
        public void SetCustomized()
        {
            isCustomized = true;
        } 
        #endregion

        #region Constructors
        public CellScanInfo()
        {
            // A new instance starts at LowerLeft with a Vertical scan and the flag false.
            startingCell = StartingCell.LowerLeft;
            cellScanDirection = CellScanDirection.Vertical;
        }
        public CellScanInfo(StartingCell startingCell, CellScanDirection cellScanDirection)
        {
            // The fields are written directly, so IsCustomized keeps its default false.
            this.startingCell = startingCell;
            this.cellScanDirection = cellScanDirection;
        } 
        #endregion

        #region Private Static Functions
        /// <summary>
        /// Flattens a [row][col] index array column by column: entry k comes from row k % rowCount,
        /// column k / rowCount. For the 2-row, 3-column Horizontal array {{0,1,2},{3,4,5}} the
        /// result is 0,3,1,4,2,5. The array needs at least rowCount rows of colCount entries or the
        /// indexing throws, and zero in either count gives an empty list.
        /// </summary>
        public static IList<int> GetScanningOrderAsList(int[][] tileScanningOrder, int rowCount, int colCount)
        {
            List<int> scanningOrder = new List<int>();
            for (int col = 0; col < colCount; col++)
            {
                for (int row = 0; row < rowCount; row++)
                {
                    scanningOrder.Add(tileScanningOrder[row][col]);
                }
            }
            return scanningOrder;
        }
        
        /// <summary>
        /// Dispatches on the start corner; LowerLeft, and any StartingCell value not named in the
        /// switch, falls through to the lower-left builder. The arguments come columns first, then
        /// rows, while the result is indexed [row][col].
        /// </summary>
        public static int[][] GetCellIndexes(int columnCount, int rowCount, CellScanInfo cellScanInfo)
        {
            switch (cellScanInfo.StartingCell)
            {
                case StartingCell.LowerRight:
                    return GetIndexListForLowerRight(columnCount, rowCount, cellScanInfo.CellScanDirection);
                case StartingCell.UpperLeft:
                    return GetIndexListForUpperLeft(columnCount, rowCount, cellScanInfo.CellScanDirection);
                case StartingCell.UpperRight:
                    return GetIndexListForUpperRight(columnCount, rowCount, cellScanInfo.CellScanDirection);
            }
            return GetIndexListForLowerLeft(columnCount, rowCount, cellScanInfo.CellScanDirection);
        }
        /// <summary>
        /// The base layout, with index 0 at [0][0]. Each matched direction numbers every cell
        /// exactly once from 0 to rowCount*columnCount-1, a direction not in the switch leaves
        /// every entry 0, and rowCount 0 returns an empty array.
        /// </summary>
        private static int[][] GetIndexListForLowerLeft(int columnCount, int rowCount, CellScanDirection direction)
        {
            // Every row is allocated before the switch so each case can write any cell; the loop
            // order inside a case does not change the result, only the formula does.
            int[][] cellIndexArr = new int[rowCount][];
            for (int i = 0; i < rowCount; i++)
            {
                cellIndexArr[i] = new int[columnCount];
            }

            switch (direction)
            {
                case CellScanDirection.HorizontalSerpentine:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                // Even rows count left to right and odd rows right to left: with 2
                                // rows and 3 columns, row 0 gets 0,1,2 and row 1 gets 5,4,3, so
                                // the scan turns at the end of each row.
                                if (row % 2 == 0)
                                    cellIndexArr[row][col] = (row * columnCount) + col;
                                else//odd line
                                    cellIndexArr[row][col] = (row * columnCount) + ((columnCount - 1) - col);
                            }
                        }
                        break;
                    }
                case CellScanDirection.VerticalSerpentine:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                // The same idea by columns: the index is col*rowCount + row on
                                // even columns and col*rowCount + (rowCount-1-row) on odd ones.
                                // With 2 rows and 3 columns, column 1 holds 3 at row 0 and 2 at
                                // row 1.
                                if (col % 2 == 0)//even line
                                    cellIndexArr[row][col] = (col * rowCount) + (row);
                                else//odd line
                                    cellIndexArr[row][col] = (col * rowCount) + ((rowCount - 1) - row);
                            }
                        }
                        break;
                    }
                case CellScanDirection.Horizontal:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                // Row-major numbering: 2 rows by 3 columns gives {0,1,2},{3,4,5}.
                                cellIndexArr[row][col] = (row * columnCount) + col;
                            }
                        }
                        break;
                    }
                case CellScanDirection.Vertical:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                // Column-major numbering: 2 rows by 3 columns gives
                                // {0,2,4},{1,3,5}.
                                cellIndexArr[row][col] = (col * rowCount) + (row);
                            }
                        }
                        break;
                    }
            }
            return cellIndexArr;
        }
        /// <summary>
        /// Mirrors the lower-left layout across the columns: every formula uses modifiedCol =
        /// columnCount-1-col in place of col, so index 0 lands at [0][columnCount-1]. With 3
        /// columns, col 2 maps to modifiedCol 0.
        /// </summary>
        private static int[][] GetIndexListForLowerRight(int columnCount, int rowCount, CellScanDirection direction)
        {
            int[][] cellIndexArr = new int[rowCount][];
            for (int i = 0; i < rowCount; i++)
            {
                cellIndexArr[i] = new int[columnCount];
            }

            switch (direction)
            {
                case CellScanDirection.HorizontalSerpentine:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                int modifiedCol = (columnCount - 1) - col;
                                if (row % 2 == 0)//even line
                                    cellIndexArr[row][col] = (row * columnCount) + modifiedCol;
                                else//odd line
                                    cellIndexArr[row][col] = (row * columnCount) + ((columnCount - 1) - modifiedCol);
                            }
                        }
                        break;
                    }
                case CellScanDirection.VerticalSerpentine:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                int modifiedCol = (columnCount - 1) - col;
                                // Parity is taken on the mirrored column, so the first column
                                // scanned (the last array column, modifiedCol 0) runs with row
                                // increasing, as column 0 does in the lower-left layout.
                                if (modifiedCol % 2 == 0)//even line
                                    cellIndexArr[row][col] = (modifiedCol * rowCount) + (row);
                                else//odd line
                                    cellIndexArr[row][col] = (modifiedCol * rowCount) + ((rowCount - 1) - row);
                            }
                        }
                        break;
                    }
                case CellScanDirection.Horizontal:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                int modifiedCol = (columnCount - 1) - col;
                                cellIndexArr[row][col] = (row * columnCount) + modifiedCol;
                            }
                        }
                        break;
                    }
                case CellScanDirection.Vertical:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                int modifiedCol = (columnCount - 1) - col;
                                cellIndexArr[row][col] = (modifiedCol * rowCount) + (row);
                            }
                        }
                        break;
                    }
            }
            return cellIndexArr;
        }
        /// <summary>
        /// Mirrors the lower-left layout across the rows with modifiedRow = rowCount-1-row, so
        /// index 0 lands at [rowCount-1][0]. For 2 rows and 3 columns, Horizontal gives
        /// {3,4,5},{0,1,2}.
        /// </summary>
        private static int[][] GetIndexListForUpperLeft(int columnCount, int rowCount, CellScanDirection direction)
        {
            int[][] cellIndexArr = new int[rowCount][];
            for (int i = 0; i < rowCount; i++)
            {
                cellIndexArr[i] = new int[columnCount];
            }

            switch (direction)
            {
                case CellScanDirection.HorizontalSerpentine:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                // Parity follows the mirrored row, so the last array row, which
                                // holds index 0, runs left to right.
                                if (modifiedRow % 2 == 0)//even line
                                    cellIndexArr[row][col] = (modifiedRow * columnCount) + col;
                                else//odd line
                                    cellIndexArr[row][col] = (modifiedRow * columnCount) + ((columnCount - 1) - col);
                            }
                        }
                        break;
                    }
                case CellScanDirection.VerticalSerpentine:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                // Here the column is not mirrored, so parity stays on col while
                                // the row order flips: on even columns the smallest index of that
                                // column sits in the last array row, and on odd columns it sits in
                                // row 0.
                                if (col % 2 == 0)//even line
                                    cellIndexArr[row][col] = (col * rowCount) + modifiedRow;
                                else//odd line
                                    cellIndexArr[row][col] = (col * rowCount) + ((rowCount - 1) - modifiedRow);
                            }
                        }
                        break;
                    }
                case CellScanDirection.Horizontal:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                cellIndexArr[row][col] = (modifiedRow * columnCount) + col;
                            }
                        }
                        break;
                    }
                case CellScanDirection.Vertical:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                cellIndexArr[row][col] = (col * rowCount) + modifiedRow;
                            }
                        }
                        break;
                    }
            }
            return cellIndexArr;
        }
        /// <summary>
        /// Mirrors both axes, so index 0 lands at [rowCount-1][columnCount-1]. For 2 rows and 3
        /// columns, Horizontal gives {5,4,3},{2,1,0}.
        /// </summary>
        private static int[][] GetIndexListForUpperRight(int columnCount, int rowCount, CellScanDirection direction)
        {
            int[][] cellIndexArr = new int[rowCount][];
            for (int i = 0; i < rowCount; i++)
            {
                cellIndexArr[i] = new int[columnCount];
            }

            switch (direction)
            {
                case CellScanDirection.HorizontalSerpentine:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                int modifiedCol = (columnCount - 1) - col;
                                // Parity uses the mirrored row, and odd mirrored rows undo the
                                // column mirror, since (columnCount-1)-modifiedCol equals col.
                                if (modifiedRow % 2 == 0)//even line
                                    cellIndexArr[row][col] = (modifiedRow * columnCount) + modifiedCol;
                                else//odd line
                                    cellIndexArr[row][col] = (modifiedRow * columnCount) + ((columnCount - 1) - modifiedCol);
                            }
                        }
                        break;
                    }
                case CellScanDirection.VerticalSerpentine:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                int modifiedCol = (columnCount - 1) - col;
                                // Since (rowCount-1)-modifiedRow equals row, the index grows with
                                // the array row on odd mirrored columns.
                                if (modifiedCol % 2 == 0)//even line
                                    cellIndexArr[row][col] = (modifiedCol * rowCount) + modifiedRow;
                                else//odd line
                                    cellIndexArr[row][col] = (modifiedCol * rowCount) + ((rowCount - 1) - modifiedRow);
                            }
                        }
                        break;
                    }
                case CellScanDirection.Horizontal:
                    {
                        for (int row = 0; row < rowCount; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                int modifiedCol = (columnCount - 1) - col;
                                cellIndexArr[row][col] = (modifiedRow * columnCount) + modifiedCol;
                            }
                        }
                        break;
                    }
                case CellScanDirection.Vertical:
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                int modifiedRow = (rowCount - 1) - row;
                                int modifiedCol = (columnCount - 1) - col;
                                cellIndexArr[row][col] = (modifiedCol * rowCount) + modifiedRow;
                            }
                        }
                        break;
                    }
            }
            return cellIndexArr;
        } 
        #endregion

        #region Public Functions
        /// <summary>
        /// The object initializer runs in order: the CellScanDirection setter clears the flag, and
        /// the later isCustomized assignment restores the source value. Moving that assignment
        /// earlier would lose a customized state.
        /// </summary>
        public CellScanInfo Clone()
        {
            return new CellScanInfo { startingCell = this.startingCell, CellScanDirection = this.cellScanDirection, isCustomized = this.isCustomized };
        }
        /// <summary>
        /// Writes the start cell, the direction and the flag as int, int, bool. Deserialize reads
        /// the same sequence into the fields directly, so loading does not clear the flag.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write((int)startingCell);
            writer.Write((int)cellScanDirection);
            writer.Write(isCustomized);
        }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            startingCell = (StartingCell)reader.ReadInt32();
            cellScanDirection = (CellScanDirection)reader.ReadInt32();
            isCustomized = reader.ReadBoolean();
        } 
        #endregion
    }
    #endregion
}
