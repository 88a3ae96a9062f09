using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace A
{
    /// <summary>
    /// The working side of an operation: it runs on the framework's
    /// layers with the context the queue gives it.
    /// </summary>
    internal interface IOperationCore
    {
        OperationContext Context { set; }

        IList<IxtadorLayer> Execute(IList<IxtadorLayer> layers);
    }

    /// <summary>
    /// The context an operation runs in.
    /// </summary>
    internal class OperationContext
    {
    }
}
