/*
 * Joins shapes across the given layers within a tolerance by handing the whole list to
 * LayerJoiner.JoinLayers after the licence check. SetInput and GetOutput follow the same pattern
 * as the other operations.
 */
using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using Ixtador.Framework.Shapes;

namespace A;

internal class JoinOperationCore : BaseOperation, IOperation, IOperationInternal
{
    private IList<ScanLayer> inputLayers;

    private IList<IxtadorLayer> outputLayers;

    private OperationCompleteEventHandler context;

    private float tolerance;

    public override OperationType OpeartionType
    {
        get
        {
            return OperationType.Join;
        }
    }

    OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
    {
        set
        {
            context = value;
        }
    }

    public float Tolerance
    {
        get
        {
            return tolerance;
        }
        set
        {
            tolerance = value;
        }
    }

    public JoinOperationCore(float tolerance)
    {
        Tolerance = tolerance;
        outputLayers = new List<IxtadorLayer>();
    }

    public IList<ScanLayer> GetOutput()
    {
        return OperationHelper.GetOutputList(this, inputLayers);
    }

    public void SetInput(IList<ScanLayer> layerList)
    {
        inputLayers = layerList;
    }

    IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layers)
    {
        D();
        // With null input the list is not replaced, so the result of the previous call is returned
        // again, or on a first call the empty list from the constructor.
        if (layers != null)
        {
            outputLayers = LayerJoiner.JoinLayers(layers, Tolerance);
        }
        return outputLayers;
    }
}
