namespace Ixtador.Framework.StringResource
{
    /// <summary>
    /// Warnings of the shape arrangement (distribute and make same size).
    /// </summary>
    public static class Strings
    {
        public const string MSG_HorWidthIsLowMinus = "The shapes are too wide to be distributed horizontally: no space is left between them.";
        public const string MSG_VerHightIsLowMinus = "The shapes are too high to be distributed vertically: no space is left between them.";
        public const string MSG_CannotUnisizeW = "The shapes cannot be made the same width.";
        public const string MSG_CannotUnisizeH = "The shapes cannot be made the same height.";
        public const string MSG_CannotUnisizeWH = "The shapes cannot be made the same width and height.";
    }
}
