using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using Ixtador.Framework.Shapes;

namespace A;

internal class JoinOperationCore : BaseOperation, IOperation, BLE
{
    private IList<ScanLayer> inputLayers;

    private IList<IxtadorLayer> outputLayers;

    private YKE context;

    private float tolerance;

    public override OperationType OpeartionType
    {
        get
        {
            return OperationType.Join;
        }
    }

    YKE BLE.C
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
        return ALE.A(this, inputLayers);
    }

    public void SetInput(IList<ScanLayer> layerList)
    {
        inputLayers = layerList;
    }

    IList<IxtadorLayer> BLE.Execute(IList<IxtadorLayer> layers)
    {
        D();
        if (layers != null)
        {
            outputLayers = EHH.A(layers, Tolerance);
        }
        return outputLayers;
    }
}
