using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace A
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	internal class AYK
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				try
				{
					if (resourceMan == null)
					{
						resourceMan = new ResourceManager(CAL.A(17317), typeof(global::A.AYK).Assembly);
					}
					return resourceMan;
				}
				catch (Exception ex)
				{
					CBL.C(ex);
					throw;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				try
				{
					return resourceCulture;
				}
				catch (Exception ex)
				{
					CBL.C(ex);
					throw;
				}
			}
			set
			{
				try
				{
					resourceCulture = value;
				}
				catch (Exception ex)
				{
					CBL.A(ex, value);
					throw;
				}
			}
		}

		internal static string ApplicationName => ResourceManager.GetString(CAL.A(17328), resourceCulture);

		internal static string CameraCalibrationFileName => ResourceManager.GetString(CAL.A(17359), resourceCulture);

		internal static string DeviceExplorerDeviceTypeLightningII => ResourceManager.GetString(CAL.A(17410), resourceCulture);

		internal static string DeviceExplorerDeviceTypeSC500 => ResourceManager.GetString(CAL.A(17481), resourceCulture);

		internal static string DiagnosticOnScriptEC1000 => ResourceManager.GetString(CAL.A(17540), resourceCulture);

		internal static string DiagnosticOnScriptLightningII => ResourceManager.GetString(CAL.A(17589), resourceCulture);

		internal static string DiagnosticOnScriptSC500 => ResourceManager.GetString(CAL.A(17648), resourceCulture);

		internal static string DrillShape_RecipeFileExtension => ResourceManager.GetString(CAL.A(17695), resourceCulture);

		internal static string FileInfoReportGenerator => ResourceManager.GetString(CAL.A(17756), resourceCulture);

		internal static string Laser_RecipeFileExtension => ResourceManager.GetString(CAL.A(17803), resourceCulture);

		internal static string LaserType_FileExtension => ResourceManager.GetString(CAL.A(17854), resourceCulture);

		internal static Bitmap PinFalseState => (Bitmap)ResourceManager.GetObject(CAL.A(17901), resourceCulture);

		internal static Bitmap PinInputTrueState => (Bitmap)ResourceManager.GetObject(CAL.A(17928), resourceCulture);

		internal static Bitmap PinOutputTrueState => (Bitmap)ResourceManager.GetObject(CAL.A(17963), resourceCulture);

		internal static string Raster_RecipeFileExtension => ResourceManager.GetString(CAL.A(18000), resourceCulture);

		internal static string RasterPresets_FileExtension => ResourceManager.GetString(CAL.A(18053), resourceCulture);

		internal static string ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread => ResourceManager.GetString(CAL.A(18108), resourceCulture);

		internal static string ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread => ResourceManager.GetString(CAL.A(18233), resourceCulture);

		internal static string ThreadName_CrashLogHelper_BeepingThread => ResourceManager.GetString(CAL.A(18363), resourceCulture);

		internal static string ThreadName_CrashLogHelper_LaserStopThread => ResourceManager.GetString(CAL.A(18442), resourceCulture);

		internal static string ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread => ResourceManager.GetString(CAL.A(18525), resourceCulture);

		internal static string ThreadName_ScanningDevice_ConnectToDeviceTryingThread => ResourceManager.GetString(CAL.A(18657), resourceCulture);

		internal static string ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread => ResourceManager.GetString(CAL.A(18764), resourceCulture);

		internal static string ThreadName_ScanningDevice_StartAutoConnectThread => ResourceManager.GetString(CAL.A(18896), resourceCulture);

		internal static string XYTableScriptTemplate => ResourceManager.GetString(CAL.A(18993), resourceCulture);

		internal AYK()
		{
		}
	}
}
