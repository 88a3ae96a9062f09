using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Immutable record of a variable declaration found in script text, kept for later type
    /// evaluation.
    /// </summary>
    internal class RawUserVariable
    {
        #region Fields

        string variableName;
        Collection<string> associatedEntity;
        int returnTypeNumber;
        bool local;
        int position;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the name of the user variable.
        /// </summary>
        /// <value>The name of the user variable.</value>
        public string VariableName
        {
            get
            {
                return this.variableName;
            }
        }

        /// <summary>
        /// Gets the list of pre defined entities used in evaluation of the type of user variable.
        /// </summary>
        /// <value>The associated entity list.</value>
        public Collection<string> AssociatedEntity
        {
            get
            {
                return this.associatedEntity;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this variable is local to a function operation.
        /// </summary>
        /// <value><c>true</c> if local; otherwise, <c>false</c>.</value>
        public bool Local
        {
            get
            {
                return this.local;
            }
        }

        /// <summary>
        /// Gets the position of variable declaration.
        /// </summary>
        /// <value>The position.</value>
        public int Position
        {
            get
            {
                return this.position;
            }
        }

        /// <summary>
        /// Gets the index of the return type for a function.
        /// </summary>
        /// <value>The index of the return type.</value>
        public int ReturnTypeNumber
        {
            get
            {
                return this.returnTypeNumber;
            }
        }

        #endregion Properties

        #region Constructors

        public RawUserVariable(string variableName, IList<string> associateEntity, int position, bool local, int returnTypeNumber)
        {
            this.variableName = variableName;
            // The entities are copied into a new collection, so later changes to the caller's list
            // do not reach this object; a null list throws here.
            this.associatedEntity = new Collection<string>();
            foreach (string entity in associateEntity)
            {
                this.associatedEntity.Add(entity);
            }
            this.position = position;
            this.local = local;
            this.returnTypeNumber = returnTypeNumber;
        }

        #endregion Constructors
    }
}
