/*
 * Carries no data; it only signals a document change.
 */
using System;

namespace ScriptEditor.ViewModel.Insight
{
    class TextChangeEventArgs :EventArgs
    {
        public TextChangeEventArgs() 
        { 
        }
    }
}
