using System.Collections.Generic;
using Ixtador.Framework.Hatch;

namespace Ixtador.Framework
{
    /// <summary>
    /// Facts about the application that the files and messages name.
    /// </summary>
    public static class ApplicationInformation
    {
        /// <summary>
        /// The name shown in message box captions and written into the files the application makes.
        /// </summary>
        public static string ApplicationName { get; set; } = "ScanMaster Designer";

        /// <summary>
        /// The hatch patterns of the default hatch profile, set by the designer from its
        /// preferences; readers fill texts with them when asked to.
        /// </summary>
        public static IList<HatchPattern> DefaultHatchPatterns { get; set; }

        /// <summary>
        /// The shapes' editing style the designer's preferences choose; the canvas's editing
        /// factory reads it.
        /// </summary>
        public static Ixtador.Framework.Shapes.ShapeEditingStyle ShapeEditingMode { get; set; }

        /// <summary>
        /// Whether hatching opens the pattern window first (the designer's preferences set it).
        /// </summary>
        public static bool ShowInitializeHatchWindow { get; set; }

        /// <summary>
        /// Whether hatching joins the picked shapes into closed areas first (set by the designer's
        /// preferences; the hatching action then gives the hatch its closing tolerances).
        /// </summary>
        public static bool ExplodeandJoinShapeBeforeHatch { get; set; }

        /// <summary>
        /// The unit new documents and default patterns are made in, set by the designer from its
        /// preferences.
        /// </summary>
        public static Unit ApplicationDefaultUnit { get; set; }

        // The designer's preferences that the libraries read, copied in when they are loaded or
        // changed.
        public static string FontsDefaultLocation { get; set; }

        public static string DefaultFontName { get; set; }

        public static IList<HatchPattern> DefaultHatchPatternProperties { get; set; }

        public static Shapes.ReferencePositionStyle ShapeReferencePosition { get; set; }
    }
}
