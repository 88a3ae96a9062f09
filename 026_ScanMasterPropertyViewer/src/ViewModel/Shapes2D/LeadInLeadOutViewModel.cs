/*
 * Lead-in/lead-out overrides of Shape2DViewModel: a resource-backed display name, the
 * LeadInLeadOutShape.png icon path and the LeadInLeadOutShape type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class LeadInLeadOutViewModel : Shape2DViewModel
    {
        public LeadInLeadOutViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // The resource key ends in Shape, matching the enum member and the image file
                // name.
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_LeadInLeadOutShape;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/LeadInLeadOutShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.LeadInLeadOutShape;
            }
        }
    }
}
