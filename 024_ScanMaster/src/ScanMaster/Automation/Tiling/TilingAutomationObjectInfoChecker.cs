/*
 * Builds a list of shapes for a tiling view and paints it on the CAD control above the existing
 * shapes. Update clears the list and refills it either from the cell info's child shapes (Display
 * mode, post-sectioning, no synchronization needed) or from the tiling grid's cells (Display mode,
 * when synchronization is needed or the view is pre-sectioning). Each shape is cloned and scaled
 * by 0.9, and compound types are exploded into simpler pieces first. SelectionClicked sets a flag
 * that AfterApplyEdit reads to run Update once and then clear. DrawOnTopOfShapes paints only
 * shapes flagged visible; the other ICustomShape hooks are empty or return null or false.
 */
using System.Collections.Generic;
using Ixtador.Forms.Cad.CustomShape;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using System.Drawing;
using ScanMaster.Misc;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Shapes;

namespace ScanMaster.Automation.Tiling
{
    class TilingAutomationObjectInfoChecker : ICustomShape
    {
        /// <summary>
        /// Supplies the view mode, the synchronization flag, the child shapes and the tiling grid
        /// that UpdateDrawingShapes reads.
        /// </summary>
        private SectionedCellInfo m_sectioned_cell_info;
        private CadControl m_cadcontrol;
        /// <summary>
        /// Only Display mode produces shapes; in any other mode Update leaves the list empty.
        /// </summary>
        private TilingEditMode m_editmode;
        /// <summary>
        /// Filled by Update and read by DrawOnTopOfShapes, so it holds what was built at the last
        /// Update until the next one.
        /// </summary>
        List<IxtadorShape> m_shapes_to_draw;
        /// <summary>
        /// Set by SelectionClicked and cleared by AfterApplyEdit, so an apply rebuilds the list
        /// only when a selection click came before it.
        /// </summary>
        private bool draw_chilldrens_in_response_to_selection;
        private bool SynchronizationNeeded
        {
            get { return m_sectioned_cell_info.IsSynchronizedWithScanImagesNeed; }
        }
        /// <summary>
        /// The list starts empty, and nothing is drawn until Update runs.
        /// </summary>
        public TilingAutomationObjectInfoChecker(SectionedCellInfo info, TilingEditMode editmode, CadControl cadcontrol)
        {
            this.m_sectioned_cell_info = info;
            this.m_editmode = editmode;
            this.m_cadcontrol = cadcontrol;
            this.m_shapes_to_draw = new List<IxtadorShape>();
        }
        #region Apply Edit
        internal void SelectionClicked()
        {
            this.draw_chilldrens_in_response_to_selection = true;
        }
        /// <summary>
        /// cad control에서 apply를 처리한 이후에 visual room에서 선언 하는 함수
        /// </summary>
        internal void AfterApplyEdit()
        {
            if(this.draw_chilldrens_in_response_to_selection)
            {
                this.Update();
                this.draw_chilldrens_in_response_to_selection = false;
            }
        }


        #endregion Apply Edit

        #region Drawing Shape
        public void Update()
        {
            // Clearing first keeps shapes from an earlier Update from being drawn a second time.
            this.m_shapes_to_draw.Clear();
            this.UpdateDrawingShapes();
        }

        private void UpdateDrawingShapes()
        {
            bool childshape_of_scan3d_exist = false;
            float scale = 0.9f;
            // When synchronization is needed, the view mode is ignored and the grid cells are
            // drawn instead of the child shapes.
            if (SynchronizationNeeded)
            {
                childshape_of_scan3d_exist = true;
            }
            else
            {
                // For example, a non-Display mode with PostSectioning matches neither branch and
                // draws nothing.
                if(m_editmode == TilingEditMode.Display && m_sectioned_cell_info.TilingViewMode == TilingViewMode.PostSectioning)
                {
                    IList<IxtadorShape> shapes = new List<IxtadorShape>();
                    TilingUtil.AddChildShapes(this.m_sectioned_cell_info, shapes);
                    foreach (var s in shapes)
                    {
                        ProcessShape(s, scale);
                    }
                }
                else if (m_sectioned_cell_info.TilingViewMode == TilingViewMode.PreSectioning)
                {
                    childshape_of_scan3d_exist = true;
                }
            }
            // Both checks are needed, because PreSectioning sets the flag in any mode but the grid
            // is only drawn in Display mode.
            if (m_editmode == TilingEditMode.Display && childshape_of_scan3d_exist)
            {
                // Rows are walked in order and each cell's shapes in list order, so drawing order
                // follows the grid.
                IList<IList<IxtadorShape>> datalist = this.m_sectioned_cell_info.TilingAutomationObject.TilingGrid.TilingGridCellList;
                for (int row = 0; row < datalist.Count; row++)
                {
                    foreach (IxtadorShape s in datalist[row])
                    {
                        ProcessShape(s, scale);
                    }
                }
            }
        }
        private void ProcessShape(IxtadorShape primitive_shape, float scale)
        {
            // Simple types are cloned, scaled and added; compound types are exploded and each
            // piece goes through this method again; any other type is dropped.
            switch (primitive_shape.ShapeType)
            {
                case IxtadorShapeType.Axis:
                case IxtadorShapeType.Text:
                case IxtadorShapeType.Line:
                case IxtadorShapeType.Rectangle:
                case IxtadorShapeType.Angle:
                case IxtadorShapeType.Polygon:
                case IxtadorShapeType.Ellipse:
                case IxtadorShapeType.Arc:
                case IxtadorShapeType.Drill:
                case IxtadorShapeType.RectangleBlind:
                    IxtadorShape transformed_s = primitive_shape.Clone();
                    transformed_s.Scale(scale);
                    this.m_shapes_to_draw.Add(transformed_s);
                    break;
                case IxtadorShapeType.Barcode:
                case IxtadorShapeType.CharacterInLine:
                case IxtadorShapeType.DotSerialLot:
                case IxtadorShapeType.DrillArea:
                case IxtadorShapeType.Group:
                case IxtadorShapeType.IndexMark:
                case IxtadorShapeType.IndexMarkTrue:
                case IxtadorShapeType.Lot:
                case IxtadorShapeType.LotBack:
                case IxtadorShapeType.Poly:
                case IxtadorShapeType.Serial:
                    IList<IxtadorShape> explodedshapes = ShapeExploder.ExplodeShapes(primitive_shape, ExplodeOption.AxisToRectangleAndTextTo3Line, true, 2.5f).ResultShapes;
                    // Because each piece is processed again, a piece that is itself compound is
                    // exploded in turn until only simple types remain.
                    foreach (IxtadorShape s in explodedshapes)
                    {
                        // Pieces take the parent's flags, so the visibility test in
                        // DrawOnTopOfShapes follows the parent's setting.
                        s.ShapeFlag = primitive_shape.ShapeFlag;
                        ProcessShape(s, scale);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion Drawing Shape
        #region CustomShape implementation
        public void Initialize(IActionReceiver actReceiver)
        {
        }

        public void DrawOnTopOfSnapping(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfActions(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfShapes(IShapeDraw graphics)
        {
            foreach (IxtadorShape shape in this.m_shapes_to_draw)
            {
                // Only the Visibility bit is tested; any other flag bits do not affect whether the
                // shape is drawn.
                if (((int)shape.ShapeFlag & (int)IxtadorShapeFlags.Visibility) == (int)IxtadorShapeFlags.Visibility)
                {
                    if (shape.ShapeType == IxtadorShapeType.Drill)
                        DrillShapeUtil.DrawDrillShape(shape as DrillShape, graphics);
                    else
                        graphics.DrawShapesWithShapeColors(shape);
                }
            }
        }

        public void DrawOnTopOfAxis(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfGrid(IShapeDraw graphics)
        {
        }

        public void DrawOnBottom(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// This overlay offers no editing action, and SelectShape matches no point.
        /// </summary>
        public IAction GetEditingAction()
        {
            return null;
        }

        public bool SelectShape(IxtadorPoint point)
        {
            return false;
        }

        #endregion CustomShape implementation
    }
}
