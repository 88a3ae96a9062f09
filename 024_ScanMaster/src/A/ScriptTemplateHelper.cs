namespace A
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls;

    /// <summary>
    /// Makes the project's script functions that an editor asks for.
    /// </summary>
    internal static class ScriptTemplateHelper
    {
        /// <summary>
        /// Makes a new function at the end of the project's first script (its editor's text), as a marking process's before or
        /// after function: the user names it (a variable name), its text is the template resource
        /// (its {0} the name) after the comment line (its {0} the active editor's name). The name,
        /// empty when the user cancels.
        /// </summary>
        public static string AddScriptFunction(string templateResourceName, IScanProjectContext services, string comment)
        {
            string template;
            using (Stream stream = typeof(ScriptTemplateHelper).Assembly.GetManifestResourceStream(templateResourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                template = reader.ReadToEnd();
            }
            InputBox inputBox = new InputBox
            {
                Title = MJJ.ScanMaster_EnterNewName
            };
            InputBoxStringDataItem nameItem = inputBox.AddInputBoxDataItem(MJJ.Entity_Name, string.Empty, ValidateFunctionName);
            if (WindowHelper.ShowDialog(inputBox) != true)
            {
                return string.Empty;
            }
            string functionName = nameItem.Value;
            string editorName = services.ProjectEditorVM.ActiveEditor == null ? string.Empty : services.ProjectEditorVM.ActiveEditor.Name;
            services.ProjectEditorVM.ScriptEditorVMCollection.First().AppendText(string.Format(CultureInfo.InvariantCulture, comment, editorName) + string.Format(CultureInfo.InvariantCulture, template, functionName));
            services.ProjectEditorVM.ProjectEditorDirty = true;
            return functionName;
        }

        /// <summary>
        /// A script template: the embedded resource of the name in the folder.
        /// </summary>
        public static string ReadTemplate(string resourceFolder, string resourceName)
        {
            using (Stream stream = typeof(ScriptTemplateHelper).Assembly.GetManifestResourceStream(resourceFolder + "." + resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// A suffix that keeps a script chunk's name apart from the others: a random number below
        /// the bound.
        /// </summary>
        public static string RandomNameSuffix(int bound)
        {
            return new System.Random().Next(bound).ToString(CultureInfo.InvariantCulture);
        }

        private static string ValidateFunctionName(string name)
        {
            string errorMessage;
            UserTextInputValidator.IsValidVariableName(name, out errorMessage);
            return errorMessage;
        }
    }
}
