/*
 * Describes a cutter compensation shape for display, overriding the name, icon and type tag of
 * Shape2DViewModel with fixed values for this kind.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class CutterCompensationViewModel : Shape2DViewModel
    {
        public CutterCompensationViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_CutterCompensationShape;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/CutterCompensationShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                // Returns the CutterCompensationShape tag; the getter is internal, so only code in
                // this assembly can read it.
                return ShapeViewModelType.CutterCompensationShape;
            }
        }
    }
}
