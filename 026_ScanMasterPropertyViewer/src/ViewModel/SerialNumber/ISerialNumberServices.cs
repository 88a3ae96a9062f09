/*
 * Serial number variable services. A variable's state is read as text, either by settings object
 * or by id, optionally ignoring control characters. Variables can also be added with a bool
 * result, stepped or reset by id, and all their states updated at once.
 */
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;

namespace ScanMaster.PropertyViewer.ViewModel.SerialNumber
{
    public interface ISerialNumberServices
    {
        string GetState(SerialNumberVariableSettings serializationVariable, bool ignoreControlChars);
        string GetState(int serializationVariableId, bool ignoreControlChars);

        bool AddVariable(SerialNumberVariableSettings serializationVariable);

        void MoveNextState(int serializationVariableId);
        void ResetState(int variableId);

        ScanProject ScanProject { get; }
        ScanImage ScanImage { get; }
        void UpdateSerializationVariableStates();
    }
}
