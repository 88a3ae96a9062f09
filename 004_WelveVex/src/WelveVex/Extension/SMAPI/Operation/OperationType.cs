/*
 * Enumerates the operation kinds reported through IOperation's OpeartionType property; values
 * follow declaration order, so Explode is 0 and FlattenOperation is 16.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation;

using System.Runtime.CompilerServices;

[SmapiCppIgnored]
public enum OperationType
{

	Explode,
	Break,
	Join,
	SimplifyPolyline,
	Hatch,
	DirectionalOptimization,
	PathOptimization,
	Rotate,
	Move,
	Scale,
	KeyStoneCorrection,
	Dithering,
	GrayScale,
	ImageResampling,
	ClosedShapeExtractor,
	OpenedShapeExtractor,
	FlattenOperation
}
