namespace A
{
    using System;
    using System.Collections.ObjectModel;
    using ScanMaster.Data.SerialNumber;
    using ScanMaster.SerialNumber.View;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// The serial number variable dialog as the variable editor and the shapes' property pages open
    /// it: a new variable, an edit of one, and the removal of one. The list passed in is the one the
    /// caller shows; the project's variables change with it.
    /// </summary>
    internal static class SerialVariableDialogHelper
    {
        /// <summary>
        /// Adds the variable the user confirms in the dialog to the project and to the list; false
        /// when the dialog is cancelled or names no variable.
        /// </summary>
        public static bool AddVariable(ObservableCollection<SerialNumberVariableSettings> variables, bool ignoreNewLine, IScanProjectContext project)
        {
            SerialVariableEditorViewModel editor = new SerialVariableEditorViewModel(ignoreNewLine, project);
            SerialNumberVariableSettings settings = ShowDialog(editor);
            if (settings == null)
            {
                return false;
            }
            project.ScanProject.VariableList.Add(settings);
            variables.Add(settings);
            project.ProjectEditorDirty = true;
            return true;
        }

        /// <summary>
        /// Edits the variable in the dialog; on confirmation it takes the new name and items.
        /// </summary>
        public static bool EditVariable(ObservableCollection<SerialNumberVariableSettings> variables, SerialNumberVariableSettings variable, bool ignoreNewLine, IScanProjectContext project)
        {
            SerialVariableEditorViewModel editor = new SerialVariableEditorViewModel(ignoreNewLine, project);
            editor.LoadVariable(variable);
            SerialNumberVariableSettings settings = ShowDialog(editor);
            if (settings == null)
            {
                return false;
            }
            variable.VariableName = settings.VariableName;
            variable.SerializationItemList = settings.SerializationItemList;
            project.ProjectEditorDirty = true;
            return true;
        }

        /// <summary>
        /// Removes the variable from the project and the list and returns the one to select next:
        /// the one that took its place, else the last, else null.
        /// </summary>
        public static SerialNumberVariableSettings RemoveVariable(ObservableCollection<SerialNumberVariableSettings> variables, SerialNumberVariableSettings variable, IScanProjectContext project)
        {
            int index = variables.IndexOf(variable);
            project.ScanProject.VariableList.Remove(variable);
            variables.Remove(variable);
            project.ProjectEditorDirty = true;
            if (variables.Count == 0)
            {
                return null;
            }
            return variables[Math.Min(Math.Max(index, 0), variables.Count - 1)];
        }

        /// <summary>
        /// The variable the dialog makes, or null when it is cancelled.
        /// </summary>
        private static SerialNumberVariableSettings ShowDialog(SerialVariableEditorViewModel editor)
        {
            SerialNumberVariableEditView dialog = new SerialNumberVariableEditView { DataContext = editor };
            if (WindowHelper.ShowDialog(dialog) != true)
            {
                return null;
            }
            return editor.CreateVariableSettings();
        }
    }
}
