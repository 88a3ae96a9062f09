using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;


namespace A
{
    /// <summary>
    /// Creates the application specific canvas dialogs.
    /// </summary>
    class CustomCanvasDialogFactory : CanvasDialogFactory
    {
        /// <summary>
        /// Public constant of this factory; nothing shown in this class reads it.
        /// </summary>
        public const int A = 1000;
        IScanProjectContext controller;
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCanvasDialogFactory"/> class.
        /// </summary>
        /// <param name="controller">Application controller passed to the dialogs.</param>
        public CustomCanvasDialogFactory(IScanProjectContext controller)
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
                // The hatch's inserting and editing open the same dialog; each call returns a new
                // instance, so no state is shared between them.
                case CanvasDialogType.HatchingInserting:
                    return CreateHatchDialog();
                case CanvasDialogType.HatchingEditing:
                    return CreateHatchDialog();
                case CanvasDialogType.SymmetricPolylineNoOfSides:
                    return CreateNumberOfSidesDialog();
                case CanvasDialogType.SymmetricPolylineInserting:
                    return CreatePolygonDialog();
                case CanvasDialogType.ScaleFactor:
                    return CreateScaleFactorDialog();
                case CanvasDialogType.LayerSelect:
                    return new MoveToLayerVM();
                case CanvasDialogType.CutterCompensation:
                    return CreateCutterCompensationDialog();
                default:
                    // Null tells the base factory this type has no custom dialog here.
                    return null;
            }
        }

        /// <summary>
        /// The hatch, number of sides, symmetric polygon, scale factor and cutter compensation
        /// dialogs hold their WPF windows in fields; they are made apart, and not inlined, so that
        /// the factory's other dialogs do not need WPF loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ICanvasDialog CreateHatchDialog()
        {
            return new HatchConfigurator(this.controller);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ICanvasDialog CreateNumberOfSidesDialog()
        {
            return new SymmetricPolylineNoOfSidesVM();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ICanvasDialog CreatePolygonDialog()
        {
            return new SymmetricPolygonVM();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ICanvasDialog CreateScaleFactorDialog()
        {
            return new ScaleFactorDialogVM();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ICanvasDialog CreateCutterCompensationDialog()
        {
            return new CutterCompensationVM();
        }

    }
}
