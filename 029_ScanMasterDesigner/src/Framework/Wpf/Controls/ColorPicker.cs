/*
 * A WPF control that holds a selected Color and an IsDropDownOpen flag, and takes its template
 * from the default style keyed on ColorPicker. Running SelectColorCommand with a color code, or
 * confirming the AdvancedPalette dialog opened by MoreColorsCommand, writes Color and closes the
 * drop-down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public class ColorPicker : Control
    {
        /// <summary>
        /// Color starts black and binds two-way by default, so a pick flows back to the bound
        /// source.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(ColorPicker), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(ColorPicker), new UIPropertyMetadata(false));

        static ColorPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        private void MoreColorsCommandExecuted()
        {
            IsDropDownOpen = false;
            // The drop-down is closed before the modal dialog opens, and the palette starts at the
            // current Color.
            AdvancedPalette missileSystemEditor = new AdvancedPalette { ShowInTaskbar = false, CurrentColor = Color };
            bool? dialogResult = WindowHelper.ShowDialog(missileSystemEditor);
            // A false dialog result leaves Color unchanged.
            if (!dialogResult.Value) return;
            Color = missileSystemEditor.CurrentColor;
        }

        private void SelectColorCommandExecuted(string colorCode)
        {
            // ColorConverter accepts color names or hex strings, for example "Red" or "#FF0000".
            Color = (Color)ColorConverter.ConvertFromString(colorCode);
            IsDropDownOpen = false;
        }

        public System.Windows.Input.ICommand SelectColorCommand
        {
            // Each read builds a new command around the handler.
            get { return new DelegateCommand<string>(SelectColorCommandExecuted); }
        }

        public System.Windows.Input.ICommand MoreColorsCommand
        {
            get { return new DelegateCommand(MoreColorsCommandExecuted); }
        }
    }
}
