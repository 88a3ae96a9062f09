using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Defines a StyleSelector to help selecting a Style out of a dictionary of Styles.
    /// </summary>
    public sealed class StyleDictionaryStore : StyleSelector
    {
        /// <summary>
        /// Maps an item's exact runtime type to the style to apply to it.
        /// </summary>
        private StyleDictionary _styleDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleDictionaryStore"/> class.
        /// </summary>
        public StyleDictionaryStore()
        {
            // Starts with an empty dictionary, so entries can be added as content in XAML without
            // assigning a new one.
            StyleDictionary = new StyleDictionary();
        }

        /// <summary>
        /// Gets or sets a dictionary of styles.
        /// If a style is not found the standard selector is used.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StyleDictionary StyleDictionary
        {
            get { return _styleDictionary; }
            // Null is accepted; SelectStyle then always falls back to the base selector.
            set { _styleDictionary = value; }
        }

        /// <summary>
        /// Looks for a Style in the StyleDictionary using the type as the identifier.
        /// If a style is not found the standard selector is used.
        /// </summary>
        /// <param name="item">The object to use as the identifier for a Style.</param>
        /// <param name="container">The Style container.</param>
        /// <returns>The found style or a default one from the base class.</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item != null)
            {
                if (StyleDictionary != null)
                {
                    // Matches only the exact runtime type. An item of a derived type does not use
                    // its base type's entry.
                    if (StyleDictionary.ContainsKey(item.GetType()))
                    {
                        return StyleDictionary[item.GetType()];
                    }
                }
            }

            // Reached for a null item, a null dictionary or an unlisted type. The base
            // StyleSelector returns null.
            return base.SelectStyle(item, container);
        }
    }
}
