/*
 * Turns an equality test between the bound value and the converter parameter into a bool, which
 * can be inverted, and maps it back. ConvertBack writes the parameter to the source only for the
 * bool that means a match.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf
{
	public class EnumToBooleanConverter : IValueConverter
	{
		public bool IsThreeState { get; set; }
		public bool IsInvert { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				return IsThreeState ? null : (object)false;
			}

			if (IsInvert == false) {
				return value.Equals(parameter);
			}
			else {
				return value.Equals(parameter) == false;
			}
		}
		/// <summary>
		/// Any other bool returns Binding.DoNothing and leaves the source unchanged, so a bool
		/// meaning no match never writes to it.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				return null;
			}

			if (value.Equals(true)) {
				if (IsInvert == false) {
					return parameter;
				}
			}
			if (value.Equals(false) && IsInvert == true) {
				return parameter;
			}
			else {
				return System.Windows.Data.Binding.DoNothing;
			}
		}
	}
}
