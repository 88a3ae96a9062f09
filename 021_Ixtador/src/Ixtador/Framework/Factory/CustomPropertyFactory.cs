using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Factory
{
    /// <summary>
    /// Abstract base class used as a template for custom property factories.
    /// </summary>
    /// 
    public abstract class CustomPropertyFactory
    {
        /// <summary>
        /// Creates an IPropertyType instance specifically for the given property type.
        /// </summary>
        /// <param name="propertyType">Property type that a property needs to be created</param>
        /// <returns> IPropertyType instance that corresponds to the given property type</returns>
        public abstract IPropertyType CreateProperty(int propertyType);
    }
}
