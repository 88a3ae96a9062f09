/*
 * A binary-serializable value that reports an integer property type code.
 */
namespace Ixtador.Framework.Shapes
{
	public interface IPropertyType : Ixtador.Framework.Serialize.IBinarySerializable
	{
		int PropertyType { get; }
	}
}
