namespace A
{
    /// <summary>
    /// A variable of the project, known by its name (the dynamic shapes' variables).
    /// </summary>
    internal class ProjectVariable
    {
        public ProjectVariable(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The variable's name.
        /// </summary>
        public string Name { get; }
    }
}
