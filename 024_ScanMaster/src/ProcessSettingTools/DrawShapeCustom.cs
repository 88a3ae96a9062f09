/*
 * Draws custom CAD shapes on a canvas by shape type, and tells the canvas which drawing approach
 * each shape type uses. CustomDrawSupported maps a shape type to a flag constant. DrawShape and
 * DrawShapeWithShapeColors both dispatch on ShapeType. Container shapes such as groups, arrays,
 * shot groups and image groups hand their child lists back to graphics.DrawShapes. Spirals, logos,
 * elliptical arcs, Beziers and paths are exploded into polylines and drawn with DrawPolyline.
 * Drills go to DrillShapeUtil, and compensated or lead-in/lead-out shapes draw their computed
 * results.
 */
using Ixtador.Forms.Cad;
using ScanMaster.Data;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using Ixtador.Forms.Enums;
using ScanMaster.Misc;
using Ixtador.Framework.Algorithms;


namespace ProcessSettingTools
{
    partial class DrawShapeCustom : IShapeDrawCustom
    {
        public DrawShapeCustom()
        {
        }

        /// <summary>
        /// Picks the result from the class's flag constants by shape type. Any type not tested
        /// here, such as IxtadorPolylineType, keeps the DRAW_SHAPE_BY_LAYERCOLOR default, while
        /// IxtadorText, for example, gets DRAW_SHAPE_BY_IXTADOR_SHAPE_COLOR.
        /// </summary>
        public bool CustomDrawSupported(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            // Default for every shape type not matched by the chain below.
            bool bResult = DRAW_SHAPE_BY_LAYERCOLOR;

            if (shape.ShapeType == ShapeType.IxtadorText)
            {
                bResult = DRAW_SHAPE_BY_IXTADOR_SHAPE_COLOR;
            }
            else if (shape.ShapeType == ShapeType.IxtadorEllipse)
            {
                // Neither draw method below has an ellipse or text branch, so for those types this
                // flag is the only handling in this class.
                bResult = DRAW_ELLIPSE_BY_LAYER_WITH_ZERO_SIZE;
            }
            else if (shape.ShapeType == ShapeType.IxtadorSpiral)
            {
                // The spiral, logo, elliptical arc, Bezier and path flags match the types that the
                // draw methods explode into polylines.
                bResult = DRAW_SPIRAL_BY_BLOCK_UNIT_MERGING;
            }
            else if (shape.ShapeType == ShapeType.IxtadorLogo)
            {
                bResult = DRAW_LOGO_BY_BLOCK_UNIT_MERGING;
            }
            else if (shape.ShapeType == ShapeType.IxtadorEllipticalArc)
            {
                bResult = DRAW_ELLIPTICALARC_BY_BLOCK_UNIT_MERGING;
            }
            else if (shape.ShapeType == ShapeType.IxtadorBezier)
            {
                bResult = DRAW_BEZIER_BY_BLOCK_UNIT_MERGING;
            }
            else if (shape.ShapeType == ShapeType.IxtadorPath)
            {
                bResult = DRAW_PATH_BY_BLOCK_UNIT_MERGING;
            }

            return bResult;
        }

        /// <summary>
        /// Dispatches on ShapeType exactly like DrawShape, except for the IxtadorGroupType branch,
        /// which sets the drawing color first. A shape type with no branch draws nothing.
        /// </summary>
        public void DrawShapeWithShapeColors(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Forms.Enums.CanvasDrawingMode drawingMode, Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            if (shape.ShapeType == ShapeType.EmbeddedImageGroup)
            {
                // A direct cast, so a shape tagged EmbeddedImageGroup that is of another class
                // throws InvalidCastException instead of being skipped.
                var imageShape = (EmbeddedImageGroup)shape;
                graphics.DrawShapes(imageShape.ShapeList);
            }
            else if (shape.ShapeType == ShapeType.IxtadorEllipticalArc)
            {
                DrawEllipticalArcShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorBezier)
            {
                DrawBezierShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorPath)
            {
                DrawPathShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorSpiral)
            {
                DrawSpiralShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorLogo)
            {
                DrawLogoShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorGroupType)
            {
                // This is the only line where this method differs from DrawShape. The group's own
                // color is set before its children are handed to DrawShapes.
                graphics.SetDrawingColor(shape.Color);

                IxtadorGroup groupType = shape as IxtadorGroup;
                graphics.DrawShapes(groupType.ShapeList);
            }
            else if (shape.ShapeType == ShapeType.IxtadorPolarArrayType)
            {
                var plarArrayShape = shape as IxtadorPolarArray;

                // Arrays are drawn from their exploded copies, so what appears is the expanded set
                // of instances rather than the source shape alone.
                graphics.DrawShapes(plarArrayShape.ExplodedArrayShapes);
            }
            else if (shape.ShapeType == ShapeType.IxtadorRectangularArrayType)
            {
                var rectArrayShape = shape as IxtadorRectangularArray;
                graphics.DrawShapes(rectArrayShape.ExplodedArrayShapes);
            }
            else if (shape.ShapeType == ShapeType.ShotShapeGroup)
            {
                var shotGroup = (ShotShapeGroup)shape;
                // Each member of a shot group is checked on its own, so a group that mixes drills
                // and other shapes sends drills through DrillShapeUtil and everything else to
                // graphics.DrawShapes.
                foreach (var innerShape in shotGroup.ShotShapeList)
                {
                    if (innerShape.ShapeType == ShapeType.DrillType)
                    {
                        DrawDrillShape((DrillShape)innerShape, graphics);
                    }
                    else
                    {
                        graphics.DrawShapes(innerShape);
                    }
                }
            }
            else if (shape.ShapeType == ShapeType.DrillType)
            {
                DrawDrillShape((DrillShape)shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.CutterCompensatedShape)
            {
                var cutterShape = (CutterCompensatedShape)shape;
                // Only the computed compensated outline is drawn, never the uncompensated source
                // shape. An empty result list draws nothing for this shape.
                if (cutterShape.ResultedCutterShapeList.Count > 0)
                {
                    graphics.DrawShapes(cutterShape.ResultedCutterShapeList);
                }
            }
            else if (shape.ShapeType == ShapeType.LeadInOutShape)
            {
                var leadInOutShape = (LeadInLeadOutShape)shape;
                // The original shape is drawn in every mode. The lead-in and lead-out results are
                // added only when the mode is not Normal. Each is null-checked separately, so one
                // can appear without the other.
                graphics.DrawShapes(leadInOutShape.OriginalShape);

                if (drawingMode != CanvasDrawingMode.Normal)
                {
                    if (leadInOutShape.ResultedLeadInShape != null)
                    {
                        graphics.DrawShapes(leadInOutShape.ResultedLeadInShape);
                    }
                    if (leadInOutShape.ResultedLeadOutShape != null)
                    {
                        graphics.DrawShapes(leadInOutShape.ResultedLeadOutShape);
                    }
                }
            }
        }

        /// <summary>
        /// Same dispatch as DrawShapeWithShapeColors, but groups do not set a drawing color before
        /// their children are drawn. Any type not listed falls through and draws nothing.
        /// </summary>
        public void DrawShape(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Forms.Enums.CanvasDrawingMode drawingMode, Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            if (shape.ShapeType == ShapeType.EmbeddedImageGroup)
            {
                var imageShape = (EmbeddedImageGroup)shape;
                graphics.DrawShapes(imageShape.ShapeList);
            }
            else if (shape.ShapeType == ShapeType.IxtadorEllipticalArc)
            {
                DrawEllipticalArcShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorBezier)
            {
                DrawBezierShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorPath)
            {
                DrawPathShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorSpiral)
            {
                DrawSpiralShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorLogo)
            {
                DrawLogoShape(shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.IxtadorGroupType)
            {
                // Unlike DrawShapeWithShapeColors, no SetDrawingColor call precedes the group's
                // children here.
                IxtadorGroup groupType = shape as IxtadorGroup;
                graphics.DrawShapes(groupType.ShapeList);
            }
            else if (shape.ShapeType == ShapeType.IxtadorPolarArrayType)
            {
                var plarArrayShape = shape as IxtadorPolarArray;

                graphics.DrawShapes(plarArrayShape.ExplodedArrayShapes);
            }
            else if (shape.ShapeType == ShapeType.IxtadorRectangularArrayType)
            {
                var rectArrayShape = shape as IxtadorRectangularArray;
                graphics.DrawShapes(rectArrayShape.ExplodedArrayShapes);
            }
            else if (shape.ShapeType == ShapeType.ShotShapeGroup)
            {
                var shotGroup = (ShotShapeGroup)shape;
                foreach (var innerShape in shotGroup.ShotShapeList)
                {
                    if (innerShape.ShapeType == ShapeType.DrillType)
                    {
                        DrawDrillShape((DrillShape)innerShape, graphics);
                    }
                    else
                    {
                        graphics.DrawShapes(innerShape);
                    }

                }
            }
            else if (shape.ShapeType == ShapeType.DrillType)
            {
                // Standalone drills and drills inside shot groups share DrawDrillShape, so both
                // render the same way.
                DrawDrillShape((DrillShape)shape, graphics);
            }
            else if (shape.ShapeType == ShapeType.CutterCompensatedShape)
            {
                var cutterShape = (CutterCompensatedShape)shape;
                if (cutterShape.ResultedCutterShapeList.Count > 0)
                {
                    graphics.DrawShapes(cutterShape.ResultedCutterShapeList);
                }
            }
            else if (shape.ShapeType == ShapeType.LeadInOutShape)
            {
                var leadInOutShape = (LeadInLeadOutShape)shape;
                graphics.DrawShapes(leadInOutShape.OriginalShape);

                if (drawingMode != CanvasDrawingMode.Normal)
                {
                    if (leadInOutShape.ResultedLeadInShape != null)
                    {
                        graphics.DrawShapes(leadInOutShape.ResultedLeadInShape);
                    }
                    if (leadInOutShape.ResultedLeadOutShape != null)
                    {
                        graphics.DrawShapes(leadInOutShape.ResultedLeadOutShape);
                    }
                }
            }
        }

        /// <summary>
        /// The helper draws nothing if the shape is not an IxtadorEllipticalArc, has no Extender,
        /// or has no value registered under PropertyKeyPixelLength. Otherwise it explodes the arc
        /// by block unit and draws each resulting polyline.
        /// </summary>
        private void DrawEllipticalArcShape(IxtadorShape shape, IShapeDraw graphics)
        {
            var ellipticalArcShape = shape as IxtadorEllipticalArc;
            if (ellipticalArcShape != null)
            {
                if (ellipticalArcShape.Extender != null)
                {
                    if (ellipticalArcShape.Extender.IsPropertyRegistered(MsgDisplayComponent.PropertyKeyPixelLength))
                    {
                        // The float is read from the shape's Extender under the pixel-length key.
                        // It is passed straight into ExplodeShapes together with the class's
                        // simplification constant.
                        float aspectRatio = ellipticalArcShape.Extender.GetProperty<float>(MsgDisplayComponent.PropertyKeyPixelLength);
                        var exploder = ShapeExploder.ExplodeShapes(
                            shape, ExplodeOption.ByBlockUnit, BLOCK_UNIT_MERGE_SIMPLIFICATION_ENABLED, aspectRatio);
                        // Only polyline results are drawn. Any other shape type the exploder
                        // returns is silently skipped.
                        foreach (var newShape in exploder.ResultShapes)
                        {
                            if (newShape.ShapeType == ShapeType.IxtadorPolylineType)
                            {
                                var polyLineShape = newShape as IxtadorPolyline;
                                graphics.DrawPolyline(polyLineShape);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pipeline as the elliptical arc helper: cast, then check the Extender and
        /// pixel-length key, explode by block unit, and draw the polylines only. A missing Extender
        /// or key draws nothing.
        /// </summary>
        private void DrawPathShape(IxtadorShape shape, IShapeDraw graphics)
        {
            var pathShape = shape as IxtadorPath;
            if (pathShape != null)
            {
                if (pathShape.Extender != null)
                {
                    if (pathShape.Extender.IsPropertyRegistered(MsgDisplayComponent.PropertyKeyPixelLength))
                    {
                        float aspectRatio = pathShape.Extender.GetProperty<float>(MsgDisplayComponent.PropertyKeyPixelLength);
                        var exploder = ShapeExploder.ExplodeShapes(
                            shape, ExplodeOption.ByBlockUnit, BLOCK_UNIT_MERGE_SIMPLIFICATION_ENABLED, aspectRatio);
                        foreach (var newShape in exploder.ResultShapes)
                        {
                            if (newShape.ShapeType == ShapeType.IxtadorPolylineType)
                            {
                                var polyLineShape = newShape as IxtadorPolyline;
                                graphics.DrawPolyline(polyLineShape);
                            }
                        }
                    }
                }
            }
        }

        private void DrawBezierShape(IxtadorShape shape, IShapeDraw graphics)
        {
            // The cast is to IxtadorBezierPath; a shape tagged as a Bezier but of another class gives
            // null and draws nothing.
            var bezierShape = shape as IxtadorBezierPath;
            if (bezierShape != null)
            {
                if (bezierShape.Extender != null)
                {
                    if (bezierShape.Extender.IsPropertyRegistered(MsgDisplayComponent.PropertyKeyPixelLength))
                    {
                        // The same pixel-length value drives the explosion, as for arcs and paths.
                        // Beziers skip the extra polyline simplification that spirals and logos
                        // get.
                        float aspectRatio = bezierShape.Extender.GetProperty<float>(MsgDisplayComponent.PropertyKeyPixelLength);
                        var exploder = ShapeExploder.ExplodeShapes(
                            shape, ExplodeOption.ByBlockUnit, BLOCK_UNIT_MERGE_SIMPLIFICATION_ENABLED, aspectRatio);
                        foreach (var newShape in exploder.ResultShapes)
                        {
                            if (newShape.ShapeType == ShapeType.IxtadorPolylineType)
                            {
                                var polyLineShape = newShape as IxtadorPolyline;
                                graphics.DrawPolyline(polyLineShape);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Like the arc, path and Bezier helpers, except that each exploded polyline is also run
        /// through PolylineSimplifier with the same pixel-length value before it is drawn.
        /// </summary>
        private void DrawSpiralShape(IxtadorShape shape, IShapeDraw graphics)
        {
            var spiralShape = shape as IxtadorSpiral;
            if (spiralShape != null)
            {
                if (spiralShape.Extender != null)
                {
                    // In case of Zoom level too high, It should simplify drawing
                    if (spiralShape.Extender.IsPropertyRegistered(MsgDisplayComponent.PropertyKeyPixelLength))
                    {
                        float aspectRatio = spiralShape.Extender.GetProperty<float>(MsgDisplayComponent.PropertyKeyPixelLength);
                        var exploder = ShapeExploder.ExplodeShapes(
                            shape, ExplodeOption.ByBlockUnit, BLOCK_UNIT_MERGE_SIMPLIFICATION_ENABLED, aspectRatio);
                        foreach (var newShape in exploder.ResultShapes)
                        {
                            if (newShape.ShapeType == ShapeType.IxtadorPolylineType)
                            {
                                var polyLineShape = newShape as IxtadorPolyline;
                                // Simplification is applied to each polyline just before
                                // DrawPolyline, using the same float value passed to
                                // ExplodeShapes.
                                PolylineSimplifier.SimplifyPolyline(polyLineShape, aspectRatio);
                                graphics.DrawPolyline(polyLineShape);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pipeline as DrawSpiralShape: explode by block unit, simplify each polyline, then
        /// draw it. Nothing is drawn without an Extender carrying the pixel-length key.
        /// </summary>
        private void DrawLogoShape(IxtadorShape shape, IShapeDraw graphics)
        {
            var logoShape = shape as IxtadorLogo;
            if (logoShape != null)
            {
                if (logoShape.Extender != null)
                {
                    // In case of Zoom level too high, It should simplify drawing
                    if (logoShape.Extender.IsPropertyRegistered(MsgDisplayComponent.PropertyKeyPixelLength))
                    {
                        float aspectRatio = logoShape.Extender.GetProperty<float>(MsgDisplayComponent.PropertyKeyPixelLength);
                        var exploder = ShapeExploder.ExplodeShapes(
                            shape, ExplodeOption.ByBlockUnit, BLOCK_UNIT_MERGE_SIMPLIFICATION_ENABLED, aspectRatio);
                        foreach (var newShape in exploder.ResultShapes)
                        {
                            if (newShape.ShapeType == ShapeType.IxtadorPolylineType)
                            {
                                var polyLineShape = newShape as IxtadorPolyline;
                                // As with spirals, each exploded logo polyline is simplified with
                                // the pixel-length value before drawing.
                                PolylineSimplifier.SimplifyPolyline(polyLineShape, aspectRatio);
                                graphics.DrawPolyline(polyLineShape);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A thin wrapper that gives both dispatch methods and the shot-group loop one entry point
        /// for drawing drills.
        /// </summary>
        private void DrawDrillShape(DrillShape shape, IShapeDraw graphics)
        {
            DrillShapeUtil.DrawDrillShape(shape, graphics);
        }

    }
}
