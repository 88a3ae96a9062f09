/*
 * Releases the resources a given shape holds.
 */
namespace Ixtador.Framework.Shapes.Manipulator
{
	public interface IResourceHandler
	{
		void DeallocateResource (IxtadorShape shape);
	}
}
