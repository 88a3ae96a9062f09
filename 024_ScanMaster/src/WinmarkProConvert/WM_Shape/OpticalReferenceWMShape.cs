/*
 * Exposes an optical pattern recognition record as a shape whose properties read through to that
 * record, including raster settings and array layout. AddShapeFromExtentionDLL adds nothing to the
 * collection.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using ScanMasterDesigner.Framework;

namespace WinmarkProConvert.WM_Shape {
    internal class OpticalReferenceWMShape : IShape {
        private OpticalPatternRecognitionWM oprWm;
        public OpticalReferenceWMShape(OpticalPatternRecognitionWM oprWm) {
            this.oprWm = oprWm;
        }
        /// <summary>
        /// The second argument is -1 here, whereas polygons pass their outline power.
        /// </summary>
        public global::A.LaserMarkParameters LaserProperties => new global::A.LaserMarkParameters(this.oprWm.LaserPropertyHolder, -1);
        public string Shape => "MarkOpticalReferenceShape";

        public List<IShape> GroupIShapeList { get; set; }


        //Trim 호환을 위해 추가.
        public int RasterScanDir => oprWm.RasterScanDir;
        public int BiDirectionalRaster => oprWm.BiDirectionalRaster;

        public int RowCount => oprWm.ArrayRows;
        public int ColumnCount => oprWm.ArrayColumns;

        /// <summary>
        /// Same conversion as the other array angles: multiply by 360/16000 and flip the sign, so
        /// 8000 becomes -180; RowOffset is negated too.
        /// </summary>
        public float ArrayAngle => -this.oprWm.ArrayAngle * 360 / 16000;

        public float ColumnOffset => oprWm.ColumnSpacing;
        public float RowOffset => -oprWm.RowSpacing;

        public Ixtador.Framework.Shapes.IxtadorShapeFlags ArrayShapeFlag {
            get {
                Ixtador.Framework.Shapes.IxtadorShapeFlags result = (Ixtador.Framework.Shapes.IxtadorShapeFlags)0;

                if (oprWm.ShowArrayShape != 0) result = result | DATs.ARRAY_SHAPE;
                // Unlike the polygon and barcode shapes, marking the array here also sets
                // ARRAY_LINK alongside ARRAY_MARK.
                if (oprWm.MarkArrayShape != 0) result = result | DATs.ARRAY_MARK | DATs.ARRAY_LINK;

                return result;
            }
        }
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
        }
    }
}
