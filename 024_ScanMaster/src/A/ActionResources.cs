using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace A
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class ActionResources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager(QOK.A(80110), typeof(ActionResources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string BezierPathEditing_CloseBezierPath
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80121), resourceCulture);
			}
		}

		internal static string BezierPathEditing_OpenBezierPath
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80188), resourceCulture);
			}
		}

		internal static string Chamfering_PolylineChamfer
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80253), resourceCulture);
			}
		}

		internal static string DynamicUIData_ScanImageEditor_AdjustTextBoundary
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80306), resourceCulture);
			}
		}

		internal static string Extending_EndExtending
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80403), resourceCulture);
			}
		}

		internal static string Filleting_PolylineFillet
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80448), resourceCulture);
			}
		}

		internal static string GroupEditing_Ungroup
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80497), resourceCulture);
			}
		}

		internal static string HatchEditing_EditHatch
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80538), resourceCulture);
			}
		}

		internal static string HatchEditing_RemoveHatchAssociation
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80583), resourceCulture);
			}
		}

		internal static string ImageEditing_ResetAspectRatio
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80654), resourceCulture);
			}
		}

		internal static string LogoEditing_ResetAspectRatio
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80713), resourceCulture);
			}
		}

		internal static string PathEditing_ClosePath
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80770), resourceCulture);
			}
		}

		internal static string PathEditing_OpenPath
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80813), resourceCulture);
			}
		}

		internal static string PathInserting_Arc
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80854), resourceCulture);
			}
		}

		internal static string PathInserting_Bezier
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80889), resourceCulture);
			}
		}

		internal static string PathInserting_EndPath
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80930), resourceCulture);
			}
		}

		internal static string PathInserting_Polyline
		{
			get
			{
				return ResourceManager.GetString(QOK.A(80973), resourceCulture);
			}
		}

		internal static string PathTextEditing_RemovePathTextAssociation
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81018), resourceCulture);
			}
		}

		internal static string PolilineEditing_ClosePolyline
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81101), resourceCulture);
			}
		}

		internal static string PolilineEditing_OpenPolyline
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81160), resourceCulture);
			}
		}

		internal static string PolylineInserting_Close
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81217), resourceCulture);
			}
		}

		internal static string PolylineInserting_EndPolyline
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81264), resourceCulture);
			}
		}

		internal static string PolylineLAInserting_Close
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81323), resourceCulture);
			}
		}

		internal static string PolylineLAInserting_EndPolyline
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81374), resourceCulture);
			}
		}

		internal static string Scaling_ScaleHeight
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81437), resourceCulture);
			}
		}

		internal static string Scaling_ScaleToRectangle
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81476), resourceCulture);
			}
		}

		internal static string Scaling_ScaleValue
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81525), resourceCulture);
			}
		}

		internal static string Scaling_ScaleWidth
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81562), resourceCulture);
			}
		}

		internal static string SymmetricPolygonEditing_EnterNumberofSides
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81599), resourceCulture);
			}
		}

		internal static string TextBoxEditing_AdjustTextBoundary
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81684), resourceCulture);
			}
		}

		internal static string Trimming_EndTrimming
		{
			get
			{
				return ResourceManager.GetString(QOK.A(81751), resourceCulture);
			}
		}

		internal ActionResources()
		{
		}
	}
}
