/*
 * Provides small point and point-list helpers for vector geometry, and copies barcode
 * human-readable text settings into a HumanReadableTextInfo.
 */
namespace A
{
    using System.Collections.Generic;
    using System.Drawing;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Framework.Barcode;

    internal static class DrawingHelper
    {
        public static PointF Subtract(this PointF point, PointF other) =>
            new PointF(
                point.X - other.X,
                point.Y - other.Y);

        /// <summary>
        /// Returns the z-component of the 2D cross product, whose sign gives the turn direction:
        /// (1,0) × (0,1) = 1, and swapping the operands gives -1.
        /// </summary>
        public static float Cross(this PointF point, PointF other) =>
            point.X * other.Y - point.Y * other.X;

        /// <summary>
        /// Inserting at index 0 makes the point the new GetFirst result.
        /// </summary>
        public static void InsertFirst(this IList<PointF> points, PointF point) =>
            points.Insert(
                0x0,
                point);

        public static void Append(this IList<PointF> points, PointF point) => points.Add(point);

        /// <summary>
        /// GetFirst and GetLast index directly, so both expect a non-empty list.
        /// </summary>
        public static PointF GetFirst(this IList<PointF> points) => points[0x0];

        public static PointF GetLast(this IList<PointF> points) => points[points.Count - 0x1];

        public static HumanReadableTextInfo ToHumanReadableTextInfo(BarcodeHumanReadableData data)
        {
            // Stays null when data is null, so callers get null rather than a default info.
            HumanReadableTextInfo info = null;

            if (data != null)
            {
                info = new HumanReadableTextInfo();
                info.Show = data.Show;
                info.Size = data.FontSize;
                info.FontSizeReductionPercent = data.MaxFontSizeReductionPercent;
                info.TextPosition = data.TextPosition;
                info.ClippedTextRatio = data.MaxClippedTextRatio;
                info.RemoveCheckDigit = data.IsCheckDigitRemoved;
                info.SignColor = data.SignColor;
                info.SuppLeadingZeros = data.SuppLeadingZeros;
                info.StartStopSpaceReserve = data.StartStopSpaceReserve;
                info.CanReduceFontSize = data.CanReduceFontSize;

                // Margins are copied value by value into the info's own Margins object rather than
                // replacing that object.
                info.Margins.Bottom = data.Margins.Bottom;
                info.Margins.Top = data.Margins.Top;
                info.Margins.Left = data.Margins.Left;
                info.Margins.Right = data.Margins.Right;
            }

            return info;
        }
    }
}
