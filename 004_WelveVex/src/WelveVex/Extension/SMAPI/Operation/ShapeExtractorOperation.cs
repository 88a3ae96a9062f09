using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithm;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// Keeps the chains of shapes whose ends meet, within the tolerance (a share of the larger of
    /// the layers' width and height), as closed shapes; 021's ClosedShapeExtractor does the work.
    /// </summary>
    internal class ClosedShapeExtractorOperation : BaseOperation, IOperation, IOperationInternal
    {
        private IList<ScanLayer> inputLayers;

        private OperationCompleteEventHandler context;

        private readonly float tolerance;

        public ClosedShapeExtractorOperation(float tolerance)
        {
            this.tolerance = tolerance;
        }

        public override OperationType OpeartionType
        {
            get { return OperationType.ClosedShapeExtractor; }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set { context = value; }
        }

        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, inputLayers);
        }

        public void SetInput(IList<ScanLayer> layerList)
        {
            inputLayers = layerList;
        }

        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            InitializeAfterAddInFeatureMachine();
            return layerList == null ? new List<IxtadorLayer>() : ClosedShapeExtractor.ExtractClosedShapes(layerList, MaximumDistance(layerList, tolerance));
        }

        /// <summary>
        /// The tolerance as a distance: its share of the larger side of the layers' bounds.
        /// </summary>
        internal static float MaximumDistance(IList<IxtadorLayer> layerList, float tolerance)
        {
            IxtadorRectangle boundingBox = new IxtadorRectangle();
            return OperationHelper.GetBoundingBox(layerList, boundingBox) ? tolerance * Math.Max(boundingBox.Width, boundingBox.Height) : 0f;
        }
    }

    /// <summary>
    /// Keeps the chains of shapes whose ends do not meet within the tolerance as open shapes.
    /// </summary>
    internal class OpenedShapeExtractorOperation : BaseOperation, IOperation, IOperationInternal
    {
        private IList<ScanLayer> inputLayers;

        private OperationCompleteEventHandler context;

        private readonly float tolerance;

        public OpenedShapeExtractorOperation(float tolerance)
        {
            this.tolerance = tolerance;
        }

        public override OperationType OpeartionType
        {
            get { return OperationType.OpenedShapeExtractor; }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set { context = value; }
        }

        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, inputLayers);
        }

        public void SetInput(IList<ScanLayer> layerList)
        {
            inputLayers = layerList;
        }

        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            InitializeAfterAddInFeatureMachine();
            return layerList == null ? new List<IxtadorLayer>() : ClosedShapeExtractor.ExtractOpenedShapes(layerList, ClosedShapeExtractorOperation.MaximumDistance(layerList, tolerance));
        }
    }
}
