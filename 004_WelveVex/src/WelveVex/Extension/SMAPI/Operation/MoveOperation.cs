using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Util;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// Move Operation
    /// </summary>
    [SmapiCppIgnored]
    public class MoveOperation : BaseOperation, IOperation, IOperationInternal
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
        /// The delta fields are used for a relative move. The location fields are used for an
        /// absolute move, chosen by referenceToCurrentShapeSet.
        /// </summary>
        private float deltaX;
        private float deltaY;
        private float deltaZ;
        private float locationX;
        private float locationY;
        private float? locationZ;
        private bool referenceToCurrentShapeSet;
        private ReferencePositionStyle referencePositionStyle;

        #endregion

        /// <summary>
        /// MoveOperation constructor
        /// </summary>
        /// <param name="dx">delta x</param>
        /// <param name="dy">delta y</param>
        public MoveOperation(float dx, float dy)
            : this(dx, dy, 0f)
        {

        }

        /// <summary>
        /// MoveOperation constructor
        /// </summary>
        /// <param name="dx">delta x</param>
        /// <param name="dy">delta y</param>
        /// <param name="dz">delta z</param>
        public MoveOperation(float dx, float dy, float dz)
        {
            mLayerListOutput = new List<IxtadorLayer>();
            this.referencePositionStyle = ReferencePositionStyle.LowerLeft;
            this.deltaX = dx;
            this.deltaY = dy;
            this.deltaZ = dz;
            this.referenceToCurrentShapeSet = false;
        }

        /// <summary>
        /// MoveOperation constructor
        /// </summary>
        /// <param name="locationX">locaiton x</param>
        /// <param name="locationY">locaiton y</param>
        /// <param name="referencePositionType">reference position,it's must be layer or shape</param>
        public MoveOperation(float locationX, float locationY, ReferencePositionType referencePositionType)
            : this(locationX, locationY, null, referencePositionType)
        {

        }

        /// <summary>
        /// MoveOperation constructor
        /// </summary>
        /// <param name="locationX">locaiton x</param>
        /// <param name="locationY">locaiton y</param>
        /// <param name="locationZ">locaiton z</param>
        /// <param name="referencePositionType">reference position,it's must be layer or shape</param>
        public MoveOperation(float locationX, float locationY, float? locationZ, ReferencePositionType referencePositionType)
            : this(0, 0, 0f)
        {
            this.locationX = locationX;
            this.locationY = locationY;
            this.locationZ = locationZ;
            this.referencePositionStyle = BoundaryHelper.GetReferenceStyle(referencePositionType);
            // In absolute mode the deltas stay at zero and the shift is worked out in Execute from
            // the current reference point.
            this.referenceToCurrentShapeSet = true;
        }

        /// <summary>
        /// Get Opeartion type
        /// </summary>
        public override OperationType OpeartionType
        {
            get
            {
                return OperationType.Move;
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
        /// <returns>A list of ScanLayer, indicates the moving result</returns>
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
        /// Execute moving operation
        /// </summary>
        /// <param name="layerList">IxtadorLayer list, indicates input of geometry change</param>
        /// <returns>IxtadorLayer list, indicates output of geometry change</returns>
        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            this.InitializeAfterAddInFeatureMachine();
            this.mLayerListOutput.Clear();
            if (layerList != null)
            {
                IxtadorPoint referencePositio;
                float docX = this.deltaX;
                float docY = this.deltaY;
                if (this.referenceToCurrentShapeSet)
                {
                    // The reference point is taken once over all layers, so every layer moves by
                    // the same offset. Example: location 50 with the reference at 20 gives a shift
                    // of 30.
                    referencePositio = OperationHelper.GetReferenceIxtadorPoint(this.referencePositionStyle, layerList);
                    docX = this.locationX - referencePositio.X;
                    docY = this.locationY - referencePositio.Y;
                }

                foreach (IxtadorLayer layer in layerList)
                {
                    Ixtador.Framework.Util.ShapeUtil.Move(layer.Shapes, docX, docY);
                    if (!this.referenceToCurrentShapeSet)
                    {
                        // In relative mode a zero dz skips the height pass.
                        if (this.deltaZ != 0f)
                        {

                            Util.ScanShapeUtil.Move(layer.Shapes, this.deltaZ);
                        }
                    }

                    // If locationZ is null, heights are left alone.
                    if (this.referenceToCurrentShapeSet && this.locationZ.HasValue)
                    {
                        float height, heightRange;
                        foreach (IxtadorShape shape in layer.Shapes)
                        {
                            height = shape.GetElevation();
                            // The value passed to SetShapeZ is the difference between the target
                            // and the shape's current height, not the target itself.
                            heightRange = (float)this.locationZ - height;
                            ScanShapeUtil.SetShapeZ(shape, heightRange);
                        }
                    }

                    mLayerListOutput.Add(layer);
                }
            }

            return mLayerListOutput;
        }
    }
}
