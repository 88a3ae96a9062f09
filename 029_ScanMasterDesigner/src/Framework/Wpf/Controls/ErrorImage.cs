/*
 * Holds an image source and an error string as dependency properties with no change callbacks, so
 * any display of them comes from the default style. The static constructor points the default
 * style key at ErrorImage, so a theme style for this type is used instead of the UserControl one.
 */
#region Usings
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
#endregion

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class ErrorImage : UserControl
    {
        #region Dependency properties
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
                "Source",
                typeof(ImageSource),
                typeof(ErrorImage),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ErrorProperty =
            DependencyProperty.Register(
                "Error",
                typeof(string),
                typeof(ErrorImage),
                new UIPropertyMetadata(null));
        #endregion

        #region Constructors
        static ErrorImage()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(ErrorImage),
				new FrameworkPropertyMetadata(typeof(ErrorImage)));
		}

		public ErrorImage()
		{
		}
        #endregion

        #region Properties
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Stored as is; nothing in this class reads it.
        /// </summary>
        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }
        #endregion
    }
}
