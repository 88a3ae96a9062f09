/*
 * Identifies which kind of shape association a handler implements.
 */
namespace Ixtador.Framework.Shapes.Associations
{
	public enum IxtadorAssociationHandlerType
	{
		HatchAndShape,
		PathTextAndShape,
		ParallelLine
	}
}
