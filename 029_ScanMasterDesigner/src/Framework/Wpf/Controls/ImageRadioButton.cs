/*
 * A RadioButton that carries two image sources, one for the checked state and one for the
 * unchecked state. Both are dependency properties with null defaults and no change callbacks, so
 * the class itself never reads them. Overriding the default style key makes WPF apply a style
 * keyed by this type instead of RadioButton's, and any display of the two images comes from that
 * style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class ImageRadioButton : RadioButton
	{
		public static readonly DependencyProperty UncheckedImageSourceProperty;

		public static readonly DependencyProperty CheckedImageSourceProperty;

		public ImageSource CheckedImageSource
		{
			get
			{
				try
				{
					return (ImageSource)GetValue(ImageRadioButton.CheckedImageSourceProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(ImageRadioButton.CheckedImageSourceProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public ImageSource UncheckedImageSource
		{
			get
			{
				try
				{
					return (ImageSource)GetValue(ImageRadioButton.UncheckedImageSourceProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(ImageRadioButton.UncheckedImageSourceProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Registration runs once in the static constructor, before any instance is created.
		/// </summary>
		static ImageRadioButton()
		{
			UncheckedImageSourceProperty = DependencyProperty.Register(A.HDL.A(61910), typeof(ImageSource), typeof(ImageRadioButton), new UIPropertyMetadata(null));
			CheckedImageSourceProperty = DependencyProperty.Register(A.HDL.A(61951), typeof(ImageSource), typeof(ImageRadioButton), new UIPropertyMetadata(null));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageRadioButton), new FrameworkPropertyMetadata(typeof(ImageRadioButton)));
		}

		public ImageRadioButton()
		{
		}
	}
}
