using Ixtador.Framework.Shapes;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Creates the empty property bag that a shape's customized property of the given name is read
	/// into; virtual so a subclass can supply its own types.
	/// </summary>
	public class ScanShapeExtendedPropertyFactory
	{
		public virtual IPropertyExtender CreateProperty(string propertyName)
		{
			return new PropertyExtender();
		}
	}
}
