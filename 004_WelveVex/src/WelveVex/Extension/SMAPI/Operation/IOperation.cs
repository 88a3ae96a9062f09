/*
 * Defines an operation contract: it reports its kind, accepts a list of scan layers as input, and
 * returns a list of scan layers as output.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using WelveVex.ScanDevice;
namespace WelveVex.Extension.SMAPI.Operation
{
	public interface IOperation
	{
		OperationType OpeartionType { get; }

		void SetInput(IList<ScanLayer> layerList);

		IList<ScanLayer> GetOutput();
	}
}
