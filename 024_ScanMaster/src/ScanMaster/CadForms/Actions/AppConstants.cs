namespace ScanMaster.CadForms.Actions
{
    using System.Windows.Forms;

    /// <summary>
    /// The sizes, indexes, flags and message box settings the path optimization action compares
    /// and passes by name.
    /// </summary>
    internal static class AppConstants
    {
        /// <summary>
        /// A list longer than this holds at least one element.
        /// </summary>
        public const int MIN_SIZE_ONE_ELEMENT = 0;

        public const int MIN_INDEX = 0;

        /// <summary>
        /// The offset from a list's count to its last index.
        /// </summary>
        public const int ONE_INDEX_OFFSET = 1;

        public const bool TRUE = true;

        public const bool FALSE = false;

        /// <summary>
        /// Forces the redraw of the action's guides.
        /// </summary>
        public const bool IDLE_STATE = true;

        public const MessageBoxButtons MESSAGEBOX_YES_NO = MessageBoxButtons.YesNo;

        public const MessageBoxIcon MESSAGEBOX_ICON_WARNING = MessageBoxIcon.Warning;

        /// <summary>
        /// The default button of a yes/no question: Yes.
        /// </summary>
        public const MessageBoxDefaultButton MESSAGEBOX_YES_RESULT = MessageBoxDefaultButton.Button1;

        public const Keys KEY_ESCAPE = Keys.Escape;
    }
}
