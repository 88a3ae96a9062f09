/*
 * Adds ScanScript editing features to an AvalonEdit TextEditor: caret syncing, the indentation
 * strategy, shortcuts, code completion and overload insight. The CaretLocation dependency property
 * works both ways. Caret moves write a new CaretLocation, and a bound value moves the caret. Key
 * and text handlers pass requests to the ScriptEditorControlVM in DataContext. The view model
 * produces completion and insight data, which this class shows in at most one completion window
 * and one insight window. The indentation strategy and first CaretLocation are set only if the
 * editor raises Initialized after OnAttached has subscribed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Indentation;
using System.Windows.Interactivity;

namespace ScriptEditor.ViewModel
{
    public class ScriptEditorScanScriptBehaviour : Behavior<TextEditor> 
    {
        #region Dependency Properties
        public static readonly DependencyProperty CaretLocationProperty =
            DependencyProperty.Register(
            "CaretLocation",
            typeof(ScriptEditor.ViewModel.Utilities.CaretLocation),
            typeof(ScriptEditorScanScriptBehaviour),
            new UIPropertyMetadata(null, OnCaretLocationChanged));

        public ScriptEditor.ViewModel.Utilities.CaretLocation CaretLocation
        {
            get { return (ScriptEditor.ViewModel.Utilities.CaretLocation)GetValue(CaretLocationProperty); }
            set { SetValue(CaretLocationProperty, value); }
        }
        private static void OnCaretLocationChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TextEditor te = (sender as ScriptEditorScanScriptBehaviour).AssociatedObject;
            if (te != null)
            {
                ScriptEditor.ViewModel.Utilities.CaretLocation location = e.NewValue as ScriptEditor.ViewModel.Utilities.CaretLocation;
                // Line and column are passed as stored; like the caret values written by
                // Caret_PositionChanged, they count from 1.
                te.TextArea.Caret.Position = new ICSharpCode.AvalonEdit.TextViewPosition(location.LineNumber, location.Column);
                te.TextArea.Caret.BringCaretToView();
            }
        }
        #endregion


        /// <summary>
        /// Each field holds the open window or null. Each window's own Closed handler clears it.
        /// </summary>
        private CodeCompletion.ScanScriptCompletionWindow completionWindow;
        private Insight.ScanScriptInsightWindow insightWindow;

        #region Overrides
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Initialized += AssociatedObject_Initialized;
            AssociatedObject.TextArea.TextEntering += TextArea_TextEntering;
            AssociatedObject.TextArea.TextEntered += TextArea_TextEntered;
            AssociatedObject.TextArea.KeyDown += TextArea_KeyDown;
            AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
            AssociatedObject.MouseRightButtonDown += AssociatedObject_MouseRightButtonDown;
            // Every caret move publishes a new CaretLocation object to the bound property.
            AssociatedObject.TextArea.Caret.PositionChanged += Caret_PositionChanged;

            // The left margin shows the bookmarks of the view model in DataContext.
            ScriptEditorHelper.SetLeftMargin(AssociatedObject, new Bookmarking.BookmarkMargin());
        }


        private void Caret_PositionChanged(object sender, EventArgs e)
        {
            CaretLocation = new ScriptEditor.ViewModel.Utilities.CaretLocation() { Column = AssociatedObject.TextArea.Caret.Column, LineNumber = AssociatedObject.TextArea.Caret.Line };
        }

        private void AssociatedObject_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextEditor te = AssociatedObject;
            // GetPositionFromPoint gives null when the click is not over text; the caret then
            // stays where it was.
            var newPosition = te.GetPositionFromPoint(e.GetPosition(te));

            if (newPosition != null)
            {
                te.TextArea.Caret.Position = newPosition.Value;
            }
        }


        private void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ScriptEditorControlVM vm = AssociatedObject.DataContext as ScriptEditorControlVM;
            if (vm != null)
            {
                // Hands the editor to the new view model. A DataContext of any other type is
                // ignored.
                vm.UpdateAssociateTextEditor(AssociatedObject);
            }
        }
        private void TextArea_KeyDown(object sender, KeyEventArgs e)
        {
            TextEditor textEditor = AssociatedObject;
            if (!textEditor.IsReadOnly)
            {
                // These shortcuts expect DataContext to be a ScriptEditorControlVM.
                ScriptEditorControlVM bindingContext = AssociatedObject.DataContext as ScriptEditorControlVM;

                ICompletionData[] dataItems = null;


                // Modifiers are compared with ==, so Ctrl+Shift+Space and other combinations do
                // not match.
                if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    string prefix = string.Empty;
                    dataItems = bindingContext.GenerateCompletionData(textEditor.TextArea, out prefix);
                    // Marked handled even when no data comes back, so the key press goes no
                    // further. Unlike typed completion, a non-null empty array still opens the
                    // window.
                    e.Handled = true;

                    if (dataItems != null)
                    {
                        ShowCompletionWindow(textEditor.TextArea, dataItems, prefix);
                    }
                }
                else if ((e.Key == Key.F) && (Keyboard.Modifiers == ModifierKeys.Control))
                {
                    bindingContext.StartFind();
                    e.Handled = true;
                }
                else if ((e.Key == Key.H) && (Keyboard.Modifiers == ModifierKeys.Control))
                {
                    bindingContext.StartReplace();
                    e.Handled = true;
                }
                else if ((e.Key == Key.G) && (Keyboard.Modifiers == ModifierKeys.Control))
                {
                    bindingContext.StartGoTo();
                    e.Handled = true;
                }
            }
        }
        private void AssociatedObject_Initialized(object sender, EventArgs e)
        {
            // The strategy gets the editor so IndentLine can move its caret.
            AssociatedObject.TextArea.IndentationStrategy = new Indentation.ScanScriptIndentationStrategy() { TextEditor = AssociatedObject };
            CaretLocation = new ScriptEditor.ViewModel.Utilities.CaretLocation() { LineNumber = AssociatedObject.TextArea.Caret.Line, Column = AssociatedObject.TextArea.Caret.Column };
        }
        private void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            TextEditor textEditor = AssociatedObject;
            if (!textEditor.IsReadOnly)
            {
                ScriptEditorControlVM bindingContext = AssociatedObject.DataContext as ScriptEditorControlVM;

                // While a completion window is open, typed text opens no new completion or
                // insight.
                if (completionWindow == null && !string.IsNullOrEmpty(e.Text) && e.Text.Length > 0)
                {
                    // A letter or '.' requests completions, e.g. after typing "p" or "obj.". The
                    // window opens only when at least one item comes back.
                    if (Char.IsLetter(e.Text[0]) || e.Text[0] == '.')
                    {
                        string prefix = string.Empty;
                        ICompletionData[] dataItems = bindingContext.GenerateCompletionData(textEditor.TextArea, out prefix);

                        if (dataItems != null && dataItems.Length > 0)
                        {
                            ShowCompletionWindow(textEditor.TextArea, dataItems, prefix);
                        }
                    }
                    else
                    {
                        // '(' starts and ',' continues an argument list. Both request overload
                        // insight, and idx receives the overload to preselect.
                        if (e.Text.Length == 1 && (e.Text[0] == '(' || e.Text[0] == ','))
                        {
                            int idx = 0;
                            List<Intellisense.CodeCompletionItemInsightData> dataItems = bindingContext.GetInsightItemList(textEditor.TextArea, e.Text[0], out idx);

                            if (dataItems != null)
                            {
                                // Any earlier insight window is closed, so only one is shown.
                                if (insightWindow != null)
                                {
                                    insightWindow.Close();
                                }
                                insightWindow = new Insight.ScanScriptInsightWindow(textEditor.TextArea);
                                Insight.ScanScriptInsightWindow openedInsight = insightWindow;
                                // The field is cleared only if it still holds this window, so a
                                // late Closed from a replaced window cannot drop a newer one.
                                insightWindow.Closed += (object k, EventArgs v) =>
                                {
                                    if (insightWindow == openedInsight)
                                    {
                                        insightWindow = null;
                                    }
                                };
                                foreach (Intellisense.CodeCompletionItemInsightData code in dataItems)
                                {
                                    Insight.MethodInsightItem methodInsightItem = new Insight.MethodInsightItem();
                                    methodInsightItem.Header = code.Header;
                                    methodInsightItem.Content = code.Description;
                                    insightWindow.Items.Add(methodInsightItem);
                                }

                                // Shown only with at least one item, with the first selected by
                                // default.
                                if (insightWindow.Items.Count > 0)
                                {
                                    insightWindow.SelectedItem = insightWindow.Items[0];
                                    insightWindow.Show();
                                }
                                // idx 0 is already selected, so only larger values are applied.
                                if (idx > 0)
                                {
                                    insightWindow.Provider.SelectedIndex = idx;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            // While completion is open, a character such as a space, '(' or '.' first inserts the
            // selected entry; letters and digits keep typing.
            if (e.Text.Length > 0 && completionWindow != null)
            {
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }
        #endregion

        private void ShowCompletionWindow(ICSharpCode.AvalonEdit.Editing.TextArea textArea, ICompletionData[] codeCompletionData, string preSelectionString)
        {
            // Completion and insight never show together: both existing windows are closed first.
            if (insightWindow != null)
            {
                insightWindow.Close();
            }

            if (completionWindow != null)
            {
                completionWindow.Close();
            }

            completionWindow = new CodeCompletion.ScanScriptCompletionWindow(textArea, preSelectionString);
            CodeCompletion.ScanScriptCompletionWindow openedCompletion = completionWindow;
            // The range covers the prefix already typed, e.g. caret at 20 with prefix "pri" gives
            // 17 to 20, so the chosen item replaces "pri".
            completionWindow.StartOffset = textArea.Caret.Offset - preSelectionString.Length;
            completionWindow.EndOffset = textArea.Caret.Offset;
            

            IList<ICompletionData> data = completionWindow.CompletionList.CompletionData;
            foreach (ICompletionData code in codeCompletionData)
            {
                data.Add(code);
            }

            completionWindow.Show();

            // Same guard as the insight window: clear the field only if it still refers to this
            // window.
            completionWindow.Closed += (object sender, EventArgs e) =>
            {
                if (completionWindow == openedCompletion)
                {
                    completionWindow = null;
                }
            };
        }
    }
}
