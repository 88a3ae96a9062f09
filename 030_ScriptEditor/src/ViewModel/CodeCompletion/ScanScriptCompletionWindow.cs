/*
 * Completion popup, 275 units wide, that selects the entry matching a preselection string once its
 * window source is initialized.
 */
using System;

using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.CodeCompletion;


namespace ScriptEditor.ViewModel.CodeCompletion
{
    internal class ScanScriptCompletionWindow : CompletionWindow
    {
        #region Properties

        public string PreselectionString { get; set; }

        #endregion Properties

        #region Constructors

        public ScanScriptCompletionWindow (TextArea textArea, string preselectionString) : base (textArea)
		{
            this.PreselectionString = preselectionString;
			this.Width = 275;
		}
        #endregion Constructors

        #region Métodos de la clase base

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // Runs after the base call, so items added before the window is shown are already in
            // the list to match against.
            this.CompletionList.SelectItem(this.PreselectionString);
        }

        #endregion Métodos de la clase base
    }
}
