using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// View model for a straight line shape, tagged as ShapeViewModelType.Line.
    /// </summary>
    internal class LineViewModel : Shape2DViewModel
    {
        public LineViewModel()
        {
        }

        /// <summary>
        /// This name is a fixed literal and does not come from A.VPK.DynamicUIData_ It does not follow
        /// the other shapes' display names.
        /// </summary>
        public override string ShapeTypeName
        {
            get
            {
                return "Line";
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // The icon resolves relative to the ScanMaster.PropertyViewer assembly.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/LineShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Line;
            }
        }
    }
}
