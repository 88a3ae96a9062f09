namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Arcs in Logo always have a "from X degrees to Y degrees" style.
    /// 
    /// If X is > Y, we are going clockwise and the degrees should
    /// be asserted to be negative.
    /// 
    /// If X is &lt; Y, we are going counter-clockwise and the degrees
    /// should be asserted to be positive.
    /// 
    /// If X is == Y, we have a "circle" - 360 degrees where both
    /// start and end point are the same. This could be interpreted
    /// as clockwise or counter-clockwise, so we leave this as
    /// a separate case
    /// 
    /// We also need to establish an error case, where no degree
    /// values are assigned
    /// </summary>
    public enum LogoArcDirection
    {
        /// <summary>
        /// Comes from comparing the from and to angles: from greater than to gives Clockwise, which
        /// carries negative degrees.
        /// </summary>
        Clockwise,
        Counterclockwise,
        /// <summary>
        /// Equal angles mean a full 360 degree circle that has no direction; Error covers arcs with
        /// no degree values assigned.
        /// </summary>
        Circle,
        Error,
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
        TopLeftToBottomRight,
        TopRightToBottomLeft,
        BottomLeftToTopRight,
        BottomRightToTopLeft,
        Unknown
    }
}
