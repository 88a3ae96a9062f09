/*
 * A templated control that carries a text Header and an ImageSource Image as bindable dependency
 * properties, both null by default. It has no logic of its own, so its look comes entirely from
 * the default style keyed to its type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Controls {
    public class ImageLabel : Control {
        public static readonly DependencyProperty HeaderProperty;
        public static readonly DependencyProperty ImageProperty;
        public ImageLabel() {
        }
        public string Header {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public ImageSource Image {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
        static ImageLabel()
        {
            HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(ImageLabel), new UIPropertyMetadata(null));
            ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageLabel), new UIPropertyMetadata(null));
            // Makes WPF look up a default style keyed to ImageLabel rather than to Control.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageLabel), new FrameworkPropertyMetadata(typeof(ImageLabel)));
        }

    }
}
