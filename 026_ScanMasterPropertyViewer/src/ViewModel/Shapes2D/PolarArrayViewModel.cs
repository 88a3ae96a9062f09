using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// View model for a polar array: copies of its shapes around a centre, tagged as ShapeViewModelType.PolarArray.
    /// </summary>
    internal class PolarArrayViewModel : Shape2DViewModel
    {
        public PolarArrayViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_PolarArray;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/PolarArrayShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.PolarArray;
            }
        }
    }
}
