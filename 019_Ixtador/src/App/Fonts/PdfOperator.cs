using System;
using System.Collections.Generic;
using System.Collections;
using Ixtador.Conversion.Files.Readers.PS;

namespace App.Fonts
{
    /// <summary>
    /// Holds information about the usage of a specific <see cref="OperatorType"/>
    /// </summary>
    internal sealed class PdfOperator
    {
        #region Members
        private OperatorType _operatorType;
        private IList<string> _parameterList;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOperator"/> class.
        /// </summary>
        public PdfOperator()
        {
            // Both constructors create the list, so ParameterList is never null and callers can
            // add to it at once.
            _parameterList = new List<string>();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOperator"/> class.
        /// </summary>
        /// <param name="opType">Type of the op.</param>
        public PdfOperator(OperatorType opType)
        {
            // The parameterless constructor leaves the operator type at the enum's default value.
            _operatorType = opType;
            _parameterList = new List<string>();
        }

        /// <summary>
        /// Gets the type of the operator.
        /// </summary>
        /// <value>The type of the operator.</value>
        public OperatorType OperatorType
        {
            get
            {
                return _operatorType;
            }
        }

        /// <summary>
        /// Gets the parameters list.
        /// </summary>
        /// <value>The parameter list.</value>
        public IList<string> ParameterList
        {
            get
            {
                return _parameterList;
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            // Only the number of parameters is reported, labelled "Calls". There is no separator
            // between "Operator Type" and the type name.
            return "Operator Type" + _operatorType.ToString() + " Calls:" + _parameterList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
