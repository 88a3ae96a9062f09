/*
 * A named set of extra properties: names are registered and unregistered, values are read
 * generically or as object and set by name, and the whole set can be cloned, compared and
 * binary-serialized.
 */
namespace Ixtador.Framework.Shapes
{
	public interface IPropertyExtender : Ixtador.Framework.Serialize.IBinarySerializable
	{
		T GetProperty<T> (string name);
		object GetProperty (string name);
		bool IsPropertyRegistered (string name);
		void RegisterProperty (string name, object propertyValue);
		void SetProperty (string name, object propertyValue);
		void UnregisterProperty (string name);
		IPropertyExtender Clone ();
		string[] GetRegisteredProperties ();
		bool IsExtenderEqual (IPropertyExtender extender);
	}
}
