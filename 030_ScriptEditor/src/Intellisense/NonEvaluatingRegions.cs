namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// An immutable span of script text identified by start and end index and a region type.
    /// </summary>
    internal class NonEvaluatingRegions
    {
        #region Fields

        NonEvaluatingRegionType type;
        int startIndex;
        int endIndex;

        #endregion Fields

        #region Properties

        internal NonEvaluatingRegionType Type
        {
            get
            {
                return this.type;
            }
        }

        public int StartIndex
        {
            get
            {
                return this.startIndex;
            }
        }

        public int EndIndex
        {
            get
            {
                return this.endIndex;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NonEvaluatingRegions"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startIndex">Start index of the region.</param>
        /// <param name="endIndex">End index of the region.</param>
        public NonEvaluatingRegions(NonEvaluatingRegionType type, int startIndex, int endIndex)
        {
            this.type = type;
            this.startIndex = startIndex;
            this.endIndex = endIndex;
        }

        #endregion Constructors
    }
}
