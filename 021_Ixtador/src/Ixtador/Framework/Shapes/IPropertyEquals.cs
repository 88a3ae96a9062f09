/*
 * Lets a property value decide whether another value equals it.
 */
namespace Ixtador.Framework.Shapes
{
	public interface IPropertyEquals
	{
		bool IsPropertyEquals (object propertyValue);
	}
}
