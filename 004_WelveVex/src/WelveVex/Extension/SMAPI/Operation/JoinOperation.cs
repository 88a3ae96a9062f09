using System.Collections.Generic;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// Join 수행 시 입력된 만큼의 Gap는 Join 시키도록 개선한 Operation
    /// CPP Export에서 불필요한 독자 UI에서 쓰이는 클래스는 제외시킴. Java에서 쓰이지 않는 클래스는 빌드가능
    /// </summary>
    [SmapiCppIgnoredAttribute]
    public class JoinOperation : BaseOperation, IOperation, IOperationInternal
    {
        #region << Private Value's >>

        private IList<ScanLayer> inputList;

        private IList<IxtadorLayer> resultList;

        private ClosingOption option;

        private OperationCompleteEventHandler context;

        private float joiningTolerance;

        #endregion

        #region << Constructor/Destructor >>

        public JoinOperation()
        {
            this.resultList = new List<IxtadorLayer>();

            // The tolerance stays at float.MinValue until a constructor or the property sets it.
            // The option defaults to closing the contours unless a ClosingType is given.
            this.joiningTolerance = float.MinValue;
            this.option = ClosingOption.Close;
        }

        public JoinOperation(float joiningTolerance)
            : this()
        {
            this.joiningTolerance = joiningTolerance;
        }

        public JoinOperation(ClosingType closingType, float joiningTolerance)
            : this(joiningTolerance)
        {
            this.option = OperationHelper.ConvertToClosingOption(closingType);
        }

        #endregion

        #region << Public Properties >>

        /// <summary>
        /// 해당 Operation의 형식
        /// </summary>
        public override OperationType OpeartionType
        {
            get
            {
                return OperationType.Join;
            }
        }

        public float JoiningTolerance
        {
            get
            {
                return this.joiningTolerance;
            }

            set
            {
                this.joiningTolerance = value;
            }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set
            {
                this.context = value;
            }
        }

        #endregion

        #region << Public Method's >>

        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, this.inputList);
        }

        public void SetInput(IList<ScanLayer> layerList)
        {
            this.inputList = layerList;
        }

        private void DraftProcess1(IList<IxtadorLayer> layerList)
        {
            if (layerList != null)
            {
                foreach (IxtadorLayer aLayer in layerList)
                {
                    IxtadorLayer tmpLayer = Utils.DuplicateLayer(aLayer);

                    this.resultList.Add(tmpLayer);
                }
            }
        }

        private void DraftProcess2(IList<IxtadorLayer> layerList)
        {
            if (layerList != null)
            {
                foreach (IxtadorLayer aLayer in layerList)
                {
                    IxtadorLayer tmpLayer = Utils.DuplicateLayer(aLayer);

                    GapCloserElevationInfo outputInfo = new GapCloserElevationInfo();
                    GapCloseResult result = GapCloser.JoinShapes(aLayer.Shapes, this.joiningTolerance,
                                                                   option, outputInfo);
                    tmpLayer.AddShapes(result.ResultShapes);

                    this.resultList.Add(tmpLayer);
                }
            }
        }

        #endregion

        #region << IExtension Interface Method's >>

        /// <summary>
        /// All shapes from all input layers are merged into one output layer. A null layerList
        /// returns an empty resultList. resultList is replaced on every call, so it holds only
        /// this call's layer.
        /// </summary>
        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            base.InitializeAfterAddInFeatureMachine();
            this.resultList = new List<IxtadorLayer>();

            if (layerList != null)
            {
                IxtadorLayer tmpLayer = new IxtadorLayer();
                tmpLayer.LayerName = "Temp_Layer";

                List<IxtadorShape> outputShapeList = new List<IxtadorShape>();

                GapCloserElevationInfo failues = new GapCloserElevationInfo();

                // Layers are prepared before their shapes are collected, and gap closing runs on
                // the collected list.
                Utils.PrepareLayerList(layerList);
                IList<IxtadorShape> newShapesList = Utils.GetShapeList(layerList);

                // failues takes the gap closer's elevation settings (the defaults) and is not read afterwards.
                GapCloseResult result = GapCloser.JoinShapes(newShapesList, this.joiningTolerance, this.option, failues);
                if (result != null)
                {
                    // The closing shapes are added first and the remaining shapes after them, so
                    // this order is the order in the output layer.
                    foreach (IxtadorShape aInfo in result.JoinedShapes)
                    {
                        outputShapeList.Add(aInfo);
                    }

                    foreach (IxtadorShape aShape in result.NonJoinedShapes)
                    {
                        outputShapeList.Add(aShape);
                    }
                }
                else
                {
                    outputShapeList.AddRange(newShapesList);
                }

                tmpLayer.AddShapes(outputShapeList);

                this.resultList.Add(tmpLayer);
            }

            return this.resultList;
        }

        #endregion

    }
}
