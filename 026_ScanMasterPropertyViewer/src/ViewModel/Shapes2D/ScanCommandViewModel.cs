using Ixtador.Framework.Shapes;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// View model for a scan command shape: a delay, a wait for input or a port write. It supplies
    /// the panel's display name, icon and type tag by the shape's kind.
    /// </summary>
    internal class ScanCommandViewModel : Shape2DViewModel
    {
        public override string ShapeTypeName
        {
            get
            {
                switch (Shape.ShapeType)
                {
                    case IxtadorShapeType.Delay:
                        return "Delay";
                    case IxtadorShapeType.WaitForIO:
                        return "Wait for input";
                    default:
                        return "Write port";
                }
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/" + Shape.ShapeType + "Shape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.ScanCommand;
            }
        }
    }
}
