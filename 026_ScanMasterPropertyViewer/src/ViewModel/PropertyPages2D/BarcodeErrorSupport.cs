using System;
using System.Reflection;
using System.Resources;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	public static class BarcodeErrorSupport
	{
		/// <summary>
		/// The error index a barcode's data generation reports when it has no error
		/// (BarcodeSettings.GetBarcodeData leaves it at -1).
		/// </summary>
		public const int VALID = -1;

		/// <summary>
		/// Looks up a resource named by appending the index; for example, 3 gives "ErrorMessage3".
		/// </summary>
		public static string GetBarcodeErrorText(int errorIndex)
		{
			return GetResourceString("ErrorMessage" + errorIndex);
		}

		/// <summary>
		/// A name with no matching static property on BarcodeResources yields an empty string, not
		/// an exception.
		/// </summary>
		private static string GetResourceString(string resourceName)
		{
			Type typeFromHandle = typeof(BarcodeResources);
			PropertyInfo propertyInfo = typeFromHandle.GetProperty(resourceName);
			string result = string.Empty;
			if (propertyInfo != null)
			{
				result = (string)propertyInfo.GetValue(null, null);
			}
			return result;
		}
	}
}
