/*
 * Builds preview text for date and time formats by passing a format to the native serial-number
 * code and reading back the string it produces. Each call registers a settings object named
 * "DateCode" with the native side, asks for its state, copies the returned unmanaged string, frees
 * it and removes the native instance, in that order. LoadDateItems and LoadTimeItems walk the
 * format lists of a new DateTimeFormatManager and add a caption and preview pair for each caption
 * whose preview is not empty.
 */
namespace ScanMaster.SerialNumber.ViewModel
{
	using ScanMaster.Data.SerialNumber;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	
	public static class SerialItemVMSupportiveFunctions
	{
		
		/// <summary>
		/// All items go into one settings object, so the native side formats them together into one
		/// string; an empty list still registers settings with no items.
		/// </summary>
		private static string GetFormatedResult(List<DateSerialItemData> serialItems)
		{
			var Settings = default(ScanMaster.Data.SerialNumber.SerialNumberVariableSettings);
			var result = string.Empty;
			var ptrPrototype = default(IntPtr);
			int index = 0;
			IntPtr ptr = default(IntPtr);
			{
				var now = System.DateTime.Now;
				Settings = new SerialNumberVariableSettings();
				Settings.VariableName = "DateCode";
				result = string.Empty;
				
				while (index < serialItems.Count)
				{
					Settings.SerializationItemList.Add(serialItems[index]);
					index += 1;
				}
				
				// Initialze simple serializaion instance //
				ptrPrototype = SerialNumberNativeMethods.AddSerializationVariable(Settings);
				// A zero handle means the native side did not create the instance, and the result
				// stays empty.
				if ((ptrPrototype != IntPtr.Zero))
				{
					ptr = SerialNumberNativeMethods.GetState(ptrPrototype, true);
					if ((ptr != IntPtr.Zero))
					{
						// The text is copied before the buffer is freed, so the returned string
						// does not depend on native memory.
						result = Marshal.PtrToStringAuto(ptr);
						Marshal.FreeHGlobal(ptr);
					}
					
					// Runs whether or not GetState returned text, so the native instance is
					// removed on both paths.
					SerialNumberNativeMethods.RemoveSerializationInstance(ptrPrototype);
				}
				return result;
				
			}
		}
		
		private static string GetFormatedResult(SerialItemData serialItem)
		{
			var result = string.Empty;
			var ptrPrototype = default(IntPtr);
			IntPtr ptr = default(IntPtr);
			{
				result = string.Empty;
				
				// A null item gives an empty string without any native call.
				if (serialItem != null)
				{
					var Settings = new SerialNumberVariableSettings();
					Settings.VariableName = "DateCode";
					Settings.SerializationItemList.Add(serialItem);
					// Initialze simple serializaion instance //
					ptrPrototype = SerialNumberNativeMethods.AddSerializationVariable(Settings);
					if ((ptrPrototype != IntPtr.Zero))
					{
						ptr = SerialNumberNativeMethods.GetState(ptrPrototype, true);
						if ((ptr != IntPtr.Zero))
						{
							result = Marshal.PtrToStringAuto(ptr);
							Marshal.FreeHGlobal(ptr);
						}
						
						SerialNumberNativeMethods.RemoveSerializationInstance(ptrPrototype);
					}
				}
				return result;
			}
		}
		
		/// <summary>
		/// Adds to the given list without clearing it; formats whose preview comes back empty are
		/// skipped.
		/// </summary>
		public static void LoadDateItems(IList<DateTimeDataProvider> dateFormatList)
		{
			var dateFormats = default(System.Collections.Generic.IEnumerator<DateTimeDataProvider>);
			var formatCaption = default(string);
			var resultPreview = default(string);
			{
				var item = new DateTimeFormatManager();
				var serialItems = new List<DateSerialItemData>();
				// The enumerator is disposed in the finally block below, as a foreach loop would
				// do.
				dateFormats = item.DateFormatList.GetEnumerator();
				try
				{
					while (dateFormats.MoveNext())
					{
						formatCaption = dateFormats.Current.FormatCaption;
						// The caption itself is used as the format string for the preview.
						resultPreview = SerialItemVMSupportiveFunctions.GetCurrentFomatedDate(formatCaption);
						if (!string.IsNullOrEmpty(resultPreview))
						{
							dateFormatList.Add(new DateTimeDataProvider(formatCaption, resultPreview));
						}
					}
				}
				finally
				{
					if (dateFormats != null)
					{
						dateFormats.Dispose();
					}
				}
			}
		}
		
		/// <summary>
		/// Works like LoadDateItems but over the time format list, using the time preview.
		/// </summary>
		public static void LoadTimeItems(IList<DateTimeDataProvider> timeFormatList)
		{
			System.Collections.Generic.IEnumerator<DateTimeDataProvider> timeFormats = default(System.Collections.Generic.IEnumerator<DateTimeDataProvider>);
			string formatCaption = default(string);
			string resultPreview = default(string);
			{
				var item = new DateTimeFormatManager();
				var serialItems = new List<DateSerialItemData>();
				timeFormats = item.TimeFormatList.GetEnumerator();
				try
				{
					while (timeFormats.MoveNext())
					{
						formatCaption = timeFormats.Current.FormatCaption;
						resultPreview = SerialItemVMSupportiveFunctions.GetCurrentFomatedTime(formatCaption);
						if (!string.IsNullOrEmpty(resultPreview))
						{
							timeFormatList.Add(new DateTimeDataProvider(formatCaption, resultPreview));
						}
					}
				}
				finally
				{
					if (timeFormats != null)
					{
						timeFormats.Dispose();
					}
				}
			}
		}
		
		
		/// <summary>
		/// A null or empty format returns an empty string; any other format is wrapped in a date
		/// item and previewed once.
		/// </summary>
		public static string GetCurrentFomatedDate(string format)
		{
			var previewString = default(string);
			{
				previewString = string.Empty;
				if (!string.IsNullOrEmpty(format))
				{
					previewString = GetFormatedResult(new DateSerialItemData { CodeFormat = format });
				}
				return previewString;
			}
		}
		
		public static string GetCurrentFomatedTime(string format)
		{
			string resultString = default(string);
			{
				resultString = string.Empty;
				if (!string.IsNullOrEmpty(format))
				{
					// A time item goes through the same single-item path, still under the variable
					// name "DateCode".
					string result = GetFormatedResult(new ScanMaster.Data.SerialNumber.TimeSerialItemData { CodeFormat = format });
					
					resultString = result;
				}
				return resultString;
				
			}
		}
	}
}
