/*
 * Gives names to uint codes: small counts from 0 to 11 and 15, then powers of two from 32 to
 * 32768, plus 768 and 3072.
 */
namespace A
{
    enum NumericCode : uint
    {
        Value0 = 0u,
        Value1 = 1u,
        Value2 = 2u,
        Value3 = 3u,
        Value4 = 4u,
        Value5 = 5u,
        Value6 = 6u,
        Value7 = 7u,
        Value8 = 8u,
        Value9 = 9u,
        Value10 = 10u,
        Value11 = 11u,
        Value15 = 15u,
        Value32 = 32u,
        /// <summary>
        /// Default shares 0 with Value0, so the two names compare equal.
        /// </summary>
        Default = 0u,
        Value64 = 64u,
        Value128 = 128u,
        Value256 = 256u,
        Value512 = 512u,
        Value768 = 768u,
        Value1024 = 1024u,
        Value2048 = 2048u,
        Value3072 = 3072u,
        Value4096 = 4096u,
        Value8192 = 8192u,
        Value16384 = 16384u,
        Value32768 = 32768u,
        /// <summary>
        /// Alternate32 aliases Value32, so formatting 32 may print either name.
        /// </summary>
        Alternate32 = 32u
    }
}
