using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Operation
{
    internal delegate void OperationCompleteEventHandler(object sender, OperationCompleteEventArgs e);

    /// <summary>
    /// The working side of an operation: it runs on the framework's layers, which the public
    /// GetOutput converts from and back to scan layers.
    /// </summary>
    internal interface IOperationInternal
    {
        OperationCompleteEventHandler CompleteEventHandler { set; }

        IList<IxtadorLayer> Execute(IList<IxtadorLayer> layerList);
    }
}
