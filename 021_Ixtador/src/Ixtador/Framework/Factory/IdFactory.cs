namespace Ixtador.Framework.Factory
{
    /// <summary>
    /// Unique ID generator
    /// </summary>
    public sealed class IdFactory
    {
        #region Constructors
        /// <summary>
        /// Private constructor for static class.
        /// </summary>
        private IdFactory()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Sets the next generated unique ID to given value.
        /// </summary>
        /// <param name="tempId">Nex unique Id to be generated</param>
        public static void SetNextId(int tempId)
        {
            // The next GetUniqueId returns tempId + 1, e.g. SetNextId(41) makes the next id 42.
            uniqueId = tempId;
        }

        /// <summary>
        ///  Get a new Parameter unique Id. Update the global id to reflect the new state.
        /// </summary>
        /// <returns>Unique Id</returns>
        public static int GetUniqueId()
        {
            // Increment and read are separate steps on a static field, so calls from two threads
            // can return the same id; with the default 0 the first id is 1.
            uniqueId += 1;
            return uniqueId;
        }
        #endregion Public Methods

        #region Private Fields
        /// <summary>
        /// Static member to keep unique Id.
        /// </summary>
        private static int uniqueId;
        #endregion Private Fields
    }
}
