namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Operators of a PDF content stream, named after the operator as written ("Astric" stands for
    /// a trailing '*', "SingleQuots" and "DoubleQuots" for the quote operators).
    /// </summary>
    public enum OperatorType
    {
        None,
        // Graphics state
        w, J, j, M, d, ri, i, gs, q, Q, cm,
        // Path construction
        m, l, c, v, y, h, re,
        // Path painting
        S, s, f, F, B, BAstric, b, bAstric, n,
        // Clipping
        W, WAstric,
        // Text objects, state and positioning
        BT, ET, Tc, Tw, Tz, TL, Tl, Tf, Tr, Ts, Td, TD, Tm, TAstrinc,
        // Text showing
        Tj, TJ, TSingleQuots, TDoubleQuots,
        // Marked content
        BDC, EMC
    }
}
