/*
 * Chooses the canvas editing action for a shape. Only the CanvasEditing style is handled: the
 * shape's type, cast to int, is compared in turn against values from ROK.A. The first match builds
 * an action, hands it the shape cast to the matching class, and sets noEditing from another ROK.A
 * value tested against zero. Most actions also receive the stored controller; the drill and LZJ
 * actions do not. An unmatched type, or any other style, returns null.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Forms.Cad.Factory;
using ScanMaster.Data.Shapes;

namespace A
{
    /// <summary>
    /// Creates the application specific shape editing actions.
    /// </summary>
    class CustomEditingActionFactory : EditingActionFactory
    {
        /// <summary>
        /// Application controller passed to the editing actions.
        /// </summary>
        private IScanProjectContext controller;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller">Application controller.</param>
        public CustomEditingActionFactory(IScanProjectContext controller)
            : base()
        {
            // Kept for the lifetime of the factory and handed to each new editing action that
            // takes a controller; it is not checked for null here.
            this.controller = controller;
        }

        /// <summary>
        /// Creates the editing action for the given shape.
        /// </summary>
        /// <param name="shape">Shape to edit.</param>
        /// <param name="editingStyle">Requested editing style.</param>
        /// <returns>The editing action, or null when the shape is not handled.</returns>
        protected override ShapeEditingAction CreateCustomEditingAction(
            IxtadorShape shape, ShapeEditingStyle editingStyle, ref bool noEditing)
        {
            // Every other editing style skips straight to the fallback at the end of the method.
            if (editingStyle == ShapeEditingStyle.CanvasEditing)
            {
                // The comparisons run in this fixed order, so if two ROK.A values were equal, only
                // the earlier branch could ever be reached.
                if ((int)shape.ShapeType == ROK.A(81859))
                {
                    // noEditing is a ref output: each branch writes it before returning, so the
                    // caller always gets a value set by this method.
                    noEditing = ROK.A(81863) != 0;
                    // The as-cast gives null when the shape is not an IxtadorBarcode, and the
                    // action receives that null as is.
                    return new BarcodeEditingAction(shape as IxtadorBarcode, this.controller);
                }
                else
                {
                    if ((int)shape.ShapeType == ROK.A(81867))
                    {
                        noEditing = ROK.A(81871) != 0;
                        return new QBK(shape as IxtadorSpiral, controller);
                    }
                    else
                    {
                        if ((int)shape.ShapeType == ROK.A(81875))
                        {
                            noEditing = ROK.A(81879) != 0;
                            var editAct = new ScanMaster.Customize.CustomGroupEditingAction(this.controller);
                            var groupShape = shape as IxtadorGroup;
                            editAct.EditingGroup = groupShape;
                            // groupShape.ShapeList is read with no null check, so a shape of this
                            // type has to be an IxtadorGroup here. The aspect-ratio flag comes
                            // from ShapeSelectionChecks.B over the group's member shapes.
                            editAct.AlwaysMaintainAspectRatio =
                                ShapeSelectionChecks.B(groupShape.ShapeList);
                            return editAct;
                        }
                        else
                        {
                            if ((int)shape.ShapeType == ROK.A(81883))
                            {
                                noEditing = ROK.A(81887) != 0;
                                CustomTextEditingAction ak = new CustomTextEditingAction(this.controller);
                                ak.A = shape as IxtadorText;
                                return ak;
                            }
                            else
                            {
                                if ((int)shape.ShapeType == ROK.A(81891))
                                {
                                    noEditing = ROK.A(81895) != 0;
                                    var gag = new CYJ(controller);
                                    var pt = shape as IxtadorPathText;
                                    gag.B = pt;
                                    // C is only assigned when the shape has an Extender with
                                    // TextProperties registered; otherwise it keeps whatever value
                                    // the new CYJ gives it.
                                    if (pt.Extender != null)
                                    {
                                        if (pt.Extender.IsPropertyRegistered(TextProperties.PropertyName))
                                        {
                                            // IsDynamic is turned into 1 or 0 and compared with
                                            // ROK.A(81899), so C is true exactly when that number
                                            // matches the flag.
                                            gag.C = (pt.Extender.GetProperty<TextProperties>(TextProperties.PropertyName)
                                                .IsDynamic ? 1 : 0) == ROK.A(81899);

                                        }
                                    }
                                    return gag;
                                }
                                else
                                {
                                    if ((int)shape.ShapeType == ROK.A(81903))
                                    {
                                        noEditing = ROK.A(81907) != 0;
                                        // Unlike most branches, this action gets no controller;
                                        // its one constructor argument is a flag from ROK.A(81911)
                                        // compared against zero.
                                        var editAct = new ScanMaster.Customize.DrillShapeEditingAction(
                                            ROK.A(81911) != 0);
                                        editAct.EditingDrillShape = shape as DrillShape;
                                        return editAct;
                                    }
                                    else
                                    {
                                        if ((int)shape.ShapeType == ROK.A(81915))
                                        {
                                            noEditing = ROK.A(81919) != 0;
                                            HYJ cpa = new HYJ(controller);
                                            cpa.A = shape as CutterCompensatedShape;
                                            return cpa;
                                        }
                                        else
                                        {
                                            if ((int)shape.ShapeType == ROK.A(81923))
                                            {
                                                noEditing = ROK.A(81927) != 0;
                                                LZJ lilo = new LZJ();
                                                lilo.A = shape as LeadInLeadOutShape;
                                                return lilo;
                                            }
                                            // Covers canvas editing of a type with no matching
                                            // branch. It returns null with its own noEditing
                                            // value, separate from the non-canvas fallback below.
                                            noEditing = ROK.A(81931) != 0;
                                            return null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached for any style other than CanvasEditing.
            noEditing = ROK.A(81935) != 0;
            return null;
        }
    }
}
