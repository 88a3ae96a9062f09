namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Describes a variable used in the text editor.
    /// </summary>
    public class VariableSetting
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private string _variableName;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableSetting"/> class.
        /// </summary>
        public VariableSetting() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableSetting"/> class.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public VariableSetting(string variableName)
        {
            this._variableName = variableName;
        }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>The name of the variable.</value>
        public string VariableName
        {
            get { return this._variableName; }
            set { this._variableName = value; }
        }
    }
}
