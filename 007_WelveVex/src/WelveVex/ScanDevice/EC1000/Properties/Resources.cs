using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace WelveVex.ScanDevice.EC1000.Properties
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(Resources.resourceMan, null))
				{
					Resources.resourceMan = new ResourceManager("WelveVex.ScanDevice.EC1000.Properties.Resources", typeof(Resources).Assembly);
				}
				return Resources.resourceMan;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return Resources.resourceCulture;
			}
			set
			{
				Resources.resourceCulture = value;
			}
		}
		internal static string DebugMsg_EC1000Device_ExceptionPuiPL
		{
			get
			{
				return Resources.ResourceManager.GetString("DebugMsg_EC1000Device_ExceptionPuiPL", Resources.resourceCulture);
			}
		}

		internal static string DefaultNewFileName_NewAdminConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewAdminConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewControlConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewControlConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewCorrectionConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewCorrectionConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewInterlockConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewInterlockConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewLaserConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewLaserConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewLensConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewLensConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewPerformanceConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewPerformanceConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DefaultNewFileName_NewUserConfigXml
		{
			get
			{
				return Resources.ResourceManager.GetString("DefaultNewFileName_NewUserConfigXml", Resources.resourceCulture);
			}
		}
		internal static string DiagnosticScript
		{
			get
			{
				return Resources.ResourceManager.GetString("DiagnosticScript", Resources.resourceCulture);
			}
		}
		internal static string DynamicUIData_AdminConfigPropertyPages_cmbItemTag_COM0
		{
			get
			{
				return Resources.ResourceManager.GetString("DynamicUIData_AdminConfigPropertyPages_cmbItemTag_COM0", Resources.resourceCulture);
			}
		}
		internal static string DynamicUIData_AdminConfigPropertyPages_cmbItemTag_COM1
		{
			get
			{
				return Resources.ResourceManager.GetString("DynamicUIData_AdminConfigPropertyPages_cmbItemTag_COM1", Resources.resourceCulture);
			}
		}
		internal static string DynamicUIData_AdminConfigPropertyPages_cmbItemTag_COM2
		{
			get
			{
				return Resources.ResourceManager.GetString("DynamicUIData_AdminConfigPropertyPages_cmbItemTag_COM2", Resources.resourceCulture);
			}
		}
		internal static string DynamicUIData_AdminConfigPropertyPages_cmbItemTag_None
		{
			get
			{
				return Resources.ResourceManager.GetString("DynamicUIData_AdminConfigPropertyPages_cmbItemTag_None", Resources.resourceCulture);
			}
		}

		internal static string FontsFolderName
		{
			get
			{
				return Resources.ResourceManager.GetString("FontsFolderName", Resources.resourceCulture);
			}
		}
		internal static string HersheyFileExtention
		{
			get
			{
				return Resources.ResourceManager.GetString("HersheyFileExtention", Resources.resourceCulture);
			}
		}
		internal static string HersheyFontExtension
		{
			get
			{
				return Resources.ResourceManager.GetString("HersheyFontExtension", Resources.resourceCulture);
			}
		}
		internal static string LIIHardwareConfigXMLFileName
		{
			get
			{
				return Resources.ResourceManager.GetString("LIIHardwareConfigXMLFileName", Resources.resourceCulture);
			}
		}

		internal static string OvfFileExtention
		{
			get
			{
				return Resources.ResourceManager.GetString("OvfFileExtention", Resources.resourceCulture);
			}
		}
		internal static string OvfFontExtension
		{
			get
			{
				return Resources.ResourceManager.GetString("OvfFontExtension", Resources.resourceCulture);
			}
		}
		internal static string TextFileExtention
		{
			get
			{
				return Resources.ResourceManager.GetString("TextFileExtention", Resources.resourceCulture);
			}
		}
		internal static string TextFileExtentionWithDot
		{
			get
			{
				return Resources.ResourceManager.GetString("TextFileExtentionWithDot", Resources.resourceCulture);
			}
		}
		internal static string ThreadName_EC1000Device_EC1000ExceptionCodeMessageThread
		{
			get
			{
				return Resources.ResourceManager.GetString("ThreadName_EC1000Device_EC1000ExceptionCodeMessageThread", Resources.resourceCulture);
			}
		}
		internal static string ThreadName_EC1000Device_EC1000UpdateScanningStatusThread
		{
			get
			{
				return Resources.ResourceManager.GetString("ThreadName_EC1000Device_EC1000UpdateScanningStatusThread", Resources.resourceCulture);
			}
		}
		internal static string THreadName_NetDeviceMgr_BroadcastThread
		{
			get
			{
				return Resources.ResourceManager.GetString("THreadName_NetDeviceMgr_BroadcastThread", Resources.resourceCulture);
			}
		}

		internal static string ThreadName_SMCDevice_SMCExceptionCodeMessageThread
		{
			get
			{
				return Resources.ResourceManager.GetString("ThreadName_SMCDevice_SMCExceptionCodeMessageThread", Resources.resourceCulture);
			}
		}
		internal static string ThreadName_SMCDevice_SMCUpdateScanningStatusThread
		{
			get
			{
				return Resources.ResourceManager.GetString("ThreadName_SMCDevice_SMCUpdateScanningStatusThread", Resources.resourceCulture);
			}
		}

		internal static string UniqueKeyFileName
		{
			get
			{
				return Resources.ResourceManager.GetString("UniqueKeyFileName", Resources.resourceCulture);
			}
		}
		internal static string UniqueKeyText
		{
			get
			{
				return Resources.ResourceManager.GetString("UniqueKeyText", Resources.resourceCulture);
			}
		}
		internal static string xmlFileExtention
		{
			get
			{
				return Resources.ResourceManager.GetString("xmlFileExtention", Resources.resourceCulture);
			}
		}
		internal static string XmlFileExtentionWithDot
		{
			get
			{
				return Resources.ResourceManager.GetString("XmlFileExtentionWithDot", Resources.resourceCulture);
			}
		}
	}
}
