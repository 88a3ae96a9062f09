/*
 * Represents a content-stream operator, with its operands kept as raw strings. The parameterless
 * constructor leaves the type at the enum's default value. ToString gives a debugging form showing
 * the type and operand count, such as "<T> nOperands = 2".
 */
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfOperator
    {
        private OperatorType typeOfOperator;
        private IList<string> operandsList;
		public OperatorType TypeOfOperator
		{ get { return typeOfOperator; } }
		public IList<string> OperandsList
		{ get { return operandsList; } }
        
		public PdfOperator()
        {
            operandsList = new List<string>();
        } 
        public PdfOperator(OperatorType typeOfOperator)
        {
            this.typeOfOperator = typeOfOperator;
            operandsList = new List<string>();
        }

        public override string ToString()
        {
            return "<" + typeOfOperator.ToString() + "> nOperands = " + operandsList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    } 
}
