/*
 * Lists the command names an Excellon drill file can hold, as members of one internal enum with no
 * explicit values.
 */
namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// commands of the Excellon drill file
    /// </summary>
    internal enum ExcellonCommands
    {
        /// <summary>
        /// Each member takes its position as its value, M00 being 0, so inserting or reordering
        /// members shifts every later value.
        /// </summary>
        M00,
        M01,
        M02,
        M06,
        M08,
        M09,
        M25,
        M30,
        M48,
        M70,
        M71,
        M72,
        M95,
        M97,
        M98,
        M99,
        G00,
        G01,
        G02,
        G03,
        G05,
        G32,
        G33,
        G81,
        G84,
        G93,
        G90,
        G91,
        Z,
        ZC,
        ZA,
        ZS,
        FMAT,
        INCH,
        METRIC,
        A,
        C,
        F,
        I,
        J,
        P,
        R,
        X,
        Y,
        LZ,
        TZ,
        T
    }
}
