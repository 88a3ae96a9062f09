using System;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Provides data for the key press event of the text editor.
    /// </summary>
    public class TextEditorKeyPressEventArgs : EventArgs
    {
        /// <summary>
        /// Only the character is set at construction; Handled starts false.
        /// </summary>
        char keyChar;
        bool handled;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextEditorKeyPressEventArgs"/> class.
        /// </summary>
        /// <param name="keyCharacter">The key character.</param>
        public TextEditorKeyPressEventArgs(char keyCharacter)
        {
            this.keyChar = keyCharacter;
        }

        /// <summary>
        /// Gets the Unicode character corresponding to the key pressed.
        /// </summary>
        public char KeyChar
        {
            get { return keyChar; }
            // Being settable lets a handler replace the character before the editor processes it.
            set { keyChar = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether handled this key event or not.
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }
}
