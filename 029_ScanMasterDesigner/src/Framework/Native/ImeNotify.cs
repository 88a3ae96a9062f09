namespace ScanMasterDesigner.Framework.Native
{
    /// <summary>
    /// IME Notification Codes
    /// </summary>
    public enum ImeNotify:int
    {
        /// <summary>
        /// Closes the IME status window.
        /// </summary>
        CloseStatusWindow = 0x0001,

        /// <summary>
        /// Opens the IME status window.
        /// </summary>
        OpenStatusWindow		= 0x0002,

        /// <summary>
        /// the current input candidate is changed. 
        /// </summary>
        ChangeCandidate		= 0x0003,

        /// <summary>
        /// Closes the IME candidate window. 
        /// </summary>
        CloseAndIDate		= 0x0004,

        /// <summary>
        /// Opens the IME candidate window. 
        /// </summary>
        OpenAndIDate			= 0x0005,

        /// <summary>
        /// Tells the IME to change the conversion mode; the numeric values follow the Win32 IME
        /// notification codes, so they must not be renumbered.
        /// </summary>
        SectionVersionMode	= 0x0006,

        /// <summary>
        /// The current input sentence is changed either by an IME or an application. 
        /// </summary>
        SetSentenceMode		= 0x0007,

        /// <summary>
        /// Sent when the IME open or closed status changes.
        /// </summary>
        SetOpenStatus		= 0x0008,

        /// <summary>
        /// Sent when the candidate window position changes.
        /// </summary>
        SetCandidatePosition	= 0x0009,

        /// <summary>
        /// Receives the font information for the composition window. 
        /// </summary>
        SetCompositionFont	= 0x000A,

        /// <summary>
        /// The application gets the offset of the composition window. 
        /// </summary>
        SetCompositionWindow = 0x000B,

        /// <summary>
        /// Sent when the status window position changes.
        /// </summary>
        SetStatusWindowPosition	= 0x000C,

        /// <summary>
        /// Sent when an IME guideline message is issued.
        /// </summary>
        Guideline			= 0x000D,

        /// <summary>
        /// Private notification defined by the IME itself, passed through unchanged.
        /// </summary>
        Private				= 0x000E,
    }

    /// <summary>
    /// Z-Order positions
    /// </summary>
    public enum ZOrderPosition:int
    {
        /// <summary>
        /// Positions the window at the top of the Z order.
        /// </summary>
        Top		= 0x0,

        /// <summary>
        /// Positions the window at the bottom of the Z order.
        /// </summary>
        Bottom = 0x1,

        /// <summary>
        /// Positions the window above all non-topmost windows. 
        /// The window maintains its topmost position even when it is deactivated.
        /// </summary>
        Topmost = -1,

        /// <summary>
        /// Positions the window above all non-topmost windows (that is, behind all topmost windows). 
        /// This flag has no effect if the window is already a non-topmost window.
        /// </summary>
        NoTopmost = -2,
    }
}
