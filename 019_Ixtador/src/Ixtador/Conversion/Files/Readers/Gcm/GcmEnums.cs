namespace Ixtador.Conversion.Files.Readers.Gcm
{
    /// <summary>
    /// How a GCM text is laid out: as written, mirrored in X or Y, or along a ring and mirrored.
    /// </summary>
    internal enum GcmTextMode
    {
        Normal,
        XMirror,
        YMirror,
        XRingMirror,
        YRingMirror
    }

    /// <summary>
    /// Alignment of a ring text along its circle.
    /// </summary>
    internal enum RingTextAlignment
    {
        Left
    }

    /// <summary>
    /// Direction in which a GCM text is aligned.
    /// </summary>
    public enum TextAlignDirection
    {
        ToRight
    }

    /// <summary>
    /// What an include entry of a GCM file brings in.
    /// </summary>
    internal enum IncludeType
    {
        Font,
        Logo
    }

    /// <summary>
    /// Kind of logo file an include entry names.
    /// </summary>
    internal enum LogoIncludeType
    {
    }

    /// <summary>
    /// Kind of font file an include entry names.
    /// </summary>
    internal enum FontIncludeType
    {
    }
}
