namespace A {
    /// <summary>
    /// Each member's numeric value equals the bit count in its name, so a cast to int gives the
    /// width directly.
    /// </summary>
    internal enum GLE {
        Bits56 = 56,
        Bits32 = 32,
        Bits16 = 16,
        Bits8 = 8,
    }

    /// <summary>
    /// The members take the implicit values 0, 1 and 2, so reordering them changes any stored
    /// numbers.
    /// </summary>
    internal enum HLE {
        First,
        Second,
        Third,
    }

    internal sealed class AMI {
        protected internal static readonly AMI Instance;
    }

    internal sealed class BMI {
        protected internal static readonly BMI Instance;
    }

    internal sealed class CMI {
        internal static readonly CMI Instance;
    }

    internal sealed class DMI {
        protected internal static readonly DMI Instance;
    }

    internal sealed class EMI {
        protected internal static readonly EMI Instance;
    }

    internal sealed class FMI {
        internal static readonly FMI Instance;
    }

    internal sealed class GMI {
        protected internal static readonly GMI Instance;
    }

    internal sealed class HMI {
        internal static readonly HMI Instance;
    }

    internal sealed class IMI {
        internal static readonly IMI Instance;
    }

    internal sealed class JMI {
        internal static readonly JMI Instance;
    }

    internal sealed class KMI {
        protected internal static readonly KMI Instance;
    }

    internal sealed class MLI {
        internal static readonly MLI Instance;
    }

    internal sealed class NLI {
        internal static readonly NLI Instance;
    }

    internal sealed class OLI {
        internal static readonly OLI Instance;
    }

    internal sealed class PLI {
        internal static readonly PLI Instance;
    }

    internal sealed class QLI {
        internal static readonly QLI Instance;
    }

    internal sealed class RLI {
        internal static readonly RLI Instance;
    }

    internal sealed class SLI {
        internal static readonly SLI Instance;
    }

    internal sealed class TLI {
        protected internal static readonly TLI Instance;
    }

    internal sealed class ULI {
        internal static readonly ULI Instance;
    }

    internal sealed class VLI {
        protected internal static readonly VLI Instance;
    }

    internal sealed class WLI {
        internal static readonly WLI Instance;
    }

    internal sealed class XLI {
        protected internal static readonly XLI Instance;
    }

    internal sealed class YLI {
        protected internal static readonly YLI Instance;
    }

    internal sealed class ZLI {
        internal static readonly ZLI Instance;
    }
}
namespace WelveVex.Extension.SMAPI {
    /// <summary>Specifies the Start3D/End3D reference level.</summary>
    public enum ReferenceLevelType {
        /// <summary>The Constant control points automatically caluculate based on the top position of the data protrusion.</summary>
        Top,
        /// <summary>The Constant control points automatically caluculate based on the middle position of the data protrusion.</summary>
        Middle,
        /// <summary>The Constant control points automatically caluculate based on the bottom position of the data protrusion.</summary>
        Bottom,
    }
}
namespace WelveVex.Extension.SMAPI.SurfaceMarking {
    /// <summary>Indicates the model type of the object.</summary>
    public enum ModelType {
        /// <summary>Cone model</summary>
        Cone,
        /// <summary>Sphere model</summary>
        Sphere,
        /// <summary>Cylindrical model</summary>
        Cylinder,
        /// <summary>Revolve Model</summary>
        Revolve,
    }
    /// <summary>Indicates 3D Reference Position Style</summary>
    public enum Reference3DPositionStyle {
        /// <summary>None</summary>
        None,
        /// <summary>Centroid</summary>
        Centroid,
        /// <summary>Left</summary>
        Left,
        /// <summary>Right</summary>
        Right,
    }
    /// <summary>Indicates is the wrapping style to use: length preserving or angle preserving</summary>
    public enum SurfaceWrappingStyle {
        /// <summary>If the wrapping style is length preserving, the symbol length is constant and the height of the symbol varies as the symbol arcs around the part.</summary>
        LengthPreserving,
        /// <summary>If the wrapping style is angle preserving, the height of the symbol is constant and the length of the symbol varies as the symbol arcs around the part.</summary>
        AnglePreserving,
    }
    /// <summary>
    /// Indicates is a rotation axis
    /// </summary>
    public enum ThreeDRotationAxis {
        /// <summary>X axis</summary>
        X,
        /// <summary>Y axis</summary>
        Y,
        /// <summary>Z axis</summary>
        Z,
    }
}
