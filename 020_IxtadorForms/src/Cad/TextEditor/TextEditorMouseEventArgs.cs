using System;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Provides data for the mouse events of the text editor.
    /// </summary>
    public class TextEditorMouseEventArgs : EventArgs
    {
        MouseButtons button;
        int clicks;
        int delta;
        bool handled;
        /// <summary>
        /// Coordinates are floats taken from the point, not the integer client coordinates of a
        /// Windows Forms mouse event.
        /// </summary>
        float x;
        float y;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextEditorMouseEventArgs"/> class.
        /// </summary>
        /// <param name="mouseButton">The mouse button.</param>
        /// <param name="noOfClicks">The no of clicks.</param>
        /// <param name="deltaValue">The delta value.</param>
        /// <param name="point">The mouse point.</param>
        public TextEditorMouseEventArgs(MouseButtons mouseButton, int noOfClicks, int deltaValue, IxtadorPoint point)
        {
            // The point is rejected up front because its X and Y are read immediately. Only the
            // two float values are kept, so later changes to the point do not reach these
            // arguments.
            if(point ==  null)
            {
                throw new ArgumentNullException("point");
            }
            this.button = mouseButton;
            this.clicks = noOfClicks;
            this.delta = deltaValue;
            this.x = point.X;
            this.y = point.Y;
        }

        /// <summary>
        /// Gets which mouse button was pressed.
        /// </summary>
        public MouseButtons Button
        {
            get
            {
                return button;
            }
            set
            {
                button = value;
            }
        }

        /// <summary>
        /// Gets a count of the number of times the mouse button was clicked.
        /// </summary>
        public int Clicks
        {
            get
            {
                return clicks;
            }
            set
            {
                clicks = value;
            }
        }

        /// <summary>
        /// Gets a signed count of the number of detents the mouse wheel has rotated.
        /// </summary>
        public int Delta
        {
            get
            {
                return delta;
            }
            set
            {
                delta = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether handled this mouse event or not.
        /// </summary>
        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        /// <summary>
        /// Gets the x-coordinate of the mouse during the generating mouse event.
        /// </summary>
        public float X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Gets the y-coordinate of the mouse during the generating mouse event.
        /// </summary>
        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Determines whether <see cref="TextEditorMouseEventArgs"/> has same mouse information as <see cref="this"/> instance.
        /// </summary>
        /// <param name="e">The <see cref="TextEditorMouseEventArgs"/> instance containing the event data.</param>
        /// <returns>
        /// <see langword="true"/> if the specified <see cref="TextEditorMouseEventArgs"/> is same; otherwise, <see langword="false"/>.
        /// </returns>
        public bool IsMouseEventInformationSame(TextEditorMouseEventArgs e)
        {
            // Compares exact float equality, so points differing by any rounding count as
            // different. Handled is not compared. Passing null throws a NullReferenceException.
            return ((e.X == this.X) && (e.Y == this.Y) && (e.Clicks == this.Clicks) && (e.Button == this.Button) && (e.Delta == this.Delta));
        }

        /// <summary>
        /// Sets current mouse information same as given mouse event's mouse information.
        /// </summary>
        /// <param name="source">The <see cref="TextEditorMouseEventArgs"/> instance containing mouse information for copying.</param>
        public void Copy(TextEditorMouseEventArgs source)
        {
            // Copies position, clicks, button and delta, but leaves Handled unchanged.
            this.X = source.X;
            this.Y = source.Y;
            this.Clicks = source.Clicks;
            this.Button = source.Button;
            this.Delta = source.Delta;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only position and button are shown; clicks and delta are omitted.
            return "X: " + this.x + ", Y: " + this.y + ", Button: " + this.button.ToString();
        }
    }
}
