using System.ComponentModel;
using ICSharpCode.AvalonEdit.CodeCompletion;

namespace ScriptEditor.ViewModel.Insight
{
    /// <summary>
    /// Overload provider of a ScanScriptInsightWindow: the index of the window's selected item.
    /// </summary>
    class ScanScriptOverloadInsightDataProvider : IOverloadProvider
    {
        private readonly ScanScriptInsightWindow window;
        private int selectedIndex;

        public event PropertyChangedEventHandler PropertyChanged;

        public ScanScriptOverloadInsightDataProvider(ScanScriptInsightWindow window)
        {
            this.window = window;
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SelectedIndex"));
                }
            }
        }
    }
}
