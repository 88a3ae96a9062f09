using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    /// <summary>
    /// A list of objects written in XAML, such as the enum values EnumNameProvider leaves out.
    /// </summary>
    [ContentProperty("Items")]
    public class ObjectCollection
    {
        public Collection<object> Items { get; } = new Collection<object>();
    }
}
