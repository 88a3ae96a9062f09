using System;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Provides data for the <see cref="TextEditorControl.KeyDown"/> event.
    /// </summary>
    public class TextEditorKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Only the modifier flags and key code are set by the constructor; Handled and
        /// SuppressKeyPress start false until a handler sets them.
        /// </summary>
        bool alt;
        bool control;
        bool handled;
        Keys keyCode;
        bool shift;
        bool suppressKeyPress;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextEditorKeyEventArgs"/> class.
        /// </summary>
        /// <param name="keyCode">The key code.</param>
        /// <param name="control">if set to <see langword="true"/> [control].</param>
        /// <param name="alt">if set to <see langword="true"/> [alt].</param>
        /// <param name="shift">if set to <see langword="true"/> [shift].</param>
        public TextEditorKeyEventArgs(Keys keyCode, bool control, bool alt, bool shift)
        {
            // The constructor takes control, alt, shift in that order, which differs from the
            // field order, so callers passing positional booleans must follow the parameter list.
            this.keyCode = keyCode;
            this.alt = alt;
            this.control = control;
            this.shift = shift;
        }

        /// <summary>
        /// Gets a value indicating that ALT key was pressed.
        /// </summary>
        public bool Alt
        {
            get
            {
                return alt;
            }

            set
            {
                alt = value;
            }
        }

        /// <summary>
        /// Gets a value indicating that CTRL key was pressed.
        /// </summary>
        public bool Control
        {
            get { return control; }
            set { control = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether handled this key event or not.
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        /// <summary>
        /// Gets the key code of pressed key.
        /// </summary>
        public Keys KeyCode
        {
            get { return keyCode; }
            set { keyCode = value; }
        }

        /// <summary>
        /// Gets a value indicating that SHIFT key was pressed.
        /// </summary>
        public bool Shift
        {
            get { return shift; }
            set { shift = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to process the key message from the editor.
        /// </summary>
        public bool SuppressKeyPress
        {
            // This is set independently of Handled; nothing here makes one imply the other.
            get { return suppressKeyPress; }
            set { suppressKeyPress = value; }
        }
    }
}
