/*
 * Shows a barcode shape and picks its display name from the barcode settings: when IsSEMI_T7_0516
 * is set, a fixed literal replaces the resource name. The icon and the BarCode2D tag never change.
 */
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class DataMatrixViewModel : Shape2DViewModel
    {
        public DataMatrixViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // Each read of the name calls IsT7, so the shape is cast on every access and the
                // name follows the current flag value.
                if (!this.IsT7())
                {
                    return A.VPK.DynamicUIData_PropertyEditor_ShapeType_DataMatrix;
                }
                // This literal does not go through the resource lookup used for the other name.
                return "T7 barcode";
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/DataMatrixShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                // The tag is BarCode2D, so both name variants share one type value.
                return ShapeViewModelType.BarCode2D;
            }
        }

        /// <summary>
        /// Shape must be a IxtadorBarcode whose BarcodeSettings is a DataMatrixSettings. Any other type
        /// makes the cast throw an InvalidCastException.
        /// </summary>
        private bool IsT7()
        {
            bool flag = false;
            if (((DataMatrixSettings)((IxtadorBarcode)this.Shape).BarcodeSettings).IsSEMI_T7_0516)
            {
                flag = true;
            }
            return flag;
        }
    }
}
