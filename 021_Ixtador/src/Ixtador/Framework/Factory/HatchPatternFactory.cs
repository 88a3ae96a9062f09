using System.Collections.Generic;
using Ixtador.Framework.Hatch;

namespace Ixtador.Framework.Factory
{
    public sealed class HatchPatternFactory
    {
        private HatchPatternFactory()
        {
        }
        
        /// <summary>
        /// Shared by all callers; replacing it affects every later Create call.
        /// </summary>
        private static CustomHatchPatternFactory patternFactory = new CustomHatchPatternFactory();

        /// <summary>
        /// Gets or sets the template patterns that new patterns take their defaults from; the
        /// first of a pattern's style is used, and with none the built-in defaults stand.
        /// </summary>
        public static List<HatchPattern> DefaultPatterns { get; set; }

        public static HatchPattern Create(HatchingStyle hatchingStyle)
        {
#pragma warning disable
            return patternFactory.Create(hatchingStyle);
#pragma warning restore
        }

        /// <summary>
        /// Lets a subclass override Create to supply custom patterns globally.
        /// </summary>
        public static void ChangeCustomHatchPatternFactoryInstance(CustomHatchPatternFactory customHatchPatternFactory)
        {
            patternFactory = customHatchPatternFactory;
        }
    }
}
