/*
 * WPF value converter that passes editor view models through a binding in either direction and
 * blocks every other value.
 */
namespace A
{
  internal class AutomationObjectVMConverter : System.Windows.Data.IValueConverter
  {
    public AutomationObjectVMConverter()
    {
    }
    public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      try
      {
        // Any other value, null included, returns Binding.DoNothing, so WPF keeps the target's
        // current value; ConvertBack applies the same rule toward the source.
        return value is EditorVMBase ? value : (object) System.Windows.Data.Binding.DoNothing;
      }
      catch (System.Exception ex)
      {
        ex.HandleException(this, value, (object) targetType, parameter, (object) culture);
        throw;
      }
    }

    public object ConvertBack(
      object value,
      System.Type targetType,
      object parameter,
      System.Globalization.CultureInfo culture)
    {
      try
      {
        return value is EditorVMBase ? value : (object) System.Windows.Data.Binding.DoNothing;
      }
      catch (System.Exception ex)
      {
        ex.HandleException(this, value, (object) targetType, parameter, (object) culture);
        throw;
      }
    }
  }
}
