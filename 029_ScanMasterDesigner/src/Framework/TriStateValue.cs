/*
 * Internal enum of three values, 0 to 2, named only by their position.
 */
namespace ScanMasterDesigner.Framework;

internal enum TriStateValue
{
	First = 0,
	Second = 1,
	Third = 2
}
