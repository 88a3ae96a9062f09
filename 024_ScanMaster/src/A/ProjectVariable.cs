namespace A
{
    /// <summary>
    /// A variable of the project, known by its name (the dynamic shapes' variables).
    /// </summary>
    internal class ProjectVariable
    {
        public ProjectVariable(string name)
        {
            A = name;
        }

        /// <summary>
        /// The variable's name.
        /// </summary>
        public string A { get; }
    }
}
