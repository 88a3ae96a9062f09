/*
 * Turns an archived 2D barcode record into a barcode description. ReadEntity reads the corner
 * points with Y negated, then the rotation, inverted and quiet-zone integers. It takes Height from
 * points 0 and 3, picks the location corner from the rotation, reads the property list, and sets
 * Angle to the negated rotation. SaveProperties sets text, style, inversion, quiet zone and QR
 * options from name/value strings and passes every other key to TextAndBarcodeProperties.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter.BarcodeHatchPattern;
using WinMarkProConverter.Variables;

namespace WinMarkProConverter
{
    class TwoDBarcodeEntity : BaseMarkEntity, ICommand
    {
        /// <summary>
        /// Raw archive values. Is_Invert and Is_Enable_Quiet_Zone are set by SaveProperties, not
        /// from these fields.
        /// </summary>
        int _m_iRotation;
        int _m_bInverted;
        int _m_bQuietZone;
        List<Point3D> listPoint3D;

        LaserProperties laserProp;

        public TwoDBarcodeEntity()
        {
            listPoint3D = new List<Point3D>();
            Angle = 0;
            Is_Flip_Horizontally = false;
            Is_Flip_Vertically = false;
            Is_Enable_Quiet_Zone = false;
            Is_Invert = false;
            laserProp = new LaserProperties();
        }

        public string Shape { get { return "barcode"; } }
        public float Angle { get; private set; }
        public bool Is_Flip_Horizontally { get; private set; }
        public bool Is_Flip_Vertically { get; private set; }
        public List<float> Location { get; set; }
        public string Text { get; private set; }
        public float Height { get; private set; }
        public bool Is_Invert { get; private set; }
        public bool Is_Enable_Quiet_Zone { get; private set; }
        public MarkingOrder Marking_Order { get; private set; }

        /// <summary>
        /// Returns a new default pattern on every read, so changes made to a returned object are
        /// not kept.
        /// </summary>
        public IBarcodeHatchPattern Hatch_Pattern
        {
            get { return new BarcodeLineHatchPattern(); }
        }
        #region TwoDCode
        public int ErrorCorrectionMode { get; private set; }
        public int DataInputMode { get; private set; }
        public TwoDBarCode TwoDBarCodeStyle { get; private set; }
        #endregion

        public LaserProperties Laser_Properties
        {
            get { return laserProp; }
        }

        public MagicNumber CommandType
        {
            get { return MagicNumber.Barcode2DMagicNumber; }
        }

        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            int subVersion = ReadSubVersion(ar, MagicNumber.Barcode2DMagicNumber);
            int size;
            ar.Read(out size);
            float x, y, z;

            switch (subVersion)
            {
                case 1:
                case 2:
                case 3:
                    // Sub-versions 1 and 2 store X/Y pairs and 3 adds Z. Other sub-versions read
                    // nothing after the count and leave Height and Location unset.
                    for (int j = 0; j < size; j++)
                    {
                        ar.Read(out x);
                        ar.Read(out y);
                        if (subVersion >= 3)
                        {
                            ar.Read(out z);
                            listPoint3D.Add(new Point3D(x, -y, z));
                        }
                        else
                            listPoint3D.Add(new Point3D(x, -y, 0));
                    }
                    ar.Read(out _m_iRotation);
                    ar.Read(out _m_bInverted);
                    ar.Read(out _m_bQuietZone);
                    // Height uses points 0 and 3 whatever the rotation is.
                    Height = (float)System.Math.Abs(listPoint3D[0].Y - listPoint3D[3].Y);
                    // Rotation 0 uses point 3. Otherwise rotation / 90 - 1 picks the corner, so
                    // 90, 180 and 270 give points 0, 1 and 2.
                    if (_m_iRotation == 0)
                    {
                        Location = new List<float>() { listPoint3D[3].X, listPoint3D[3].Y, listPoint3D[3].Z };
                    }
                    else
                    {
                        int index = _m_iRotation / 90 - 1;
                        Location = new List<float>() { listPoint3D[index].X, listPoint3D[index].Y, listPoint3D[index].Z };
                    }
                    break;
                default:
                    break;
            }
            ReadPropertyList(ar, _iCommand, laserProp, ref commonProp);
            // Rotation 90 becomes Angle -90, the same sign flip the point reads apply to Y.
            Angle = -_m_iRotation;
        }

        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "2DBarcodeText":
                    // Null or empty text becomes "0000".
                    if (string.IsNullOrEmpty(strValue))
                    {
                        Text = "0000";
                    }
                    else
                    {
                        Text = strValue;
                    }
                    break;
                case "2DBarcodeFixedCellSize":
                    break;
                case "2DBarcodeCellSize":
                    break;
                case "2DBarcodeQuietZone":
                    Is_Enable_Quiet_Zone = Convert.ToBoolean(Convert.ToInt16(strValue));
                    break;
                case "2DBarcodeInverted":
                    Is_Invert = Convert.ToBoolean(Convert.ToInt16(strValue));
                    break;
                case "2DBarcodeBitmap":
                    break;
                case "2DBarcodeCircleRadius":
                    break;
                case "2DBarcodeStyle":
                    TwoDBarCodeStyle = (TwoDBarCode)Convert.ToInt16(strValue);
                    break;
                case "2DBarcodeShape":
                    break;
                #region New
                // QR and MicroQR error levels share one property.
                case "MicroQRErrorCorrectionLevel":
                case "QRErrorCorrectionLevel":
                    ErrorCorrectionMode = Convert.ToInt16(strValue);
                    break;
                case "QRDataInputMode":
                    DataInputMode = Convert.ToInt16(strValue);
                    break;
                #endregion
                default:
                    // Only keys with no case reach this call; keys whose case holds just a break
                    // are ignored.
                    this.TextAndBarcodeProperties(strProp, strValue);
                    break;
            }
        }
        public TwoDBarcodeEntity DeepCopy()
        {
            // Only Location gets a new list, while points and laser settings stay shared. Location
            // is null when the sub-version was not 1 to 3, and the List copy constructor throws on
            // null.
            TwoDBarcodeEntity clone = (TwoDBarcodeEntity)this.MemberwiseClone();
            clone.Location = new List<float>(this.Location);
            return clone;
        }
        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }
    }
}
