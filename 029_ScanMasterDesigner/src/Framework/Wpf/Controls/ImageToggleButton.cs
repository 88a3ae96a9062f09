/*
 * A CheckBox whose default style is keyed to its own type and which carries two bindable
 * ImageSource values, one for the checked and one for the unchecked state. Checking behaviour is
 * inherited unchanged, and any switching between the two images is left to the style's template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Controls {
    public class ImageToggleButton : CheckBox {
        public static readonly DependencyProperty UncheckedImageSourceProperty;
        public static readonly DependencyProperty CheckedImageSourceProperty;
        public ImageToggleButton() {
        }
        public ImageSource CheckedImageSource {
            get { return (ImageSource)GetValue(CheckedImageSourceProperty); }
            set { SetValue(CheckedImageSourceProperty, value); }
        }
        public ImageSource UncheckedImageSource {
            get { return (ImageSource)GetValue(UncheckedImageSourceProperty); }
            set { SetValue(UncheckedImageSourceProperty, value); }
        }
        static ImageToggleButton()
        {
            // Both image properties default to null, so a template must cope with a missing image
            // for either state.
            UncheckedImageSourceProperty = DependencyProperty.Register("UncheckedImageSource", typeof(ImageSource), typeof(ImageToggleButton), new UIPropertyMetadata(null));
            CheckedImageSourceProperty = DependencyProperty.Register("CheckedImageSource", typeof(ImageSource), typeof(ImageToggleButton), new UIPropertyMetadata(null));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageToggleButton), new FrameworkPropertyMetadata(typeof(ImageToggleButton)));
        }
    }
}
