/*
 * An IShape record of a digital output write. The constructor fixes Shape to "WriteDigital" and
 * stores the output type name and the integer port value, both settable later.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;

namespace WinMarkProConverter.WriteDigital
{
    class WriteDigitalIO :IShape
    {
        #region:- Constructors
        public WriteDigitalIO(string digitalType, int portValue)
        {
            this.Shape = "WriteDigital";
            this.Digital_Type = digitalType;
            this.Port_Value = portValue;
        }
        #endregion
        #region:- Properties

        public string Shape
        {
            get;
            set;
        }

        public string Digital_Type
        {
            get;
            set;
        }

        /// <summary>
        /// Port_Value is kept as passed; no range check is made here.
        /// </summary>
        public int Port_Value
        {
            get;
            set;
        }
        #endregion

        #region Methods

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            
        }

        #endregion

    }
}
