/*
 * Holds a set of viewer display settings as one value type: ten ColorRgb colours, a grid size, a
 * zoom step, grid spacing in inches and in millimetres, and two flags. Each setting is a private
 * field behind a plain get/set property. Value equality covers all sixteen settings: Equals
 * compares them one by one, GetHashCode adds up their hashes, and == and != both lead to Equals.
 * The two flags are set to marshal as single bytes, which shapes the struct's layout when it is
 * passed to unmanaged code.
 */
using System.Runtime.InteropServices;

namespace RALVELIO
{
    /// <summary>
    /// Because this is a struct, assigning or passing it copies all sixteen fields, so setting a
    /// property on a copy leaves the original's fields unchanged.
    /// </summary>
    public struct ViewerConfigurations  
    {
        /// <summary>
        /// The order of these field declarations, not the order of the properties below, sets the
        /// struct's sequential layout when marshaled, so reordering fields changes that layout.
        /// </summary>
        private ColorRgb rulerColor;
        private ColorRgb defaultObjectColor;
        private ColorRgb markingAreaColor;
        private ColorRgb gradientUpColor;
        private ColorRgb gradientDownColor;
        private ColorRgb markingAreaLineColor;
        private ColorRgb gridColor;
        private ColorRgb gridTenthColor;
        private ColorRgb surfaceMarkingColor;
        private ColorRgb rulerTextColor;
        private int gridSize;
        private double zoomStep;
        private float gridSpacingInch;
        private float gridSpacingMM;
        /// <summary>
        /// U1 marshals this bool as one byte instead of the default four-byte BOOL, so it takes a
        /// single byte in the unmanaged layout.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        private bool setAntiAliasingOn;
        [MarshalAs(UnmanagedType.U1)]
        private bool canvasZoomDirection;

        public ColorRgb RulerColor { get => rulerColor; set => rulerColor = value; }
        public ColorRgb DefaultObjectColor { get => defaultObjectColor; set => defaultObjectColor = value; }
        public ColorRgb MarkingAreaColor { get => markingAreaColor; set => markingAreaColor = value; }
        public ColorRgb GradientUpColor { get => gradientUpColor; set => gradientUpColor = value; }
        public ColorRgb GradientDownColor { get => gradientDownColor; set => gradientDownColor = value; }
        public ColorRgb MarkingAreaLineColor { get => markingAreaLineColor; set => markingAreaLineColor = value; }
        public ColorRgb GridColor { get => gridColor; set => gridColor = value; }
        public ColorRgb GridTenthColor { get => gridTenthColor; set => gridTenthColor = value; }
        public ColorRgb SurfaceMarkingColor { get => surfaceMarkingColor; set => surfaceMarkingColor = value; }
        public ColorRgb RulerTextColor { get => rulerTextColor; set => rulerTextColor = value; }
        public int GridSize { get => gridSize; set => gridSize = value; }
        public double ZoomStep { get => zoomStep; set => zoomStep = value; }
        public bool SetAntiAliasingOn { get => setAntiAliasingOn; set => setAntiAliasingOn = value; }
        public bool CanvasZoomDirection { get => canvasZoomDirection; set => canvasZoomDirection = value; }
        public float GridSpacingInch { get => gridSpacingInch; set => gridSpacingInch = value; }
        public float GridSpacingMM { get => gridSpacingMM; set => gridSpacingMM = value; }

        /// <summary>
        /// Two configurations are equal only when all sixteen settings match, checked in a fixed
        /// order from RulerColor down to CanvasZoomDirection; the first mismatch ends the chain.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument or a value of any other type fails this test and goes to the else
            // branch, which returns false.
            if (obj is ViewerConfigurations) 
            {
                ViewerConfigurations conf = (ViewerConfigurations)obj;
                if (RulerColor.Equals(conf.RulerColor))
                {
                    if (DefaultObjectColor.Equals(conf.DefaultObjectColor))
                    {
                        if (MarkingAreaColor.Equals(conf.MarkingAreaColor))
                        {
                            if (GradientUpColor.Equals(conf.GradientUpColor))
                            {
                                if (GradientDownColor.Equals(conf.GradientDownColor))
                                {
                                    if (MarkingAreaLineColor.Equals(conf.MarkingAreaLineColor))
                                    {
                                        if (GridColor.Equals(conf.GridColor))
                                        {
                                            if (GridTenthColor.Equals(conf.GridTenthColor))
                                            {
                                                if (SurfaceMarkingColor.Equals(conf.SurfaceMarkingColor))
                                                {
                                                    if (RulerTextColor.Equals(conf.RulerTextColor))
                                                    {
                                                        // The numeric members are compared with their own
                                                        // Equals methods, so a NaN ZoomStep or grid spacing
                                                        // counts as equal to NaN, and 0.0 counts as equal to
                                                        // -0.0.
                                                        if (GridSize.Equals(conf.GridSize))
                                                        {
                                                            if (ZoomStep.Equals(conf.ZoomStep))
                                                            {
                                                                if (GridSpacingInch.Equals(conf.GridSpacingInch))
                                                                {
                                                                    if (GridSpacingMM.Equals(conf.GridSpacingMM))
                                                                    {
                                                                        if (SetAntiAliasingOn.Equals(conf.SetAntiAliasingOn))
                                                                        {
                                                                            if (CanvasZoomDirection.Equals(conf.CanvasZoomDirection))
                                                                            {
                                                                                return true;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached when the argument is a ViewerConfigurations but at least one of the
                // sixteen settings differs.
                return false;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // The hash is the sum of the member hashes, so equal settings give equal sums as long
            // as ColorRgb's hash agrees with its Equals. Addition does not depend on order, so
            // swapping two colours, for example GridColor and GridTenthColor, gives the same sum,
            // and Equals has to tell such values apart.
            return RulerColor.GetHashCode() +
            DefaultObjectColor.GetHashCode() +
            MarkingAreaColor.GetHashCode() +
            GradientUpColor.GetHashCode() +
            GradientDownColor.GetHashCode() +
            MarkingAreaLineColor.GetHashCode() +
            GridColor.GetHashCode() +
            GridTenthColor.GetHashCode() +
            SurfaceMarkingColor.GetHashCode() +
            RulerTextColor.GetHashCode() +
            GridSize.GetHashCode() +
            ZoomStep.GetHashCode() + 
            GridSpacingInch.GetHashCode() +
            GridSpacingMM.GetHashCode() +
            SetAntiAliasingOn.GetHashCode() +
            CanvasZoomDirection.GetHashCode();
        }

        /// <summary>
        /// The result comes from Equals, so == compares the configurations setting by setting
        /// rather than by identity.
        /// </summary>
        public static bool operator ==(ViewerConfigurations config1, ViewerConfigurations config2)
        {
            if (ReferenceEquals(config1, config2)) return true;
            if (ReferenceEquals(config1, null)) return false;
            if (ReferenceEquals(config2, null)) return false;

            // Equals receives config2 as an object, so it goes through the type test in Equals and
            // then the full member-by-member comparison.
            return config1.Equals(config2);
        }

        public static bool operator !=(ViewerConfigurations config1, ViewerConfigurations config2)
        {
            // Defined as the exact negation of ==, so the two operators always disagree for any
            // pair of values.
            return !(config1 == config2);
        }
    }
}
