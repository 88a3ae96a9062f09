using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;
using System.Windows;
using System.Windows.Controls;


namespace A
{
    /// <summary>
    /// Creates the application specific canvas dialogs.
    /// </summary>
    class JAK : CanvasDialogFactory
    {
        /// <summary>
        /// Public constant of this factory; nothing shown in this class reads it.
        /// </summary>
        public const int A = 1000;
        HKJ controller;
        /// <summary>
        /// Initializes a new instance of the <see cref="JAK"/> class.
        /// </summary>
        /// <param name="controller">Application controller passed to the dialogs.</param>
        public JAK(HKJ controller)
            : base()
        {
            // Kept so the dialogs built below can reach the application controller; the base
            // factory receives nothing from here.
            this.controller = controller;
        }

        /// <summary>
        /// Creates the dialog for the given dialog type.
        /// </summary>
        /// <param name="dialogType">Requested dialog type.</param>
        /// <returns>The dialog, or null when the type is not handled.</returns>
        protected override ICanvasDialog CreateCustomDialog(CanvasDialogType dialogType)
        {
            switch (dialogType)
            {
                // Both symmetric cases share one dialog type and differ only in the shape type
                // passed in, so each must stay paired with its own value.
                case CanvasDialogType.SymetricApolloneus:
                    VEK vm = new VEK((IxtadorShapeType)ROK.A(81815), controller);
                    return vm;
                case CanvasDialogType.SymetricEvoWobbleCircle:
                    VEK vm2 = new VEK((IxtadorShapeType)ROK.A(81819), controller);
                    return vm2;
                case CanvasDialogType.Flags:
                    return new ScanMaster.PropertyViewer.ArrayCreatingDlgVM(controller);
                // Bezier path and spline open the same dialog; each call returns a new instance,
                // so no state is shared between them.
                case CanvasDialogType.BezierPath:
                    return new MDK(this.controller);
                case CanvasDialogType.Spline:
                    return new MDK(this.controller);
                case CanvasDialogType.SymmetricPolyline:
                    return new SymmetricPolylineNoOfSidesVM();
                case CanvasDialogType.SymmetricPolygon:
                    return new SymmetricPolygonVM();
                case CanvasDialogType.ScanGrid:
                    AEK vm3 = new AEK(this.controller);
                    return vm3;
                case CanvasDialogType.ETherCatEditor:
                    return new VFK(this.controller);
                case CanvasDialogType.RotationWithAngle:
                    return new HEK();
                case CanvasDialogType.Pattern:
                    return new KDK();
                case CanvasDialogType.Ellipse:
                    return new MoveToLayerVM();
                // Flip and mirror fall through to one case and both get a mirror dialog.
                case CanvasDialogType.FlipHorizontalAndVertical:
                case CanvasDialogType.Mirror:
                    return new MirrorVM();
                case CanvasDialogType.CutShape:
                    return new YDK();
                case CanvasDialogType.CutterCompensation:
                    return new IEK();
                case CanvasDialogType.BezierPathSmoothness:
                    return new BezierPathSmoothnessVM();
                default:
                    // Types outside the named enum members are handled as an offset from a base
                    // value, so case 0 is the base itself and case 8 is eight past it.
                    int adjustedDialogType = (int)dialogType - ROK.A(81823);
                    switch (adjustedDialogType)
                    {
                        case 0:
                            return new SEK(this.controller);
                        case 1:
                            return new SequenceEditorDialog();
                        // Offsets 2 and 3 both build the same dialog with the controller.
                        case 2:
                            return new WFK(this.controller);
                        case 3:
                            return new WFK(this.controller);
                        case 4:
                            return new CutterCompensationVM();
                        case 5:
                            return new LILOPropertyEditorVM();
                        case 6:
                            return new WDK();
                        case 7:
                            return new ExtrudeVM();
                        case 8:
                            return new PercOptimizerVM();
                    }

                    // Reached only when the offset matches no case, so this second way of reaching
                    // the sequence editor needs a value outside the offset range 0 to 8.
                    if ((int)dialogType == ROK.A(81827))
                    {
                        return new SequenceEditorDialog();
                    }
                    // Null tells the base factory this type has no custom dialog here.
                    return null;
            }
        }

    }
}
