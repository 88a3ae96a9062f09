/*
 * Names one parameter and its data type. Serialize writes the name and then the type text, and
 * Deserialize reads them back in that order, turning the text into a DotNetDataType through
 * ConversionUtil.
 */
using System.IO;
using DLLReader;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.DllAutomation
{
    public class MemberParameterInfo
    {
        public DotNetDataType DataType { get; set; }

        public string Parameter { get; set; }

        public void Serialize(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, Parameter);
            SerializeHelper.SerializeStringAsBytes(writer, DataType.ToString());
        }

        public void Deserialize(BinaryReader reader)
        {
            Parameter = SerializeHelper.DeserializeStringAsBytes(reader);
            DataType = ConversionUtil.GetDataTypeFromSystemDataType(SerializeHelper.DeserializeStringAsBytes(reader));
        }
    }
}
