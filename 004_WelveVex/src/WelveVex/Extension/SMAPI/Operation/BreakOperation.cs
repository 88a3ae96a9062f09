/*
 * Breaks the shapes of each layer by passing every layer to LineBreaker.BreakLayer, giving one
 * output layer per input layer in input order. Execute first repeats the licence check. The output
 * list is a single instance emptied at each start, so an earlier result is cleared. MaximumLength
 * defaults to 1 and ExplodeMode can be set, while the operation itself and its completion handler
 * are passed to BreakLayer through THH.A and SHH.A.
 */
using WelveVex.ScanDevice;
using Ixtador.Framework.Shapes;
using A;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation;

[SmapiCppIgnored]
public class BreakOperation : BaseOperation, IOperation, IOperationInternal
{
    private System.Collections.Generic.IList<ScanLayer> inputLayers;

    private System.Collections.Generic.IList<IxtadorLayer> outputLayers;

    private OperationCompleteEventHandler context;

    private ExplodeMode explodeMode;

    private float maximumLength;

    public override OperationType OpeartionType
    {
        get
        {
            return OperationType.Break;
        }
    }

    public ExplodeMode ExplodeMode
    {
        get
        {
            return explodeMode;
        }
        set
        {
            explodeMode = value;
        }
    }

    public float MaximumLength
    {
        get
        {
            return maximumLength;
        }
        set
        {
            maximumLength = value;
        }
    }

    OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
    {
        set
        {
            context = value;
        }
    }

    public BreakOperation()
    {
        outputLayers = new System.Collections.Generic.List<IxtadorLayer>();
        MaximumLength = 1f;
    }

    /// <summary>
    /// Chains to the parameterless constructor so the output list exists, then replaces the default
    /// length of 1.
    /// </summary>
    public BreakOperation(float maximumLength)
        : this()
    {
        MaximumLength = maximumLength;
    }

    public System.Collections.Generic.IList<ScanLayer> GetOutput()
    {
        return OperationHelper.GetOutputList(this, inputLayers);
    }

    public void SetInput(System.Collections.Generic.IList<ScanLayer> layerList)
    {
        inputLayers = layerList;
    }

    System.Collections.Generic.IList<IxtadorLayer> IOperationInternal.Execute(System.Collections.Generic.IList<IxtadorLayer> layers)
    {
        D();
        outputLayers.Clear();
        if (layers != null)
        {
            foreach (IxtadorLayer item in layers)
            {
                IxtadorLayer brokenLayer = LineBreaker.BreakLayer(item, THH.A(this), SHH.A(context));
                outputLayers.Add(brokenLayer);
            }
        }
        return outputLayers;
    }
}
