/*
 * Editable ribbon combo box that pushes its Text binding to the source when the user presses Enter
 * and on every selection change. It caps typed input by swallowing keys once the text exceeds
 * MAX_TEXT_LENGTH. OnApplyTemplate must run first, because the key check reads the template's
 * editable text box.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    using DevComponents.DotNetBar;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    internal partial class RibbonComboBox : ComboBox
    {
        private TextBox m_TextBox;

        // 255 characters, the usual bound of a one-line entry.
        private const int MAX_TEXT_LENGTH = 255;

        public RibbonComboBox()
        {
            // Text search is off, so typing does not move the selection to a matching item.
            this.IsTextSearchEnabled = false;
            // If the ComboBox is not editable. end user provided values will be overwritten with predefined values. 
            this.IsEditable = true;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Key == Key.Enter || e.Key == Key.Return)
                this.UpdateSourceForComboBoxTextBinding();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            m_TextBox = this.GetTemplateChild("PART_EditableTextBox") as TextBox;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            this.UpdateSourceForComboBoxTextBinding();
        }

        private void UpdateSourceForComboBoxTextBinding()
        {
            var binding = this.GetBindingExpression(ComboBox.TextProperty);
            // Does nothing when Text has no binding.
            if (binding != null)
                binding.UpdateSource();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            var selectionLength = m_TextBox.SelectionLength;
            // The length is checked before the key takes effect. At 255 characters a letter still
            // goes in. At 256 the key is swallowed unless text is selected or the key is Back.
            if (this.Text.ToCharArray().Length > MAX_TEXT_LENGTH)
            {
                if (e.Key != Key.Back && selectionLength <= 0)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
