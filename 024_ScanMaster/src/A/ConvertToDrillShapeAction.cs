/*
 * Turns the unlocked part of the current selection into drill shapes. Loose dots, and arrays made
 * only of dots, become one drill shape with a jump-and-drill pattern. Free elliptical arcs, and
 * arrays made only of such arcs, become one drill shape with a circle pattern at the arc centres.
 * All the work happens in Initialize: it collects candidates, asks once before breaking hatch or
 * path-text associations, then detaches those associations, deletes the source shapes and adds the
 * new ones under one undo token. The other handlers only mark key and mouse events as handled,
 * raise ActionCompleted and repaint the overlay.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Ixtador.Forms.Cad;
    using Ixtador.Framework;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Associations;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Util;
    using ScanMaster.Data.Drill;
    using ScanMaster.Data.Shapes;

    /// <summary>
    /// Does its whole conversion synchronously inside Initialize and offers no drawing, context
    /// menu entries or mouse tracking of its own.
    /// </summary>
    internal class ConvertToDrillShapeAction : IAction
    {
        /// <summary>
        /// Set by Initialize. KeyDown and Terminate use it without a null check, so Initialize must
        /// run before them.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Raised with no arguments at the end of Initialize, with true on Escape, and with false,
        /// false from Terminate.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        public ConvertToDrillShapeAction(IScanProjectContext owner)
        {
        }

        /// <summary>
        /// Stops at the first shape that IsDotCandidate accepts. An empty list gives false, so
        /// CollectDots is skipped.
        /// </summary>
        private bool HasDotCandidates(IList<IxtadorShape> shapes)
        {
            foreach (IxtadorShape item in shapes)
            {
                if (IsDotCandidate(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records each selected shape that yields at least one dot. The shape itself goes into
        /// sourceShapes, not its clone or exploded members, because these originals are what
        /// Initialize later deletes.
        /// </summary>
        private void CollectDots(IList<IxtadorShape> shapes, List<IxtadorDot> dots, List<IxtadorShape> sourceShapes)
        {
            // An empty selection means no dot conversion. A single dot array can still
            // qualify, because the count here is of selected shapes and not of dots.
            if (shapes.Count < 1)
            {
                return;
            }
            foreach (IxtadorShape item in shapes)
            {
                // A fresh scratch list per shape, so its count after ExtractDots shows whether
                // this one shape contributed anything.
                List<IxtadorShape> list = new List<IxtadorShape>();
                if (!IsDotCandidate(item))
                {
                    continue;
                }
                ExtractDots(item, dots, list);
                if (list.Count <= 0)
                {
                    continue;
                }
                sourceShapes.Add(item);
            }
        }

        /// <summary>
        /// A single dot is cloned into dots. An array adds the Dot members of its exploded shapes
        /// as they are returned, without cloning, and any other member types are ignored. An array
        /// whose exploded set is empty adds nothing and is not recorded. Any other shape type is
        /// ignored entirely.
        /// </summary>
        private static void ExtractDots(IxtadorShape shape, List<IxtadorDot> dots, List<IxtadorShape> sourceShapes)
        {
            IEnumerable<IxtadorShape> enumerable = null;
            if (shape.ShapeType == IxtadorShapeType.PolarArray)
            {
                enumerable = ((IxtadorPolarArray)shape).ExplodedArrayShapes;
            }
            else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
            {
                enumerable = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;
            }
            else if (shape.ShapeType == IxtadorShapeType.Dot)
            {
                dots.Add((IxtadorDot)shape.Clone());
                sourceShapes.Add(shape);
            }
            // Only the array branches leave a non-null sequence. The array is recorded once before
            // its members are scanned.
            if (enumerable != null && enumerable.Count() > 0)
            {
                sourceShapes.Add(shape);
                foreach (IxtadorShape item in enumerable)
                {
                    if (item.ShapeType == IxtadorShapeType.Dot)
                    {
                        dots.Add((IxtadorDot)item);
                    }
                }
            }
        }

        /// <summary>
        /// An empty list returns true, so an array with no basic shapes passes this test.
        /// </summary>
        private static bool ContainsOnlyDots(IList<IxtadorShape> shapes)
        {
            foreach (IxtadorShape item in shapes)
            {
                if (item.ShapeType != IxtadorShapeType.Dot)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The array test looks at BasicShapeList, while ExtractDots takes its dots from
        /// ExplodedArrayShapes.
        /// </summary>
        private bool IsDotCandidate(IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Dot:
                    return true;
                case IxtadorShapeType.RectangularArray:
                    return ContainsOnlyDots(((IxtadorRectangularArray)shape).BasicShapeList);
                case IxtadorShapeType.PolarArray:
                    return ContainsOnlyDots(((IxtadorPolarArray)shape).BasicShapeList);
            }
            return false;
        }

        /// <summary>
        /// Builds at most one drill shape. It returns without adding anything when
        /// ShapeUtil.Boundary reports failure for the given dots.
        /// </summary>
        private static void CreateDrillShapeFromDots(List<IxtadorDot> dots, List<IxtadorShape> newShapes)
        {
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            if (!ShapeUtil.Boundary((IEnumerable<IxtadorShape>)dots, ixtadorRectangle))
            {
                return;
            }
            // The boundary corners give the size. For example, a lower-left corner at (1, 2) and
            // an upper-right corner at (5, 7) give a width of 4 and a height of 5. Both stay 0 if
            // either corner is null.
            IxtadorPoint ixtadorPoint = ixtadorRectangle.LowerLeftPoint.Clone2D();
            IxtadorPoint ixtadorPoint2 = ixtadorRectangle.UpperRightPoint.Clone2D();
            float num = 0f;
            float num2 = 0f;
            if (ixtadorPoint2 != null && ixtadorPoint != null)
            {
                num = ixtadorPoint2.X - ixtadorPoint.X;
                num2 = ixtadorPoint2.Y - ixtadorPoint.Y;
            }
            // Every non-null dot becomes one drill point with its X, Y and Z. The shape is then
            // placed at the lower-left corner.
            DrillShape drillShape = (DrillShape)ShapeFactory.CreateShape(IxtadorShapeType.Drill);
            foreach (IxtadorDot item in dots)
            {
                if (item != null)
                {
                    drillShape.AddPoint(item.X, item.Y, item.Z);
                }
            }
            drillShape.SetOriginalDataBoundary(ixtadorPoint, ixtadorPoint2);
            drillShape.SetLocation(ixtadorPoint.X, ixtadorPoint.Y, ixtadorPoint.Z);
            drillShape.Width = num;
            drillShape.Height = num2;
            // The manual-mode recipe gets a JumpAndDrillPattern and exactly one pass. The pass
            // name is taken from the installed UI culture's TextInfo.CultureName.
            drillShape.DrillRecipeOfManualMode.DrillPattern = new JumpAndDrillPattern();
            DrillingRecipe drillRecipeOfManualMode = drillShape.DrillRecipeOfManualMode;
            JumpAndDrillPassRecipe jumpAndDrillPassRecipe = new JumpAndDrillPassRecipe();
            jumpAndDrillPassRecipe.PassName = CultureInfo.InstalledUICulture.TextInfo.CultureName;
            drillRecipeOfManualMode.AddPassRecipe(jumpAndDrillPassRecipe);
            newShapes.Add(drillShape);
        }

        /// <summary>
        /// Same early-exit scan as HasDotCandidates, using IsArcCandidate.
        /// </summary>
        private bool HasArcCandidates(IList<IxtadorShape> shapes)
        {
            foreach (IxtadorShape item in shapes)
            {
                if (IsArcCandidate(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A single arc counts only when its manipulator type is None. An array counts only when
        /// every basic shape is such an arc.
        /// </summary>
        private bool IsArcCandidate(IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.EllipticalArc:
                    return shape.Manipulator.ManipulatorType == ManipulatorType.None;
                case IxtadorShapeType.RectangularArray:
                    return ContainsOnlyFreeArcs(((IxtadorRectangularArray)shape).BasicShapeList);
                case IxtadorShapeType.PolarArray:
                    return ContainsOnlyFreeArcs(((IxtadorPolarArray)shape).BasicShapeList);
            }
            return false;
        }

        /// <summary>
        /// Any member that is not an elliptical arc, or that has a manipulator other than None,
        /// gives false. An empty list gives true, so an array with no basic shapes passes both this
        /// test and ContainsOnlyDots.
        /// </summary>
        private static bool ContainsOnlyFreeArcs(IList<IxtadorShape> shapes)
        {
            foreach (IxtadorShape item in shapes)
            {
                IxtadorEllipticalArc ixtadorEllipticalArc = item as IxtadorEllipticalArc;
                if (ixtadorEllipticalArc != null)
                {
                    if (ixtadorEllipticalArc.Manipulator.ManipulatorType != ManipulatorType.None)
                    {
                        return false;
                    }
                    continue;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors CollectDots, recording each selected shape that yields at least one arc.
        /// </summary>
        private void CollectArcs(IList<IxtadorShape> shapes, List<IxtadorEllipticalArc> arcs, List<IxtadorShape> sourceShapes)
        {
            // Arc collection needs at least three selected shapes, a stricter limit than the one
            // used for dots.
            if (shapes.Count < 3)
            {
                return;
            }
            foreach (IxtadorShape item in shapes)
            {
                List<IxtadorShape> list = new List<IxtadorShape>();
                if (!IsArcCandidate(item))
                {
                    continue;
                }
                ExtractArcs(item, arcs, list);
                if (list.Count > 0)
                {
                    sourceShapes.Add(item);
                }
            }
        }

        /// <summary>
        /// Mirrors ExtractDots. A single arc is cloned, while arcs from an array's exploded shapes
        /// are added as returned.
        /// </summary>
        private static void ExtractArcs(IxtadorShape shape, List<IxtadorEllipticalArc> arcs, List<IxtadorShape> sourceShapes)
        {
            IEnumerable<IxtadorShape> enumerable = null;
            if (shape.ShapeType == IxtadorShapeType.PolarArray)
            {
                enumerable = ((IxtadorPolarArray)shape).ExplodedArrayShapes;
            }
            else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
            {
                enumerable = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;
            }
            else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                arcs.Add((IxtadorEllipticalArc)shape.Clone());
                sourceShapes.Add(shape);
            }
            if (enumerable != null && enumerable.Count() > 0)
            {
                sourceShapes.Add(shape);
                foreach (IxtadorShape item in enumerable)
                {
                    if (item.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        arcs.Add((IxtadorEllipticalArc)item);
                    }
                }
            }
        }

        /// <summary>
        /// Temporary dots at the arc centres exist only to compute the boundary. Each drill point
        /// is then an arc centre with the arc's MajorLength as its fourth value.
        /// </summary>
        private static void CreateDrillShapeFromArcs(List<IxtadorEllipticalArc> arcs, List<IxtadorShape> newShapes)
        {
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            List<IxtadorDot> list = new List<IxtadorDot>();
            foreach (IxtadorEllipticalArc item in arcs)
            {
                IxtadorDot ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                ixtadorDot.X = item.CenterPoint.X;
                ixtadorDot.Y = item.CenterPoint.Y;
                ixtadorDot.Z = item.CenterPoint.Z;
                list.Add(ixtadorDot);
            }
            if (!ShapeUtil.Boundary((IEnumerable<IxtadorShape>)list, ixtadorRectangle))
            {
                return;
            }
            IxtadorPoint ixtadorPoint = ixtadorRectangle.LowerLeftPoint.Clone2D();
            IxtadorPoint ixtadorPoint2 = ixtadorRectangle.UpperRightPoint.Clone2D();
            float num = 0f;
            float num2 = 0f;
            if (ixtadorPoint2 != null && ixtadorPoint != null)
            {
                num = ixtadorPoint2.X - ixtadorPoint.X;
                num2 = ixtadorPoint2.Y - ixtadorPoint.Y;
            }
            DrillShape drillShape = (DrillShape)ShapeFactory.CreateShape(IxtadorShapeType.Drill);
            foreach (IxtadorEllipticalArc item2 in arcs)
            {
                if (item2 != null)
                {
                    drillShape.AddPoint(item2.CenterPoint.X, item2.CenterPoint.Y, item2.CenterPoint.Z, item2.MajorLength);
                }
            }
            drillShape.SetOriginalDataBoundary(ixtadorPoint, ixtadorPoint2);
            drillShape.SetLocation(ixtadorPoint.X, ixtadorPoint.Y, ixtadorPoint.Z);
            drillShape.Width = num;
            drillShape.Height = num2;
            // The circle pattern takes its maximum radius from each point's own value, with
            // MinRadius and DeltaRadius at 0. Unlike the dot builder, this builder sets
            // UseDrillingRecipe and adds no pass recipe.
            CircleDrillPattern circleDrillPattern = new CircleDrillPattern();
            circleDrillPattern.UsePointRadiusAsMaxRadius = true;
            circleDrillPattern.MinRadius = 0f;
            circleDrillPattern.DeltaRadius = 0f;
            drillShape.UseDrillingRecipe = true;
            drillShape.DrillRecipeOfManualMode.DrillPattern = circleDrillPattern;
            newShapes.Add(drillShape);
        }

        /// <summary>
        /// Returns true when no selected shape has a hatch or path-text association, or when the
        /// user answers Yes. Other association types are ignored here.
        /// </summary>
        private bool ConfirmAssociationRemoval(IList<IxtadorShape> shapes)
        {
            bool flag = true;
            bool flag2 = true;
            Mediator shapeAssociations = actionReceiver.Document.ShapeAssociations;
            foreach (IxtadorShape item in shapes)
            {
                // Iterates over a copy of the handlers returned by the mediator.
                foreach (IShapeAssociationHandler item2 in new List<IShapeAssociationHandler>(shapeAssociations.GetHandlers(item)))
                {
                    if (item2.AssociatedShape.ShapeType != IxtadorShapeType.Hatch && item2.AssociatedShape.ShapeType != IxtadorShapeType.PathText)
                    {
                        continue;
                    }
                    // Right-to-left reading and alignment are used only when the current UI
                    // culture is right-to-left.
                    MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : default(MessageBoxOptions);
                    // Button2 makes No the default answer. Any result other than Yes makes the
                    // method return false.
                    if (MessageBox.Show(Resource.HatchPathTextIsNotSupported, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, options) != DialogResult.Yes)
                    {
                        flag = false;
                    }
                    // Clearing flag2 and breaking ends the inner loop, and the outer loop then
                    // breaks too, so at most one prompt is shown.
                    flag2 = false;
                    break;
                }
                if (flag2)
                {
                    continue;
                }
                break;
            }
            return flag;
        }

        /// <summary>
        /// Detaches every hatch and path text linked to the given shapes and appends the matching
        /// undo commands to commands. Other association types are left untouched.
        /// </summary>
        private void RemoveAssociations(IList<IxtadorShape> shapes, List<ICommand> commands)
        {
            Mediator shapeAssociations = actionReceiver.Document.ShapeAssociations;
            foreach (IxtadorShape item in shapes)
            {
                // Works on a copy of the handlers because associations are unregistered inside the
                // loop.
                foreach (IShapeAssociationHandler item2 in new List<IShapeAssociationHandler>(shapeAssociations.GetHandlers(item)))
                {
                    // The hatch loses associativity and its boundary is replaced with deep clones,
                    // so it keeps its own copies once the source shapes are deleted. The
                    // unregister commands go in first, then one HatchAssociationRemoveCmd holding
                    // the old and new boundary lists.
                    if (item2.AssociatedShape.ShapeType == IxtadorShapeType.Hatch)
                    {
                        IxtadorHatch ixtadorHatch = (IxtadorHatch)item2.AssociatedShape;
                        ixtadorHatch.Associativity = false;
                        ReadOnlyCollection<IxtadorShape> boundaryShapeList = ixtadorHatch.BoundaryShapeList;
                        ixtadorHatch.ClearBoundaryShapes();
                        ixtadorHatch.AddBoundaryShapes((IEnumerable<IxtadorShape>)ShapeUtil.CreateDeepClone((IEnumerable<IxtadorShape>)boundaryShapeList));
                        IList<ICommand> collection = actionReceiver.Document.ShapeAssociations.UnregisterAssociatedShape(ixtadorHatch, actionReceiver.UndoRedoTargetDocumentId);
                        HatchAssociationRemoveCmd hatchCommand = new HatchAssociationRemoveCmd(actionReceiver.UndoRedoTargetDocumentId, actionReceiver.Document, ixtadorHatch, boundaryShapeList, ixtadorHatch.BoundaryShapeList);
                        commands.AddRange(collection);
                        commands.Add(hatchCommand);
                    }
                    else if (item2.AssociatedShape.ShapeType == IxtadorShapeType.PathText)
                    {
                        // Same pattern for path text: its path is replaced with a clone, and the
                        // command keeps both the old and the new path.
                        IxtadorPathText ixtadorPathText = (IxtadorPathText)item2.AssociatedShape;
                        ixtadorPathText.Associativity = false;
                        IxtadorShape path = ixtadorPathText.Path;
                        ixtadorPathText.Path = ixtadorPathText.Path.Clone();
                        IList<ICommand> collection2 = actionReceiver.Document.ShapeAssociations.UnregisterAssociatedShape(ixtadorPathText, actionReceiver.UndoRedoTargetDocumentId);
                        PathTextAssociationRemoveCmd item3 = new PathTextAssociationRemoveCmd(actionReceiver.UndoRedoTargetDocumentId, actionReceiver.Document, ixtadorPathText, path, ixtadorPathText.Path);
                        commands.AddRange(collection2);
                        commands.Add(item3);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is drawn, so this action has no overlay of its own.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Runs the whole conversion once. With an empty selection nothing happens: no repaint and
        /// no ActionCompleted.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(ResourceUtil.GetString("MalformedArgument"));
            }
            actionReceiver = actReceiver;
            if (actionReceiver.SelectedShapes.Count > 0)
            {
                // Locked shapes and shapes on locked layers are dropped. If none remain, nothing
                // is converted, but ActionCompleted is still raised below.
                IList<IxtadorShape> shapesNotLockedOrNotInLockedLayers = CanvasUtil.GetShapesNotLockedOrNotInLockedLayers((IEnumerable<IxtadorShape>)actionReceiver.SelectedShapes, actionReceiver.Document);
                if (shapesNotLockedOrNotInLockedLayers.Count > 0)
                {
                    List<IxtadorShape> list = new List<IxtadorShape>();
                    List<IxtadorShape> list2 = new List<IxtadorShape>();
                    List<IxtadorDot> list3 = new List<IxtadorDot>();
                    List<IxtadorEllipticalArc> list4 = new List<IxtadorEllipticalArc>();
                    // The candidate checks only gate collection. Dots and arcs are gathered
                    // separately, but both feed the same source list.
                    if (HasDotCandidates(shapesNotLockedOrNotInLockedLayers))
                    {
                        CollectDots(shapesNotLockedOrNotInLockedLayers, list3, list2);
                    }
                    if (HasArcCandidates(shapesNotLockedOrNotInLockedLayers))
                    {
                        CollectArcs(shapesNotLockedOrNotInLockedLayers, list4, list2);
                    }
                    // Conversion needs more than two collected dots or arcs. For example, one
                    // array exploding to three dots qualifies on its own, while arcs also need at
                    // least three selected shapes in CollectArcs. The prompt is shown only after
                    // the count checks pass.
                    if ((list3.Count > 2 || list4.Count > 2) && list2.Count > 0 && ConfirmAssociationRemoval(list2))
                    {
                        // Both builders run on whatever their list holds. Each returns without
                        // adding when the boundary fails, so list may end with zero, one or two
                        // drill shapes.
                        CreateDrillShapeFromDots(list3, list);
                        CreateDrillShapeFromArcs(list4, list);
                        if (list.Count > 0)
                        {
                            // Every change between IssueNewToken and ReturnToken belongs to one
                            // undo step.
                            ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, MJJ.ConvertToDrillShape);
                            List<ICommand> list5 = new List<ICommand>();
                            // Associations are removed and their commands recorded before the
                            // source shapes are deleted.
                            RemoveAssociations(list2, list5);
                            actionToken.AddCommand((IEnumerable<ICommand>)list5);
                            CanvasUtil.GetLayerFromUserAndActivateAsRequired(actionReceiver, list2);
                            actionReceiver.DeleteShapes((IEnumerable<IxtadorShape>)list2);
                            actionReceiver.AddNewShapes((IEnumerable<IxtadorShape>)list);
                            actionReceiver.ClearSelectedShapes();
                            actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                        }
                    }
                    // Selects the new drill shapes. The list is empty when nothing was created.
                    if (list != null)
                    {
                        actionReceiver.AddToSelectedShapes((IList<IxtadorShape>)list);
                    }
                    actionReceiver.InvalidateView(InvalidateViewLevels.Overlay, true);
                }
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Escape ends the action. The event is marked handled, ActionCompleted is raised with true
        /// and the overlay repaints. Other keys are ignored.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(ResourceUtil.GetString("MalformedArgument"));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                keyEventArgs.Handled = true;
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(true));
                }
                actionReceiver.InvalidateView(InvalidateViewLevels.Overlay);
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Only right-button presses are marked handled. Other buttons pass through.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(ResourceUtil.GetString("MalformedArgument"));
            }
            if (mouseEventArgs.Button == MouseButtons.Right)
            {
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Every mouse-up is marked handled, whatever the button.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(ResourceUtil.GetString("MalformedArgument"));
            }
            mouseEventArgs.Handled = true;
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Raises ActionCompleted with false, false and repaints the overlay. It relies on
        /// Initialize having set actionReceiver.
        /// </summary>
        public void Terminate()
        {
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(false, false));
            }
            actionReceiver.InvalidateView(InvalidateViewLevels.Overlay);
        }
    }
}
