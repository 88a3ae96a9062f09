namespace ScriptEditor.Intellisense
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for data of type function for scan script intellisense. It shows intellisense when typed in
    /// in the script editor window.
    /// </summary>
    public class ScanScriptFunction : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of ScanScriptFunction class.
        /// </summary>
        public ScanScriptFunction()
            : base()
		{
			// Both collections start empty.
			this.functionOverloads = new Collection<ScanScriptFunctionOverload>();
            this.descriptions = new Collection<Description>();
		}
		#endregion constructor

		#region public properties
        /// <summary>
        /// Gets or sets the descriptions.
        /// </summary>
        public Collection<Description> Descriptions
        {
            get
            {
                return this.descriptions;
            }

            set
            {
                this.descriptions = value;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                // The text is chosen from the per-language list by the helper at each read.
                return ScriptIntellisenseHelper.GetDescriptionOfUniqueLanguage(this.descriptions);
            }
        }

		/// <summary>
		/// Gets or sets the Function Overloads.
		/// </summary>
        public Collection<ScanScriptFunctionOverload> FunctionOverloads
		{
			get
			{
				return this.functionOverloads;
			}

			set
			{
				this.functionOverloads = value;
			}
		}

		/// <summary>
		/// Gets or sets the image key.
		/// </summary>
        public ImageType ImageKey
		{
			get
			{
                return this.imageKey;
			}

			set
			{
                this.imageKey = value;
			}
		}

        /// <summary>
        /// Gets or sets HelpLink associated with this item.
        /// </summary>
        public string HelpLink
        {
            get
            {
                return this.helpLink;
            }

            set
            {
                this.helpLink = value;
            }
        }
		#endregion public properties

		#region internal methods
        /// <summary>
        /// Method to return data meant for intellisense drop down list when it is a function overload.
        /// </summary>
        /// <returns>data for intellisense</returns>
        internal Collection<CodeCompletionItemInsightData> GetFunctionOverloadInsightData()
        {
            Collection<CodeCompletionItemInsightData> insightData = new Collection<CodeCompletionItemInsightData>();
            foreach (ScanScriptFunctionOverload functionData in this.functionOverloads)
            {
                // Each overload is named with the function's current Name, so rename the function
                // before asking for insight.
                insightData.Add(functionData.GetOverloadInsightData(this.Name));
            }

            return insightData;
        }

        /// <summary>
        /// Method to return data meant for intellisense drop down list when it is a function overload with parent namespace.
        /// </summary>
        /// <param name="parentNamespace">parent namespace</param>
        /// <returns>data for intellisense</returns>
        internal Collection<CodeCompletionItemInsightData> GetFunctionOverloadInsightData(string parentNamespace)
        {
            Collection<CodeCompletionItemInsightData> insightData = new Collection<CodeCompletionItemInsightData>();
            foreach (ScanScriptFunctionOverload functionData in this.functionOverloads)
            {
                // The parent namespace is passed on so that the hint shows the qualified call.
                insightData.Add(functionData.GetOverloadInsightData(this.Name, parentNamespace));
            }

            return insightData;
        }

        /// <summary>
        /// Gets the default index of overload in case more than 1 overload exists and no overload is defined.
        /// </summary>
        /// <param name="argCount">number of arguments.</param>
        /// <returns>index of overload matching.</returns>
        internal int GetDefaultOverloadNumber(int argCount)
        {
            // The search starts from the last overload, so on a tie the earliest overload with the
            // smallest gap wins, and the last overload wins only when nothing beats it.
            var defaultOverload = this.functionOverloads.Count - 1;
            for (int index = 0; index < this.functionOverloads.Count; index++)
            {
                // The gap is the absolute difference in parameter count. With overloads of 0, 2
                // and 3 parameters and argCount 1, the gaps are 1, 1 and 2, so index 0 is chosen.
                if (Math.Abs(this.functionOverloads[index].ParameterList.Count - argCount) <
                        Math.Abs(this.functionOverloads[defaultOverload].ParameterList.Count - argCount))
                {
                    defaultOverload = index;
                }
            }

            // With no overloads this returns -1, the same value callers use for "not found".
            return defaultOverload;
        }

        /// <summary>
        /// Gets the function description.
        /// </summary>
        /// <returns>description.</returns>
        internal string GetFunctionDescription()
        {
            // A function with no overloads gives an empty description instead of throwing.
            if (this.functionOverloads != null && this.functionOverloads.Count > 0)
            {

                if (this.functionOverloads.Count > 1)
                {
                    // The signature shown is always overload 0; the count after it leaves that one
                    // out, so three overloads show "+2 overloads".
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1}) (+{3} overloads)\n{2}", this.Name, this.functionOverloads[0].GetArgumentString(), this.Description, this.functionOverloads.Count - 1);
                }

                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}({1})\n{2}", this.Name, this.functionOverloads[0].GetArgumentString(), this.Description);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the function description.
        /// </summary>
        /// <param name="parentName">Name of the parent.</param>
        /// <returns>Description.</returns>
        internal string GetFunctionDescription(string parentName)
        {
            if (this.functionOverloads != null && this.functionOverloads.Count > 0)
            {

                if (this.functionOverloads.Count > 1)
                {
                    // Same layout as the form without a parent, with the parent name and a dot
                    // before the function name.
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}({2}) (+{4} overloads)\n{3}", parentName, this.Name, this.functionOverloads[0].GetArgumentString(), this.Description, this.functionOverloads.Count - 1);
                }

                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}({2})\n{3}", parentName, this.Name, this.functionOverloads[0].GetArgumentString(), this.Description);
            }

            return string.Empty;
        }

        /// <summary>
        /// Method to return the return types of the first overload of the function. If there are no overloads null is returned.
        /// </summary>
        /// <returns>retruns the return array.</returns>
        internal Collection<string> GetReturnTypes()
        {
            bool overloadsDifferInReturnType = false;

            // With no overloads this returns null, not an empty collection.
            if ((this.functionOverloads != null) && (this.functionOverloads.Count > 0))
            {
                Collection<string> returnType = this.functionOverloads[0].ReturnTypes;
                // The loop records whether the overloads disagree on return types, but the result
                // is not used: overload 0's list is returned either way.
                foreach (ScanScriptFunctionOverload overload in this.functionOverloads)
                {
                    if (overload.ReturnTypes.Count == returnType.Count)
                    {
                        for (int index = 0; index < overload.ReturnTypes.Count; index++)
                        {
                            // Return types are compared position by position, ignoring case.
                            if (string.Compare(overload.ReturnTypes[index], returnType[index], StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                overloadsDifferInReturnType = true;
                                break;
                            }
                        }

                        if (overloadsDifferInReturnType)
                        {
                            break;
                        }
                    }
                    else
                    {
                        overloadsDifferInReturnType = true;
                        break;
                    }
                }

                return returnType;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Changes the name of the function.
        /// </summary>
        /// <param name="newName">The new name.</param>
        internal void ChangeFunctionName(string newName)
        {
            // The name is pushed down into every overload, so the insight hints built later carry
            // the new name.
            this.Name = newName;
            foreach (var overload in this.functionOverloads)
            {
                overload.ChangeFunctionName(newName);
            }
        }

        #endregion internal methods

        #region override public methods
        /// <summary>
        /// Method to return data meant for intellisense drop down list.
        /// </summary>
        /// <param name="args">extra arguments.</param>
        /// <param name="parentDataBlockSet">parent data set.</param>
        /// <returns>data to be shown in intellisense dropdown.</returns>
        public override IEnumerable<CodeCompletionData> GetCompletionData(object args, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // With a single overload or no arguments, overload 0 and its first return type are
            // used; with no overloads or no return types the list is empty.
            if (this.functionOverloads.Count == 1 || args == null)
            {
                if (this.functionOverloads.Count == 0 || this.functionOverloads[0].ReturnTypes.Count == 0)
                {
                    return new Collection<CodeCompletionData>();
                }

                return GetCompletionDataForReturnType(this.functionOverloads[0].ReturnTypes[0], parentDataBlockSet);
            }
            else
            {
                // When args is given and there are several overloads, it must be a string array;
                // any other type makes this cast throw.
                string[] parameters = (string[])args;
                foreach (ScanScriptFunctionOverload overload in this.functionOverloads)
                {
                    // The first overload whose parameter count equals the number of arguments
                    // wins; types are not compared.
                    if (overload.ParameterList.Count == parameters.Length)
                    {
                        return overload.ReturnTypes.Count > 0 ? GetCompletionDataForReturnType(overload.ReturnTypes[0], parentDataBlockSet) : new Collection<CodeCompletionData>();
                    }
                }
            }

            // When no overload has a matching parameter count, the list is empty.
            return new Collection<CodeCompletionData>();
        }
        #endregion override public methods

        #region override public properties
        /// <summary>
        /// Gets or sets the entity type.
        /// </summary>
        [XmlIgnore]
        public override CodeCompletionDataProviderType EntityType
        {
            get { return CodeCompletionDataProviderType.Function; }
        }
        #endregion override public properties

        #region public methods
        /// <summary>
        /// Creates the deep copy.
        /// </summary>
        /// <returns>deep copied object.</returns>
        public ScanScriptFunction DeepCopy()
        {
            ScanScriptFunction copiedFunction = new ScanScriptFunction();
            copiedFunction.Name = this.Name;
            copiedFunction.ImageKey = this.imageKey;
            // A null help link becomes an empty string in the copy.
            copiedFunction.HelpLink = string.IsNullOrEmpty(this.helpLink) ? string.Empty : string.Copy(this.helpLink);
            foreach (Description desc in this.descriptions)
            {
                // Descriptions and overloads are copied one by one, so editing the copy does not
                // change this function.
                copiedFunction.Descriptions.Add(desc.DeepCopy());
            }

            foreach (var overload in this.FunctionOverloads)
            {
                copiedFunction.FunctionOverloads.Add(overload.DeepCopy());
            }

            return copiedFunction;
        }
        #endregion public methods

        #region helper methods
        /// <summary>
        /// Gets the completion data for return type.
        /// </summary>
        /// <param name="returnType">Type of the return.</param>
        /// <param name="dataBlocks">The data set.</param>
        /// <returns>completion data.</returns>
        private static IEnumerable<CodeCompletionData> GetCompletionDataForReturnType(string returnType, Collection<IntellisenseDataBlock> dataBlocks)
        {
            foreach (IntellisenseDataBlock dataBlock in dataBlocks)
            {
                foreach (ScanScriptObject scanScriptObject in dataBlock.ObjectSet)
                {
                    // A return type is resolved only against objects, by name and ignoring case,
                    // taking the first match over all blocks.
                    if (string.Compare(scanScriptObject.Name, returnType, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return scanScriptObject.GetCompletionData();
                    }
                }
            }

            return new Collection<CodeCompletionData>();
        }
        #endregion helper methods

        #region private members
        /// <summary>
        /// List of descriptions.
        /// </summary>
        private Collection<Description> descriptions;

        /// <summary>
		/// Function overload Set.
		/// </summary>
        private Collection<ScanScriptFunctionOverload> functionOverloads;

        /// <summary>
		/// Image type.
		/// </summary>
        private ImageType imageKey;

        /// <summary>
        /// HelpLink associated with this item.
        /// </summary>
        private string helpLink;
        #endregion private members
    }
}
