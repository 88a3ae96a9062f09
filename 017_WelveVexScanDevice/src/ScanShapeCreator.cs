/*
 * Supplies the factories that turn a stored shape type code or property name into a new object
 * during deserialization. Each create call builds a default factory on first use if none was
 * assigned, so callers can install their own beforehand to change what gets built.
 */
using Ixtador.Framework.Shapes;

namespace WelveVex.ScanDevice
{
	public static class ScanShapeCreator
	{
		public static ShapeCreationFactory ShapeFactory
		{
			get;
			set;
		}

		public static ScanShapeExtendedPropertyFactory ExtenderPropertyFactory
		{
			get;
			set;
		}

		internal static ScanShape CreateShape(ScanShapeType shapeType)
		{
			if (ShapeFactory == null)
			{
				ShapeFactory = new ShapeCreationFactory();
			}
			return ShapeFactory?.CreateShape(shapeType);
		}

		internal static IPropertyExtender CreateProperty(string propertyName)
		{
			if (ExtenderPropertyFactory == null)
			{
				ExtenderPropertyFactory = new ScanShapeExtendedPropertyFactory();
			}
			return ExtenderPropertyFactory?.CreateProperty(propertyName);
		}
	}
}
