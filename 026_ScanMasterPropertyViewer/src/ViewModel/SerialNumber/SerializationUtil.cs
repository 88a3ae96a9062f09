using System.Collections.ObjectModel;
using System.Linq;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;

namespace ScanMaster.PropertyViewer.ViewModel.SerialNumber
{
    /// <summary>
    /// Texts of the serialization variables, as the serial number services give them.
    /// </summary>
    public static class SerializationUtil
    {
        /// <summary>
        /// The variable's current text; with ignoreNewLine its line breaks are left out, as a text
        /// shape of one line shows it.
        /// </summary>
        public static string GetSerializedText(bool ignoreControlChars, SerialNumberVariableSettings serializationVariable, bool ignoreNewLine, ISerialNumberServices serialNumberServices)
        {
            string text = serialNumberServices.GetState(serializationVariable, ignoreControlChars);
            if (ignoreNewLine && text != null)
            {
                text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            }
            return text;
        }

        /// <summary>
        /// Refills the list with the project's serial number variables, the project's own objects
        /// (so a variable looked up by id is the same item); empty without a project.
        /// </summary>
        public static void UpdateSerializationNameList(ObservableCollection<SerialNumberVariableSettings> serializationVariableList, ISerialNumberServices serialNumberServices)
        {
            serializationVariableList.Clear();
            ScanProject scanProject = serialNumberServices.ScanProject;
            if (scanProject != null)
            {
                foreach (SerialNumberVariableSettings variable in scanProject.VariableList.OfType<SerialNumberVariableSettings>())
                {
                    serializationVariableList.Add(variable);
                }
            }
        }
    }
}
