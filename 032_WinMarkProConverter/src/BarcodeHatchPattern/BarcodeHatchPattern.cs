/*
 * Barcode hatch-pattern settings classes. Each implements IBarcodeHatchPattern and sets a Pattern
 * tag string ("line", "circle", "dot" or "helix") in its constructor, so consumers can tell the
 * kind of pattern apart. Only the line pattern has public setters for its settings. The circle,
 * dot and helix patterns keep their constructor defaults, because their setters are private.
 */
namespace WinMarkProConverter.BarcodeHatchPattern
{
    class BarcodeHatchPattern
    {
    }

    /// <summary>
    /// Starts as vertical and serpentine. Callers can change the gap and both flags after
    /// construction.
    /// </summary>
    class BarcodeLineHatchPattern : IBarcodeHatchPattern
    {
        public BarcodeLineHatchPattern()
        {
            this.Pattern = "line";
            this.Line_Gap = 0.0033070866f;
            this.Is_Vertical = true;
            this.Is_Serpentine = true;
        }

        #region IBarcodeHatchPattern Members

        /// <summary>
        /// Assigned only in the constructor, so each instance always reports "line".
        /// </summary>
        public string Pattern { get; private set; }
        public float Line_Gap { get; set; }
        public bool Is_Vertical { get; set; }
        public bool Is_Serpentine { get; set; }

        #endregion
    }

    class BarcodeCircleHatchPattern : IBarcodeHatchPattern
    {
        public BarcodeCircleHatchPattern()
        {
            this.Pattern = "circle";
            this.Radius = 0.1f;
        }

        #region IBarcodeHatchPattern Members

        public string Pattern { get; private set; }
        /// <summary>
        /// Private setter, so every instance keeps the radius 0.1 set by the constructor.
        /// </summary>
        public float Radius { get; private set; }

        #endregion
    }

    class BarcodeDotHatchPattern : IBarcodeHatchPattern
    {
        public BarcodeDotHatchPattern()
        {
            this.Pattern = "dot";
            this.Duration = 1000;
        }
        #region IBarcodeHatchPattern Members

        public string Pattern { get; private set; }
        public int Duration { get; private set; }

        #endregion
    }

    class BarcodeHelixHatchPattern : IBarcodeHatchPattern
    {
        public BarcodeHelixHatchPattern()
        {
            this.Pattern = "helix";
            this.Line_Gap = 1000;
        }
        #region IBarcodeHatchPattern Members

        public string Pattern { get; private set; }
        /// <summary>
        /// Unlike the line pattern's Line_Gap, this one is read-only after construction.
        /// </summary>
        public float Line_Gap { get; private set; }

        #endregion
    }
}
