using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace A
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class DesignerResources
	{
		private static global::System.Resources.ResourceManager resourceManager;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				try
				{
					if (resourceManager == null)
					{
						resourceManager = new global::System.Resources.ResourceManager(HXK.A(21146), typeof(DesignerResources).Assembly);
					}
					return resourceManager;
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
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

		internal static Bitmap Device_configaration
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject(HXK.A(21157), resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap IO_status
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject(HXK.A(21198), resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap laserDiagnosticWarning
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject(HXK.A(21217), resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap manage_jobs
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject(HXK.A(21262), resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap New32x32
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject(HXK.A(21285), resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal static Bitmap Open32x32
		{
			get
			{
				try
				{
					return (Bitmap)ResourceManager.GetObject(HXK.A(21302), resourceCulture);
				}
				catch (Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		internal DesignerResources()
		{
		}
	}
}
