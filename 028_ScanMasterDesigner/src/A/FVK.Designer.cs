using System;
using System.Drawing;

namespace A
{
	[global::System.Diagnostics.DebuggerNonUserCode()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	internal class FVK
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal FVK()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				try
				{
					if (object.ReferenceEquals(resourceMan, null))
					{
						System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("A.FVK", typeof(FVK).Assembly);
						resourceMan = resourceManager;
					}
					return resourceMan;
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				try
				{
					return resourceCulture;
				}
				catch (Exception ex)
				{
					HYK.C(ex);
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
					HYK.A(ex, value);
					throw;
				}
			}
		}

		internal static string ApplicationName
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ApplicationName", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string CameraCalibrationFileName
		{
			get
			{
				try
				{
					return ResourceManager.GetString("CameraCalibrationFileName", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string DeviceExplorerDeviceTypeLightningII
		{
			get
			{
				try
				{
					return ResourceManager.GetString("DeviceExplorerDeviceTypeLightningII", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string DeviceExplorerDeviceTypeSC500
		{
			get
			{
				try
				{
					return ResourceManager.GetString("DeviceExplorerDeviceTypeSC500", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string DiagnosticOnScriptEC1000
		{
			get
			{
				try
				{
					return ResourceManager.GetString("DiagnosticOnScriptEC1000", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string DiagnosticOnScriptLightningII
		{
			get
			{
				try
				{
					return ResourceManager.GetString("DiagnosticOnScriptLightningII", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string DiagnosticOnScriptSC500
		{
			get
			{
				try
				{
					return ResourceManager.GetString("DiagnosticOnScriptSC500", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string DrillShape_RecipeFileExtension
		{
			get
			{
				try
				{
					return ResourceManager.GetString("DrillShape_RecipeFileExtension", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string FileInfoReportGenerator
		{
			get
			{
				try
				{
					return ResourceManager.GetString("FileInfoReportGenerator", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string Laser_RecipeFileExtension
		{
			get
			{
				try
				{
					return ResourceManager.GetString("Laser_RecipeFileExtension", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string LaserType_FileExtension
		{
			get
			{
				try
				{
					return ResourceManager.GetString("LaserType_FileExtension", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap PinFalseState
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject("PinFalseState", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap PinInputTrueState
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject("PinInputTrueState", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap PinOutputTrueState
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject("PinOutputTrueState", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string Raster_RecipeFileExtension
		{
			get
			{
				try
				{
					return ResourceManager.GetString("Raster_RecipeFileExtension", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string RasterPresets_FileExtension
		{
			get
			{
				try
				{
					return ResourceManager.GetString("RasterPresets_FileExtension", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_CrashLogHelper_BeepingThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_CrashLogHelper_BeepingThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_CrashLogHelper_LaserStopThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_CrashLogHelper_LaserStopThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_ScanningDevice_ConnectToDeviceTryingThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_ScanningDevice_ConnectToDeviceTryingThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string ThreadName_ScanningDevice_StartAutoConnectThread
		{
			get
			{
				try
				{
					return ResourceManager.GetString("ThreadName_ScanningDevice_StartAutoConnectThread", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static string XYTableScriptTemplate
		{
			get
			{
				try
				{
					return ResourceManager.GetString("XYTableScriptTemplate", resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

	}
}
