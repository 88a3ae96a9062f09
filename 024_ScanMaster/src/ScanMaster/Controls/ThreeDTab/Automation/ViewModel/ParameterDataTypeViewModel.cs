using DLLReader;

namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    /// <summary>
    /// One parameter of a library method: its name and data type.
    /// </summary>
    class ParameterDataTypeViewModel
    {
        public string ParameterName { get; set; }

        public DotNetDataType ParameterDataType { get; set; }
    }
}
