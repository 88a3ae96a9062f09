using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// View model for a rectangular array: copies of its shapes in rows and columns, tagged as ShapeViewModelType.RectangularArray.
    /// </summary>
    internal class RectangularArrayViewModel : Shape2DViewModel
    {
        public RectangularArrayViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_RectangularArray;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/RectangularArrayShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.RectangularArray;
            }
        }
    }
}
