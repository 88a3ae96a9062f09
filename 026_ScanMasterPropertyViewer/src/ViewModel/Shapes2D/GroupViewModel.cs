/*
 * Group overrides of Shape2DViewModel: a resource-backed display name, the GroupShape.png icon and
 * the Group type tag; nothing else is added.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class GroupViewModel : Shape2DViewModel
    {
        public GroupViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // The name comes from the resource property, so it is whatever text that lookup
                // returns.
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Group;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/GroupShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Group;
            }
        }
    }
}
