using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    /// <summary>
    /// The colour picker's "more colours" dialog: the colour is typed as a code ("#FF0000" or
    /// "Red") and shown beside it; OK closes with true only for a code that parses.
    /// </summary>
    public class AdvancedPalette : Window
    {
        private readonly TextBox codeBox = new TextBox { Width = 120, Margin = new Thickness(4) };
        private readonly Border preview = new Border { Width = 40, Height = 24, Margin = new Thickness(4), BorderBrush = Brushes.Black, BorderThickness = new Thickness(1) };

        public AdvancedPalette()
        {
            Title = "Colors";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Button ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(4) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(4) };
            ok.Click += (sender, e) =>
            {
                Color? color = ParseColor(codeBox.Text);
                if (color.HasValue)
                {
                    CurrentColor = color.Value;
                    DialogResult = true;
                }
            };
            codeBox.TextChanged += (sender, e) =>
            {
                Color? color = ParseColor(codeBox.Text);
                if (color.HasValue) preview.Background = new SolidColorBrush(color.Value);
            };

            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(8) };
            panel.Children.Add(preview);
            panel.Children.Add(codeBox);
            panel.Children.Add(ok);
            panel.Children.Add(cancel);
            Content = panel;
        }

        public Color CurrentColor
        {
            get { return ((SolidColorBrush)preview.Background ?? new SolidColorBrush(Colors.Black)).Color; }
            set
            {
                preview.Background = new SolidColorBrush(value);
                codeBox.Text = value.ToString();
            }
        }

        private static Color? ParseColor(string code)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(code);
            }
            catch (System.FormatException)
            {
                return null;
            }
        }
    }
}
