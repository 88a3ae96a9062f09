using System;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Raised when a shape change cannot be recorded in the drawing's format (the image editing
    /// action throws it for an image that is not in the document). Caption is the title to show it
    /// under.
    /// </summary>
    public class FileFormatNotSupportedException : Exception
    {
        public FileFormatNotSupportedException(string caption, string message)
            : base(message)
        {
            Caption = caption;
        }

        public string Caption { get; }
    }
}
