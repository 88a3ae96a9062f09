using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Factory
{
    /// <summary>
    /// Class for creating IPropertyType instances
    /// </summary>
    public sealed class PropertyFactory
    {
        #region Private Constructor
        /// <summary>
        /// Private constructor for the static factory.
        /// </summary>
        private PropertyFactory()
        {

        }
        #endregion Private Constructor
        #region Fields
        /// <summary>
        /// List of Custom factories.
        /// </summary>
        private static List<CustomPropertyFactory> customPropertyFactories = new List<CustomPropertyFactory>();

        #endregion Fields

        #region Static functions

        /// <summary>
        /// Creates an IPropertyType instance specifically for the given property type.
        /// </summary>
        /// <param name="propertyType">Property type that a property needs to be created</param>
        /// <returns> IPropertyType instance that corresponds to the given property type</returns>
        /// 
        public static IPropertyType CreateProperty(int propertyType)
        {
            // With no registered factory the call throws; with factories registered but none
            // matching it returns null instead.
            if(customPropertyFactories.Count > 0)
			{
                IPropertyType property = null;
                // Factories are asked in registration order and the first non-null result wins, so
                // an earlier factory shadows later ones for the same type.
                for (int i = 0; i < customPropertyFactories.Count; ++i)
                {
                    property = customPropertyFactories[i].CreateProperty(propertyType);
                    if (property != null)
                    {
                        break;
                    }
                }
                return property;
			}

            throw new VicarianException(Resources.Messages.Error_NoProperty);
        }
        /// <summary>
        /// Method to add a custom IPropertyType creator to the global list of creators.
        /// </summary>
        /// <param name="factoryInstance">
        /// An instance of a custom factory to create
        /// new IPropertyType instances.
        /// </param>
        public static void AddCustomPropertyFactoryInstance(CustomPropertyFactory factoryInstance)
        {
            // The list is static and never cleared; a factory added twice is asked twice, and
            // nothing guards against concurrent adds.
            customPropertyFactories.Add(factoryInstance);
        }
        #endregion Static functions
    }
}
