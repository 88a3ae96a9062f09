/*
 * Scales the shapes of the given layers in place, in one of two modes. The first uses fixed X and
 * Y factors around a reference position. The second fits the job's bounds to a target rectangle
 * and then moves them into it. The rectangle constructor turns the fit mode on, and Execute
 * changes the input layers and returns them in a reused output list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelveVex.ScanDevice;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation {
    [SmapiCppIgnored]
    public class ScaleOperation : BaseOperation, IOperation, IOperationInternal {
        IList<ScanLayer> inputScanLayerList;
        IList<IxtadorLayer> outputIxtadorLayerList = new List<IxtadorLayer>();

        float scalingX;
        float scalingY;
        System.Drawing.RectangleF boundingRectangle;
        bool enableBoundingRectangle;
        ReferencePositionStyle referencePositionStyle;
        bool maintainAspectRatio;
        OperationCompleteEventHandler operationContext;

        public ScaleOperation(float scaleX, float scaleY) {
            this.referencePositionStyle = DefaultValue.ScaleOperation_ReferencePositionStyle;

            this.scalingX = scaleX;
            this.scalingY = scaleY;
            this.enableBoundingRectangle = DefaultValue.ScaleOperation_EnableBoundingRectangle;
        }

        public ScaleOperation(float scaleX, float scaleY, ReferencePositionType referencePositionType): this(scaleX, scaleY) {
            this.referencePositionStyle = BoundaryHelper.GetReferenceStyle(referencePositionType);
        }

        /// <summary>
        /// Fit mode: the fixed default factors are used only as fallbacks for jobs whose bounds
        /// have zero width and zero height.
        /// </summary>
        public ScaleOperation(System.Drawing.RectangleF rectangle, bool maintainAspectRatio) :
            this(DefaultValue.ScaleOperation_ScalingX, DefaultValue.ScaleOperation_ScalingY) {
            this.maintainAspectRatio = maintainAspectRatio;
            this.boundingRectangle = rectangle;
            this.enableBoundingRectangle = true;
        }

        public override OperationType OpeartionType {
            get {
                return DefaultValue.ScaleOperation_OpeartionType;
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
            // The same list object is cleared and refilled on each call, so a list returned by an
            // earlier Execute is emptied too.
            outputIxtadorLayerList.Clear();

            if (ixtadorLayerList != null) {

                float scaleX = scalingX;
                float scaleY = scalingY;
                IxtadorPoint scalingCenterPoint = null;

                if (enableBoundingRectangle) {

                    IxtadorRectangle rectangle = IxtadorRectangle.Empty;
                    // If no bounds are found, nothing is scaled or moved, but the layers are still
                    // returned.
                    bool success = OperationHelper.GetBoundingBox(ixtadorLayerList, rectangle);

                    if (success) {
                        // Example: a 50 by 20 job fitted into a 100 by 100 rectangle gives scaleX
                        // = 2 and scaleY = 5. A zero width or height takes the factor of the other
                        // axis, or the fixed factor when both are zero.
                        scaleX = boundingRectangle.Width / rectangle.Width;
                        scaleY = boundingRectangle.Height / rectangle.Height;
                        if (rectangle.Width == 0) scaleX = rectangle.Height == 0 ? scalingX : scaleY;
                        if (rectangle.Height == 0) scaleY = rectangle.Width == 0 ? scalingY : scaleX;

                        // Keeping the aspect ratio uses the smaller factor on both axes, so in the
                        // example both become 2 and the job stays inside the target.
                        if (this.maintainAspectRatio) {
                            scaleY = scaleX = Math.Min(scaleY, scaleX);
                        }

                        // Scales with the job's own bounds as reference, and before the move, so
                        // the center point read below comes from the scaled shapes.
                        OperationHelper.Scale(ixtadorLayerList, scaleX, scaleY, rectangle);

                        scalingCenterPoint = OperationHelper.GetReferenceIxtadorPoint(DefaultValue.ScaleOperation_ReferencePositionStyle, ixtadorLayerList);

                        if (scalingCenterPoint != null) {

                            // Shifts the job so that its default reference point lands at the
                            // target's X and Y plus its width and height divided by the
                            // DefaultValue column and row counts.
                            float moveX = boundingRectangle.X + boundingRectangle.Width / DefaultValue.ScaleOperation_ReferencePositionColumns - scalingCenterPoint.X; 
                            float moveY = boundingRectangle.Y + boundingRectangle.Height / DefaultValue.ScaleOperation_ReferencePositionRows - scalingCenterPoint.Y; 
                            OperationHelper.Move(ixtadorLayerList, moveX, moveY);
                        }
                    }

                } else {
                    // Fixed-factor mode scales about the reference position chosen in the
                    // constructor and does not move the result.
                    OperationHelper.Scale(ixtadorLayerList, scaleX, scaleY, referencePositionStyle);
                }

                // The changed input layers themselves become the output, with no copies made.
                foreach (IxtadorLayer ixtadorLayer in ixtadorLayerList) {
                    outputIxtadorLayerList.Add(ixtadorLayer);
                }
            }

            return outputIxtadorLayerList;
        }

        #endregion
    }
}
