using Ixtador.Forms.Cad.Insert;

namespace Ixtador.Forms.Cad.Factory
{
    /// <summary>
    /// Represents a factory that creates inserting actions
    /// </summary>
    public class InsertingActionFactory
    {
        /// <summary>
        /// The factory keeps no state, so one instance can create any number of actions.
        /// </summary>
        public InsertingActionFactory()
        {
        }

        /// <summary>
        /// Creates the a commom insert action
        /// </summary>
        /// <returns>The common insert action</returns>
        public CommonInsertAction CreateCommonInsertingAction()
        {
            // The common action gets this factory, so a derived factory's overrides also apply to
            // the actions it creates.
            return new CommonInsertAction(this);
        }


        /// <summary>
        /// Creates the custom action insert action from the specified insert action type
        /// </summary>
        /// <param name="insertActType">The inserting action type</param>
        /// <returns>A custom inserting action of the specified type. If the event is not catched,
        /// this methods returns 'null'.</returns>
        protected virtual IAction CreateCustomInsertingAction(InsertingAction insertActType)
        {
            // Should override in derived classes

            return null;
        }

        /// <summary>
        /// Creates the action inserting of the specified type
        /// </summary>
        /// <param name="insertActType">The inserting action type</param>
        /// <returns>The inserting action of the specified type</returns>
        public IAction CreateInsertingAction(InsertingAction insertActType)
        {
            // Try to create action using overriden implementation.
            IAction action = CreateCustomInsertingAction(insertActType);
            if (action != null)
            {
                // Successfully created custom action.
                return (action);
            }


            switch (insertActType)
            {
                case InsertingAction.Dot:
                    return new DotInsertingAction();

                case InsertingAction.Delay:
                    return new DelayInsertingAction();

                case InsertingAction.WaitForIO:
                    return new WaitForIOInsertingAction();

                case InsertingAction.WritePort:
                    return new WritePortInsertingAction();

                //--------- LINES --------

                case InsertingAction.Line2Pt:
                    // Line 2 Points action
                    Line2PtInsertingAction line2PtIns = new Line2PtInsertingAction();
                    // Line2Pt and LineContinues2Pt share one class. ContinuousMode alone tells
                    // the single-segment mode from the continuing mode.
                    line2PtIns.ContinuousMode = false;
                    return line2PtIns;

                case InsertingAction.LineContinues2Pt:
                    // Line Continues 2 Points action
                    Line2PtInsertingAction lineContinuesLine2PtIns = new Line2PtInsertingAction();
                    lineContinuesLine2PtIns.ContinuousMode = true;
                    return lineContinuesLine2PtIns;

                case InsertingAction.LineSLA:
                    // Line SLA action
                    LineSLAInsertingAction lineSlaIns = new LineSLAInsertingAction();
                    // LineSLA and LineContinuesSLA share one class the same way, and only the
                    // ContinuesMode flag differs.
                    lineSlaIns.ContinuesMode = false;
                    return lineSlaIns;

                case InsertingAction.LineContinuesSLA:
                    // Line continues SLA action
                    LineSLAInsertingAction lineContinuesSlaIns = new LineSLAInsertingAction();
                    lineContinuesSlaIns.ContinuesMode = true;
                    return lineContinuesSlaIns;

                //--------- CIRCLES --------
                case InsertingAction.Circle2Pt:
                    // Circle 2 Points action
                    return new Circle2PtInsertingAction();

                case InsertingAction.Circle3Pt:
                    // Circle 3 Points action
                    return new Circle3PtInsertingAction();

                case InsertingAction.CircleTTR:
                    // Circle TTR action
                    return new CircleTTRInsertingAction();

                case InsertingAction.CircleCR:
                    // Circle Center Radius action
                    return new CircleCRInsertingAction();

                case InsertingAction.CircleCD:
                    // Circle Center Diameter action
                    return new CircleCDInsertingAction();

                //--------- POLYLINES --------
                case InsertingAction.PolylinePoints:
                    // Polylines through points action
                    return new PolylineInsertingAction();

                case InsertingAction.PolylineLA:
                    // Polylines using length and angle
                    return new PolylineLAInsertingAction();

                //--------- ARCS --------
                case InsertingAction.ArcSEC:
                    // Actions of arcs with Start, End and Center
                    return new ArcSECInsertingAction();

                case InsertingAction.ArcSCEA:
                    // Actions of arcs with Start, Center and End Angle
                    return new ArcSCEInsertingAction();

                case InsertingAction.ArcCSEA:
                    // Actions of arcs with Center, Start and End Angle
                    return new ArcCSEAInsertingAction();

                case InsertingAction.ArcCRSAEA:
                    // Actions of arcs with Center, Radius, Start and End Angle
                    return new ArcCRSEInsertingAction();

                case InsertingAction.ArcSET:
                    // Actions of arcs with Start, End and Tangent toint
                    return new ArcSTEInsertingAction();

                case InsertingAction.Arc3Pt:
                    // Actions of arcs with 3 points
                    return new Arc3PtInsertingAction();

                //------- RASTER IMAGE -------

                case InsertingAction.Image:
                    // Actions of raster image
                    return new ImageInsertingAction();

                //---------- RECTANGLE -------
                case InsertingAction.Rectangle2Pt:
                    return new Rectangle2PtInsertingAction();

                //---------- POLYGON -------
                case InsertingAction.CircumscribeSymmetricPolygon:
                // Both polygon types create the same action with no setting applied. Any
                // difference between circumscribed and inscribed has to come from the action
                // itself.
                case InsertingAction.InscribeSymmetricPolygon:
                    return new SymmetricPolygonInsertingAction();

                //---------- ELLIPSE -------
                case InsertingAction.EllipseAB:
                    return new EllipseABInsertingAction();
                case InsertingAction.EllipseCAB:
                    return new EllipseCABInsertingAction();
                //---------- TEXT -------
                case InsertingAction.SimpleText:
                    return new SimpleTextInsertingAction();

                // --------- Elliptical Arc --------
                case InsertingAction.EllipticalArcABSAEA:
                    return new EllipticalArcABSAEAInsertingAction();

                // --------- Center Elliptical Arc --------
                case InsertingAction.EllipticalArcCABSAEA:
                    return new EllipticalArcCABSAEAInsertingAction();

                // --------- Raster Logo --------
                case InsertingAction.Logo:
                    return new LogoInsertingAction();

                //--------- BezierPath-------------
                case InsertingAction.BezierPath:
                    return new BezierPathInsertingAction();

                case InsertingAction.FreehandPath:
                    return new FreehandPathInsertingAction();

                case InsertingAction.Path:
                    return new PathInsertingAction();

                case InsertingAction.TextHorizontal:
                    return new TextInsertingAction();

                case InsertingAction.PathText:
                    return new PathTextInsertingAction();

                default:
                    // Unknown types return null, so callers must check the result before using it.
                    return null;
            }
        }
    }
}
