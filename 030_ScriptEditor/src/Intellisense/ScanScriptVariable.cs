namespace ScriptEditor.Intellisense
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for data of type variable for scan script intellisense. It shows intellisense when typed in
    /// in the script editor window.
    /// Declaration example: $val1 as Integer;
    /// It is declared as following and can be viewed through arguments property.
    /// - Name is "$val1"
    /// - Type is "Integer"
    /// - Description is stored in the description field and can be viewed through description property.
    /// </summary>
    public class ScanScriptVariable : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of ScanScriptVariable class.
        /// </summary>
        public ScanScriptVariable()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of ScanScriptVariable class.
        /// </summary>
        /// <param name="varName">Name of variable.</param>
        /// <param name="scope">Scope of variable.</param>
        /// <param name="startIndex">Start index of variable in string.</param>
        /// <param name="stopIndex">Stop index of variable in string.</param>
        /// <param name="dotSupport">True if variable is supports dot intellisense.</param>
        /// <param name="variableType">Type of variable.</param>
        /// <param name="description">Description of variable.</param>
        public ScanScriptVariable(string varName, Scope scope, int startIndex, int stopIndex, bool dotSupport, string variableType, string description)
        {
            // Name, scope and the start and stop indexes are what Equal compares, so two
            // declarations of the same name in one scope stay distinct when their positions
            // differ.
            this.variableName = varName;
            this.VarScope = scope;
            this.startIndex = startIndex;
            this.stopIndex = stopIndex;
            this.dotSupport = dotSupport;
            this.variableType = variableType;
            // The description is stored as one plain string here, unlike the other entities, which
            // keep a per-language collection.
            this.Description = description;
        }
        #endregion constructor

        #region public properties
        /// <summary>
        /// Gets or Sets the Name of the variable.
        /// </summary>
        public string VariableName
        {
            get 
            { 
                return this.variableName; 
            }

            set 
            { 
                this.variableName = value; 
            }
        }

        /// <summary>
        /// Gets or Sets the Scope of the variable i.e. where it is declared.
        /// </summary>
        [XmlIgnore]
        public Scope VarScope
        {
            get 
            { 
                return this.varScope; 
            }

            set 
            { 
                this.varScope = value; 
            }
        }

        /// <summary>
        /// Gets or Sets the start index of the variable declaration.
        /// </summary>
        public int StartIndex
        {
            get 
            { 
                return this.startIndex; 
            }

            set 
            { 
                this.startIndex = value; 
            }
        }

        /// <summary>
        /// Gets or Sets a bool value, set if this variable supports the dot intellisense.
        /// </summary>
        public bool DotSupport
        {
            get 
            { 
                return this.dotSupport; 
            }

            set 
            { 
                this.dotSupport = value; 
            }
        }

        /// <summary>
        /// Gets or Sets the Variable Type.
        /// </summary>
        public string VariableType
        {
            get 
            { 
                return this.variableType; 
            }

            set 
            { 
                this.variableType = value; 
            }
        }

        /// <summary>
        /// Gets or Sets the stop index of the variable declaration.
        /// </summary>
        public int StopIndex
        {
            get 
            { 
                return this.stopIndex; 
            }

            set 
            { 
                this.stopIndex = value; 
            }
        }

        /// <summary>
        /// Gets or sets the description of the variable.
        /// </summary>
        public string Description { get; set; }
        #endregion public properties

        #region override public methods
        /// <summary>
        /// method to return data meant for intellisense drop down list.
        /// </summary>
        /// <param name="args">extra arguments</param>
        /// <param name="parentDataBlockSet">parent data set</param>
        /// <returns>data to be shown in intellisense dropdown</returns>
        public override IEnumerable<CodeCompletionData> GetCompletionData(object args, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // The variable's type is resolved by name against the objects of every data block; the
            // first match ends the search.
            foreach (IntellisenseDataBlock dataBlock in parentDataBlockSet)
            {
                foreach (ScanScriptObject scanScriptObject in dataBlock.ObjectSet)
                {
                    // Matching ignores case, so a type written "integer" finds an object named
                    // "Integer".
                    if (string.Compare(scanScriptObject.Name, this.variableType, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Only objects are searched; a type that names a class, enum or data type
                        // gives no member list.
                        return scanScriptObject.GetCompletionData();
                    }
                }
            }

            // An unknown type gives an empty list rather than null, so callers can always
            // enumerate the result.
            return new Collection<CodeCompletionData>();
        }
        #endregion override public methods

        #region exclusive public methods
        /// <summary>
        /// method to check if same variable.
        /// </summary>
        /// <param name="checkedVar">variable to be ccompared with</param>
        /// <returns>true if same variable otherwise false</returns>
        public bool Equal(ScanScriptVariable checkedVar)
        {
            // The description, type and dot support are not compared; two entries that differ only
            // in those count as the same variable.
            bool isResult;

            // checkedVar must not be null, since its members are read without a check.
            if (checkedVar.VariableName == this.variableName &&
                    checkedVar.VarScope == this.VarScope &&
                    checkedVar.startIndex == this.startIndex &&
                    checkedVar.stopIndex == this.stopIndex)
            {
                isResult = true;
            }
            else
            {
                isResult = false;
            }

            return isResult;
        }
        #endregion exclusive public methods

        #region override public properties
        /// <summary>
        /// Gets or Sets the Entity Type.
        /// </summary>
        [XmlIgnore]
        public override CodeCompletionDataProviderType EntityType
        {
            get
            {
                return CodeCompletionDataProviderType.Variable;
            }
        }

        /// <summary>
        /// Gets the name of item to be displayed in intellisense drop down.
        /// </summary>
        [XmlIgnore]
        public override string Name
        {
            get { return this.variableName; }
        }
        #endregion override public properties

        #region private members
        /// <summary>
        /// Name of the variable.
        /// </summary>
        private string variableName;

        /// <summary>
        /// Scope where variable is declared.
        /// </summary>
        private Scope varScope;

        /// <summary>
        /// End line number of the variable declaration.
        /// </summary>
        private int stopIndex;

        /// <summary>
        /// Start line number of the variable declaration.
        /// </summary>
        private int startIndex;

        /// <summary>
        /// True if variable supports dot intellisense.
        /// </summary>
        private bool dotSupport;

        /// <summary>
        /// Type of object represetned by variable.
        /// </summary>
        private string variableType;
        #endregion private members
    }
}
