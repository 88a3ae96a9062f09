namespace Ixtador.Framework
{
    /// <summary>
    /// The axis directions in degrees, counter-clockwise from the positive X axis.
    /// </summary>
    public static class IxtadorAngle
    {
        public const float Degrees0 = 0f;
        public const float Degrees90 = 90f;
        public const float Degrees180 = 180f;
        public const float Degrees270 = 270f;
    }
}
