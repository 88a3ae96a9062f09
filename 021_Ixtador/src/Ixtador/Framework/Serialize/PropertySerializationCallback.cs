/*
 * Delegate that tests a reflected property and answers with a bool.
 */
using System.Reflection;
namespace Ixtador.Framework.Serialize
{
	public delegate bool PropertySerializationCallback (PropertyInfo propertyInfo);
}
