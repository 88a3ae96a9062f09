using System.Windows;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Provides helper methods for formatting menus.
    /// </summary>
    public static class MenuItemHelper
    {
        /// <summary>
        /// The template for a MenuItem icon.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty = DependencyProperty.RegisterAttached("IconTemplate", typeof(DataTemplate), typeof(MenuItemHelper), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets the IconTemplateProperty for a dependency object.
        /// </summary>
        /// <param name="obj">The dependency object that has the IconTemplateProperty.</param>
        /// <returns>The value of the IconTemplateProperty.</returns>
        public static DataTemplate GetIconTemplate(DependencyObject obj)
        {
            // Returns null when no template has been set, because the registered default is null.
            return (DataTemplate)obj.GetValue(IconTemplateProperty);
        }

        /// <summary>
        /// Sets the value of the IconTemplateProperty.
        /// </summary>
        /// <param name="obj">The dependency object that has the IconTemplateProperty.</param>
        /// <param name="value">the value to set.</param>
        public static void SetIconTemplate(DependencyObject obj, DataTemplate value)
        {
            // As an attached property it can be set on any DependencyObject. This class only holds
            // the template; a style or template that reads it decides how it is shown.
            obj.SetValue(IconTemplateProperty, value);
        }
    }
}
