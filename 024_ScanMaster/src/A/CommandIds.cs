/*
 * Integer constants for command identifiers and on/off states, kept in one static class so callers
 * compare against named values instead of literals.
 */
namespace A
{
    internal static class CommandIds
    {
        public const int Command2049 = 2049;
        public const int Command2050 = 2050;
        public const int Command2051 = 2051;
        public const int Command2052 = 2052;
        public const int Command2053 = 2053;
        public const int Command2054 = 2054;
        public const int Command2055 = 2055;
        public const int Command2056 = 2056;
        public const int Command2057 = 2057;
        public const int Command2058 = 2058;
        public const int Command2059 = 2059;
        public const int Command2060 = 2060;
        public const int Command2061 = 2061;
        public const int Command2062 = 2062;
        public const int Command2063 = 2063;
        public const int Command2064 = 2064;
        public const int Command2065 = 2065;
        public const int Command2066 = 2066;
        public const int Command2067 = 2067;
        public const int Command2068 = 2068;
        /// <summary>
        /// Command4097 and the ids after it are not contiguous with the 2049 to 2068 run, and their
        /// declared order differs from numeric order: 8208 is listed before 7170.
        /// </summary>
        public const int Command4097 = 4097;
        public const int Command7169 = 7169;
        public const int Command8208 = 8208;
        public const int Command7170 = 7170;
        public const int Command65281 = 65281;
        public const int Command65282 = 65282;
        /// <summary>
        /// StateDefault equals StateOn (1), so a default state reads as on, and a comparison with
        /// StateOn also matches it.
        /// </summary>
        public const int StateOff = 0;
        public const int StateOn = 1;
        public const int StateDefault = 1;
    }
}
