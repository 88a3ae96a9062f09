/*
 * Supplies localized texts for tool window names, transformation labels, tray and upload dialog
 * messages, vector image insertion prompts and velocity compensation modes. Each property looks up
 * its text on every read through ResourceManager.GetString, using a key from QOK.A and passing eh
 * as the culture argument. Nothing is cached here, so a change to eh shows on the next read. A key
 * that is missing from the resources yields null rather than an exception.
 */
namespace A
{
	internal partial class MJJ
	{
		/// <summary>
		/// Tool window captions: each of these seven properties reads its own key, so renaming a
		/// window means editing its resource entry, not this code.
		/// </summary>
		internal static string ToolWindow_Name_EngravedLayers
		{
			get
			{
				return ResourceManager.GetString(QOK.A(78812), eh);
			}
		}

		internal static string ToolWindow_Name_LaserProperties
		{
			get
			{
				return ResourceManager.GetString(QOK.A(78873), eh);
			}
		}

		internal static string ToolWindow_Name_Output
		{
			get
			{
				return ResourceManager.GetString(QOK.A(78936), eh);
			}
		}

		internal static string ToolWindow_Name_ProjectExplorer
		{
			get
			{
				return ResourceManager.GetString(QOK.A(78981), eh);
			}
		}

		internal static string ToolWindow_Name_Properties
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79044), eh);
			}
		}

		internal static string ToolWindow_Name_ScriptHelp
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79097), eh);
			}
		}

		internal static string ToolWindow_Name_ShapeTree
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79150), eh);
			}
		}

		/// <summary>
		/// Axis labels for offsets and reference points: X and Y each have an offset and a
		/// reference text, while Z has only an offset.
		/// </summary>
		internal static string Transformation_Xoffset
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79201), eh);
			}
		}

		internal static string Transformation_Xreference
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79246), eh);
			}
		}

		internal static string Transformation_Yoffset
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79297), eh);
			}
		}

		internal static string Transformation_Yreference
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79342), eh);
			}
		}

		internal static string Transformation_Zoffset
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79393), eh);
			}
		}

		internal static string TrayAutomation_UnitLabel
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79438), eh);
			}
		}

		internal static string TrayView_MultipleCells
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79487), eh);
			}
		}

		internal static string TwoDScanProjTypeMgr_MissingUnicodeSubRanges
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79532), eh);
			}
		}

		internal static string UploadJobDialog_InvalidFileName
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79619), eh);
			}
		}

		internal static string VectorImageInsertingAction_SpecifyLocation
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79682), eh);
			}
		}

		internal static string VectorImageInsertingAction_SpecifySize
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79767), eh);
			}
		}

		/// <summary>
		/// Names of the four velocity compensation modes, one property per mode, each read with the
		/// same culture argument as the other texts.
		/// </summary>
		internal static string VelocityCompensationMode_Disabled
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79844), eh);
			}
		}

		internal static string VelocityCompensationMode_DutyCycle
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79911), eh);
			}
		}

		internal static string VelocityCompensationMode_Frequency
		{
			get
			{
				return ResourceManager.GetString(QOK.A(79980), eh);
			}
		}

		internal static string VelocityCompensationMode_Power
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80049), eh);
			}
		}
	}
}
