/*
 * A modal dialog that shows a function name read-only and lists the project's user script names as
 * templates. It also previews the script template with that name filled in. The constructor fills
 * the controls and builds the preview once. Pressing OK validates the trimmed name and keeps the
 * dialog open if validation fails. After the dialog closes, callers read MwName, PreviewText and
 * SelectedTemplateIndex.
 */
using System;


using System.ComponentModel;

using System.Windows.Forms;

using DevComponents.DotNetBar;

using ScanMaster.Data.Script;

using ScanMasterDesigner.Framework.Extensions;

using A;



namespace ScanMaster.Automation

{
    internal partial class TimerMwDialog : Office2007Form

    {

        #region Public properties



        public string ScriptTemplate { get; set; }



        #endregion



        public TimerMwDialog(string functionName, IScanProjectContext manager, string scriptTemplate)
        {

            InitializeComponent();



            textBoxMwName.Text = functionName;



            Text = MJJ.CellScriptFunction_EditFunction;



            ScriptTemplate = scriptTemplate;



            textBoxMwName.ReadOnly = true;



            textBoxMwName.Focus();

            textBoxMwName.SelectAll();



            #region Fill Templates

            foreach (ScriptChunk script in manager.ScanProject.UserScripts)

            {

                comboBoxExTemplates.Items.Add(script.Name);

            }



            // With no user scripts the combo stays empty, and SelectedTemplateIndex reports -1.
            if (comboBoxExTemplates.Items.Count > 0)

            {

                comboBoxExTemplates.SelectedIndex = 0;

            }          

            #endregion



            // The preview is computed only here. For example, a template "void {0}()" with the
            // name "Tick" shows "void Tick()".
            UpdatePreview();

        }





        #region Public properties



        public string MwName

        {

            get { return textBoxMwName.Text.Trim(); }

        }



        public string PreviewText

        {

            get { return richTextBoxPreview.Text; }

        }



        public int SelectedTemplateIndex

        {

            get { return comboBoxExTemplates.SelectedIndex; }

        }

        #endregion



        /// <summary>
        /// The designer gives buttonOk a DialogResult of Cancel, and this handler replaces it. An
        /// empty name closes the dialog as Cancel. An invalid name sets None, which keeps it open.
        /// A valid name closes it as OK.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)

        {

            // The check uses the untrimmed text, so a name of only spaces passes here and reaches
            // the validator as an empty string.
            if (!(string.IsNullOrEmpty(textBoxMwName.Text)))

            {

                if (!IsValidMwName(textBoxMwName.Text.Trim()))

                {

                    DialogResult = DialogResult.None;

                }

                else

                {

                    DialogResult = DialogResult.OK;

                }

            }

            else

            {

                DialogResult = DialogResult.Cancel;

            }

        }



        /// <summary>
        /// Shows the validator's error text in a message box before returning false.
        /// </summary>
        private static bool IsValidMwName(string mwName)

        {

            string error = string.Empty;



            bool valid = ScanMasterDesigner.Framework.UserTextInputValidator.IsValidFunctionName(mwName, out error);

            if (!valid)

                MessageBoxUtil.ShowError(error);



            return valid;

        }



        private void UpdatePreview()

        {

            // This uses the untrimmed text, while MwName returns the trimmed one.
            richTextBoxPreview.Text = ScriptTemplate.FormatInvariant(textBoxMwName.Text);

        }

    }

}
