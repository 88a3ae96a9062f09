using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// ExplodeOperation
    /// </summary>
    [SmapiCppIgnored]
    public class ExplodeOperation : BaseOperation, IOperation, IOperationInternal
    {
        #region Private variable

        /// <summary>
        /// OperationCompleteEventHandler
        /// </summary>
        private OperationCompleteEventHandler mOperationCompleteEventHandler;
        /// <summary>
        /// ScanLayer list input
        /// </summary>
        private IList<ScanLayer> mLayerListInput = null;
        /// <summary>
        /// IxtadorLayer list output
        /// </summary>
        private IList<IxtadorLayer> mLayerListOutput = null;

        /// <summary>
        /// Island is the default mode unless the two-argument constructor is used.
        /// </summary>
        private ExplodeMode explodeMode;
        private float maximumSegmentationError;

        #endregion

        /// <summary>
        /// ExplodeOperation constructor
        /// </summary>
        /// <param name="maximumSegmentationError">MaximumSegmentationError</param>
        public ExplodeOperation(float maximumSegmentationError)
        {
            mLayerListOutput = new List<IxtadorLayer>();
            this.ExplodeMode = ExplodeMode.Island;
            this.MaximumSegmentationError = maximumSegmentationError;
        }

        /// <summary>
        /// ExplodeOperation constructor
        /// </summary>
        /// <param name="explodeMode">ExplodeMode</param>
        /// <param name="maximumSegmentationError">MaximumSegmentationError</param>
        public ExplodeOperation(ExplodeMode explodeMode, float maximumSegmentationError)
            : this(maximumSegmentationError)
        {
            this.ExplodeMode = explodeMode;
        }

        /// <summary>
        /// Get Opeartion type
        /// </summary>
        public override OperationType OpeartionType
        {
            get
            {
                return OperationType.Explode;
            }
        }

        /// <summary>
        /// Get or set explode mode
        /// </summary>
        public ExplodeMode ExplodeMode
        {
            get
            {
                return this.explodeMode;
            }
            set
            {
                this.explodeMode = value;
            }
        }

        /// <summary>
        /// Get or set maximum segmentation error
        /// </summary>
        public float MaximumSegmentationError
        {
            get
            {
                return this.maximumSegmentationError;
            }
            set
            {
                this.maximumSegmentationError = value;
            }
        }

        /// <summary>
        /// Set OperationCompleteEventHandler
        /// </summary>
        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set
            {
                this.mOperationCompleteEventHandler = value;
            }
        }

        /// <summary>
        /// Get the output list of ScanLayer
        /// </summary>
        /// <returns>A list of ScanLayer, indicates the explode result</returns>
        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, mLayerListInput);
        }

        /// <summary>
        /// Set the input list of ScanLayer to this operation instance.
        /// </summary>
        /// <param name="layerList">A list of ScanLayer, indicates the input of geometry change </param>
        public void SetInput(IList<ScanLayer> layerList)
        {
            this.mLayerListInput = layerList;
        }

        /// <summary>
        /// Execute explode operation
        /// </summary>
        /// <param name="layerList">IxtadorLayer list, indicates input of geometry change</param>
        /// <returns>IxtadorLayer list, indicates output of geometry change</returns>
        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            this.InitializeAfterAddInFeatureMachine();
            // Clearing first means the returned list holds only this run's layers, and each run
            // builds a new set of layers.
            mLayerListOutput.Clear();
            if (layerList != null)
            {
                foreach (IxtadorLayer layer in layerList)
                {
                    // Each layer is copied to a new layer that holds the exploded shapes. The
                    // input layer keeps its original shapes.
                    IxtadorLayer explodeLayer = new IxtadorLayer();
                    explodeLayer.Copy(layer);
                    foreach (IxtadorShape shape in layer.Shapes)
                    {
                        // One shape can give several shapes; all of them are added in source
                        // order.
                        IList<IxtadorShape> ixtadorShapeList = A.SmapiShapeExploderHelper.Explode(shape, this.ExplodeMode, this.MaximumSegmentationError);
                        explodeLayer.AddShapes(ixtadorShapeList);
                    }

                    mLayerListOutput.Add(explodeLayer);
                }
            }

            return mLayerListOutput;
        }
    }
}
