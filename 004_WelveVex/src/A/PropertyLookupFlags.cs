using System.Reflection;

namespace A
{
    /// <summary>
    /// The member kinds PropertyAccessor looks properties up with; each value is the matching
    /// BindingFlags value, which the accessor casts it to.
    /// </summary>
    internal enum PropertyLookupFlags
    {
        Instance = BindingFlags.Instance
    }

    /// <summary>
    /// The property operation PropertyAccessor names when a property is not found.
    /// </summary>
    internal enum PropertyOperation
    {
        GetProperty = BindingFlags.GetProperty,
        SetProperty = BindingFlags.SetProperty
    }
}
