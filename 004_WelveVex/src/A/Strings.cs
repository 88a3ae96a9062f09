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
    internal class Strings
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;
    internal Strings()
    {
    }
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = JNE.A("A.Strings_utf8", typeof(Strings).Assembly);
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
    internal static Icon PanCursorDrag
    {
        get
        {
            object obj = WZF.A(ResourceManager, "PanCursorDrag", resourceCulture);
            return (Icon)obj;
        }
    }
    internal static Icon PanCursorRelease
    {
        get
        {
            object obj = WZF.A(ResourceManager, "PanCursorRelease", resourceCulture);
            return (Icon)obj;
        }
    }
    internal static string TreeExplorer_TagProjectRoot
    {
        get
        {
            return MNE.A(ResourceManager, "TreeExplorer_TagProjectRoot", resourceCulture);
        }
    }
}
}
