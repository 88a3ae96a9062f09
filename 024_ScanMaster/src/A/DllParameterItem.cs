/*
 * Holds one parameter's data type and name and tests whether a stored MemberParameterInfo has the
 * same pair.
 */
using ScanMaster.Data.Automation.DllAutomation;
using DotNetDataType = DLLReader.DotNetDataType;

namespace A
{
  internal class DllParameterItem
  {
    private DotNetDataType dataType;
    private string parameterName;

    public DllParameterItem(DotNetDataType dataType, string parameterName)
    {
      this.dataType = dataType;
      this.parameterName = parameterName;
    }

    /// <summary>
    /// Leaves both fields at their defaults until they are set.
    /// </summary>
    public DllParameterItem()
    {
    }

    public DotNetDataType DataType
    {
      get => this.dataType;
      set => this.dataType = value;
    }

    public string ParameterName
    {
      get => this.parameterName;
      set => this.parameterName = value;
    }

    public bool Matches(MemberParameterInfo parameterInfo)
    {
      // Both the data type and the exact, case-sensitive name must be equal.
      return parameterInfo.DataType == this.DataType && parameterInfo.Parameter == this.ParameterName;
    }
  }
}
