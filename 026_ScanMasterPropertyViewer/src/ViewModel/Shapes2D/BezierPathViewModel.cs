/*
 * Gives a Bezier path its display name, icon and type tag by overriding three Shape2DViewModel
 * members; nothing else is added.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class BezierPathViewModel : Shape2DViewModel
    {
        public BezierPathViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // The name comes from a resource property rather than a literal, so its text is
                // whatever that lookup returns.
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_BezierPath;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/BezierPathShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                // The enum tag marks this view model as BezierPath, separately from the display
                // name above.
                return ShapeViewModelType.BezierPath;
            }
        }
    }
}
