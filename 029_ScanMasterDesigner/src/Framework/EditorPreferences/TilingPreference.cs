/*
 * Holds the tiling tab's preference values and moves them to and from XML. These are the hatch
 * flag and script paths in a TilingPostProcessData, the cell layout in a TilingGridBase, two
 * dialog flags and a list of per-row name lists. The constructor builds these containers and then
 * fills them through LoadDefaults, which takes cell sizes from the application preference's
 * default unit. SaveToXml writes one child element per value under a new element appended to the
 * editor preferences node, with row names as a nested element tree. LoadFromXml starts from a
 * freshly defaulted instance and overwrites whatever matching elements it finds, so each element
 * name used when saving must match the one tested when loading.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Ixtador.Framework;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.Tiling;
using System.Xml.XPath;

namespace ScanMasterDesigner.Framework.EditorPreferences
{
    /// <summary>
    /// Preferences efaults for tiling tab.
    /// </summary>
    public class TilingPreference
    {
        /// <summary>
        /// Kept so LoadDefaults can read the application default unit when it derives cell sizes.
        /// </summary>
        private ApplicationPreference appPreference;
        private TilingPostProcessData postPrcessData;
        /// <summary>
        /// Starts as a LinearCellTilingGrid; LoadFromXml may replace it with another grid type,
        /// which also discards any cell grid values set on the previous instance.
        /// </summary>
        private TilingGridBase tilingGrid;
        private Boolean showInitializeTilingWindow;
        private Boolean dontShowReTilingConfirmationWindow;
        /// <summary>
        /// Outer list has one entry per row and inner list the candidate names for that row;
        /// LoadDefaults gives each row two names, while a loaded file may hold any count per row.
        /// </summary>
        private IList<IList<string>> rowFriendlyNames;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="applicationPreference">Preference node</param>
        public TilingPreference(ApplicationPreference applicationPreference)
        {
            this.appPreference = applicationPreference;
            this.RowFriendlyNames = new List<IList<string>>();
            this.PostPrcessData = new TilingPostProcessData();
            this.TilingGrid = new LinearCellTilingGrid();
            // The three assignments above must come first: LoadDefaults reads appPreference,
            // dereferences TilingGrid.CellGridInfo and clears RowFriendlyNames, and each of these
            // would throw on null.
            this.LoadDefaults();
        }

        /// <summary>
        /// Get or set the tiling post process data. This is used to configure various scripts.
        /// </summary>
        public TilingPostProcessData PostPrcessData
        {
            get
            {
                return this.postPrcessData;
            }

            set
            {
                this.postPrcessData = value;
            }
        }

        /// <summary>
        /// Gets or sets the tiling grid to which the information is associated
        /// </summary>
        public TilingGridBase TilingGrid
        {
            get
            {
                return this.tilingGrid;
            }

            set
            {
                this.tilingGrid = value;
            }
        }
        
        /// <summary>
        /// Gets or sets Boolean value whether to show Initialize Tiling window or not.
        /// </summary>
        public Boolean ShowInitializeTilingWindow
        {
            get
            {
                return this.showInitializeTilingWindow;
            }

            set
            {
                this.showInitializeTilingWindow = value;
            }
        }

        /// <summary>
        /// Gets or sets Boolean value whether to show Retile Confirmation window or not.
        /// </summary>
        public Boolean DontShowReTilingConfirmationWindow
        {
            get
            {
                return this.dontShowReTilingConfirmationWindow;
            }

            set
            {
                this.dontShowReTilingConfirmationWindow = value;
            }
        }

        /// <summary>
        /// Gets or sets list of posible names for rows from 1, 2, and so on.
        /// </summary>
        public IList<IList<string>> RowFriendlyNames
        {
            get
            {
                return this.rowFriendlyNames;
            }

            // Replacing the list is allowed, but a null value makes LoadDefaults and LoadRowNames
            // throw because both call Clear on it.
            set
            {
                this.rowFriendlyNames = value;
            }
        }

        /// <summary>
        /// Helper method to set the passed in element value to passed inner text
        /// </summary>
        /// <param name="xmlDocument"> Xml document</param>
        /// <param name="parentNode">XML element</param>
        /// <param name="nodeName">Name of the node to be created</param>
        /// <param name="innerText">Inner text to be set for the node.</param>
        private static void SetElementValue(XmlDocument xmlDocument, XmlElement parentNode, string nodeName, string innerText)
        {
            XmlElement element = null;

            // The element is created by xmlDocument so that it belongs to the same document as
            // parentNode; appending a node owned by a different document throws.
            element = xmlDocument.CreateElement(nodeName);
            element.InnerText = innerText;
            XmlNode tmpNode = parentNode.AppendChild(element);
        }

        /// <summary>
        /// Resets all the information to defaults.
        /// </summary>
        public void LoadDefaults()
        {
            Single sgUnitsPerInch = 0;
            String rowName = null;
            Unit appDefaultUnit = null;
            List<String> oneRowNames = null;
            String text = null;

            // Each dialog flag becomes true whenever the looked-up integer is nonzero.
            this.ShowInitializeTilingWindow = global::A.IDL.A(16052) != 0;
            this.DontShowReTilingConfirmationWindow = global::A.IDL.A(16056) != 0;
            appDefaultUnit = this.appPreference.ApplicationDefaultUnit;
            // Cell sizes are in the application's default unit: height is the number of custom
            // units per inch, and width is that same number scaled by a looked-up factor. For
            // example, a unit with 25.4 units per inch gives a cell height of 25.4.
            sgUnitsPerInch = appDefaultUnit.CustomUnitsPerInch;

            // Defaults go into the current grid's CellGridInfo, so they only affect the grid in
            // place right now; a grid assigned later starts from its own values.
            this.TilingGrid.CellGridInfo.Rows = global::A.IDL.A(16060);
            this.TilingGrid.CellGridInfo.Columns = global::A.IDL.A(16064);
            this.TilingGrid.CellGridInfo.CellWidthValue = sgUnitsPerInch * global::A.IDL.afx(16068);
            this.TilingGrid.CellGridInfo.CellHeightValue = sgUnitsPerInch;
            this.TilingGrid.CellGridInfo.CellWidthPercentage = global::A.IDL.afx(16072);
            this.TilingGrid.CellGridInfo.CellHeightPercentage = global::A.IDL.afx(16076);
            this.TilingGrid.CellGridInfo.CellArrangeMode = (CellArrangeMode)global::A.IDL.A(16080);
            this.TilingGrid.CellGridInfo.Mode = (TilingMode)global::A.IDL.A(16084);
            this.TilingGrid.CellGridInfo.GridGap = global::A.IDL.afx(16088);

            // The existing list is cleared rather than replaced, so anyone holding the
            // RowFriendlyNames reference sees the new defaults.
            this.RowFriendlyNames.Clear();
            rowName = global::A.HDL.A(57446);
            // Each pass creates one row entry with two names built from the same prefix and the
            // counter. The first name uses i; i is then advanced inside the body before the second
            // name, and the loop step advances it again. As long as both increments are positive,
            // the counters used across rows never repeat.
            for (Int32 i = global::A.IDL.A(16092); i < global::A.IDL.A(16104); i += global::A.IDL.A(16100))
            {
                oneRowNames = new List<String>();
                this.RowFriendlyNames.Add(oneRowNames);
                text = rowName + i.ToString();
                oneRowNames.Add(text);
                i += global::A.IDL.A(16096);
                text = rowName + i.ToString();
                oneRowNames.Add(text);
            }

        }

        /// <summary>
        /// Method to save Common editor preferences to XML file.
        /// </summary>
        /// <param name="xmlDoc">XML File to be saved.</param>
        /// <param name="editorPreferencesNode">Root node under which all child nodes must be written, preference specific to this module name.</param>
        public void SaveToXml(IXPathNavigable xmlDoc, XmlElement editorPreferencesNode)
        {
            XmlDocument xmlDocument = null;
            XmlElement tilingElement = null;
            CellGridInfo gridInfo = null;
            XmlElement rowNamesNode = null;
            RectangularCellTilingGrid rectGrid = null;

            // xmlDoc must actually be an XmlDocument; any other IXPathNavigable makes this cast
            // null and the next line throw.
            xmlDocument = xmlDoc as XmlDocument;
            // All tiling values go under one new element appended to editorPreferencesNode;
            // calling SaveToXml twice on the same node appends a second such element instead of
            // replacing the first.
            tilingElement = xmlDocument.CreateElement(global::A.HDL.A(5681));
            XmlNode editorNode = editorPreferencesNode.AppendChild(tilingElement);

            // Each value becomes a child element whose name comes from the same lookup LoadFromXml
            // tests, so a key changed here must change there too. XmlConvert writes
            // culture-independent text, such as true or false for Boolean and a dot decimal
            // separator for Single, which the matching XmlConvert parse calls read back.
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57473), System.Xml.XmlConvert.ToString(this.PostPrcessData.ReApplyHatchForClosedShapes));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57528), this.PostPrcessData.PreTileScriptFilePath);
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57571), this.PostPrcessData.PostTileScriptFilePath);
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57616), this.PostPrcessData.PreCellScriptFilePath);
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57659), this.PostPrcessData.PostCellScriptFilePath);
            gridInfo = this.TilingGrid.CellGridInfo;
            // Grid type is written before every CellGridInfo value because LoadFromXml replaces
            // the whole grid when it meets this element, and values read earlier would land on the
            // discarded grid. Enums are stored as their integer values, so renumbering them
            // changes the meaning of saved files.
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57704), System.Xml.XmlConvert.ToString((Int32)this.TilingGrid.TilingGridType));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57721), System.Xml.XmlConvert.ToString((Int32)gridInfo.Mode));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57730), System.Xml.XmlConvert.ToString(gridInfo.Rows));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57739), System.Xml.XmlConvert.ToString(gridInfo.Columns));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57754), System.Xml.XmlConvert.ToString(gridInfo.CellWidthValue));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57783), System.Xml.XmlConvert.ToString(gridInfo.CellHeightValue));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57814), System.Xml.XmlConvert.ToString(gridInfo.CellWidthPercentage));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57853), System.Xml.XmlConvert.ToString(gridInfo.CellHeightPercentage));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57894), System.Xml.XmlConvert.ToString((Int32)gridInfo.CellArrangeMode));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57925), System.Xml.XmlConvert.ToString(gridInfo.GridGap));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57940), System.Xml.XmlConvert.ToString(this.ShowInitializeTilingWindow));
            SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(57993), System.Xml.XmlConvert.ToString(this.DontShowReTilingConfirmationWindow));

            // Row names are stored on three levels: one container element, one child per row, and
            // one grandchild per name holding the name as text; LoadRowNames walks the same shape.
            rowNamesNode = xmlDocument.CreateElement(global::A.HDL.A(58062));
            XmlNode tmpNode = tilingElement.AppendChild(rowNamesNode);
            foreach (IList<String> oneRowName in this.RowFriendlyNames)
            {
                XmlElement oneRowNameNode = xmlDocument.CreateElement(global::A.HDL.A(58087));
                XmlNode tmpOneRowNode = rowNamesNode.AppendChild(oneRowNameNode);
                foreach (String name in oneRowName)
                {
                    XmlElement oneCell = xmlDocument.CreateElement(global::A.HDL.A(58104));
                    oneCell.InnerText = name;
                    XmlNode tmpOneCellNode = oneRowNameNode.AppendChild(oneCell);
                }
            }

            // The two editability flags exist only on RectangularCellTilingGrid, so other grid
            // types omit these elements and LoadFromXml never sets them.
            rectGrid = this.TilingGrid as RectangularCellTilingGrid;
            if (rectGrid != null)
            {
                SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(58121), System.Xml.XmlConvert.ToString(rectGrid.IsColumnSizeEditable));
                SetElementValue(xmlDocument, tilingElement, global::A.HDL.A(58162), System.Xml.XmlConvert.ToString(rectGrid.IsRowSizeEditable));
            }
        }

        /// <summary>
        /// Method to load preference values from XML file.
        /// </summary>
        /// <param name="rootNode">Root node containing all preference value.</param>
        /// <param name="applicationPreference">Preference node.</param>
        /// <returns>Returns editor preference.</returns>
        public static TilingPreference LoadFromXml(XmlNode rootNode, ApplicationPreference applicationPreference)
        {
            TilingPreference command = null;

            // Starting from a constructed instance means every element absent from rootNode keeps
            // the value LoadDefaults gave it.
            command = new TilingPreference(applicationPreference);
            // Children are read in document order, and later elements overwrite earlier ones, so a
            // duplicated element keeps its last value. Whitespace, comments and other non-element
            // nodes are skipped, and element names that match no branch are ignored.
            for (Int32 nodeIndex = global::A.IDL.A(16164); nodeIndex < rootNode.ChildNodes.Count; nodeIndex += global::A.IDL.A(16288))
            {
                XmlNode node = rootNode.ChildNodes[nodeIndex];
                if (node.NodeType != System.Xml.XmlNodeType.Element)
                {
                    continue;
                }

                String nodeName = node.Name;
                if (nodeName == global::A.HDL.A(57473))
                {
                    // XmlConvert parse calls throw FormatException on text they cannot read, which
                    // aborts the whole load rather than skipping the bad element.
                    command.PostPrcessData.ReApplyHatchForClosedShapes = System.Xml.XmlConvert.ToBoolean(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57528))
                {
                    command.PostPrcessData.PreTileScriptFilePath = node.InnerText;
                }
                else if (nodeName == global::A.HDL.A(57571))
                {
                    command.PostPrcessData.PostTileScriptFilePath = node.InnerText;
                }
                else if (nodeName == global::A.HDL.A(57616))
                {
                    command.PostPrcessData.PreCellScriptFilePath = node.InnerText;
                }
                else if (nodeName == global::A.HDL.A(57659))
                {
                    command.PostPrcessData.PostCellScriptFilePath = node.InnerText;
                }
                else if (nodeName == global::A.HDL.A(57704))
                {
                    // An integer that matches none of the three grid types leaves the current grid
                    // unchanged. A known type creates a new grid, which drops any cell grid values
                    // already read and the defaults LoadDefaults wrote; this is why SaveToXml
                    // writes this element before them.
                    TilingGridType gridType = (TilingGridType)System.Xml.XmlConvert.ToInt32(node.InnerText);
                    if (gridType == TilingGridType.LinearCell)
                    {
                        command.TilingGrid = new LinearCellTilingGrid();
                    }
                    else if (gridType == TilingGridType.RectangularCell)
                    {
                        command.TilingGrid = new RectangularCellTilingGrid();
                    }
                    else if (gridType == TilingGridType.Mosaic)
                    {
                        command.TilingGrid = new MosaicCellTilingGrid();
                    }
                }
                else if (nodeName == global::A.HDL.A(57721))
                {
                    command.TilingGrid.CellGridInfo.Mode = (TilingMode)System.Xml.XmlConvert.ToInt32(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57730))
                {
                    command.TilingGrid.CellGridInfo.Rows = System.Xml.XmlConvert.ToInt32(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57739))
                {
                    command.TilingGrid.CellGridInfo.Columns = System.Xml.XmlConvert.ToInt32(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57754))
                {
                    command.TilingGrid.CellGridInfo.CellWidthValue = System.Xml.XmlConvert.ToSingle(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57783))
                {
                    command.TilingGrid.CellGridInfo.CellHeightValue = System.Xml.XmlConvert.ToSingle(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57814))
                {
                    command.TilingGrid.CellGridInfo.CellWidthPercentage = System.Xml.XmlConvert.ToSingle(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57853))
                {
                    command.TilingGrid.CellGridInfo.CellHeightPercentage = System.Xml.XmlConvert.ToSingle(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57894))
                {
                    command.TilingGrid.CellGridInfo.CellArrangeMode = (CellArrangeMode)System.Xml.XmlConvert.ToInt32(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57925))
                {
                    command.TilingGrid.CellGridInfo.GridGap = System.Xml.XmlConvert.ToSingle(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57940))
                {
                    command.ShowInitializeTilingWindow = System.Xml.XmlConvert.ToBoolean(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(57993))
                {
                    command.DontShowReTilingConfirmationWindow = System.Xml.XmlConvert.ToBoolean(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(58062))
                {
                    // Loaded row names replace the defaults entirely rather than merging with
                    // them.
                    LoadRowNames(node, command);
                }
                else if (nodeName == global::A.HDL.A(58121))
                {
                    // Skipped when the grid read so far is not rectangular, so this flag only
                    // takes effect if the grid type element came earlier in the file.
                    RectangularCellTilingGrid rectGrid = command.TilingGrid as RectangularCellTilingGrid;
                    if (rectGrid == null)
                    {
                        continue;
                    }

                    rectGrid.IsColumnSizeEditable = System.Xml.XmlConvert.ToBoolean(node.InnerText);
                }
                else if (nodeName == global::A.HDL.A(58162))
                {
                    // Same rule as the column flag: ignored unless the current grid is a
                    // RectangularCellTilingGrid.
                    RectangularCellTilingGrid rectTilingGrid = command.TilingGrid as RectangularCellTilingGrid;
                    if (rectTilingGrid != null)
                    {
                        rectTilingGrid.IsRowSizeEditable = System.Xml.XmlConvert.ToBoolean(node.InnerText);
                    }
                }
            }

            return command;
        }

        /// <summary>
        /// This is called to load the editable row names from the preference file ti row name list.
        /// </summary>
        /// <param name="rowNamesNode">XML node contains editable row names.</param>
        /// <param name="preference">preference object</param>
        private static void LoadRowNames(XmlNode rowNamesNode, TilingPreference preference)
        {
            List<String> oneRowNames = null;
            XmlNode oneRowNode = null;
            XmlNode oneCellNode = null;

            // Clearing first means an empty container element leaves no row names at all, rather
            // than keeping the defaults.
            preference.RowFriendlyNames.Clear();
            // Each child of the container adds one row entry in document order before its own
            // children are read, so a row with no name elements still yields an empty list.
            for (Int32 i = global::A.IDL.A(16292); i < rowNamesNode.ChildNodes.Count; i += global::A.IDL.A(16308))
            {
                oneRowNames = new List<String>();
                preference.RowFriendlyNames.Add(oneRowNames);
                oneRowNode = rowNamesNode.ChildNodes[i];
                for (Int32 j = global::A.IDL.A(16296); j < oneRowNode.ChildNodes.Count; j += global::A.IDL.A(16304))
                {
                    oneCellNode = oneRowNode.ChildNodes[j];
                    // Only element grandchildren contribute names; text and comment nodes inside a
                    // row are dropped.
                    if (oneCellNode.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        oneRowNames.Add(oneCellNode.InnerText);
                    }
                }
            }
        }

        /// <summary>
        /// This is called to load the cell names of mosaic cell grids from the preference file to cell name list.
        /// </summary>
        /// <param name="cellNamesNode">Cell names of mosaic cell grids.</param>
        /// <param name="preference">preference object</param>
        private static void LoadMosaicCellNames(XmlNode cellNamesNode, TilingPreference preference)
        {
            // Does nothing unless the current grid reports the Mosaic type; the cast below depends
            // on that type being a MosaicCellTilingGrid instance.
            if (preference.TilingGrid.TilingGridType == TilingGridType.Mosaic)
            {
                MosaicCellTilingGrid grid = preference.TilingGrid as MosaicCellTilingGrid;
                // Existing cell names are cleared first, then the text of each element child is
                // appended in document order; non-element children are skipped.
                grid.CellFriendlyNames.Clear();
                for (Int32 i = global::A.IDL.A(16316); i < cellNamesNode.ChildNodes.Count; i += global::A.IDL.A(16324))
                {
                    XmlNode oneCellNode = cellNamesNode.ChildNodes[i];
                    if (oneCellNode.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        grid.CellFriendlyNames.Add(oneCellNode.InnerText);
                    }
                }
            }
        }
    }
}
