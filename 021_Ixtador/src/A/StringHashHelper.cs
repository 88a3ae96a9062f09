namespace A {
    internal sealed class StringHashHelper {
        /// <summary>
        /// Computes a 32-bit XOR-and-multiply hash of the provided string.
        /// </summary>
        /// <param name="text">String to hash</param>
        /// <returns>The 32-bit hash of the provided string</returns>
        internal static uint ComputeHash(string text) {
            // Null text hashes to the default value, so null cannot be told apart from any text
            // that also hashes to it.
            uint hash = default;

            if (text != null) {
                hash = (uint)ID.A(68296);

                for (int i = ID.A(68300); i < ZU.A(text); i += ID.A(68308)) {
                    // Each character is mixed in with XOR and then multiplied, so the order of
                    // characters changes the result.
                    hash = (YU.A(text, i) ^ hash) * (uint)ID.A(68304);
                }
            }

            return hash;
        }
    }
}
