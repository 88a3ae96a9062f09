/*
 * Holds an arc-scan step as a plain record: a shape label fixed at construction, a digital type
 * string and a port value, all exposed through read-write properties. AddShapeFromExtentionDLL
 * adds nothing to the collection it is given.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;

namespace ScanMaster.ViewModel.WinMarkProConverter.NDLLib
{
    class ArcScan : IShape
    {
        #region Variable Declaration

        string shape;
        int port_Value;
        string digital_Type;

        #endregion Variable Declaration

        #region Constructor

        public ArcScan(string digital_Type, int port_Value)
        {
            // Shape is set to the fixed label "ArcScan" here, but the public setter can still
            // replace it later.
            this.Shape = "ArcScan";
            this.digital_Type = digital_Type;
            this.port_Value = port_Value;
        }

        #endregion Constructor

        public string Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        public string Digital_Type
        {
            get { return digital_Type; }
            set { digital_Type = value; }
        }

        public int Port_Value
        {
            get { return port_Value; }
            set { port_Value = value; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        { }
    }
}
