/*
 * Runs over a list of layers and builds one new output layer for each input layer, passing every
 * shape on in input order. Only shapes of type Polyline first go through a helper together with a
 * value obtained from this operation. SetInput stores the list that GetOutput later hands to a
 * shared helper. The internal Execute works on whatever layer list it is given, and the completion
 * handler can only be assigned through the internal interface.
 */
using System.Collections.Generic;
using A;
using WelveVex.Extension.SMAPI;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Operation
{
    [SmapiCppIgnored]
    public class SimplifyPolylineOperation : BaseOperation, IOperation, IOperationInternal
    {
        private IList<ScanLayer> inputLayers;

        private IList<IxtadorLayer> outputLayers;

        /// <summary>
        /// Receives the handler assigned through IOperationInternal.CompleteEventHandler, which has
        /// a setter and no getter.
        /// </summary>
        private OperationCompleteEventHandler executionContext;

        private float simplifyTolerance;

        public override OperationType OpeartionType => OperationType.SimplifyPolyline;

        public float SimplifyTolerance
        {
            get { return simplifyTolerance; }
            set { simplifyTolerance = value; }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set { executionContext = value; }
        }

        public SimplifyPolylineOperation()
        {
            outputLayers = new List<IxtadorLayer>();
            // Default tolerance is 0.025; the float constructor chains here first, so outputLayers
            // is created before its own value replaces this default.
            SimplifyTolerance = 0.025f;
        }

        public SimplifyPolylineOperation(float simplifyTolerance)
            : this()
        {
            SimplifyTolerance = simplifyTolerance;
        }

        /// <summary>
        /// Depends on the list last given to SetInput; before any SetInput call, inputLayers is
        /// null and that null is what the helper receives.
        /// </summary>
        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, inputLayers);
        }

        /// <summary>
        /// Keeps the caller's list reference, not a copy, so later changes to that list are seen by
        /// GetOutput.
        /// </summary>
        public void SetInput(IList<ScanLayer> layerList)
        {
            inputLayers = layerList;
        }

        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            D();
            outputLayers = new List<IxtadorLayer>();
            // A null layer list gives an empty output list rather than an error.
            if (layerList != null)
            {
                IEnumerator<IxtadorLayer> enumerator = UBF.A(layerList);
                try
                {
                    while (QNE.A(enumerator))
                    {
                        IxtadorLayer ixtadorLayer = TBF.A(enumerator);
                        // Each input layer gets its own new output layer, which is filled below in
                        // the input's shape order.
                        IxtadorLayer ixtadorLayer2 = CCF.A();
                        GNH.A(ixtadorLayer2, ixtadorLayer);
                        FNH.A(QOE.A(ixtadorLayer2));
                        IEnumerator<IxtadorShape> enumerator2 = LOE.A(QOE.A(ixtadorLayer));
                        try
                        {
                            while (QNE.A(enumerator2))
                            {
                                IxtadorShape shape = KOE.A(enumerator2);
                                // Only Polyline shapes get the extra helper step with this
                                // operation's value; every other shape type is passed on
                                // unchanged.
                                if (VAF.A(shape) == IxtadorShapeType.Polyline)
                                {
                                    // The polyline passed on is the same object taken from the
                                    // input layer, so whatever the helper does to it also applies
                                    // to that object in the input.
                                    IxtadorPolyline ixtadorPolyline = shape as IxtadorPolyline;
                                    DNH.A(ixtadorPolyline, ENH.A(this));
                                    DYF.A(ixtadorLayer2, ixtadorPolyline);
                                }
                                else
                                {
                                    DYF.A(ixtadorLayer2, shape);
                                }
                            }
                        }
                        finally
                        {
                            if (enumerator2 != null)
                            {
                                PNE.A(enumerator2);
                            }
                        }
                        // Output layers are appended in the same order as the input layers.
                        DHH.A(outputLayers, ixtadorLayer2);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        PNE.A(enumerator);
                    }
                }
            }
            // outputLayers is created anew on each run, so it holds only the layers from this run.
            return outputLayers;
        }
    }
}
