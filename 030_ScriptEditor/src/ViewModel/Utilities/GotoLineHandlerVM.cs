/*
 * Backs the go-to-line dialog. StartGotoLine fills the label and the line text from the editor,
 * then shows the dialog with this instance as its data context. Each change to the line text is
 * checked against the range 1 to the document's line count, and ValidationError is updated. The
 * GotoLine command runs only while that check passes and moves the caret to the start of the
 * chosen line. Editor must be assigned before StartGotoLine or any LineNumber change.
 */
using ScanMasterDesigner.Framework.Wpf;
using ScriptEditor.View;
using System.Globalization;
using System.Linq.Expressions;


namespace ScriptEditor.ViewModel.Utilities
{
    public class GotoLineHandlerVM: PropertyStoreViewModelBase
    {
        #region Commands

        public DelegateCommand GotoLine { get; set; }

        #endregion

        #region Properties

		public ICSharpCode.AvalonEdit.TextEditor Editor { get; set; }

        public string LabelText
        {
            get { return GetFromStore(() => LabelText); }
            set { SetToStore(() => LabelText, value); }
        }

        public string LineNumber
        {
            get { return GetFromStore(() => LineNumber); }
            set 
            { 
                SetToStore(() => LineNumber, value);

                // Validates on every change. The message names the allowed range, for example 1 to
                // 50 for a 50-line document, and an empty string clears it.
                if (!CanScrollToLineAndSelect())
                {
                    ValidationError = string.Format(CultureInfo.InvariantCulture, ScriptEditor.LocalizingResources.GotoLineHandler_EnterIntegerLimit, 1, Editor.TextArea.Document.LineCount);
                }
                else
                {
                    ValidationError = string.Empty;
                }

                RaisePropertyChanged(() => ValidationError);
            }
        }

        public string ValidationError
        {
            get { return GetFromStore(() => ValidationError); }
            set { SetToStore(() => ValidationError, value); }
        }

        #endregion

        #region Implementation of IGotoLineHandler

        internal void StartGotoLine()
        {
            // The label is formatted with the document's current line count.
            LabelText = string.Format(CultureInfo.InvariantCulture, LocalizingResources.GotoLineHandler_LineNumber, Editor.Document.LineCount);
            RaisePropertyChanged(() => LabelText);

            // Starts with the caret's current line, which also runs validation through the setter.
            LineNumber = Editor.TextArea.Caret.Line.ToString(CultureInfo.InvariantCulture);
            RaisePropertyChanged(()=>LineNumber);

            View.GotoLineDialogView gotoLineView = new View.GotoLineDialogView
                                     {
                                         DataContext = this
                                     };
            WindowHelper.ShowDialog(gotoLineView);
        }

        public bool IsFocused
        {
            get { return GetFromStore(() => IsFocused); }
            set { SetToStore(() => IsFocused, value); }
        }

        #endregion

        #region Constructor

        public GotoLineHandlerVM()
        {
            // CanScrollToLineAndSelect is the command's enable check, so the execute path only
            // sees in-range line numbers.
            GotoLine = new DelegateCommand(() => ScrollToLineAndSelect(), () => CanScrollToLineAndSelect());

            IsFocused = true;
        }

        #endregion

        #region Helping Methods

        private bool CanScrollToLineAndSelect()
        {
            int lineNumber = -1;

            // int.TryParse here uses the current culture, while ScrollToLineAndSelect parses with
            // the invariant culture. Example: with 50 lines, "0", "51" and "abc" fail and "50"
            // passes.
            if (int.TryParse(LineNumber, out lineNumber) && lineNumber > 0 && lineNumber <= Editor.Document.LineCount)
                return true;

            return false;

        }

        /// <summary>
        /// Relies on the enable check for a parseable, in-range line; moves the caret to the first
        /// character of that line and scrolls it into view without selecting any text.
        /// </summary>
        private void ScrollToLineAndSelect()
        {
            // Getting line number and converting it to int
            int lineNumber = int.Parse(LineNumber, CultureInfo.InvariantCulture);

            // Finding the offset, where we want to jump to
            Editor.TextArea.Caret.Offset = Editor.TextArea.Document.GetLineByNumber(lineNumber).Offset;

            // Scrolling to the offset
            Editor.TextArea.Caret.BringCaretToView();
        }

        #endregion
    }
}
