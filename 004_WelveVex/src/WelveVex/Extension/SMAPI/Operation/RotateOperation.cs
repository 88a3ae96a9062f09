/*
 * Rotates every shape of the given layers in place by a fixed angle around a reference point, and
 * returns those same layers. The constructor converts the angle once. Execute takes the center
 * from OperationHelper.GetReferenceIxtadorPoint, using either an explicit Point3D or a
 * ReferencePositionStyle.
 */
using System.Collections.Generic;
using Ixtador.Framework;
using WelveVex.ScanDevice;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation
{
    [SmapiCppIgnored]
    public class RotateOperation : BaseOperation, IOperation, IOperationInternal {
        IList<ScanLayer> inputScanLayerList;
        IList<IxtadorLayer> outputIxtadorLayerList = new List<IxtadorLayer>();

        float angle;
        ReferencePositionStyle referencePositionStyle = DefaultValue.RotateOperation_ReferencePositionStyle;
        Point3D referencePoint;
        OperationCompleteEventHandler operationContext;

        public RotateOperation(float angle) {
            // The angle is converted once here with the DefaultValue divider and multiplier, in
            // double arithmetic, and Execute uses only the stored result.
            this.angle = (float) ((double) angle * DefaultValue.RotateOperation_Divider /  DefaultValue.RotateOperation_Multiplier);
            this.referencePoint = null;
        }

        public RotateOperation(float angle, ReferencePositionType referencePositionType): this(angle) {
            this.referencePositionStyle = BoundaryHelper.GetReferenceStyle(referencePositionType);
        }

        /// <summary>
        /// The given point is copied into a new Point3D, so later changes to the caller's object do
        /// not move the center. A null point leaves referencePoint null and keeps the default
        /// style.
        /// </summary>
        public RotateOperation(float angle, Point3D referencePoint) : this(angle) {
            if (referencePoint != null) {
                this.referencePoint = new Point3D();
                this.referencePoint.Copy(referencePoint);
            }
        }

        public override OperationType OpeartionType {
            get {
                return DefaultValue.RotateOperation_OpeartionType;
            }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler {
            set {
                operationContext = value;
            }
        }

        #region Output/Input Processing Members

        public IList<ScanLayer> GetOutput() {
            return OperationHelper.GetOutputList(this, inputScanLayerList);
        }


        public void SetInput(IList<ScanLayer> layerList) {
            inputScanLayerList = layerList;
        }


        #endregion

        #region IOperation Members

        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> ixtadorLayerList) {

            InitializeAfterAddInFeatureMachine();
            outputIxtadorLayerList = new List<IxtadorLayer>();

            if (ixtadorLayerList != null) {
                IxtadorPoint centerPoint = OperationHelper.GetReferenceIxtadorPoint(referencePositionStyle, ixtadorLayerList, referencePoint);
                // If no center is found, nothing is rotated and the empty list is returned.
                if (centerPoint != null) {
                    foreach (IxtadorLayer ixtadorLayer in ixtadorLayerList) {
                        // Shapes are rotated in place, and the input layer objects themselves are
                        // added to the output.
                        Ixtador.Framework.Util.ShapeUtil.Rotate(ixtadorLayer.Shapes, angle, centerPoint);
                        outputIxtadorLayerList.Add(ixtadorLayer);
                    }
                }
            }

            return outputIxtadorLayerList;
        }

        #endregion
    }
}
