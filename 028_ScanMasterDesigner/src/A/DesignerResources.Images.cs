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
    internal class DesignerResources
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        internal DesignerResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            [DebuggerNonUserCode] get
            {
                bool obj = default;
                ResourceManager resourceManager1 = default;
                ResourceManager resourceManager = default;
                try
                {
                    obj = DesignerResources.resourceManager == null;
                    if (obj)
                    {
                        resourceManager1 = new ResourceManager(OJK.A(20933), typeof(DesignerResources).Assembly);
                        DesignerResources.resourceManager = resourceManager1;
                    }
                    resourceManager = DesignerResources.resourceManager;
                    return resourceManager;
                }
                catch (Exception ex)
                {
                    OKK.B(ex, (object)obj, (object)resourceManager1, (object)resourceManager);
                    throw;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            [DebuggerNonUserCode] get
            {
                CultureInfo cultureInfo = default;
                try
                {
                    cultureInfo = DesignerResources.resourceCulture;
                    return cultureInfo;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)cultureInfo);
                    throw;
                }
            }

            [DebuggerNonUserCode] set
            {
                try
                {
                    DesignerResources.resourceCulture = value;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)value);
                    throw;
                }
            }
        }

        internal static Bitmap Device_configaration
        {
            [DebuggerNonUserCode] get
            {
                object objectValue = default;
                Bitmap bitmap = default;
                try
                {
                    objectValue = DesignerResources.ResourceManager.GetObject(OJK.A(20944), DesignerResources.resourceCulture);
                    bitmap = (Bitmap)objectValue;
                    return bitmap;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, objectValue, (object)bitmap);
                    throw;
                }
            }
        }

        internal static Bitmap IO_status
        {
            [DebuggerNonUserCode] get
            {
                object objectValue = default;
                Bitmap bitmap = default;
                try
                {
                    objectValue = DesignerResources.ResourceManager.GetObject(OJK.A(20985), DesignerResources.Culture);
                    bitmap = (Bitmap)objectValue;
                    return bitmap;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, objectValue, (object)bitmap);
                    throw;
                }
            }
        }

        internal static Bitmap laserDiagnosticWarning
        {
            [DebuggerNonUserCode] get
            {
                object objectValue = default;
                Bitmap bitmap = default;
                try
                {
                    objectValue = DesignerResources.ResourceManager.GetObject(OJK.A(21004), DesignerResources.Culture);
                    bitmap = (Bitmap)objectValue;
                    return bitmap;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, objectValue, (object)bitmap);
                    throw;
                }
            }
        }

        internal static Bitmap manage_jobs
        {
            [DebuggerNonUserCode] get
            {
                object objectValue = default;
                Bitmap bitmap = default;
                try
                {
                    objectValue = DesignerResources.ResourceManager.GetObject(OJK.A(21049), DesignerResources.Culture);
                    bitmap = (Bitmap)objectValue;
                    return bitmap;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, objectValue, (object)bitmap);
                    throw;
                }
            }
        }

        internal static Bitmap New32x32
        {
            [DebuggerNonUserCode] get
            {
                object objectValue = default;
                Bitmap bitmap = default;
                try
                {
                    objectValue = DesignerResources.ResourceManager.GetObject(OJK.A(21072), DesignerResources.Culture);
                    bitmap = (Bitmap)objectValue;
                    return bitmap;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, objectValue, (object)bitmap);
                    throw;
                }
            }
        }

        internal static Bitmap Open32x32
        {
            [DebuggerNonUserCode] get
            {
                object objectValue = default;
                Bitmap bitmap = default;
                try
                {
                    objectValue = DesignerResources.ResourceManager.GetObject(OJK.A(21089), DesignerResources.Culture);
                    bitmap = (Bitmap)objectValue;
                    return bitmap;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, objectValue, (object)bitmap);
                    throw;
                }
            }
        }
    }

}
