/*
 * Immutable pair of a parameter's DotNetDataType and an optional name; the one-argument
 * constructor leaves Name null, so callers must handle unnamed parameters.
 */
namespace DLLReader
{
    public class DllParameterInfo
    {
        public string Name { get; }
        public DotNetDataType DataType { get; }

        public DllParameterInfo(DotNetDataType dataType)
        {
            DataType = dataType;
        }

        public DllParameterInfo(DotNetDataType dataType, string name)
        {
            DataType = dataType;
            Name = name;
        }
    }
}
