namespace ScanMaster.View
{
    using A;

    /// <summary>
    /// Gives the one editor a binding reads (the project's variable editor) as a list of that
    /// editor, empty when there is none, so the workspace shows it among its documents.
    /// </summary>
    internal class EditorListConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return value == null ? new object[0] : new object[] { value };
            }
            catch (System.Exception ex)
            {
                ex.HandleException(this, value, (object)targetType, parameter, (object)culture);
                throw;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
