/*
 * Declares a contract that maps a list of layers to a new list, plus a four-value option enum.
 */
namespace A {
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;

	internal interface ILayerListProcessor {
		OperationContext Context { set; }

		IList<IxtadorLayer> Execute(IList<IxtadorLayer> layerList);
	}

	internal enum LayerOption {
		First,
		Second,
		Third,
		Fourth
	}
}
