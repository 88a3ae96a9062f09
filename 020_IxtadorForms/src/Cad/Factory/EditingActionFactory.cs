/*
 * Chooses the editing action for the current shape selection. The public list overload calls the
 * internal one, which does the main work. It rejects an empty selection and stores the forced and
 * one-click flags in fields. It then decides between specific-shape and bounding-box editing, and
 * sends a single shape to the per-shape overload. A larger selection goes to the multi-shape hook
 * and then to a MultipleEditingAction. The per-shape overload tries two virtual hooks before a
 * switch on shape type and manipulator type, or builds a bounding-box action. Because the flags
 * live in fields, a direct call to the per-shape overload uses whatever the last internal call
 * stored (false on a new factory). Any hook can set noEditing to veto editing, which turns the
 * result into null.
 */
using System.Collections.Generic;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Forms.Cad.Factory
{
    /// <summary>
    /// An editing action factory which is used to create an editing action with shape selection.
    /// </summary>
    public class EditingActionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditingActionFactory"/> class.
        /// </summary>
        public EditingActionFactory()
        {
        }
        /// <summary>
        /// Creates an editing action with shape selection.
        /// </summary>
        /// <param name="shapeList">The shape selection.</param>
        /// <returns>An editing action.</returns>
        public IAction CreateEditingAction(IList<IxtadorShape> shapeList)
        {
            // The public overload never forces and never uses one-click mode. The style it would
            // report is not needed by its callers and is dropped.
            ShapeEditingStyle editingStyle;

            return this.CreateEditingAction(shapeList, false, false, out editingStyle);
        }
        internal IAction CreateEditingAction(IList<IxtadorShape> shapeList, bool isBoundaryBoxEditingForced, bool oneClickBoundaryBoxEditingAction, 
                                             out ShapeEditingStyle shapeEditingStyle)
        {
            // The out parameter must be assigned on every path, including the early return for an
            // empty selection, so it gets a value before the count check.
            shapeEditingStyle = ShapeEditingStyle.SpecificShapeEditing;

            // shapeList must not be null, because Count is read here. An empty selection produces
            // no action.
            if (shapeList.Count == 0)
            {
                return null;
            }
            
            // These are stored in fields because the per-shape overload reads them later. It reads
            // the one-click flag for the bounding-box action and the forced flag for
            // SpecificEditingActionStartForcefully.
            this._isBoundaryBoxEditingForced = isBoundaryBoxEditingForced;
            _oneClickBoundaryBoxEditingAction = oneClickBoundaryBoxEditingAction;

            // The choice of style works as follows. If forced is true, the style is always
            // specific, whatever else is set. If forced is false and one-click is true, the style
            // is bounding box. If both are false, the global ShapeEditingMode decides: specific
            // when it is SpecificShapeEditing, bounding box for any other mode.
            if (this._isBoundaryBoxEditingForced || (!oneClickBoundaryBoxEditingAction && (Ixtador.Framework.ApplicationInformation.ShapeEditingMode == ShapeEditingStyle.SpecificShapeEditing)))
            {
                shapeEditingStyle = ShapeEditingStyle.SpecificShapeEditing;
            }
            else
            {
                shapeEditingStyle = ShapeEditingStyle.BoundingBoxEditing;
            }

            if (shapeList.Count == 1)
            {
                // A single selected shape always goes to the per-shape overload. The multi-shape
                // hooks and MultipleEditingAction are never used for one shape.
                IxtadorShape currentShape = shapeList[0];
                return this.CreateEditingAction(currentShape, shapeEditingStyle);
            }
            else
            {
                // This is reset before the hook runs. An override that skips setting the field
                // therefore cannot leave a stale veto from an earlier call.
                this._multipleNoEditing = false;
                // This call goes to the protected virtual multi-shape overload. That overload
                // copies the custom hook's noEditing flag into _multipleNoEditing before
                // returning.
                IAction customEditingAction = this.CreateEditingAction(shapeList, shapeEditingStyle);

                // The veto is checked before the custom action. A hook that returns an action but
                // also sets noEditing still yields null.
                if (this._multipleNoEditing)
                {
                    return null;
                }

                if (customEditingAction != null)
                {
                    return customEditingAction;
                }

                // The fallback action receives the same flags and style as the selection overload
                // used. The shapes are then added to its EditingShapeList in selection order.
                MultipleEditingAction multipleEditingAction = new MultipleEditingAction(this._isBoundaryBoxEditingForced, oneClickBoundaryBoxEditingAction, 
                                                                                        shapeEditingStyle);

                multipleEditingAction.EditingShapeList.AddRange(shapeList);

                return multipleEditingAction;
            }
        }
        /// <summary>
        /// Creates a custom editing action if inherited class needs.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="noEditing">This parameter is set to <see langword="true"/> if the shape is not editable.</param>
        /// <returns>An editing action or <see langword="null"/>.</returns>
        protected virtual ShapeEditingAction CreateCustomEditingAction(IxtadorShape shape, ref bool noEditing)
        {
            // The base hook clears the veto and returns null, so the built-in mapping decides.
            noEditing = false;

            return null;
        }        
        /// <summary>
        /// Create an editing action on multiple selected shapes.
        /// </summary>
        /// <param name="shapeList">The shape selection.</param>
        /// <param name="editingStyle">The shape editing style.</param>
        /// <returns>An editing action.</returns>
        protected virtual ShapeEditingAction CreateEditingAction(IList<IxtadorShape> shapeList, ShapeEditingStyle editingStyle)
        {
            bool noEditing = false;
            
            // This calls the multi-shape custom hook, which derived factories override to supply
            // their own action for a selection.
            ShapeEditingAction customEditingAction = this.CreateCustomEditingAction(shapeList, editingStyle, ref noEditing);
            // The flag is published through a field because the internal overload reads it after
            // this virtual method returns. That overload expects only a ShapeEditingAction back,
            // so the flag cannot travel in the return value.
            this._multipleNoEditing = noEditing;

            // A veto wins over any action the hook returned.
            return noEditing ? null : customEditingAction;
        }
        /// <summary>
        /// Creates a custom editing action for selected multiple shapes.
        /// </summary>
        /// <param name="shapeList">The selected shapes.</param>
        /// <param name="editingStyle">The shape editing style.</param>
        /// <param name="noEditing">This parameter is set to <see langword="true"/> if the selected shapes are not editable.</param>
        /// <returns>An editing action or <see langword="null"/>.</returns>
        protected virtual ShapeEditingAction CreateCustomEditingAction(IList<IxtadorShape> shapeList, ShapeEditingStyle editingStyle, 
                                                                        ref bool noEditing)
        {
            // The base multi-shape hook clears the veto and returns null, so the caller falls back
            // to MultipleEditingAction.
            noEditing = false;

            return null;
        }        
        /// <summary>
        /// Creates a custom editing action if inherited class needs.
        /// </summary>
        /// <param name="shape">The selected shape.</param>
        /// <param name="editingStyle">The shape editing style.</param>
        /// <param name="noEditing">This parameter is set to <see langword="true"/> if the selected shape is not editable.</param>
        /// <returns>An editing action or <see langword="null"/>.</returns>
        protected virtual ShapeEditingAction CreateCustomEditingAction(IxtadorShape shape, ShapeEditingStyle editingStyle, 
                                                                       ref bool noEditing)
        {
            // The base style-aware hook clears the veto and returns null, leaving the decision to
            // the built-in switch or the bounding-box branch.
            noEditing = false;

            return null;
        }        
        /// <summary>
        /// Creates an editing action on a selected shape.
        /// </summary>
        /// <param name="shape">The selected shape.</param>
        /// <param name="editingStyle">The shape editing style.</param>
        /// <returns>An editing action.</returns>
        public ShapeEditingAction CreateEditingAction(IxtadorShape shape, ShapeEditingStyle editingStyle)
        {
            bool noEditing = false;
            // The style-independent hook runs first. If it returns an action, the style-aware hook
            // and the built-in mapping are both skipped.
            ShapeEditingAction shapeEditingAction = this.CreateCustomEditingAction(shape, ref noEditing);
            
            if (noEditing)
            {
                return null;
            }
            
            // The style-aware hook is consulted only when the first hook neither vetoed nor
            // supplied an action.
            if (shapeEditingAction == null)
            {
                shapeEditingAction = this.CreateCustomEditingAction(shape, editingStyle, ref noEditing);
                
                if (noEditing)
                {
                    return null;
                }
                
                if (shapeEditingAction == null)
                {
                    // The null check comes after both hooks, so overrides may receive a null shape
                    // and must handle it.
                    if (shape == null)
                    {
                        return null;
                    }
                    
                    // In specific style the action depends on the shape type. Any other style goes
                    // to the bounding-box branch.
                    if (editingStyle == ShapeEditingStyle.SpecificShapeEditing)
                    {
                        IxtadorShapeType type = shape.ShapeType;
                        IxtadorManipulatorType manipulatorType;

                        switch (type)
                        {
                            case IxtadorShapeType.Dot:
                                {
                                    shapeEditingAction = new DotEditingAction((IxtadorDot)shape);
                                    break;
                                }
                            case IxtadorShapeType.Line:
                                {
                                    shapeEditingAction = new LineEditingAction((IxtadorLine)shape);
                                    break;
                                }
                            case IxtadorShapeType.Polyline:
                                {
                                    // Polylines are split by manipulator type. A polyline whose
                                    // manipulator is none of the three listed types leaves the
                                    // action null, and null is returned.
                                    manipulatorType = shape.Manipulator.ManipulatorType;

                                    if (manipulatorType == IxtadorManipulatorType.Polyline)
                                    {
                                        shapeEditingAction = new PolylineEditingAction((IxtadorPolyline)shape);
                                    }
                                    else if (manipulatorType == IxtadorManipulatorType.SymmetricPolygon)
                                    {
                                        shapeEditingAction = new SymmetricPolygonEditingAction((IxtadorPolyline)shape);                                        
                                    }
                                    else if (manipulatorType == IxtadorManipulatorType.Rectangle)
                                    {
                                        shapeEditingAction = new RectangleEditingAction((IxtadorPolyline)shape);
                                    }

                                    break;
                                }
                            case IxtadorShapeType.EllipticalArc:
                                {
                                    // Elliptical arcs are split the same way into four editors by
                                    // manipulator type. Any other manipulator type gives null.
                                    manipulatorType = shape.Manipulator.ManipulatorType;

                                    if (manipulatorType == IxtadorManipulatorType.EllipticalArc)
                                    {
                                        shapeEditingAction = new EllipticalArcEditingAction((IxtadorEllipticalArc)shape);
                                    }
                                    else if (manipulatorType == IxtadorManipulatorType.Circle)
                                    {
                                        shapeEditingAction = new CircleEditingAction((IxtadorEllipticalArc)shape);
                                    }
                                    else if (manipulatorType == IxtadorManipulatorType.CircularArc)
                                    {
                                        shapeEditingAction = new ArcEditingAction((IxtadorEllipticalArc)shape);
                                    }
                                    else if (manipulatorType == IxtadorManipulatorType.Ellipse)
                                    {
                                        shapeEditingAction = new EllipseEditingAction((IxtadorEllipticalArc)shape);
                                    }

                                    break;
                                }
                            case IxtadorShapeType.Group:
                                {
                                    // Group, SimpleText, Logo and Text editors are all created
                                    // with false as their second argument.
                                    shapeEditingAction = new GroupEditingAction((IxtadorGroup)shape, false);
                                    break;
                                }
                            case IxtadorShapeType.RectangularArray:
                                {
                                    shapeEditingAction = new RectangularArrayEditingAction((IxtadorRectangularArray)shape);
                                    break;
                                }
                            case IxtadorShapeType.PolarArray:
                                {
                                    shapeEditingAction = new PolarArrayEditingAction((IxtadorPolarArray)shape);
                                    break;
                                }
                            case IxtadorShapeType.Hatch:
                                {
                                    shapeEditingAction = new HatchEditingAction((IxtadorHatch)shape);
                                    break;
                                }
                            case IxtadorShapeType.Image:
                                {
                                    shapeEditingAction = new ImageEditingAction((IxtadorImage)shape);
                                    break;
                                }
                            case IxtadorShapeType.SimpleText:
                                {
                                    shapeEditingAction = new SimpleTextEditingAction((IxtadorSimpleText)shape, false);
                                    break;
                                }
                            case IxtadorShapeType.Logo:
                                {
                                    shapeEditingAction = new LogoEditingAction((IxtadorLogo)shape, false);
                                    break;
                                }
                            case IxtadorShapeType.BezierPath:
                                {
                                    shapeEditingAction = new BezierPathEditingAction((IxtadorBezierPath)shape);
                                    break;
                                }
                            case IxtadorShapeType.Path:
                                {
                                    shapeEditingAction = new PathEditingAction((IxtadorPath)shape);
                                    break;
                                }
                            case IxtadorShapeType.Text:
                                {
                                    shapeEditingAction = new TextEditingAction((IxtadorText)shape, false);
                                    break;
                                }
                            case IxtadorShapeType.PathText:
                                {
                                    shapeEditingAction = new PathTextEditingAction((IxtadorPathText)shape);
                                    break;
                                }
                            // An unlisted shape type returns null at once, skipping the
                            // forced-start assignment.
                            default:
                                {
                                    return null;
                                }
                        }
                    }
                    else
                    {
                        // Boundary box editing uses the one-click flag stored by the selection
                        // overload, and returns before the forced start is assigned.
                        ShapeBoundaryBoxEditingAction boundaryBoxEditingAction = new ShapeBoundaryBoxEditingAction(_oneClickBoundaryBoxEditingAction);
                        boundaryBoxEditingAction.EditingShape = shape;                        
                        
                        return boundaryBoxEditingAction;                      
                    }
                }
            }

            // The forced start follows the forced flag for both built-in and subclass-supplied actions.
            if (shapeEditingAction != null)
            {
                shapeEditingAction.SpecificEditingActionStartForcefully = this._isBoundaryBoxEditingForced;
            }

            return shapeEditingAction;
        }

        #region Fields
        /// <summary>
        /// This is set on each call to the selection overload and read only by the per-shape
        /// overload, to set SpecificEditingActionStartForcefully. It is false until the first
        /// selection call.
        /// </summary>
        bool _isBoundaryBoxEditingForced;
        /// <summary>
        /// This is read only when the per-shape overload builds a ShapeBoundaryBoxEditingAction.
        /// </summary>
        bool _oneClickBoundaryBoxEditingAction;
        /// <summary>
        /// This carries the multi-shape veto from the virtual multi-shape overload back to the
        /// internal overload, which checks it right after that call.
        /// </summary>
        bool _multipleNoEditing;
        #endregion
    }
}
