using System;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Names the entry of the property store (see <see cref="PropertyStoreViewModelBase"/>) that
    /// holds the value of the marked property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class PropertyStoreAttribute : Attribute
    {
        public PropertyStoreAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }
}
