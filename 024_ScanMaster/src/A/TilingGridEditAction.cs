namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Snap;
    using Ixtador.Framework;
    using Ixtador.Framework.DataStructures;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Util;
    using ScanMaster;
    using ScanMaster.Automation.Tiling;
    using ScanMaster.Data.Automation.Tiling;
    using ScanMaster.Data.Project;
    using ScanMaster.UndoRedo;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Hardware;
    using ScanMasterDesigner.Framework.UsersAndGroups;

    /// <summary>
    /// Edit action for the tiling grid
    /// </summary>
    internal partial class TilingGridEditAction : IAction
    {
        private enum EditMode
        {
            /// <summary>
            /// No operation in progress
            /// </summary>
            None = 0,

            /// <summary>
            /// On dragging the vertex
            /// </summary>
            VertexDrag = 1,

            /// <summary>
            /// On hover on the line
            /// </summary>
            LineHover = 2,

            /// <summary>
            /// On joining the vertices
            /// </summary>
            VertexJoin = 3,

            /// <summary>
            /// On editing cell order.
            /// </summary>
            CellOrderEdit = 4,

            /// <summary>
            /// On dragging the whole grid
            /// </summary>
            GridMove = 5,
        }

        private enum PointGettingMode
        {
            /// <summary>
            /// not selected point yet
            /// </summary>
            NotSelected = 0,

            /// <summary>
            /// already got the start point
            /// </summary>
            StartPointSelected = 1,

            /// <summary>
            /// editing
            /// </summary>
            Editing = 2,
        }

        /// <summary>
        /// Working copy of the tiling grid
        /// </summary>
        private ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid editingGrid;

        /// <summary>
        /// Tiling automation object
        /// </summary>
        private ScanMaster.Data.Automation.Tiling.TilingAutomationObject tilingAutomationObject;

        /// <summary>
        /// Canvas
        /// </summary>
        private ICanvas canvas;

        /// <summary>
        /// Laser id
        /// </summary>
        private int laserId;

        /// <summary>
        /// Action receiver
        /// </summary>
        private IActionReceiver actionReceiver;

        private IScanProjectContext projectEditor;

        private ContextMenuItemInfo breakLineMenu;

        private ContextMenuItemInfo joinVertexMenu;

        private ContextMenuItemInfo deleteLineMenu;

        private ContextMenuItemInfo deleteVertexMenu;

        /// <summary>
        /// Menu for the cell scan order
        /// </summary>
        private ContextMenuItemInfo cellScanMenu;

        private ContextMenuItemInfo moveXYTableMenu;

        private ContextMenuItemInfo cellNumbersMenu;

        /// <summary>
        /// Current edit mode
        /// </summary>
        private EditMode editMode;

        /// <summary>
        /// Selected edge
        /// </summary>
        private HalfEdge selectedEdge;

        /// <summary>
        /// The selected vertex
        /// </summary>
        private HEVertex selectedVertex;

        /// <summary>
        /// The hover vertex
        /// </summary>
        private HEVertex hoverVertex;

        /// <summary>
        /// Location where the dragging started
        /// </summary>
        private IxtadorPoint dragStartPoint;

        /// <summary>
        /// Current location of the dragging
        /// </summary>
        private IxtadorPoint dragCurrentPoint;

        /// <summary>
        /// Face number of the dragged cell
        /// </summary>
        private int draggedFaceNumber;

        /// <summary>
        /// Selected cell number
        /// </summary>
        private int selectedCellNumber;

        /// <summary>
        /// Tiling controller
        /// </summary>
        private PartSizeTilingPanelVM tilingController;

        /// <summary>
        /// Mouse click coordinates
        /// </summary>
        private IxtadorPoint clickLocation;

        /// <summary>
        /// Point get action mode - 1. Temporarily do not select anything / 2 Start point selection complete / 3 editing
        /// </summary>
        private PointGettingMode pointGettingMode;

        /// <summary>
        /// Vertices which can be joined with the base vertex
        /// </summary>
        private List<HEVertex> joinCandidates;

        /// <summary>
        /// Point getting action
        /// </summary>
        private PointGettingAction pointGettingAction;

        /// <summary>
        /// True if the cell numbers are shown
        /// </summary>
        private bool showCellNumbers = true;

        /// <summary>
        /// Vertex target for joining
        /// </summary>
        private HEVertex joinBaseVertex;

        /// <summary>
        /// Initializes a new instance of the <see cref="TilingGridEditAction"/> class.
        /// </summary>
        /// <param name="controller">The tiling controller</param>
        /// <param name="editor">The project editor</param>
        /// <param name="targetCanvas">The canvas</param>
        /// <param name="ownerLaserId">The laser id</param>
        public TilingGridEditAction(PartSizeTilingPanelVM controller, IScanProjectContext editor, ICanvas targetCanvas, int ownerLaserId)
        {
            tilingAutomationObject = controller.TilingAutomationObject;
            tilingController = controller;
            projectEditor = editor;
            ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid grid = tilingAutomationObject.TilingGrid as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;
            // A grid that is not already a mosaic grid is converted from the rectangular grid and
            // written back, so the rest of this class can assume a MosaicCellTilingGrid.
            if (grid == null)
            {
                grid = RectangularCellTilingGridHelper.ConvertToMosaic(tilingAutomationObject.TilingGrid as ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid);
                tilingAutomationObject.TilingGrid = grid;
            }

            // Edits go to a clone, so the grid on the automation object changes only when
            // SaveHistory stores a new clone of this working copy.
            editingGrid = grid.Clone() as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;
            canvas = targetCanvas;
            laserId = ownerLaserId;
            editMode = EditMode.None;
            pointGettingMode = PointGettingMode.NotSelected;
        }

        /// <summary>
        /// The edit action's result notification event
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Gets or sets a value indicating whether the cell numbers are shown
        /// </summary>
        public bool ShowCellNumbers
        {
            get
            {
                return showCellNumbers;
            }

            set
            {
                showCellNumbers = value;
            }
        }

        /// <summary>
        /// Gets the face number whose central point is at the point
        /// </summary>
        /// <param name="x">X coordinates</param>
        /// <param name="y">Y coordinates</param>
        /// <returns>
        /// face number (Returns 0 if not found)
        /// </returns>
        private int FindFaceByCentralPoint(float x, float y)
        {
            int faceNumber = 0;
            int index = 0;
            // Face 0 is the outer face, so only cells 1 to Count-1 are tested; the loop compares
            // index + 1 against the faces.
            while (index < editingGrid.HalfEdgeStructure.FaceList.Count - 1)
            {
                IxtadorPoint center = HalfEdgeTools.GetCentroid(editingGrid.HalfEdgeStructure.FaceList[index + 1]);
                if (IsNear(x, y, center.X, center.Y))
                {
                    // No break, so when several centres are near the point the last matching face
                    // wins; 0 means no cell centre is near.
                    faceNumber = index + 1;
                }

                index = index + 1;
            }

            return faceNumber;
        }

        /// <summary>
        /// Gets the face number which owns the point
        /// </summary>
        /// <param name="x">X coordinates</param>
        /// <param name="y">Y coordinates</param>
        /// <returns>
        /// face number (Returns 0 if not found)
        /// </returns>
        private int FindFaceContainingPoint(float x, float y)
        {
            int faceNumber = 0;
            int index = 0;
            while (index < editingGrid.HalfEdgeStructure.FaceList.Count - 1)
            {
                // As above, the last face containing the point wins and 0 means the point is in no
                // cell.
                if (editingGrid.HalfEdgeStructure.FaceList[index + 1].IsPointInFace(x, y))
                {
                    faceNumber = index + 1;
                }

                index = index + 1;
            }

            return faceNumber;
        }

        /// <summary>
        /// Checks the point is in the specified area
        /// </summary>
        /// <param name="x">X coordinates</param>
        /// <param name="y">Y coordinates</param>
        /// <param name="compareX">X coordinates for comparison</param>
        /// <param name="compareY">Y coordinates for comparison</param>
        /// <returns>
        /// True if comparison target is in the area.
        /// </returns>
        private bool IsNear(float x, float y, float compareX, float compareY)
        {
            // The tolerance is twice the selection distance and the test is a square box, not a
            // circle; with a selection distance of 3 units a centre at (10,10) matches any point
            // with both offsets under 6.
            float distance = actionReceiver.DistanceToReal(actionReceiver.Environment.SelectionPixelDistance) * 2;
            if (Math.Abs(x - compareX) < distance)
            {
                if (Math.Abs(y - compareY) < distance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the number of edges around the vertex
        /// </summary>
        /// <param name="vertex">The vertex</param>
        /// <returns>
        /// Number of edges around the vertex
        /// </returns>
        private static int CountVertexEdges(HEVertex vertex)
        {
            int count = 0;
            // Rotates around the vertex with Next.Pair; the count is the number of edges that meet
            // at the vertex, and the loop relies on the vertex edge ring being closed.
            HalfEdge firstEdge = vertex.Edge;
            HalfEdge edge = vertex.Edge;
            do
            {
                count = count + 1;
                edge = edge.Next.Pair;
            }
            while (edge != firstEdge);

            return count;
        }

        /// <summary>
        /// Checks whether the part of the face can exist as a polygon
        /// </summary>
        /// <param name="start">The start vertex</param>
        /// <param name="end">The end vertex</param>
        /// <returns>
        /// True if the part of the face can exist as a polygon
        /// </returns>
        private bool CanRemoveVertexBetween(HEVertex start, HEVertex end)
        {
            bool result = true;

            // The triangle is formed by the selected vertex and its two neighbours, which is the
            // area that disappears when the vertex is removed.
            IxtadorPolyline triangle = new IxtadorPolyline();
            triangle.Vertices.Add(new IxtadorPoint(start.X, start.Y));
            triangle.Vertices.Add(new IxtadorPoint(selectedVertex.X, selectedVertex.Y));
            triangle.Vertices.Add(new IxtadorPoint(end.X, end.Y));
            triangle.Closed = true;

            IxtadorPoint[] trianglePoints = new IxtadorPoint[]
            {
                new IxtadorPoint(start.X, start.Y), new IxtadorPoint(selectedVertex.X, selectedVertex.Y),
                new IxtadorPoint(end.X, end.Y)
            };

            // 1 Check if it exists inside this polyline
            foreach (HEVertex vertex in editingGrid.HalfEdgeStructure.VertexList)
            {
                // The three corner vertices are skipped, since they always lie on the triangle.
                if (vertex != selectedVertex)
                {
                    if (vertex != start && vertex != end)
                    {
                        // 1) Check if it is inside the polyline
                        bool inside = PolylineUtil.IsPointInsidePolyline(triangle, new IxtadorPoint(vertex.X, vertex.Y));

                        // 2) Also check if the vertex which can construct the polyline is on the polyline
                        bool onEdge = PolylineUtil.IsPointOnThePolyline(trianglePoints, new IxtadorPoint(vertex.X, vertex.Y));
                        // Any other vertex inside or on the triangle means that removing the
                        // vertex would let the new straight edge cut into another cell.
                        if (inside | onEdge)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the face number which owns the point (It searches even the outer face of the halfedge surface)
        /// </summary>
        /// <param name="x">X coordinates</param>
        /// <param name="y">Y coordinates</param>
        /// <returns>
        /// Face number (Returns 0 if not found)
        /// </returns>
        private int FindFaceIncludingOuterFace(float x, float y)
        {
            // Unlike the two finders above, this one also tests face 0, so a point only in the
            // outer face yields 0 and callers treat values above 0 as cells.
            IList<HEFace> faces = editingGrid.HalfEdgeStructure.FaceList;
            int faceNumber = 0;
            int index = 0;
            while (index < faces.Count)
            {
                if (faces[index].IsPointInFace(x, y))
                {
                    faceNumber = index;
                }

                index = index + 1;
            }

            return faceNumber;
        }

        /// <summary>
        /// Selects the vertex at the point location
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>
        /// True if a vertex was found
        /// </returns>
        private bool TrySelectVertex(IxtadorPoint point)
        {
            HEVertex vertex = FindVertex(point);
            if (vertex != null)
            {
                selectedVertex = vertex;
                selectedEdge = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Selects the halfedge at the point location
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>
        /// True if a halfedge was found
        /// </returns>
        private bool TrySelectEdge(IxtadorPoint point)
        {
            HalfEdge edge = FindEdge(point);
            if (edge != null)
            {
                selectedEdge = edge;
                selectedVertex = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the vertex using the point location
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>
        /// Valid vertex when found
        /// </returns>
        private HEVertex FindVertex(IxtadorPoint point)
        {
            HEVertex found = null;
            float selectionPixelDistance = actionReceiver.Environment.SelectionPixelDistance;
            float realSelectionPixelDistance = actionReceiver.DistanceToReal(selectionPixelDistance);
            foreach (HEVertex vertex in editingGrid.HalfEdgeStructure.VertexList)
            {
                float distance = point.DistanceTo(vertex.X, vertex.Y);
                // A distance below 1E-07 is negated, so a vertex under the exact point always
                // passes the check below.
                if (distance < 1E-07f)
                {
                    distance = -distance;
                }

                // The first vertex within the selection distance is taken, not the nearest one.
                if (distance < realSelectionPixelDistance)
                {
                    found = vertex;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Find the nearest halfedge from the given point
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The halfedge between two vertices, or null if none is near.
        /// </returns>
        private HalfEdge FindEdge(IxtadorPoint point)
        {
            HalfEdge found = null;
            float selectionPixelDistance = actionReceiver.Environment.SelectionPixelDistance;
            float realSelectionPixelDistance = actionReceiver.DistanceToReal(selectionPixelDistance);
            foreach (HalfEdge edge in editingGrid.HalfEdgeStructure.EdgeList)
            {
                HEVertex startVertex = edge.Vertex;
                HEVertex endVertex = edge.Pair.Vertex;
                if (PointUtil.ShortestDistance(point, startVertex.X, startVertex.Y, endVertex.X, endVertex.Y) <= realSelectionPixelDistance)
                {
                    // exclude outer half edges from the processing
                    found = edge;
                    // A half edge on the outer face is swapped for its pair so that the selected
                    // edge always belongs to a cell and DrawSelectedFace outlines that cell.
                    if (editingGrid.HalfEdgeStructure.IsEdgeOnOuterFace(found))
                    {
                        found = found.Pair;
                    }

                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Checks whether the point is on the handle for moving the whole grid
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>True if the point is on the handle</returns>
        private bool IsOnMoveHandle(IxtadorPoint point)
        {
            float selectionPixelDistance = actionReceiver.Environment.SelectionPixelDistance;
            float realSelectionPixelDistance = actionReceiver.DistanceToReal(selectionPixelDistance);
            // The handle sits at the centre of face 0, the outer face, and accepts a square of
            // twice the selection distance on each side.
            IxtadorPoint center = HalfEdgeTools.GetCentroid(editingGrid.HalfEdgeStructure.FaceList[0]);

            if (new IxtadorRectangle(center.X - realSelectionPixelDistance, center.X + realSelectionPixelDistance, center.Y - realSelectionPixelDistance, center.Y + realSelectionPixelDistance).PointIsInside(point))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets whether the point is inside the specified face or not
        /// </summary>
        /// <param name="face">the face</param>
        /// <param name="point">the point</param>
        /// <returns>
        /// True if the point is inside the specified face
        /// </returns>
        private static bool IsPointInFace(HEFace face, IxtadorPoint point)
        {
            return face.IsPointInFace(point.X, point.Y);
        }

        /// <summary>
        /// (Guide scan) moves to the selected cell
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnMoveXYTable(object sender, EventArgs e)
        {
            // The table target is the centre of the cell at selectedCellNumber, taken from the X
            // and Y lists built from the structure.
            float x = HalfEdgeTools.GetFaceCentroidsX(editingGrid.HalfEdgeStructure)[selectedCellNumber];
            float y = HalfEdgeTools.GetFaceCentroidsY(editingGrid.HalfEdgeStructure)[selectedCellNumber];
            XYTableProfile profile = projectEditor.TwoDScanProjectService.ApplicationService.GetHardwareProfile(tilingAutomationObject.XYTableIdentity) as XYTableProfile;

            // Invariant culture keeps a dot as the decimal separator in the G0 move, for example
            // "G0 X12.5 Y-3".
            string script = string.Format(CultureInfo.InvariantCulture, "G0 X{1} Y{2}", profile.MoveFunction, x, y);

            // Next(0, 9999) gives 0 to 9998 and is appended to the variable name to name the
            // chunk.
            int suffixNumber = new Random().Next(0, 9999);
            string suffix = suffixNumber.ToString(CultureInfo.InvariantCulture);
            ScanningScriptChunk chunk = new ScanningScriptChunk(string.Format(CultureInfo.CurrentCulture, "{0}_{1}", tilingAutomationObject.VariableName, suffix), script);

            tilingController.RunWithXYTableScripts(projectEditor.TwoDScanProjectService.ApplicationService.ScanningService, chunk, profile);
        }

        /// <summary>
        /// Adds the selected cells to the project.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnAddSelectedCells(object sender, EventArgs e)
        {
            if (tilingController.IsRecalculationDue())
            {
                tilingController.RecalculateNow();
            }

            // The list holds cell numbers; it is copied and sorted so cells are added in ascending
            // cell number without changing the grid's own list.
            IList<int> selectedFaces = editingGrid.MarkingHeadSelectedFaceNumberList;
            List<int> sortedFaces = new List<int>();
            sortedFaces.AddRange(selectedFaces);
            sortedFaces.Sort();

            // generate booleans
            IList<ShapeDocument> documents = TilingCellDocumentBuilder.GetCellDocuments(tilingAutomationObject, projectEditor, tilingController, false);

            int index = 0;
            while (index < sortedFaces.Count)
            {
                int cellNumber = sortedFaces[index];
                // The documents are indexed by cell number, so each selected cell number must be a
                // valid index into the generated list.
                ShapeDocument document = documents[cellNumber];
                // Shape selection flags are cleared before a document is added so the added shapes
                // do not come in selected.
                ClearShapeSelection(document);
                AddCellToProject(document, cellNumber);
                index = index + 1;
            }
        }

        /// <summary>
        /// Clears the selected flag of all the shapes
        /// </summary>
        /// <param name="document">The shape document</param>
        private void ClearShapeSelection(ShapeDocument document)
        {
            foreach (IxtadorLayer layer in document.LayerList)
            {
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                }
            }
        }

        /// <summary>
        /// Adds all the cells to the project
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnAddAllCells(object sender, EventArgs e)
        {
            if (tilingController.IsRecalculationDue())
            {
                tilingController.RecalculateNow();
            }

            AddCellsToProject(false);
        }

        /// <summary>
        /// Edits the cell under the click location
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnEditCell(object sender, EventArgs e)
        {
            A();
        }

        /// <summary>
        /// Checks whether the cell under the click location can be edited.
        /// </summary>
        /// <returns>True if the cell is selected for the marking head</returns>
        private bool CanEditCell()
        {
            bool result = false;
            int cellNumber = GetClickedCellNumber();

            if (cellNumber >= 0)
            {
                // Editing is offered only for cells that are in the marking head selection.
                result = editingGrid.MarkingHeadSelectedFaceNumberList.IndexOf(cellNumber) >= 0;
            }

            return result;
        }

        /// <summary>
        /// Gets the selected cell number, if found from the selected coordinates.
        /// </summary>
        /// <returns> Cell number of selected cell, else -1.</returns>
        private int GetClickedCellNumber()
        {
            int cellNumber = -1;

            int faceNumber = FindFaceIncludingOuterFace(clickLocation.X, clickLocation.Y);

            // Face 0 is the outer face, so only values above 0 map to a cell; face n maps to
            // ScanningOrder[n - 1].
            if (faceNumber > 0)
            {
                int orderIndex = faceNumber - 1;
                cellNumber = editingGrid.ScanningOrder[orderIndex];
            }

            return cellNumber;
        }

        /// <summary>
        /// Adds the cells to the project
        /// </summary>
        /// <param name="excludeEmpty">True if the empty cells are skipped</param>
        private void AddCellsToProject(bool excludeEmpty)
        {
            bool proceed = true;
            // Face 0 is not a cell, so this tests more than 255 cells; the user then confirms
            // through TilingScriptWriter.ConfirmAddAllCells and nothing is added when it returns false.
            if (editingGrid.HalfEdgeStructure.FaceList.Count - 1 > 255)
            {
                proceed = TilingScriptWriter.ConfirmAddAllCells();
            }

            // generate booleans
            if (proceed)
            {
                IList<ShapeDocument> documents = TilingCellDocumentBuilder.GetCellDocuments(tilingAutomationObject, projectEditor, tilingController, false);

                if (excludeEmpty)
                {
                    int index = 0;
                    while (index < documents.Count)
                    {
                        ShapeDocument document = documents[index];
                        // A document whose enumerator yields nothing counts as empty and is
                        // skipped.
                        if (document.GetEnumerator().MoveNext())
                        {
                            ClearShapeSelection(document);
                            AddCellToProject(document, index);
                        }

                        index = index + 1;
                    }

                    return;
                }

                int allIndex = 0;
                while (allIndex < documents.Count)
                {
                    ClearShapeSelection(documents[allIndex]);
                    AddCellToProject(documents[allIndex], allIndex);
                    allIndex = allIndex + 1;
                }
            }
        }

        /// <summary>
        /// Adds the specified cell document to the project with its marking head trigger.
        /// </summary>
        /// <param name="document">The Shape document.</param>
        /// <param name="cellNumber">The cell number.</param>
        private void AddCellToProject(ShapeDocument document, int cellNumber)
        {
            string cellName = GetCellFriendlyName(cellNumber);

            string format = "Automation.Tiling.{0}.Trig({1})";
            object[] arguments = new object[] { tilingAutomationObject.VariableName, cellName };
            // The trigger script names the automation variable and the cell's friendly name, for
            // example Automation.Tiling.{name}.Trig({cell}).
            string script = format.FormatInvariant(arguments);
            projectEditor.AddImageDocument(document, script, DeviceLicenseKey.Tiling);
        }

        /// <summary>
        /// Adds all the cells which are not empty to the project
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnAddNonEmptyCells(object sender, EventArgs e)
        {
            if (tilingController.IsRecalculationDue())
            {
                tilingController.RecalculateNow();
            }

            AddCellsToProject(true);
        }

        /// <summary>
        /// Returns the cell friendly name for the given cellnumber
        /// </summary>
        /// <param name="cellNumber">Cell number</param>
        /// <returns> Cell FriendlyName</returns>
        private string GetCellFriendlyName(int cellNumber)
        {
            string name = string.Empty;
            // Names and order come from the grid last stored on the automation object, not from
            // editingGrid, so unsaved edits are not seen here.
            ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid grid = tilingAutomationObject.TilingGrid as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;
            int index = 0;
            while (index < grid.ScanningOrder.Count)
            {
                if (grid.ScanningOrder[index] == cellNumber)
                {
                    name = grid.CellFriendlyNames[index];
                    break;
                }

                index = index + 1;
            }

            // An empty string is returned when the cell number is not in the scanning order.
            return name;
        }

        /// <summary>
        /// Returns the scanning order index for the given cellnumber
        /// </summary>
        /// <param name="cellNumber">Cell number</param>
        /// <returns>Scanning order index, or the cell number if not found</returns>
        private int GetScanningOrderIndex(int cellNumber)
        {
            int result = cellNumber;
            ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid grid = tilingAutomationObject.TilingGrid as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;
            int index = 0;
            while (index < grid.ScanningOrder.Count)
            {
                if (grid.ScanningOrder[index] == cellNumber)
                {
                    result = index;
                    break;
                }

                index = index + 1;
            }

            return result;
        }

        /// <summary>
        /// Changes the starting cell of the scanning
        /// </summary>
        /// <param name="sender">The sender menu</param>
        /// <param name="e">The event args</param>
        private void OnStartingCellChanged(object sender, EventArgs e)
        {
            // The menu Tag carries the StartingCell value set when the sub menus were built.
            editingGrid.CellScanInfo.StartingCell = (StartingCell)(sender as ContextMenuItemInfo).Tag;
            // The order is rebuilt before the history is saved so the undo step holds the new
            // order.
            editingGrid.ResetTileScanningOrder();
            SaveHistory(EMJ.UndoRedoToken_TillingMarkingDirectionChange);
            actionReceiver.InvalidateView(InvalidateViewLevels.All, false);
            MarkDirty(false);
        }

        /// <summary>
        /// Changes the scan direction for the cells
        /// </summary>
        /// <param name="sender">The sender menu</param>
        /// <param name="e">The event args</param>
        private void OnCellScanDirectionChanged(object sender, EventArgs e)
        {
            // The menu Tag carries the CellScanDirection value set when the sub menus were built.
            editingGrid.CellScanInfo.CellScanDirection = (CellScanDirection)(sender as ContextMenuItemInfo).Tag;
            editingGrid.ResetTileScanningOrder();
            SaveHistory(EMJ.UndoRedoToken_TillingMarkingDirectionChange);
            actionReceiver.InvalidateView(InvalidateViewLevels.All, false);
            MarkDirty(false);
        }

        private void OnJoinVertex(object sender, EventArgs e)
        {
            editMode = EditMode.VertexJoin;
            StartVertexJoin();
        }

        private void OnToggleCellNumbers(object sender, EventArgs e)
        {
            ShowCellNumbers = !ShowCellNumbers;
            if (ShowCellNumbers)
            {
                cellNumbersMenu.Image = QMJ.TilingHideCellNumber;
                cellNumbersMenu.Text = MJJ.TilingGridCopyEditing_HideCellNumbers;
                return;
            }

            cellNumbersMenu.Image = QMJ.TilingShowCellNumber;
            cellNumbersMenu.Text = MJJ.TilingGridCopyEditing_ShowCellNumbers;
        }

        /// <summary>
        /// Starts getting the target point for joining the vertices
        /// </summary>
        private void StartVertexJoin()
        {
            // Join mode starts only on a right clicked vertex that has at least one legal partner;
            // otherwise nothing is pushed.
            if (joinBaseVertex != null && CollectJoinCandidates(joinBaseVertex))
            {
                pointGettingMode = PointGettingMode.Editing;
                pointGettingAction = actionReceiver.CreatePointGettingAction();
                pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnPointGettingCompleted);

                // Candidates are given both as snap points and as plain points so the cursor snaps
                // to them.
                List<ObjectSnapPoint> snapPoints = new List<ObjectSnapPoint>();
                int snapIndex = 0;
                while (snapIndex < joinCandidates.Count)
                {
                    snapPoints.Add(new ObjectSnapPoint(joinCandidates[snapIndex].X, joinCandidates[snapIndex].Y));
                    snapIndex = snapIndex + 1;
                }

                List<IxtadorPoint> points = new List<IxtadorPoint>();
                int pointIndex = 0;
                while (pointIndex < joinCandidates.Count)
                {
                    points.Add(new IxtadorPoint(joinCandidates[pointIndex].X, joinCandidates[pointIndex].Y));
                    pointIndex = pointIndex + 1;
                }

                pointGettingAction.Initialize(actionReceiver, points, snapPoints);
                // The acquired point starts at the base vertex so the guide line begins with zero
                // length.
                pointGettingAction.AcquiredPoint = new IxtadorPoint(joinBaseVertex.X, joinBaseVertex.Y);
                actionReceiver.PushAction(pointGettingAction);
            }
        }

        /// <summary>
        /// Point getting action has completed
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The action result</param>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(pointGettingAction);
            if (!e.TerminationOccurred)
            {
                // A normal finish resets the point mode; after a termination the mode stays as it
                // was.
                pointGettingMode = PointGettingMode.NotSelected;
            }
        }

        /// <summary>
        /// Finds the vertices which can be joined with the base vertex
        /// </summary>
        /// <param name="baseVertex">The selecting vertex</param>
        /// <returns>
        /// Returns True if such vertices exist
        /// </returns>
        private bool CollectJoinCandidates(HEVertex baseVertex)
        {
            bool found = false;
            if (baseVertex != null)
            {
                joinCandidates = new List<HEVertex>();
                List<HEVertex> candidates = new List<HEVertex>();
                // Neighbours are the vertices already joined to the base by an edge and can never
                // be candidates.
                List<HEVertex> neighbours = new List<HEVertex>();

                // Step 1. Get all of the faces around the baseVertex
                List<HEFace> faces = GetFacesAroundVertex(baseVertex, neighbours);

                // Step 2. Put the vertices of the faces in the vertex list
                int faceIndex = 0;
                while (faceIndex < faces.Count)
                {
                    // A vertex shared by two faces is added once per face, so the candidate list
                    // may hold duplicates.
                    foreach (HEVertex vertex in GetFaceVertices(faces[faceIndex]))
                    {
                        if (!neighbours.Contains(vertex))
                        {
                            candidates.Add(vertex);
                        }
                    }

                    faceIndex = faceIndex + 1;
                }

                // Step 3. Find the vertices which can not be joined.
                List<HEVertex> blocked = FindBlockedVertices(faces, baseVertex, candidates);

                // Step 4. Delete them from the vertex list.
                int blockedIndex = 0;
                while (blockedIndex < blocked.Count)
                {
                    HEVertex vertex = blocked[blockedIndex];
                    if (vertex != null)
                    {
                        if (candidates.Contains(vertex))
                        {
                            // Remove takes out only the first copy of a duplicate candidate.
                            candidates.Remove(vertex);
                        }
                    }

                    blockedIndex = blockedIndex + 1;
                }

                joinCandidates.AddRange(candidates);
                if (joinCandidates.Count > 0)
                {
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Finds the vertices of the face
        /// </summary>
        /// <param name="face">The face</param>
        /// <returns>
        /// Vertex List
        /// </returns>
        private List<HEVertex> GetFaceVertices(HEFace face)
        {
            HalfEdge edge = face.Edge;
            List<HEVertex> vertices = new List<HEVertex>();

            do
            {
                vertices.Add(edge.Vertex);
                edge = edge.Next;
            }
            while (edge != face.Edge);

            return vertices;
        }

        /// <summary>
        /// Finds the faces around the baseVertex
        /// </summary>
        /// <param name="baseVertex">The baseVertex</param>
        /// <param name="neighbours">Receives the adjacent vertices</param>
        /// <returns>
        /// Face List
        /// </returns>
        private List<HEFace> GetFacesAroundVertex(HEVertex baseVertex, List<HEVertex> neighbours)
        {
            HEFace firstFace = null;
            HEFace face = null;
            List<HEFace> faces = new List<HEFace>();

            // Rotates around the base vertex through Pair and Previous, collecting the face on
            // each side and each adjacent vertex, until the first face comes round again.
            HalfEdge edge = baseVertex.Edge;
            bool isFirst = true;
            while (true)
            {
                edge = edge.Pair;
                neighbours.Add(edge.Vertex);

                face = edge.Face;
                if (firstFace == null)
                {
                    firstFace = face;
                }

                if (firstFace == face && !isFirst)
                {
                    break;
                }

                faces.Add(face);
                edge = edge.Previous;
                isFirst = false;
            }

            // Exclude the face of whole context
            HEFace outerFace = editingGrid.HalfEdgeStructure.FaceList[0];
            if (faces.Contains(outerFace))
            {
                faces.Remove(outerFace);
            }

            return faces;
        }

        /// <summary>
        /// Finds the vertices around the baseVertex which can not be joined
        /// </summary>
        /// <param name="faces">Face List</param>
        /// <param name="anchorVertex">The Anchor Vertex</param>
        /// <param name="checkVertexList">The Vertex List which will be checked</param>
        /// <returns>
        /// Vertex List which is needed to be deleted
        /// </returns>
        private List<HEVertex> FindBlockedVertices(List<HEFace> faces, HEVertex anchorVertex, List<HEVertex> checkVertexList)
        {
            // Only edges of the faces around the anchor are tested, not every edge of the grid.
            List<HalfEdge> edges = GetFaceEdges(faces);
            List<HEVertex> blocked = new List<HEVertex>();
            IxtadorPoint intersectionPoint = new IxtadorPoint();

            // If a line to the vertex crosses an edge of the already made polygon, it is not possible to create a polygon, so save them.
            foreach (HEVertex vertex in checkVertexList)
            {
                foreach (HalfEdge edge in edges)
                {
                    IntersectionTypes intersection = PointUtil.CheckLineIntersection(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y, anchorVertex.X, anchorVertex.Y, vertex.X, vertex.Y, intersectionPoint);

                    // touching at the end points is not an intersection
                    if (intersection == IntersectionTypes.Inner)
                    {
                        // A line that only meets an edge at its own end vertices is not counted as
                        // crossing it.
                        if (anchorVertex == edge.Vertex || (anchorVertex == edge.Pair.Vertex || (vertex == edge.Vertex || vertex == edge.Pair.Vertex)))
                        {
                            intersection = IntersectionTypes.None;
                        }
                    }

                    if (intersection == IntersectionTypes.Inner)
                    {
                        blocked.Add(vertex);
                        break;
                    }
                }
            }

            return blocked;
        }

        /// <summary>
        /// Draws the hotspots of the vertices which can be joined
        /// </summary>
        /// <param name="graphics">shape draw of canvas</param>
        private void DrawJoinCandidates(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(IxtadorColor.Red);
            int index = 0;
            while (index < joinCandidates.Count)
            {
                graphics.DrawEditableHotspot(joinCandidates[index].X, joinCandidates[index].Y, actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize), IxtadorColor.Red);
                index = index + 1;
            }
        }

        /// <summary>
        /// Display the auxiliary line during the point getting process related with joining the vertices
        /// </summary>
        /// <param name="graphics">shape draw of canvas</param>
        private void DrawJoinGuideLine(IShapeDraw graphics)
        {
            if (pointGettingAction != null)
            {
                // The line runs from the base vertex to the point the point getting action
                // currently holds.
                IxtadorPoint start = new IxtadorPoint(joinBaseVertex.X, joinBaseVertex.Y);
                IxtadorPoint end = pointGettingAction.AcquiredPoint;
                graphics.SetDrawingColor(actionReceiver.Environment.InsertingShapeColor);
                graphics.DrawLine(start.X, start.Y, end.X, end.Y);
            }
        }

        /// <summary>
        /// Deletes the selected vertex
        /// </summary>
        private void DeleteSelectedVertex()
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;
            if (selectedVertex != null)
            {
                // The selected vertex has exactly two edges (the menu requires this); baseEdge is
                // kept and stretched over the vertex, removedEdge and its pair are dropped.
                HalfEdge baseEdge = selectedVertex.Edge;
                HalfEdge removedEdge = baseEdge.Next;

                // Keep the representative edges of the faces valid.
                if (removedEdge.Face.Edge == removedEdge)
                {
                    removedEdge.Face.Edge = removedEdge.Next;
                }

                if (removedEdge.Pair.Face.Edge == removedEdge.Pair)
                {
                    removedEdge.Pair.Face.Edge = removedEdge.Pair.Next;
                }

                // Keep the representative edge of the remaining vertex valid.
                if (removedEdge.Vertex.Edge == removedEdge)
                {
                    removedEdge.Vertex.Edge = removedEdge.Next.Pair;
                }

                // baseEdge now ends at the far vertex, so the two lines become one straight line.
                baseEdge.Vertex = removedEdge.Vertex;
                baseEdge.Next = removedEdge.Next;

                // The pair side is relinked the same way so both loops skip the removed half
                // edges.
                baseEdge.Pair.Previous = removedEdge.Pair.Previous;
                removedEdge.Next.Previous = baseEdge;

                removedEdge.Pair.Previous.Next = baseEdge.Pair;

                structure.VertexList.Remove(selectedVertex);
                structure.EdgeList.Remove(removedEdge);
                structure.EdgeList.Remove(removedEdge.Pair);
                // Restructure runs after the links are consistent; the scan order is then reset
                // because faces may have been renumbered.
                structure.Restructure();
                editMode = EditMode.None;
                selectedEdge = null;
                selectedVertex = null;
                editingGrid.CellScanInfo.IsCustomized = false;
                editingGrid.ResetTileScanningOrder();
                SaveHistory(EMJ.UndoRedoToken_TillingGridDeleteVertex);
                // Clears the marking head selection, since cell numbers may no longer match.
                SelectCell(0, true);
            }
        }

        /// <summary>
        /// Handles On Deleting Vertex
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnDeleteVertex(object sender, EventArgs e)
        {
            MessageBoxOptions options;
            // Right to left UI cultures need RtlReading so the message text reads correctly.
            if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                options = default(MessageBoxOptions);
            }
            else
            {
                options = MessageBoxOptions.RtlReading;
            }

            // A vertex whose edges touch neither side of the outer face sits between two cells and
            // both must keep an area after removal.
            if (selectedVertex.Edge.Face != editingGrid.HalfEdgeStructure.FaceList[0])
            {
                if (selectedVertex.Edge.Pair.Face != editingGrid.HalfEdgeStructure.FaceList[0])
                {
                    // For adjacent faces more than 1
                    if (!IsFaceAreaEmptyWithoutVertex(selectedVertex.Edge))
                    {
                        if (!IsFaceAreaEmptyWithoutVertex(selectedVertex.Edge.Pair))
                        {
                            DeleteSelectedVertex();
                            return;
                        }
                    }

                    MessageBox.Show(EMJ.UndoRedoToken_TillingCannotDeleteThisVertex, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options);
                    return;
                }
            }

            // The vertex belongs to the whole face
            if (selectedVertex.Edge.Face == editingGrid.HalfEdgeStructure.FaceList[0])
            {
                if (!IsFaceAreaEmptyWithoutVertex(selectedVertex.Edge.Pair))
                {
                    DeleteSelectedVertex();
                    return;
                }

                MessageBox.Show(EMJ.UndoRedoToken_TillingCannotDeleteThisVertex, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options);
                return;
            }

            if (!IsFaceAreaEmptyWithoutVertex(selectedVertex.Edge))
            {
                DeleteSelectedVertex();
                return;
            }

            MessageBox.Show(EMJ.UndoRedoToken_TillingCannotDeleteThisVertex, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options);
        }

        /// <summary>
        /// Checks whether the face of the edge would have no area without the selected vertex
        /// </summary>
        /// <param name="edge">The base edge</param>
        /// <returns>True if the edge should be warned</returns>
        private bool IsFaceAreaEmptyWithoutVertex(HalfEdge edge)
        {
            // The loop of the face is rebuilt without the selected vertex; an area of exactly 0
            // means the remaining points are on one line.
            IxtadorPolyline polyline = new IxtadorPolyline();
            if (edge.Vertex != selectedVertex)
            {
                polyline.Vertices.Add(new IxtadorPoint(edge.Vertex.X, edge.Vertex.Y));
            }

            HalfEdge current = edge.Next;

            while (edge != current)
            {
                if (current.Vertex != selectedVertex)
                {
                    polyline.Vertices.Add(new IxtadorPoint(current.Vertex.X, current.Vertex.Y));
                }

                current = current.Next;
            }

            // The test is for exact zero, so a nearly flat polygon still counts as having an area.
            if (Math.Abs(PolylineUtil.FindAreaOfPolyline(polyline)) == 0.0d)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Delete halfedge
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnDeleteLine(object sender, EventArgs e)
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;

            if (selectedEdge != null)
            {
                // Border lines, where either side is the outer face, are never deleted.
                if (selectedEdge.Face != structure.FaceList[0])
                {
                    if (selectedEdge.Pair.Face != structure.FaceList[0])
                    {
                        // Count the edges at the end of the line being deleted
                        int edgeCount = 2;
                        HalfEdge current = selectedEdge;
                        do
                        {
                            edgeCount = edgeCount + 1;
                            current = current.Next.Pair;
                        }
                        while (current != selectedEdge);

                        if (edgeCount > 5)
                        {
                            edgeCount = 2;
                            // The same test is made at the other end of the line.
                            current = selectedEdge.Pair;
                            do
                            {
                                edgeCount = edgeCount + 1;
                                current = current.Next.Pair;
                            }
                            while (current != selectedEdge.Pair);

                            if (edgeCount > 5)
                            {
                                HalfEdge pairEdge = selectedEdge.Pair;

                                // The cell on the selected side is dropped and merged into the
                                // cell on the pair side.
                                structure.FaceList.Remove(selectedEdge.Face);

                                // Change the face of half edges which compose the face being deleted
                                current = selectedEdge.Next;
                                do
                                {
                                    current.Face = pairEdge.Face;
                                    current = current.Next;
                                }
                                while (current != selectedEdge);

                                // The kept face gets an edge that survives the removal.
                                pairEdge.Face.Edge = pairEdge.Next;

                                // The two loops are spliced so each skips both removed half edges
                                // and forms one ring.
                                selectedEdge.Previous.Next = pairEdge.Next;
                                pairEdge.Previous.Next = selectedEdge.Next;

                                selectedEdge.Next.Previous = pairEdge.Previous;
                                pairEdge.Next.Previous = selectedEdge.Previous;

                                // Both end vertices get representatives that stay in the
                                // structure.
                                selectedEdge.Vertex.Edge = pairEdge.Previous;
                                pairEdge.Vertex.Edge = selectedEdge.Previous;
                                structure.EdgeList.Remove(selectedEdge);
                                structure.EdgeList.Remove(pairEdge);
                                selectedEdge = null;
                            }
                        }

                        // Restructure and the history step run even when the line was not removed
                        // because a vertex has too few lines.
                        structure.Restructure();
                        editMode = EditMode.None;
                        editingGrid.CellScanInfo.IsCustomized = false;
                        editingGrid.ResetTileScanningOrder();
                        SaveHistory(EMJ.UndoRedoToken_TillingGridDeleteLine);
                        SelectCell(0, true);
                    }
                }
            }
        }

        /// <summary>
        /// Breaks the halfedge
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event args</param>
        private void OnBreakLine(object sender, EventArgs e)
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;

            if (selectedEdge != null)
            {
                // Vertex
                HEVertex middleVertex = new HEVertex();
                structure.VertexList.Add(middleVertex);

                // Calculates the middle of X and Y values.
                middleVertex.X = (selectedEdge.Vertex.X + selectedEdge.Pair.Vertex.X) / 2.0f;
                middleVertex.Y = (selectedEdge.Vertex.Y + selectedEdge.Pair.Vertex.Y) / 2.0f;

                // Half Edge
                HalfEdge newEdge = new HalfEdge();
                HalfEdge newPair = new HalfEdge();
                HalfEdge twinEdge = selectedEdge.Pair;
                middleVertex.Edge = newEdge;

                // Connection of baseEdge
                HalfEdge previous = selectedEdge.Previous;
                // newEdge runs from the midpoint on the selected side and takes over the first
                // half of the line.
                previous.Next = newEdge;
                newEdge.Previous = previous;
                newEdge.Next = selectedEdge;
                selectedEdge.Previous = newEdge;
                newEdge.Pair = twinEdge;
                newEdge.Vertex = middleVertex;
                newEdge.Face = selectedEdge.Face;

                // Connection of twinEdge
                previous = twinEdge.Previous;
                // newPair does the same on the twin side, so each face keeps a closed loop.
                previous.Next = newPair;
                newPair.Previous = previous;
                newPair.Next = twinEdge;
                twinEdge.Previous = newPair;
                newPair.Pair = selectedEdge;
                newPair.Vertex = middleVertex;
                newPair.Face = twinEdge.Face;

                // Connection of baseEdge & twinEdge
                selectedEdge.Pair = newPair;
                twinEdge.Pair = newEdge;

                // Connection of next item
                selectedEdge.Next.Previous = selectedEdge;
                twinEdge.Next.Previous = twinEdge;

                // Restruct
                structure.EdgeList.Add(newEdge);
                structure.EdgeList.Add(newPair);
                structure.Restructure();
                editMode = EditMode.None;
                // The order is not reset here because breaking a line adds no face.
                editingGrid.CellScanInfo.IsCustomized = false;
                SaveHistory(EMJ.UndoRedoToken_TillingGridBreakLine);
                SelectCell(0, true);
            }
        }

        /// <summary>
        /// Adds the sub menus to the parent context menu
        /// </summary>
        /// <param name="mainMenu">The parent context menu</param>
        private void AddCellScanSubMenus(ContextMenuItemInfo mainMenu)
        {
            ContextMenuItemInfo startingFromMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemStartingFrom);
            startingFromMenu.Image = QMJ.TilingCellScanStart;

            ContextMenuItemInfo directionMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemCellScandirection);
            directionMenu.Image = QMJ.TilingCellScanDirection;

            ContextMenuItemInfo lowerLeftMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemLowerLeftCell, new EventHandler(OnStartingCellChanged));
            lowerLeftMenu.Tag = StartingCell.LowerLeft;
            lowerLeftMenu.Image = QMJ.TilingCellScanStart_LowerLeft;

            ContextMenuItemInfo upperLeftMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemUpperLeftCell, new EventHandler(OnStartingCellChanged));
            upperLeftMenu.Tag = StartingCell.UpperLeft;
            upperLeftMenu.Image = QMJ.TilingCellScanStart_UpperLeft;

            ContextMenuItemInfo lowerRightMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemLowerRightCell, new EventHandler(OnStartingCellChanged));
            lowerRightMenu.Tag = StartingCell.LowerRight;
            lowerRightMenu.Image = QMJ.TilingCellScanStart_LowerRight;

            ContextMenuItemInfo upperRightMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemUpperRightCell, new EventHandler(OnStartingCellChanged));
            upperRightMenu.Tag = StartingCell.UpperRight;
            upperRightMenu.Image = QMJ.TilingCellScanStart_UpperRight;

            ContextMenuItemInfo horizontalMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemHorizontal, new EventHandler(OnCellScanDirectionChanged));
            horizontalMenu.Tag = CellScanDirection.Horizontal;
            horizontalMenu.Image = QMJ.TilingCellScanDirection_Horizontal;

            ContextMenuItemInfo horizontalSerpentineMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemHorizontalSerpentine, new EventHandler(OnCellScanDirectionChanged));
            horizontalSerpentineMenu.Tag = CellScanDirection.HorizontalSerpentine;
            horizontalSerpentineMenu.Image = QMJ.TilingCellScanDirection_HorizontalSerpentine;

            ContextMenuItemInfo verticalMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemVertical, new EventHandler(OnCellScanDirectionChanged));
            verticalMenu.Tag = CellScanDirection.Vertical;
            verticalMenu.Image = QMJ.TilingCellScanDirection_Vertical;

            ContextMenuItemInfo verticalSerpentineMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_MenuItemVerticalSerpentine, new EventHandler(OnCellScanDirectionChanged));
            verticalSerpentineMenu.Tag = CellScanDirection.VerticalSerpentine;
            verticalSerpentineMenu.Image = QMJ.TilingCellScanDirection_VerticalSerpentine;

            startingFromMenu.SubMenuItems.Add(lowerLeftMenu);
            startingFromMenu.SubMenuItems.Add(upperLeftMenu);
            startingFromMenu.SubMenuItems.Add(lowerRightMenu);
            startingFromMenu.SubMenuItems.Add(upperRightMenu);

            directionMenu.SubMenuItems.Add(horizontalMenu);
            directionMenu.SubMenuItems.Add(horizontalSerpentineMenu);
            directionMenu.SubMenuItems.Add(verticalMenu);
            directionMenu.SubMenuItems.Add(verticalSerpentineMenu);

            mainMenu.SubMenuItems.Add(startingFromMenu);
            mainMenu.SubMenuItems.Add(directionMenu);
        }

        /// <summary>
        /// Draws the halfedge structure
        /// </summary>
        /// <param name="graphics">the graphics (for drawing)</param>
        /// <param name="structure">the half edge structure</param>
        private void DrawHalfEdgeStructure(IShapeDraw graphics, HalfEdgeStructure structure)
        {
            float hotspotSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);

            // Edge
            foreach (HalfEdge edge in structure.EdgeList)
            {
                graphics.DrawLine(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y);
            }

            // Vertex
            foreach (HEVertex vertex in structure.VertexList)
            {
                graphics.DrawEditableHotspot(vertex.X, vertex.Y, hotspotSize, actionReceiver.Environment.EditingShapeColor);
            }

            if (ShowCellNumbers)
            {
                DrawCellNumbers(graphics, structure);
            }

            // Handle for moving the whole grid
            if (structure.FaceList.Count > 0)
            {
                IxtadorPoint center = HalfEdgeTools.GetCentroid(structure.FaceList[0]);
                graphics.DrawNonEditableHotspot(center.X, center.Y, hotspotSize, IxtadorColor.Black);
                graphics.SetDrawingColor(IxtadorColor.Black);
                graphics.DrawDot(center.X, center.Y);
            }
        }

        /// <summary>
        /// Draws the cell numbers
        /// </summary>
        /// <param name="graphics">the graphics</param>
        /// <param name="structure">the half edge structure</param>
        private void DrawCellNumbers(IShapeDraw graphics, HalfEdgeStructure structure)
        {
            Collection<int> scanningOrder = editingGrid.ScanningOrder;
            // Text size is half a hotspot, but never more than a hundredth of the grid diagonal; a
            // diagonal of 500 caps it at 5.
            float textSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize) * 0.5f;
            IxtadorRectangle bounds = GetBoundingRectangle(structure);
            textSize = Math.Min(PointUtil.Distance(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y, bounds.UpperRightPoint.X, bounds.UpperRightPoint.Y) / 100.0f, textSize);
            graphics.SetDrawingColor(IxtadorColor.Blue);

            int faceIndex = 1;
            while (faceIndex < structure.FaceList.Count)
            {
                int cellNumber;
                if (scanningOrder != null)
                {
                    // Face n shows ScanningOrder[n - 1]; without an order the face number itself
                    // is shown.
                    cellNumber = scanningOrder[faceIndex - 1];
                }
                else
                {
                    cellNumber = faceIndex;
                }

                string text = cellNumber.ToString(CultureInfo.CurrentCulture);
                IxtadorPoint center = HalfEdgeTools.GetCentroid(structure.FaceList[faceIndex]);
                if (editMode == EditMode.CellOrderEdit)
                {
                    // While dragging a cell number, the dragged number follows the cursor and the
                    // target's number is drawn at the dragged cell's centre to preview the swap.
                    if (dragCurrentPoint == null)
                    {
                        dragCurrentPoint = HalfEdgeTools.GetCentroid(structure.FaceList[draggedFaceNumber]);
                    }

                    int targetFace = FindFaceContainingPoint(dragCurrentPoint.X, dragCurrentPoint.Y);
                    if (faceIndex == draggedFaceNumber)
                    {
                        graphics.DrawText("Tahoma", FontStyle.Bold, dragCurrentPoint.X - textSize / 2.0f, dragCurrentPoint.Y - textSize / 2.0f, textSize, 0.0f, text);
                        graphics.DrawCircle(dragCurrentPoint.X, dragCurrentPoint.Y, textSize);
                    }
                    else if (faceIndex == targetFace)
                    {
                        IxtadorPoint draggedCenter = HalfEdgeTools.GetCentroid(structure.FaceList[draggedFaceNumber]);
                        graphics.DrawText("Tahoma", FontStyle.Italic, draggedCenter.X - textSize / 2.0f, draggedCenter.Y - textSize / 2.0f, textSize, 0.0f, text);
                        graphics.DrawCircle(draggedCenter.X, draggedCenter.Y, textSize);
                    }
                    else
                    {
                        graphics.DrawText("Tahoma", FontStyle.Regular, center.X - textSize / 2.0f, center.Y - textSize / 2.0f, textSize, 0.0f, text);
                        graphics.DrawCircle(center.X, center.Y, textSize);
                    }
                }
                else
                {
                    graphics.DrawText("Tahoma", FontStyle.Regular, center.X - textSize / 2.0f, center.Y - textSize / 2.0f, textSize, 0.0f, text);
                    graphics.DrawCircle(center.X, center.Y, textSize);
                }

                faceIndex = faceIndex + 1;
            }
        }

        /// <summary>
        /// Draws the face of the selected edge
        /// </summary>
        /// <param name="graphics">the graphics</param>
        private void DrawSelectedFace(IShapeDraw graphics)
        {
            // Outlines the cell of the selected edge in aqua and then the edge itself in green.
            HalfEdge edge = selectedEdge.Face.Edge;
            graphics.SetDrawingColor(IxtadorColor.Aqua);
            do
            {
                graphics.DrawLine(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y);
                edge = edge.Next;
            }
            while (edge != selectedEdge.Face.Edge);
            graphics.SetDrawingColor(IxtadorColor.Green);
            graphics.DrawLine(selectedEdge.Vertex.X, selectedEdge.Vertex.Y, selectedEdge.Pair.Vertex.X, selectedEdge.Pair.Vertex.Y);
        }

        /// <summary>
        /// Draws the vertices which can be joined with the base vertex
        /// </summary>
        /// <param name="graphics">the graphics</param>
        private void DrawJoinableVertices(IShapeDraw graphics)
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;
            int hotspotColor = actionReceiver.Environment.NonEditableHotspotColor;
            float hotspotSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            IxtadorPoint intersectionPoint = new IxtadorPoint();
            HEVertex baseVertex = joinBaseVertex;

            int faceIndex = 0;
            while (faceIndex < structure.FaceList.Count)
            {
                HEFace face = structure.FaceList[faceIndex];
                // Only faces that hold the base vertex are searched for join partners.
                if (face.IsVertexOnFace(baseVertex))
                {
                    int vertexIndex = 0;
                    while (vertexIndex < structure.VertexList.Count)
                    {
                        HEVertex vertex = structure.VertexList[vertexIndex];

                        if (face.IsVertexOnFace(vertex))
                        {
                            if (!vertex.IsVerticesOnSameEdge(baseVertex))
                            {
                                bool canJoin = true;

                                // Search all line
                                foreach (HalfEdge edge in structure.EdgeList)
                                {
                                    IntersectionTypes intersection = PointUtil.CheckLineIntersection(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y, vertex.X, vertex.Y, baseVertex.X, baseVertex.Y, intersectionPoint);
                                    // A line that crosses any grid edge hides the vertex as a
                                    // partner here.
                                    canJoin = canJoin && intersection != IntersectionTypes.Inner;
                                }

                                if (canJoin)
                                {
                                    graphics.DrawEditableHotspot(vertex.X, vertex.Y, hotspotSize, hotspotColor);
                                }
                            }
                        }

                        vertexIndex = vertexIndex + 1;
                    }
                }

                faceIndex = faceIndex + 1;
            }
        }

        /// <summary>
        /// Fills the cells selected for the marking head
        /// </summary>
        /// <param name="graphics">the graphics</param>
        private void DrawMarkingHeadSelection(IShapeDraw graphics)
        {
            IList<int> selectedCells = editingGrid.MarkingHeadSelectedFaceNumberList;
            int selectedIndex = 0;
            while (selectedIndex < selectedCells.Count)
            {
                int cellNumber = selectedCells[selectedIndex];
                int orderIndex = 0;
                // Each selected cell number is looked up in the scanning order to find its face,
                // which is the order index plus 1.
                while (orderIndex < editingGrid.ScanningOrder.Count)
                {
                    if (editingGrid.ScanningOrder[orderIndex] == cellNumber)
                    {
                        int faceNumber = orderIndex + 1;
                        IxtadorPolyline polygon = HalfEdgeTools.ToPolyline(editingGrid.HalfEdgeStructure.FaceList[faceNumber]);
                        // Alpha 150 makes the green fill see-through so the grid and numbers stay
                        // visible.
                        int fillColor = IxtadorColor.GetIxtadorColor(Color.FromArgb(150, Color.Green));
                        graphics.SetDrawingColor(fillColor);
                        graphics.FillPolygon(polygon);
                        break;
                    }

                    orderIndex = orderIndex + 1;
                }

                selectedIndex = selectedIndex + 1;
            }
        }

        /// <summary>
        /// Marks the project as changed
        /// </summary>
        /// <param name="refreshCellFilter">True if the cell filter should be updated</param>
        private void MarkDirty(bool refreshCellFilter = false)
        {
            projectEditor.ProjectEditorDirty = true;
            tilingController.OnGridEdited();

            if (refreshCellFilter)
            {
                tilingController.MarkProjectChanged(false);
            }
        }

        /// <summary>
        /// Handles the mouse down action for joining the vertices
        /// </summary>
        /// <param name="x">Mouse X location</param>
        /// <param name="y">Mouse Y location</param>
        private void JoinAtLocation(float x, float y)
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;
            HEVertex target;
            bool sameFace = true;
            bool joinItself = false;

            HEVertex baseVertex = joinBaseVertex;

            // Find the target vertex for joining
            int faceIndex = 0;
            while (faceIndex < structure.FaceList.Count)
            {
                HEFace face = structure.FaceList[faceIndex];
                // The hovered vertex is joined only when it shares a face with the base vertex and
                // is not already linked to it by an edge.
                if (face.IsVertexOnFace(baseVertex))
                {
                    if (face.IsVertexOnFace(hoverVertex))
                    {
                        // Checking the adjacent vertex of itself - False if adjacent, True if not adjacent
                        if (!hoverVertex.IsVerticesOnSameEdge(baseVertex))
                        {
                            // Joining the base vertex and the target vertex
                            target = hoverVertex;
                            JoinVertices(baseVertex, target);
                            // JoinVertices ends by setting None, and this sets the mode back to
                            // VertexJoin for later faces that also match.
                            editMode = EditMode.VertexJoin;
                        }
                    }
                }

                faceIndex = faceIndex + 1;
            }

            // Joining itself or joining between lines -> Make new line in same tile
            if (joinItself & sameFace)
            {
                target = hoverVertex;
                JoinVertices(baseVertex, target);
                return;
            }

            editMode = EditMode.None;
        }

        /// <summary>
        /// Joins the vertices
        /// </summary>
        /// <param name="baseVertex">Base vertex</param>
        /// <param name="target">Target vertex for joining</param>
        private void JoinVertices(HEVertex baseVertex, HEVertex target)
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;
            HalfEdge newEdge = new HalfEdge();
            HalfEdge newPair = new HalfEdge();
            HalfEdge baseEdge = null;
            HalfEdge targetEdge = null;

            // Joining a vertex to itself would make an empty edge, so it is ignored.
            if (baseVertex == target)
            {
                return;
            }

            IxtadorPoint intersectionPoint = new IxtadorPoint();

            List<HEVertex> neighbours = new List<HEVertex>();
            List<HEFace> faces = GetFacesAroundVertex(baseVertex, neighbours);
            List<HalfEdge> edges = GetFaceEdges(faces);

            // Make Connection
            int faceIndex = 0;
            while (faceIndex < faces.Count)
            {
                HEFace face = faces[faceIndex];

                // The face must have both vertices.
                if (face.IsVertexOnFace(baseVertex))
                {
                    if (face.IsVertexOnFace(target))
                    {
                        // The vertices must not be adjacent
                        if (!baseVertex.IsVerticesOnSameEdge(target))
                        {
                            bool canJoin = true;

                            // Searching a new edge
                            foreach (HalfEdge edge in edges)
                            {
                                IntersectionTypes intersection = PointUtil.CheckLineIntersection(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y, baseVertex.X, baseVertex.Y, target.X, target.Y, intersectionPoint);

                                // touching at the end points is not an intersection
                                if (intersection == IntersectionTypes.Inner)
                                {
                                    // Touching at the end points of the new line is allowed, the
                                    // same rule as FindBlockedVertices.
                                    if (baseVertex == edge.Vertex || (baseVertex == edge.Pair.Vertex || (target == edge.Vertex || target == edge.Pair.Vertex)))
                                    {
                                        intersection = IntersectionTypes.None;
                                    }
                                }

                                canJoin = canJoin && intersection != IntersectionTypes.Inner;
                            }

                            // If it is true add an edge
                            if (canJoin)
                            {
                                newEdge.Vertex = target;
                                newPair.Vertex = baseVertex;

                                newEdge.Pair = newPair;
                                newPair.Pair = newEdge;

                                structure.EdgeList.Add(newEdge);
                                structure.EdgeList.Add(newPair);

                                // Finds the half edges of this face that start at each vertex; the
                                // new line splits the face between them.
                                HalfEdge current = face.Edge;

                                // searching edges matched with the vertices
                                do
                                {
                                    if (current.Vertex == baseVertex)
                                    {
                                        baseEdge = current;
                                    }

                                    if (current.Vertex == target)
                                    {
                                        targetEdge = current;
                                    }

                                    current = current.Next;
                                }
                                while (current != face.Edge);

                                // The old face keeps the side that starts at baseEdge, the new
                                // face takes the loop from newPair.
                                face.Edge = baseEdge;

                                // modify edge
                                newEdge.Next = targetEdge.Next;
                                newPair.Next = baseEdge.Next;

                                // face
                                newEdge.Face = baseEdge.Face;

                                baseEdge.Next = newEdge;
                                newEdge.Previous = baseEdge;

                                targetEdge.Next = newPair;
                                newPair.Previous = targetEdge;

                                // Back links are set last, after both Next links point at the new
                                // half edges.
                                newEdge.Next.Previous = newEdge;
                                newPair.Next.Previous = newPair;

                                HEFace newFace = new HEFace();
                                structure.FaceList.Add(newFace);
                                newFace.Edge = newPair;
                                current = newPair;

                                // Every half edge of the split off loop is moved to the new face.
                                do
                                {
                                    current.Face = newFace;
                                    current = current.Next;
                                }
                                while (current != newPair);

                                structure.Restructure();

                                editMode = EditMode.None;

                                return;
                            }
                        }
                    }
                }

                faceIndex = faceIndex + 1;
            }

            // Default because of Existing Edge
            editMode = EditMode.None;
        }

        /// <summary>
        /// Finds the half edges from the specified faces
        /// </summary>
        /// <param name="faces">The face list</param>
        /// <returns>
        /// Edge List
        /// </returns>
        private List<HalfEdge> GetFaceEdges(List<HEFace> faces)
        {
            List<HalfEdge> edges = new List<HalfEdge>();

            // rotate around each face and add its edges to the edge list
            foreach (HEFace face in faces)
            {
                HalfEdge edge = face.Edge;
                do
                {
                    edges.Add(edge);
                    edge = edge.Next;
                }
                while (edge != face.Edge);
            }

            return edges;
        }

        /// <summary>
        /// Inserts an edge between the vertices
        /// </summary>
        /// <param name="baseVertex">Base vertex</param>
        /// <param name="target">Target vertex for joining</param>
        private void InsertEdge(HEVertex baseVertex, HEVertex target)
        {
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure;
            HalfEdge newEdge = new HalfEdge();
            HalfEdge newPair = new HalfEdge();
            HalfEdge baseEdge = null;
            HalfEdge targetEdge = null;

            if (baseVertex == target)
            {
                return;
            }

            IxtadorPoint intersectionPoint = new IxtadorPoint();

            int faceIndex = 0;
            while (faceIndex < structure.FaceList.Count)
            {
                HEFace face = structure.FaceList[faceIndex];

                Console.WriteLine(string.Concat("face count: ", faceIndex.ToString()));

                // The face must have both vertices.
                if (face.IsVertexOnFace(baseVertex))
                {
                    if (face.IsVertexOnFace(target))
                    {
                        // The vertices must not be adjacent
                        if (!baseVertex.IsVerticesOnSameEdge(target))
                        {
                            Console.WriteLine("Finding new edge for adding");

                            bool canInsert = true;

                            // Searching a new edge
                            foreach (HalfEdge edge in structure.EdgeList)
                            {
                                // This insert checks all grid edges, and any crossing blocks the
                                // line.
                                IntersectionTypes intersection = PointUtil.CheckLineIntersection(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y, baseVertex.X, baseVertex.Y, target.X, target.Y, intersectionPoint);
                                canInsert = canInsert && intersection != IntersectionTypes.Inner;
                            }

                            // If it is true add an edge
                            if (canInsert)
                            {
                                Console.WriteLine("Adding a new edge");

                                newEdge.Vertex = target;
                                newPair.Vertex = baseVertex;

                                newEdge.Pair = newPair;
                                newPair.Pair = newEdge;

                                structure.EdgeList.Add(newEdge);
                                structure.EdgeList.Add(newPair);

                                HalfEdge current = face.Edge;

                                // searching edges matched with the vertices
                                do
                                {
                                    if (current.Vertex == baseVertex)
                                    {
                                        baseEdge = current;
                                    }

                                    if (current.Vertex == target)
                                    {
                                        targetEdge = current;
                                    }

                                    current = current.Next;
                                }
                                while (current != face.Edge);

                                face.Edge = baseEdge;

                                // modify edge
                                newEdge.Next = targetEdge.Next;
                                newPair.Next = baseEdge.Next;

                                // face
                                newEdge.Face = baseEdge.Face;

                                baseEdge.Next = newEdge;
                                newEdge.Previous = baseEdge;

                                targetEdge.Next = newPair;
                                newPair.Previous = targetEdge;

                                newEdge.Next.Previous = newEdge;
                                newPair.Next.Previous = newPair;

                                HEFace newFace = new HEFace();
                                structure.FaceList.Add(newFace);
                                newFace.Edge = newPair;
                                current = newPair;

                                do
                                {
                                    current.Face = newFace;
                                    current = current.Next;
                                }
                                while (current != newPair);

                                structure.Restructure();

                                editMode = EditMode.None;

                                return;
                            }
                        }
                    }
                }

                Console.WriteLine("Didn't find a new edge for adding. Face count: ");
                faceIndex = faceIndex + 1;
            }

            // Default because of Existing Edge
            editMode = EditMode.None;
        }

        /// <summary>
        /// Moves the selected vertex to the drag location if no edges get crossed
        /// </summary>
        /// <param name="structure">The half edge structure to change</param>
        /// <returns>True if the vertex could be moved</returns>
        private bool TryMoveSelectedVertex(HalfEdgeStructure structure)
        {
            bool valid = true;
            if (selectedVertex != null)
            {
                // The vertex is looked up by its index in editingGrid, so this relies on the clone
                // keeping the same vertex order as the working grid.
                HEVertex vertex = structure.VertexList[editingGrid.HalfEdgeStructure.VertexList.IndexOf(selectedVertex)];
                float oldX = vertex.X;
                float oldY = vertex.Y;
                // The vertex is moved first and the crossing checks run on the new position; on
                // failure the old coordinates are restored below.
                vertex.X = dragCurrentPoint.X;
                vertex.Y = dragCurrentPoint.Y;

                HalfEdge aroundEdge = vertex.Edge;
                IxtadorPoint intersectionPoint = new IxtadorPoint();
                // Walks every face around the vertex and every edge of that face, skipping the two
                // edges that meet at the vertex itself.
                do
                {
                    HalfEdge faceEdge = aroundEdge.Next.Next;
                    do
                    {
                        HalfEdge vertexEdge = vertex.Edge;
                        // Rejects the move when the path from the old to the new position crosses
                        // an edge of a surrounding face.
                        if (PointUtil.CheckLineIntersection(vertex.X, vertex.Y, oldX, oldY, faceEdge.Vertex.X, faceEdge.Vertex.Y, faceEdge.Pair.Vertex.X, faceEdge.Pair.Vertex.Y, intersectionPoint) == IntersectionTypes.Inner)
                        {
                            valid = false;
                        }

                        do
                        {
                            // Rejects the move when any edge leaving the vertex now crosses a face
                            // edge.
                            if (PointUtil.CheckLineIntersection(vertexEdge.Vertex.X, vertexEdge.Vertex.Y, vertexEdge.Pair.Vertex.X, vertexEdge.Pair.Vertex.Y, faceEdge.Vertex.X, faceEdge.Vertex.Y, faceEdge.Pair.Vertex.X, faceEdge.Pair.Vertex.Y, intersectionPoint) == IntersectionTypes.Inner)
                            {
                                valid = false;
                            }

                            vertexEdge = vertexEdge.Next.Pair;
                        }
                        while (vertexEdge != vertex.Edge && valid);
                        faceEdge = faceEdge.Next;
                    }
                    while (faceEdge != aroundEdge && valid);
                    aroundEdge = aroundEdge.Next.Pair;
                }
                while (aroundEdge != vertex.Edge && valid);

                // Restoring here means a rejected drag leaves the vertex at its last valid
                // position and returns false.
                if (!valid)
                {
                    vertex.X = oldX;
                    vertex.Y = oldY;
                }
            }

            return valid;
        }

        /// <summary>
        /// Saves current half edge structure to history.
        /// </summary>
        /// <param name="undoRedoToken">The undo/redo token name</param>
        private void SaveHistory(string undoRedoToken)
        {
            ActionToken token = canvas.UndoRedoStack.IssueNewToken(canvas.CanvasId, undoRedoToken);
            // The clone of the object must be taken before the new grid is assigned below, or the
            // undo command would hold the edited state as its previous state.
            ScanMaster.Data.Automation.Tiling.TilingAutomationObject previous = (ScanMaster.Data.Automation.Tiling.TilingAutomationObject)tilingAutomationObject.Clone();
            // A fresh clone is stored so that later edits to editingGrid do not reach the state
            // recorded in this undo step.
            tilingAutomationObject.TilingGrid = editingGrid.Clone();
            ICommand command = new TilingObjectPropertyChangedCommand(laserId, tilingAutomationObject, previous);
            token.AddCommand(command);
            canvas.UndoRedoStack.ReturnToken(token);
            System.Windows.Input.CommandManager.InvalidateRequerySuggested(); // command status refresh
        }

        /// <summary>
        /// Determines whether the grid can be edited at the mouse point coordinates.
        /// </summary>
        /// <param name="location">The location of mouse.</param>
        /// <returns>True if editing is allowed</returns>
        private bool IsEditingAllowedAt(IxtadorPoint location)
        {
            bool allowed = false;
            ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid grid = tilingController.TilingAutomationObject.TilingGrid as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;
            if (grid != null)
            {
                CellSelectionMode mode = grid.MarkingHeadSelectionMode;
                if (location != null)
                {
                    // With no cells or all cells selected the grid can be edited anywhere;
                    // otherwise only inside a cell.
                    if (mode == CellSelectionMode.None || mode == CellSelectionMode.All)
                    {
                        allowed = true;
                    }
                    else if (FindFaceIncludingOuterFace(location.X, location.Y) > 0)
                    {
                        allowed = true;
                    }
                }
            }

            return allowed;
        }

        /// <summary>
        /// Handles the mouse down event for marking head selection.
        /// </summary>
        /// <param name="args">the mouse event args</param>
        private void SelectMarkingHeadCell(CanvasMouseEventArgs args)
        {
            int faceNumber = FindFaceIncludingOuterFace(args.X, args.Y);
            if (faceNumber > 0)
            {
                // Ctrl held alone toggles the clicked cell; any other click replaces the selection
                // with it.
                UpdateCellSelection(faceNumber, args.KeyModifiers == Keys.Control);
                MarkDirty(true);
                actionReceiver.InvalidateView(InvalidateViewLevels.All, false);
            }
        }

        /// <summary>
        /// Selects the cell of the face for the marking head.
        /// </summary>
        /// <param name="faceNumber">The face number, 0 clears the selection.</param>
        /// <param name="markDirty">A value indicating whether the project is marked as changed.</param>
        private void SelectCell(int faceNumber, bool markDirty = true)
        {
            UpdateCellSelection(faceNumber, false);

            if (markDirty)
            {
                MarkDirty(markDirty);
            }
        }

        /// <summary>
        /// Updates the marking head cell selection for the face.
        /// </summary>
        /// <param name="faceNumber">The face number.</param>
        /// <param name="multiSelect">True if the cell is toggled in the current selection.</param>
        private void UpdateCellSelection(int faceNumber, bool multiSelect)
        {
            List<int> selectedCells = new List<int>(editingGrid.MarkingHeadSelectedFaceNumberList);

            if (faceNumber > 0)
            {
                int orderIndex = faceNumber - 1;
                // The face number is turned into the cell number through the scanning order.
                selectedCellNumber = editingGrid.ScanningOrder[orderIndex]; // get real value to cell number
                if (multiSelect)
                {
                    if (!selectedCells.Contains(selectedCellNumber))
                    {
                        tilingController.AddMarkingHeadCell(selectedCellNumber, selectedCells);
                    }
                    else
                    {
                        tilingController.RemoveMarkingHeadCell(selectedCellNumber, selectedCells);
                    }
                }
                else
                {
                    // A single click first clears the controller selection and then adds only this
                    // cell.
                    UpdateSelectedCells(selectedCells);
                    tilingController.AddMarkingHeadCell(selectedCellNumber, selectedCells);
                }
            }
            else
            {
                UpdateSelectedCells(selectedCells);
            }

            ApplyCellSelection(selectedCells);
            tilingController.OnMarkingHeadSelectionChanged();
        }

        /// <summary>
        /// Updates the marking head cell selection.
        /// </summary>
        /// <param name="tileNumbers">The selected tile numbers.</param>
        private void ApplyCellSelection(IList<int> tileNumbers)
        {
            CellSelectionMode mode;
            // An empty list means no selection mode.
            if (tileNumbers.Count != 0)
            {
                mode = CellSelectionMode.Custom;
            }
            else
            {
                mode = CellSelectionMode.None;
            }

            ScanMaster.Automation.Tiling.CellSelctionData selection = new ScanMaster.Automation.Tiling.CellSelctionData(mode);

            int index = 0;
            while (index < tileNumbers.Count)
            {
                selection.SelectedCellList.Add(tileNumbers[index]);
                index = index + 1;
            }

            // Exactly 255 selected cells is switched to the All mode.
            if (tileNumbers.Count == 255)
            {
                selection.SelectionMode = CellSelectionMode.All;
            }

            tilingController.SetMarkingHeadSelection(selection);
        }

        /// <summary>
        /// Refreshes the marking head cell selection.
        /// </summary>
        private void RefreshCellSelection()
        {
            List<int> selectedCells = new List<int>(editingGrid.MarkingHeadSelectedFaceNumberList);
            tilingController.ClearMarkingHeadCells((IList<int>)selectedCells);
            ApplyCellSelection(selectedCells);
        }

        /// <summary>
        /// Passes the selected tile numbers to the tiling controller.
        /// </summary>
        /// <param name="tileNumbers">The selected tile numbers.</param>
        private void UpdateSelectedCells(List<int> tileNumbers)
        {
            tilingController.ClearMarkingHeadCells((IList<int>)tileNumbers);
        }

        /// <summary>
        /// Draws the result of editing
        /// </summary>
        /// <param name="graphics">The graphics</param>
        public void Draw(IShapeDraw graphics)
        {
            float hotspotSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);

            // Stack copy of the half edge structure
            HalfEdgeStructure structure = editingGrid.HalfEdgeStructure.Clone();

            if (editMode == EditMode.None || editMode == EditMode.CellOrderEdit)
            {
                DrawHalfEdgeStructure(graphics, structure);

                if (selectedEdge != null)
                {
                    DrawSelectedFace(graphics);
                }
                else if (selectedVertex != null)
                {
                    if (selectedVertex.Edge.Face != structure.FaceList[0])
                    {
                        // A selected vertex has its cell outlined by using a vertex edge that is
                        // not on the outer face.
                        selectedEdge = selectedVertex.Edge;
                    }
                    else
                    {
                        selectedEdge = selectedVertex.Edge.Pair;
                    }

                    DrawSelectedFace(graphics);
                }

                DrawMarkingHeadSelection(graphics);
            }

            if (editMode == EditMode.VertexJoin)
            {
                DrawHalfEdgeStructure(graphics, structure);

                // draw joinable vertices
                DrawJoinableVertices(graphics);
            }

            if (editMode == EditMode.VertexDrag)
            {
                // A rejected move still draws the structure, with the vertex back where it was and
                // without the black hotspot.
                bool moved = TryMoveSelectedVertex(structure);
                DrawHalfEdgeStructure(graphics, structure);

                if (moved)
                {
                    graphics.DrawEditableHotspot(dragCurrentPoint.X, dragCurrentPoint.Y, hotspotSize, IxtadorColor.Black);
                }
            }

            if (editMode == EditMode.GridMove)
            {
                float offsetX = dragCurrentPoint.X - dragStartPoint.X;
                float offsetY = dragCurrentPoint.Y - dragStartPoint.Y;
                structure.Move(offsetX, offsetY);

                // Draw the shape
                DrawHalfEdgeStructure(graphics, structure);
            }

            // The right clicked vertex is always marked in the axis color so the join start stays
            // visible.
            if (joinBaseVertex != null)
            {
                float baseHotspotSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
                graphics.DrawEditableHotspot(joinBaseVertex.X, joinBaseVertex.Y, baseHotspotSize, actionReceiver.Environment.AxisColor);
            }

            if (pointGettingMode == PointGettingMode.Editing)
            {
                DrawJoinCandidates(graphics);
                DrawJoinGuideLine(graphics);
            }
        }

        /// <summary>
        /// Appends the context menu
        /// </summary>
        /// <param name="menus">The menu list</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            ContextMenuItemInfo addSelectedMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuAddTile, new EventHandler(OnAddSelectedCells));
            ContextMenuItemInfo addAllMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuAddAllTiles, new EventHandler(OnAddAllCells));
            ContextMenuItemInfo addNonEmptyMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuAddAllExcludeEmptyTiles, new EventHandler(OnAddNonEmptyCells));
            ContextMenuItemInfo addCellsMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuAddCellsToProject);

            // Adding the selected cells is only offered when there is a selection.
            addSelectedMenu.Enabled = editingGrid.MarkingHeadSelectedFaceNumberList.Count > 0;

            addCellsMenu.Image = QMJ.TilingAddCellstoProject;
            addSelectedMenu.Image = QMJ.TilingAddCellsProject_Selected;
            addAllMenu.Image = QMJ.TilingAddCellsProject_All;
            addNonEmptyMenu.Image = QMJ.TilingAddCellsProject_AllExcludeEmpty;

            addCellsMenu.SubMenuItems.Clear();
            addCellsMenu.SubMenuItems.Add(addSelectedMenu);
            addCellsMenu.SubMenuItems.Add(new ContextMenuItemInfo(string.Empty, string.Empty));
            addCellsMenu.SubMenuItems.Add(addAllMenu);
            addCellsMenu.SubMenuItems.Add(addNonEmptyMenu);
            ContextMenuItemInfo editCellMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuEditCell, new EventHandler(OnEditCell));
            editCellMenu.Enabled = CanEditCell();
            editCellMenu.Image = QMJ.TilingEditCells;

            if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Tiling.Modify))
            {
                if (IsEditingAllowedAt(clickLocation))
                {
                    if (menus == null)
                    {
                        throw new ArgumentNullException("menus");
                    }

                    // ---------Creates Break Line-----------
                    if (breakLineMenu == null)
                    {
                        breakLineMenu = new ContextMenuItemInfo(string.Empty, MJJ.TilingGridCopyEditing_BreakLine, new EventHandler(OnBreakLine));
                    }

                    // ---------Delete Line-----------
                    if (deleteLineMenu == null)
                    {
                        deleteLineMenu = new ContextMenuItemInfo(string.Empty, MJJ.TilingGridCopyEditing_DeleteLine, new EventHandler(OnDeleteLine));
                    }

                    if (joinVertexMenu == null)
                    {
                        joinVertexMenu = new ContextMenuItemInfo(string.Empty, MJJ.TilingGridCopyEditing_JoinVertex, new EventHandler(OnJoinVertex));
                        joinVertexMenu.Image = QMJ.TilingJoinVertex;
                    }

                    if (cellNumbersMenu == null)
                    {
                        cellNumbersMenu = new ContextMenuItemInfo(string.Empty, MJJ.TilingGridCopyEditing_HideCellNumbers, new EventHandler(OnToggleCellNumbers));
                        cellNumbersMenu.Image = QMJ.TilingHideCellNumber;
                    }

                    if (deleteVertexMenu == null)
                    {
                        deleteVertexMenu = new ContextMenuItemInfo(string.Empty, MJJ.TilingGridCopyEditing_DeleteVertex, new EventHandler(OnDeleteVertex));
                    }

                    if (cellScanMenu == null)
                    {
                        cellScanMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuCellScan);
                        cellScanMenu.Image = QMJ.TilingCellScan;
                        AddCellScanSubMenus(cellScanMenu);
                    }

                    if (moveXYTableMenu == null)
                    {
                        moveXYTableMenu = new ContextMenuItemInfo(string.Empty, MJJ.Tilling_ContextMenuMoveXYTable, new EventHandler(OnMoveXYTable));
                        moveXYTableMenu.Image = QMJ.TilingMoveXYTable;
                    }

                    moveXYTableMenu.Enabled = tilingAutomationObject.XYTableIdentity != null;
                    bool hasEditItems = false;

                    if (selectedEdge != null)
                    {
                        hasEditItems = true;
                        menus.Add(breakLineMenu);
                        menus.Add(deleteLineMenu);

                        breakLineMenu.Image = QMJ.TilingBreakLine;
                        deleteLineMenu.Image = QMJ.TilingDeleteLine;
                    }

                    if (joinBaseVertex != null)
                    {
                        menus.Add(joinVertexMenu);
                    }

                    if (selectedVertex != null)
                    {
                        hasEditItems = true;
                        // Deleting a vertex is offered only where exactly two lines meet, and is
                        // disabled when removing it would make the new line cross another vertex.
                        if (selectedVertex != null && CountVertexEdges(selectedVertex) == 2)
                        {
                            deleteVertexMenu.Enabled = CanRemoveVertexBetween(selectedVertex.Edge.Previous.Vertex, selectedVertex.Edge.Next.Vertex);
                            menus.Add(deleteVertexMenu);
                        }
                    }

                    if (hasEditItems)
                    {
                        menus.Add(new ContextMenuItemInfo(string.Empty, string.Empty));
                    }

                    menus.Add(addCellsMenu);
                    menus.Add(editCellMenu);
                    menus.Add(new ContextMenuItemInfo(string.Empty, string.Empty));
                    menus.Add(cellNumbersMenu);

                    // Cell scan and table move are only offered once a cell number has been
                    // selected.
                    if (selectedCellNumber >= 1)
                    {
                        menus.Add(new ContextMenuItemInfo(string.Empty, string.Empty));
                        menus.Add(cellScanMenu);
                        menus.Add(new ContextMenuItemInfo(string.Empty, string.Empty));
                        menus.Add(moveXYTableMenu);
                    }

                    return;
                }
            }

            // When the grid can not be edited here, only the cell menus are added
            if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Tiling.Modify))
            {
                menus.Add(addCellsMenu);
                menus.Add(editCellMenu);
            }
        }

        /// <summary>
        /// Initializes the action.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            actionReceiver = actReceiver;
            editMode = EditMode.None;
            dragStartPoint = new IxtadorPoint();
            actionReceiver.InvalidateView(InvalidateViewLevels.All, false);
        }

        /// <summary>
        /// Mouse wheel event for canvas
        /// </summary>
        /// <param name="mouseEventArgs">An argument for the mouse event</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Key up event for canvas
        /// </summary>
        /// <param name="keyEventArgs">An argument for the key event</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Key down event for canvas
        /// </summary>
        /// <param name="keyEventArgs">An argument for the key event</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Z)
            {
                if (keyEventArgs.Control)
                {
                    // Ctrl+Z is handed to the tiling controller and marked handled so the canvas
                    // does not act on it too.
                    tilingController.OnTilingActionEnded();
                    keyEventArgs.Handled = true;
                    return;
                }
            }

            if (keyEventArgs.KeyCode == Keys.Delete)
            {
                // Delete clears the cell selection without marking the project changed.
                SelectCell(0, false);
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Mouse down event for canvas
        /// </summary>
        /// <param name="mouseEventArgs">An argument for the mouse event</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs.Button == MouseButtons.Right)
            {
                // A right click stores the location for the context menu and the vertex under it
                // as the join base, which is null when no vertex is near.
                clickLocation = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                joinBaseVertex = FindVertex(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y));
            }
            else if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // A left click clears the stored location, so later menu checks see no click
                // point.
                clickLocation = null;
            }

            if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Tiling.Modify))
            {
                if (IsEditingAllowedAt(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y)))
                {
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    IxtadorPoint location = new IxtadorPoint();
                    location.X = mouseEventArgs.X;
                    location.Y = mouseEventArgs.Y;
                    // A middle click cancels the current mode.
                    if (mouseEventArgs.Button == MouseButtons.Middle)
                    {
                        editMode = EditMode.None;
                        return;
                    }

                    if (editMode == EditMode.VertexJoin)
                    {
                        // In join mode, join with the clicked vertex
                        JoinAtLocation(mouseEventArgs.X, mouseEventArgs.Y);
                        // The history is saved after every click in join mode, even when no line
                        // was added.
                        editingGrid.CellScanInfo.IsCustomized = true;
                        editingGrid.ResetTileScanningOrder();
                        SaveHistory(EMJ.UndoRedoToken_TillingGridVertexJoin);
                        mouseEventArgs.Handled = true;
                        SelectCell(0, true);
                        return;
                    }

                    // Moving the grid, vertices and edges needs the grid to be synchronized with
                    // scan images; without it clicks only reach cell order and selection.
                    if (editingGrid.IsSynchronizedWithScanImages && IsOnMoveHandle(location))
                    {
                        actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
                        dragStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        dragCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        editMode = EditMode.GridMove;
                    }
                    else if (editingGrid.IsSynchronizedWithScanImages && TrySelectVertex(location))
                    {
                        // The cursor jumps to the vertex so the drag starts from its exact
                        // position.
                        HEVertex vertex = FindVertex(location);
                        actionReceiver.SetCursorPosition(vertex.X, vertex.Y);
                        dragStartPoint = new IxtadorPoint(vertex.X, vertex.Y);
                        dragCurrentPoint = new IxtadorPoint(vertex.X, vertex.Y);
                        editMode = EditMode.VertexDrag;
                    }
                    else if (editingGrid.IsSynchronizedWithScanImages && TrySelectEdge(location))
                    {
                        editMode = EditMode.None;
                    }
                    else
                    {
                        // Pressing near a cell centre starts dragging that cell's number;
                        // elsewhere the click selects a cell.
                        int faceNumber = FindFaceByCentralPoint(location.X, location.Y); // to check the face number
                        if (faceNumber > 0)
                        {
                            draggedFaceNumber = faceNumber;
                            editMode = EditMode.CellOrderEdit;
                            dragStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            dragCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.OpenHand);
                        }
                        else
                        {
                            editMode = EditMode.None;
                            selectedVertex = null;
                            selectedEdge = null;
                            SelectMarkingHeadCell(mouseEventArgs);
                        }
                    }
                }
            }

            if (mouseEventArgs.Button == MouseButtons.Right)
            {
                // prevents right click to destroy tilegrid
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Mouse move event for canvas
        /// </summary>
        /// <param name="mouseEventArgs">An argument for the mouse event</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Tiling.Modify))
            {
                if (editMode == EditMode.VertexDrag || editMode == EditMode.GridMove)
                {
                    dragCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                }
                else if (editMode == EditMode.VertexJoin)
                {
                    hoverVertex = FindVertex(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y));
                }
                else if (editMode == EditMode.CellOrderEdit)
                {
                    HEFace outerFace = editingGrid.HalfEdgeStructure.FaceList[0];
                    IxtadorPoint location = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                    // The dragged number only follows the cursor while it stays inside the outer
                    // face.
                    if (IsPointInFace(outerFace, location))
                    {
                        dragCurrentPoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                    }
                }

                // Only a light redraw is requested while moving; a full one follows on release.
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// Mouse up event for canvas
        /// </summary>
        /// <param name="mouseEventArgs">An argument for the mouse event</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Tiling.Modify))
            {
                bool changed = false;

                if (editMode == EditMode.GridMove)
                {
                    float offsetX = dragCurrentPoint.X - dragStartPoint.X;
                    float offsetY = dragCurrentPoint.Y - dragStartPoint.Y;
                    // The grid is moved by the total drag offset, for example a drag from (2,3) to
                    // (7,1) moves by (5,-2).
                    editingGrid.HalfEdgeStructure.Move(offsetX, offsetY);

                    SaveHistory(EMJ.UndoRedoToken_TillingGridMove);
                    editMode = EditMode.None;
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    actionReceiver.InvalidateView(InvalidateViewLevels.All);
                    changed = true;
                }
                else if (editMode == EditMode.VertexDrag)
                {
                    // A rejected move restores the vertex but is still saved as a history step.
                    TryMoveSelectedVertex(editingGrid.HalfEdgeStructure);
                    SaveHistory(EMJ.UndoRedoToken_TillingGridChange);
                    editMode = EditMode.None;
                    actionReceiver.InvalidateView(InvalidateViewLevels.All);
                    changed = true;
                }
                else if (editMode == EditMode.CellOrderEdit)
                {
                    int targetFace = FindFaceContainingPoint(mouseEventArgs.X, mouseEventArgs.Y);
                    if (targetFace > 0 && draggedFaceNumber != targetFace)
                    {
                        editingGrid.CellScanInfo.IsCustomized = true;

                        // If ScanningOrders does not exist, then make order
                        if (editingGrid.ScanningOrder == null)
                        {
                            // Without a scanning order, one is built as 0 to cell count - 1 before
                            // swapping.
                            editingGrid.ResetScanningOrder();
                            int cellIndex = 0;
                            while (cellIndex < editingGrid.HalfEdgeStructure.FaceList.Count - 1)
                            {
                                editingGrid.ScanningOrder.Add(cellIndex);
                                cellIndex = cellIndex + 1;
                            }
                        }

                        // Swap the cells
                        int targetCell = editingGrid.ScanningOrder[targetFace - 1];
                        editingGrid.ScanningOrder[targetFace - 1] = editingGrid.ScanningOrder[draggedFaceNumber - 1];
                        editingGrid.ScanningOrder[draggedFaceNumber - 1] = targetCell;
                        SaveHistory(EMJ.UndoRedoToken_TillingCellOrderChange);
                    }

                    editMode = EditMode.None;
                    draggedFaceNumber = 0;
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    changed = true;
                }

                if (changed)
                {
                    MarkDirty(false);
                    actionReceiver.InvalidateView(InvalidateViewLevels.All, false);

                    if (changed)
                    {
                        tilingController.MarkProjectChanged(false); // since we cleared cell filter, let's update
                    }
                }
            }
        }

        /// <summary>
        /// Terminates the action
        /// </summary>
        public void Terminate()
        {
            EventHandler<ActionResultEventArgs> handler = ActionCompleted;
            if (handler != null)
            {
                // The action reports a terminated result to its listeners.
                handler(this, new ActionResultEventArgs(true, false));
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of the half edge structure
        /// </summary>
        /// <param name="structure">The half edge structure</param>
        /// <returns>The bounding rectangle, or null if there are no vertices</returns>
        public static IxtadorRectangle GetBoundingRectangle(HalfEdgeStructure structure)
        {
            IxtadorRectangle rectangle = null;
            if (structure != null)
            {
                if (structure.VertexList.Count > 0)
                {
                    // Initialize with the starting point
                    float minX = structure.VertexList[0].X;
                    float minY = structure.VertexList[0].Y;
                    float maxX = minX;
                    float maxY = minY;

                    // check every point one by one
                    int index = 1;
                    while (index < structure.VertexList.Count)
                    {
                        float x = structure.VertexList[index].X;
                        float y = structure.VertexList[index].Y;

                        if (x <= minX)
                        {
                            minX = x;
                        }
                        else if (x >= maxX)
                        {
                            maxX = x;
                        }

                        if (y <= minY)
                        {
                            minY = y;
                        }
                        else if (y >= maxY)
                        {
                            maxY = y;
                        }

                        index = index + 1;
                    }

                    // create a rectangle from the minmax points
                    rectangle = new IxtadorRectangle(minX, maxX, minY, maxY);
                }
            }

            return rectangle;
        }
    }
}
