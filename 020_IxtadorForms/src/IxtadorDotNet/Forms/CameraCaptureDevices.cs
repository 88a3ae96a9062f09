namespace IxtadorDotNet.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using Ixtador.Forms.Cad.CustomShape.Camera;

	/// <summary>The capture devices the system device enumerator lists</summary>
	internal static class CameraCaptureDevices
	{
		/// <summary>Lists the devices of a category, each with its moniker, friendly name and path</summary>
		/// <param name="category">The device category, such as FilterCategory.VideoInputDevice</param>
		/// <param name="devices">The devices found</param>
		/// <returns>Returns whether any device was found</returns>
		internal static bool GetDevicesOfCategory(Guid category, out List<DSDevice> devices)
		{
			devices = new List<DSDevice>();
			Type comType = Type.GetTypeFromCLSID(Clsid.SystemDeviceEnum);
			if (comType == null)
			{
				return false;
			}
			ICreateDevEnum deviceEnumerator = (ICreateDevEnum)Activator.CreateInstance(comType);
			int hr = deviceEnumerator.CreateClassEnumerator(ref category, out IEnumMoniker monikers, 0);
			if (hr != 0 || monikers == null)
			{
				return false;
			}
			IMoniker[] moniker = new IMoniker[1];
			while (monikers.Next(1, moniker, IntPtr.Zero) == 0)
			{
				DSDevice device = new DSDevice();
				device.Mon = moniker[0];
				device.Name = ReadProperty(moniker[0], "FriendlyName");
				device.DevicePath = ReadProperty(moniker[0], "DevicePath");
				devices.Add(device);
			}
			return devices.Count > 0;
		}

		/// <summary>Reads a text property of a device moniker; null when the device has none</summary>
		private static string ReadProperty(IMoniker moniker, string name)
		{
			Guid bagId = typeof(IPropertyBag).GUID;
			moniker.BindToStorage(null, null, ref bagId, out object bag);
			((IPropertyBag)bag).Read(name, out object value, IntPtr.Zero);
			return value as string;
		}
	}
}
