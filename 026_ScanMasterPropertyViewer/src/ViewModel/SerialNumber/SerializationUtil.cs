using System.Collections.ObjectModel;
using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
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

        /// <summary>
        /// The serial number variables that the dynamic texts, path texts and barcodes of the
        /// project's images draw their text from (those lying directly on a layer).
        /// </summary>
        public static Collection<SerialNumberVariableSettings> GetUsedVariables(ISerialNumberServices serialNumberServices)
        {
            Collection<SerialNumberVariableSettings> usedVariables = new Collection<SerialNumberVariableSettings>();
            ScanProject scanProject = serialNumberServices.ScanProject;
            if (scanProject == null)
            {
                return usedVariables;
            }
            foreach (ScanImage scanImage in scanProject.ScanImageList)
            {
                foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
                {
                    foreach (IxtadorShape shape in layer.ShapeList)
                    {
                        int variableId = GetSerializationVariableId(shape);
                        SerialNumberVariableSettings variable = variableId > 0 ? scanProject.VariableList.OfType<SerialNumberVariableSettings>().FirstOrDefault(v => v.VariableId == variableId) : null;
                        if (variable != null && !usedVariables.Contains(variable))
                        {
                            usedVariables.Add(variable);
                        }
                    }
                }
            }
            return usedVariables;
        }

        /// <summary>
        /// The project's serial number variable of this id; null when it has none.
        /// </summary>
        public static SerialNumberVariableSettings GetSerializationVariable(int variableId, ScanProject project)
        {
            return project.VariableList.OfType<SerialNumberVariableSettings>().FirstOrDefault(v => v.VariableId == variableId);
        }

        /// <summary>
        /// The id of the variable a dynamic text, path text or barcode is serialized from; 0 when
        /// it has none.
        /// </summary>
        private static int GetSerializationVariableId(IxtadorShape shape)
        {
            if (shape.Extender == null)
            {
                return 0;
            }
            if (shape.ShapeType == IxtadorShapeType.Barcode && shape.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName))
            {
                BarcodeProperties barcodeProperties = shape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                return barcodeProperties.IsDynamic && barcodeProperties.IsSerializationSupport ? barcodeProperties.SerializationVariableId : 0;
            }
            if ((shape.ShapeType == IxtadorShapeType.Text || shape.ShapeType == IxtadorShapeType.PathText) && shape.Extender.IsPropertyRegistered(TextProperties.PropertyName))
            {
                TextProperties textProperties = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                return textProperties.IsDynamic && textProperties.IsSerializationSupport ? textProperties.SerializationVariableId : 0;
            }
            return 0;
        }
    }
}
