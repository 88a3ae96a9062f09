using System;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// The boundary class for Drill Encoding and Format Information.
    /// </summary>
    public class DrillFileDataFormatInfo
    {
        //Coordinate values can have up to 2 integer digits and 4 decimal digits.
        private Int32 _integerPart;
        /// <summary>
        /// The decimal digit count is fixed in the constructor and can be changed through the
        /// property.
        /// </summary>
        private Int32 _decimalPart;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrillFileDataFormatInfo"/> class.
        /// </summary>
        public DrillFileDataFormatInfo()
        {
            // The defaults are 2 integer digits and 4 decimal digits, which allows values up to
            // 99.9999. For example, 12.3456 fits this format.
            IntegerPart = 2;
            DecimalPart = 4;
        }

        /// <summary>
        /// Gets or sets the integer part.
        /// </summary>
        /// <value>
        /// The integer part.
        /// </value>
        public Int32 IntegerPart
        {
            get
            {
                return this._integerPart;
            }
            set
            {
                this._integerPart = value;
            }
        }

        /// <summary>
        /// Gets or sets the decimal part.
        /// </summary>
        /// <value>
        /// The decimal part.
        /// </value>
        public Int32 DecimalPart
        {
            get
            {
                return this._decimalPart;
            }
            set
            {
                this._decimalPart = value;
            }
        }
    }
}
