/*
 * Defines an attachable Orientation property, defaulting to Horizontal, that XAML can set on any
 * DependencyObject through the standard Get and Set accessors.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Windows;
    using System.Windows.Controls;

    public static class RibbonControlGroupHelper
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached(
            "Orientation", typeof(Orientation), typeof(RibbonControlGroupHelper), (new UIPropertyMetadata(Orientation.Horizontal)));

        public static Orientation GetOrientation(DependencyObject obj)
        {
            // An element that has no value set returns the Horizontal default from the metadata.
            return (Orientation)obj.GetValue(OrientationProperty);
        }

        public static void SetOrientation(DependencyObject obj, Orientation value)
        {
            obj.SetValue(OrientationProperty, value);
        }
    }
}
