/*
 * Maps an item count to Visibility for WPF bindings. The target shows while the count stays at or
 * below NumberOfItems and collapses above it, and Invert swaps the two results. As a
 * MarkupExtension it can be written inline in XAML, and ProvideValue hands back the instance
 * itself as the converter.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    [Obsolete("Use ItemsCountToVisibilityConverter")]
    public class CountToVisibilityConverter : MarkupExtension, IValueConverter
    {
        private int numberOfItems;
        private bool invert;

        /// <summary>
        /// The default threshold is 1, so counts 0 and 1 show the target and 2 or more collapse it.
        /// </summary>
        public CountToVisibilityConverter()
        {
            NumberOfItems = 1;
        }

        public int NumberOfItems
        {
            get { return numberOfItems;}
            set {numberOfItems = value;}
        }

        public bool Invert
        {
            get { return invert;}
            set { invert = value;}
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int itemNumber=0;
            try
            {
                // Null converts to 0 here, so a missing count is treated as empty. A non-numeric
                // string throws FormatException, which the catch rethrows.
                itemNumber = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);

                if (!invert)
                {
                    if (itemNumber > NumberOfItems)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    if (itemNumber > NumberOfItems)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The reverse binding always yields Hidden, whatever the input.
                return Visibility.Hidden;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                return this;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
