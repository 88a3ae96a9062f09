/*
 * An attribute that can be placed, more than once, on classes and constructors. It records a
 * component type, a file extension string and a ConversionType. All three are fixed by the
 * constructor and exposed only through getters.
 */
using System;

namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// AllowMultiple = true lets one class or constructor carry several entries that differ in
    /// extension, component type or conversion type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor, AllowMultiple = true)]
    public sealed  class FileConversionComponentAttribute: Attribute
    {
        private Type type;
        private String extension;
        private ConversionType typeOfConversion;

        /// <summary>
        /// The argument order is conversion type, component type, extension. The values are stored
        /// as given, with no checks.
        /// </summary>
        public FileConversionComponentAttribute(ConversionType conversionType, Type typeOfComponent, String fileExtension)
        { 
            this.type = typeOfComponent;
            this.extension = fileExtension; 
            this.typeOfConversion = conversionType;
        }

        public Type TypeOfComponent
        {
            get { return type; }
        }

        public String Extension
        {
            get { return extension; }
        }

        public ConversionType TypeOfConversion
        {
            get { return typeOfConversion; }
        }
    };
}
