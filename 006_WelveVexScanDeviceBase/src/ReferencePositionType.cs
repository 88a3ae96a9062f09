namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the type of reference position.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ReferencePositionType
    {
        /// <summary>
        /// Matrix Position is located at left low corner.
        /// </summary>
        [ScriptField("ReferencePositionStyle.LowerLeft")]
        [SmapiCppIncluded]
        LowerLeft,

        /// <summary>
        /// Matrix Position is located at middle of left low.
        /// </summary>
        [ScriptField("ReferencePositionStyle.LowerMiddle")]
        [SmapiCppIncluded]
        LowerMiddle,

        /// <summary>
        /// Matrix Position is located at right low corner.
        /// </summary>
        [ScriptField("ReferencePositionStyle.LowerRight")]
        [SmapiCppIncluded]
        LowerRight,

        /// <summary>
        /// Matrix Position is located at center of left corner.
        /// </summary>
        [ScriptField("ReferencePositionStyle.CenterLeft")]
        [SmapiCppIncluded]
        CenterLeft,

        /// <summary>
        /// Matrix Position is located at middle.
        /// </summary>
        [ScriptField("ReferencePositionStyle.CenterMiddle")]
        [SmapiCppIncluded]
        CenterMiddle,

        /// <summary>
        /// Matrix Position is located at center of right corner.
        /// </summary>
        [ScriptField("ReferencePositionStyle.CenterRight")]
        [SmapiCppIncluded]
        CenterRight,

        /// <summary>
        /// Matrix Position is located at left up corner.
        /// </summary>
        [ScriptField("ReferencePositionStyle.UpperLeft")]
        [SmapiCppIncluded]
        UpperLeft,

        /// <summary>
        /// Matrix Position is located at middle of left up.
        /// </summary>
        [ScriptField("ReferencePositionStyle.UpperMiddle")]
        [SmapiCppIncluded]
        UpperMiddle,

        /// <summary>
        ///  Matrix Position is located at right up corner.
        /// </summary>
        [ScriptField("ReferencePositionStyle.UpperRight")]
        [SmapiCppIncluded]
        UpperRight,

        /// <summary>
        /// The three Baseline members continue the implicit numbering at 9 through 11, after
        /// UpperRight at 8. Unlike the members above, they have no summary.
        /// </summary>
        [ScriptField("ReferencePositionStyle.BaselineLeft")]
        [SmapiCppIncluded]
        BaselineLeft,

        /// <summary>
        /// BaselineMiddle has the value 10, and its script name follows the ReferencePositionStyle
        /// prefix used by every member.
        /// </summary>
        [ScriptField("ReferencePositionStyle.BaselineMiddle")]
        [SmapiCppIncluded]
        BaselineMiddle,

        /// <summary>
        /// BaselineRight has the value 11. Any new member added above it would shift this number
        /// and the numbers of the other Baseline members.
        /// </summary>
        [ScriptField("ReferencePositionStyle.BaselineRight")]
        [SmapiCppIncluded]
        BaselineRight,
    }
}
