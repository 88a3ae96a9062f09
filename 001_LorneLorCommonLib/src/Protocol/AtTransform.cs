/*
 * Three transform messages share one pattern. Each writer class inherits its fields from a Reader
 * class whose byte constructor decodes the fixed-size packet that the writer's ToBytes produces.
 * Each writer's FromXML parses a Data/Msg envelope whose first text node holds the values.
 * AtTransform carries four floats, AtRTTransform2D carries an id plus an angle and two offsets,
 * and AtRTTransformMatrix carries an id plus four matrix floats and two offsets. XML numbers are
 * parsed with an en-US culture after commas are turned into dots, and any exception during parsing
 * becomes a false result with a message.
 */
using System;
using System.Text;
using System.Globalization;

namespace LorneLor.CommonLib.Protocol
    {
    /// <summary>
    /// Writer for the four-float transform message. The values live in AtTransformReader's m00,
    /// m01, m10 and m11 properties, so a fresh instance starts from 1, 0, 0, 1.
    /// </summary>
    public class AtTransform : AtTransformReader
        {
        /// <summary>
        /// A fixed en-US culture with user overrides disabled, so parsing always expects '.' as the
        /// decimal separator, whatever the machine's regional settings are.
        /// </summary>
        private CultureInfo usCulture;

        public AtTransform()
            {
            usCulture = new CultureInfo("en-US", false);
            }

        /// <summary>
        /// Layout: ID 1121, then m00, m01, m10 and m11 as 4-byte floats, 20 bytes in all. These are
        /// the same offsets AtTransformReader's byte constructor reads.
        /// </summary>
        public byte[] ToBytes()
            {
            byte[] bytesM00 = BitConverter.GetBytes(m00);
            byte[] bytesM01 = BitConverter.GetBytes(m01);
            byte[] bytesM10 = BitConverter.GetBytes(m10);
            byte[] bytesM11 = BitConverter.GetBytes(m11);

            // 4 bytes for the ID plus 4 for each float, since BitConverter.GetBytes on a float
            // returns 4 bytes.
            byte[] bytesData = new byte[4 + bytesM00.Length + bytesM01.Length + bytesM10.Length + bytesM11.Length];

            int iIndex = 0;
            Array.Copy(BitConverter.GetBytes(AtTransformReader.ID), 0, bytesData, iIndex, 4); iIndex += 4;
            Array.Copy(bytesM00, 0, bytesData, iIndex, bytesM00.Length); iIndex += bytesM00.Length;
            Array.Copy(bytesM01, 0, bytesData, iIndex, bytesM01.Length); iIndex += bytesM01.Length;
            Array.Copy(bytesM10, 0, bytesData, iIndex, bytesM10.Length); iIndex += bytesM10.Length;
            Array.Copy(bytesM11, 0, bytesData, iIndex, bytesM11.Length); iIndex += bytesM11.Length;

            return bytesData;
            }

        /// <summary>
        /// Returns false with strErrorMsg set for a wrong parameter count or any caught exception,
        /// and false with an empty message for a mismatching Data type or Msg id. When the
        /// SetTransform Msg is found, the four fields are overwritten from the first text node
        /// after it. If an end tag comes first, or no Msg appears at all, the fields keep their
        /// values and true is returned.
        /// </summary>
        public bool FromXML(string pstrData, out string strErrorMsg)
            {

            // Set before anything can fail, so every return path leaves the out parameter with a
            // value.
            strErrorMsg = "";
            System.IO.StringReader str = new System.IO.StringReader(pstrData);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(str);
            // A null resolver keeps the reader from fetching external resources, such as DTDs,
            // that the input refers to.
            xmlReader.XmlResolver = null;
            string[] sParams;

            try
                {
                bool bFoundXmlNode = false;

                bool bInz = xmlReader.Read();
                while (bInz)
                    {
                    if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                        if (xmlReader.Name.CompareTo("Data") == 0)
                            {
                            if (xmlReader.GetAttribute("type").CompareTo("ServiceData") == 0)
                                {
                                bInz = xmlReader.Read();
                                continue;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        else if (xmlReader.Name.CompareTo("Msg") == 0)
                            {
                            // Any other Msg id means the XML belongs to a different message.
                            if (xmlReader.GetAttribute("id").CompareTo("SetTransform") == 0)
                                {
                                bFoundXmlNode = true;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        // Only a matching Msg sets the flag, so this block runs on that element
                        // and then the outer loop is left.
                        if (bFoundXmlNode)
                            {
                            sParams = null;
                            // Reads forward from the Msg start tag. Whitespace and child start
                            // tags are neither Text nor EndElement, so they are passed over, and
                            // the values may sit directly in Msg or inside a child element.
                            while (xmlReader.Read())
                                {
                                if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
                                    {
                                    XmlHelper.getElementParams(ref sParams, xmlReader.Value, 4);
                                    // Exactly four values are required, so three or five both fail
                                    // here.
                                    if (4 != sParams.Length)
                                        {
                                        strErrorMsg = "Invalid number of parameters expecting 4.";
                                        return false;
                                        }

                                    // Convert string to float using always english decimal separator, to account for 
                                    // the case where OS running the client has defined a different decimal separator
                                    m00 = (float)Convert.ToDouble(sParams[0].Replace(',', '.'), usCulture);
                                    // Example: "0,5" becomes "0.5" and parses to 0.5f, while a
                                    // value already written with '.' is unchanged. If a later
                                    // value fails to parse, the earlier properties already hold
                                    // their new values when the catch returns false.
                                    m01 = (float)Convert.ToDouble(sParams[1].Replace(',', '.'), usCulture);
                                    m10 = (float)Convert.ToDouble(sParams[2].Replace(',', '.'), usCulture);
                                    m11 = (float)Convert.ToDouble(sParams[3].Replace(',', '.'), usCulture);
                                    // Only the first text node is used, and any later text in the
                                    // message is ignored.
                                    break;
                                    }
                                else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
                                    {
                                    // An end tag before any text means no values were supplied, so
                                    // the fields stay as they were and the method still returns
                                    // true.
                                    break;
                                    }
                                }
                            // The outer loop is left as soon as the matching Msg has been handled.
                            break;
                            }
                        }
                    bInz = xmlReader.Read();
                    }

                xmlReader.Close();
                str.Close();

                return true;
                }
            catch (System.Exception Ex)
                {
                // This catches XML syntax errors as well as number format and overflow errors, and
                // passes the exception message back in strErrorMsg.
                strErrorMsg = string.Format("Session.sendPriority.Transform Data convert error - Exception =  {0}", Ex.Message);
                xmlReader.Close();
                str.Close();
                return false;
                }
            }
        }

    /// <summary>
    /// Writer for the 2D transform message: a transform id plus an angle and x and y offsets,
    /// stored in AtRTTransform2DReader, where id defaults to 1.
    /// </summary>
    public class AtRTTransform2D : AtRTTransform2DReader
        {
        private CultureInfo usCulture;

        public AtRTTransform2D()
            {
            usCulture = new CultureInfo("en-US", false);
            }

        /// <summary>
        /// Layout: ID 1126, then id as a 4-byte uint and Angle, Dx and Dy as 4-byte floats, 20
        /// bytes in all. This is the order AtRTTransform2DReader's byte constructor reads.
        /// </summary>
        public byte[] ToBytes()
            {
            // this.id is the per-instance transform id. It is distinct from the static message ID
            // written first.
            byte[] bytesID = BitConverter.GetBytes(this.id);
            byte[] bytesAngle = BitConverter.GetBytes(this.Angle);
            byte[] bytesDx = BitConverter.GetBytes(this.Dx);
            byte[] bytesDy = BitConverter.GetBytes(this.Dy);

            byte[] bytesData = new byte[4 + bytesID.Length + bytesAngle.Length + bytesDx.Length + bytesDy.Length];

            int iIndex = 0;
            Array.Copy(BitConverter.GetBytes(AtRTTransform2DReader.ID), 0, bytesData, iIndex, 4); iIndex += 4;
            Array.Copy(bytesID, 0, bytesData, iIndex, bytesID.Length); iIndex += bytesID.Length;
            Array.Copy(bytesAngle, 0, bytesData, iIndex, bytesAngle.Length); iIndex += bytesAngle.Length;
            Array.Copy(bytesDx, 0, bytesData, iIndex, bytesDx.Length); iIndex += bytesDx.Length;
            Array.Copy(bytesDy, 0, bytesData, iIndex, bytesDy.Length); iIndex += bytesDy.Length;

            return bytesData;
            }

        /// <summary>
        /// Expects the SetRTJobTransform2D Msg with four values in its first text node, in the
        /// order id, angle, dx, dy. On a bad count, a bad id or an exception it returns false with
        /// a message, and on an envelope mismatch it returns false with an empty message.
        /// </summary>
        public bool FromXML(string pstrData, out string strErrorMsg)
            {

            strErrorMsg = "";
            System.IO.StringReader str = new System.IO.StringReader(pstrData);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(str);
            xmlReader.XmlResolver = null;
            string[] sParams;

            try
                {
                bool bFoundXmlNode = false;

                bool bInz = xmlReader.Read();
                while (bInz)
                    {
                    if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                        if (xmlReader.Name.CompareTo("Data") == 0)
                            {
                            if (xmlReader.GetAttribute("type").CompareTo("ServiceData") == 0)
                                {
                                bInz = xmlReader.Read();
                                continue;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        else if (xmlReader.Name.CompareTo("Msg") == 0)
                            {
                            if (xmlReader.GetAttribute("id").CompareTo("SetRTJobTransform2D") == 0)
                                {
                                bFoundXmlNode = true;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        if (bFoundXmlNode)
                            {
                            sParams = null;
                            while (xmlReader.Read())
                                {
                                if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
                                    {
                                    XmlHelper.getElementParams(ref sParams, xmlReader.Value, 5);
                                    // Exactly four entries are accepted.
                                    if (4 != sParams.Length)
                                        {
                                        strErrorMsg = "Invalid number of parameters expecting 4.";
                                        return false;
                                        }
                                    // Non-numeric or negative text throws here and ends in the
                                    // catch branch. A value that parses is stored before the range
                                    // check, so a rejected id such as 3 remains in the id
                                    // property.
                                    id = Convert.ToUInt32(sParams[0]);
                                    // Only transform ids 1 and 2 pass.
                                    if ((id < 1) || (id > 2))
                                        {
                                        strErrorMsg = "Invalid transform id expecting 1 or 2.";
                                        return false;
                                        }

                                    // Convert string to float using always english decimal separator, to account for 
                                    // the case where OS running the client has defined a different decimal separator
                                    Angle = Convert.ToSingle(sParams[1].Replace(',', '.'), usCulture);
                                    // Uses the same conversion as Angle, so "-1,25" is read as
                                    // -1.25f.
                                    Dx = Convert.ToSingle(sParams[2].Replace(',', '.'), usCulture);
                                    Dy = Convert.ToSingle(sParams[3].Replace(',', '.'), usCulture);
                                    break;
                                    }
                                else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
                                    {
                                    break;
                                    }
                                }
                            break;
                            }
                        }
                    bInz = xmlReader.Read();
                    }

                xmlReader.Close();
                str.Close();

                return true;
                }
            catch (System.Exception Ex)
                {
                strErrorMsg = string.Format("Session.sendPriority.RTTransform2D Data convert error - Exception =  {0}", Ex.Message);
                xmlReader.Close();
                str.Close();
                return false;
                }
            }
        }

    /// <summary>
    /// Writer for the matrix transform message: a transform id, the four matrix floats M00 to M11,
    /// and the offsets Dx and Dy, all stored in AtRTTransformMatrixReader.
    /// </summary>
    public class AtRTTransformMatrix : AtRTTransformMatrixReader
        {
        private CultureInfo usCulture;

        public AtRTTransformMatrix()
            {
            usCulture = new CultureInfo("en-US", false);
            }

        /// <summary>
        /// Layout: ID 1136, id as a 4-byte uint, then M00, M01, M10, M11, Dx and Dy as 4-byte
        /// floats, so 4 + 4 + 6 × 4 = 32 bytes. AtRTTransformMatrixReader reads them back at the
        /// same offsets.
        /// </summary>
        public byte[] ToBytes()
            {
            byte[] bytesID = BitConverter.GetBytes(id);
            byte[] bytesM00 = BitConverter.GetBytes(M00);
            byte[] bytesM01 = BitConverter.GetBytes(M01);
            byte[] bytesM10 = BitConverter.GetBytes(M10);
            byte[] bytesM11 = BitConverter.GetBytes(M11);
            byte[] bytesDx = BitConverter.GetBytes(Dx);
            byte[] bytesDy = BitConverter.GetBytes(Dy);

            byte[] bytesData = new byte[4 + bytesID.Length + bytesM00.Length + bytesM01.Length + bytesM10.Length
                                           + bytesM11.Length + bytesDx.Length + bytesDy.Length];

            int iIndex = 0;
            Array.Copy(BitConverter.GetBytes(AtRTTransformMatrixReader.ID), 0, bytesData, iIndex, 4); iIndex += 4;
            Array.Copy(bytesID, 0, bytesData, iIndex, bytesID.Length); iIndex += bytesID.Length;
            Array.Copy(bytesM00, 0, bytesData, iIndex, bytesM00.Length); iIndex += bytesM00.Length;
            Array.Copy(bytesM01, 0, bytesData, iIndex, bytesM01.Length); iIndex += bytesM01.Length;
            Array.Copy(bytesM10, 0, bytesData, iIndex, bytesM10.Length); iIndex += bytesM10.Length;
            Array.Copy(bytesM11, 0, bytesData, iIndex, bytesM11.Length); iIndex += bytesM11.Length;
            Array.Copy(bytesDx, 0, bytesData, iIndex, bytesDx.Length); iIndex += bytesDx.Length;
            Array.Copy(bytesDy, 0, bytesData, iIndex, bytesDy.Length); iIndex += bytesDy.Length;

            return bytesData;
            }

        /// <summary>
        /// Expects the SetRTJobTransformMatrix Msg with seven values, in the order id, M00, M01,
        /// M10, M11, Dx, Dy. Failure handling matches the 2D parser, including the check that id is
        /// 1 or 2.
        /// </summary>
        public bool FromXML(string pstrData, out string strErrorMsg)
            {

            strErrorMsg = "";
            System.IO.StringReader str = new System.IO.StringReader(pstrData);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(str);
            xmlReader.XmlResolver = null;
            string[] sParams;

            try
                {
                bool bFoundXmlNode = false;

                bool bInz = xmlReader.Read();
                while (bInz)
                    {
                    if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                        if (xmlReader.Name.CompareTo("Data") == 0)
                            {
                            if (xmlReader.GetAttribute("type").CompareTo("ServiceData") == 0)
                                {
                                bInz = xmlReader.Read();
                                continue;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        else if (xmlReader.Name.CompareTo("Msg") == 0)
                            {
                            if (xmlReader.GetAttribute("id").CompareTo("SetRTJobTransformMatrix") == 0)
                                {
                                bFoundXmlNode = true;
                                }
                            else
                                {
                                xmlReader.Close();
                                str.Close();
                                return false;
                                }
                            }
                        if (bFoundXmlNode)
                            {
                            sParams = null;
                            while (xmlReader.Read())
                                {
                                if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
                                    {
                                    // The same first-text-node rule applies as in the other two
                                    // parsers.
                                    XmlHelper.getElementParams(ref sParams, xmlReader.Value, 7);
                                    // Exactly seven values are needed, so six or eight are
                                    // rejected with this message.
                                    if (7 != sParams.Length)
                                        {
                                        strErrorMsg = "Invalid number of parameters expecting 7.";
                                        return false;
                                        }
                                    // As with the 2D message, a parsed id is stored even when the
                                    // range check below then rejects it.
                                    id = Convert.ToUInt32(sParams[0]);
                                    if ((id < 1) || (id > 2))
                                        {
                                        strErrorMsg = "Invalid transform id expecting 1 or 2.";
                                        return false;
                                        }

                                    // Convert string to float using always english decimal separator, to account for 
                                    // the case where OS running the client has defined a different decimal separator
                                    M00 = Convert.ToSingle(sParams[1].Replace(',', '.'), usCulture);
                                    // If this or a later value fails to parse, M00 and any values
                                    // before it keep their new contents.
                                    M01 = Convert.ToSingle(sParams[2].Replace(',', '.'), usCulture);
                                    M10 = Convert.ToSingle(sParams[3].Replace(',', '.'), usCulture);
                                    M11 = Convert.ToSingle(sParams[4].Replace(',', '.'), usCulture);
                                    Dx = Convert.ToSingle(sParams[5].Replace(',', '.'), usCulture);
                                    Dy = Convert.ToSingle(sParams[6].Replace(',', '.'), usCulture);
                                    break;
                                    }
                                else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
                                    {
                                    break;
                                    }
                                }
                            break;
                            }
                        }
                    bInz = xmlReader.Read();
                    }

                xmlReader.Close();
                str.Close();

                return true;
                }
            catch (System.Exception Ex)
                {
                strErrorMsg = string.Format("Session.sendPriority.AtRTTransformMatrix Data convert error - Exception =  {0}", Ex.Message);
                xmlReader.Close();
                str.Close();
                return false;
                }
            }
        }

    /// <summary>
    /// Fields and byte decoding for the 2D transform message. The byte constructor reads the layout
    /// written by AtRTTransform2D.ToBytes.
    /// </summary>
    public class AtRTTransform2DReader
        {
        public static readonly int ID = 1126;
        #region variables

        float m_Angle;
        float m_Dx;
        float m_Dy;

        /// <summary>
        /// The default id of 1 lies inside the 1-to-2 range that FromXML enforces.
        /// </summary>
        uint m_id = 1;

        #endregion

        #region properties

        /// <summary>
        /// transformation Id
        /// </summary>
        public uint id
            {
            get { return m_id; }
            set { m_id = value; }
            }

        /// <summary>
        /// angle
        /// </summary>
        public float Angle
            {
            get { return m_Angle; }
            set { m_Angle = value; }
            }

        /// <summary>
        /// delta X
        /// </summary>
        public float Dx
            {
            get { return m_Dx; }
            set { m_Dx = value; }
            }

        /// <summary>
        /// delta Y
        /// </summary>
        public float Dy
            {
            get { return m_Dy; }
            set { m_Dy = value; }
            }
        #endregion

        #region constructors
        public AtRTTransform2DReader()
            {
            }

        /// <summary>
        /// There is no length check. The last float is read at offset 16, so the array needs at
        /// least 20 bytes or BitConverter throws.
        /// </summary>
        public AtRTTransform2DReader(byte[] pbyteData)
            {
            int iIndex = 0;
            // skip ID, we already know that's what this is
            iIndex += 4;
            id = BitConverter.ToUInt32(pbyteData, iIndex); iIndex += 4;
            Angle = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            Dx = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            Dy = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            }
        #endregion
        }

    /// <summary>
    /// Fields and byte decoding for the matrix transform message, matching the layout of
    /// AtRTTransformMatrix.ToBytes.
    /// </summary>
    public class AtRTTransformMatrixReader
        {
        public static readonly int ID = 1136;
        #region variables

        float m_M00;
        float m_M01;
        float m_M10;
        float m_M11;
        float m_Dx;
        float m_Dy;

        /// <summary>
        /// Starts at 1, which is a valid id under FromXML's 1-or-2 rule.
        /// </summary>
        uint m_id = 1;

        #endregion

        #region properties

        /// <summary>
        /// transformation Id
        /// </summary>
        public uint id
            {
            get { return m_id; }
            set { m_id = value; }
            }
        /// <summary>
        /// M00
        /// </summary>
        public float M00
            {
            get { return m_M00; }
            set { m_M00 = value; }
            }

        /// <summary>
        /// M01
        /// </summary>
        public float M01
            {
            get { return m_M01; }
            set { m_M01 = value; }
            }

        /// <summary>
        /// M10
        /// </summary>
        public float M10
            {
            get { return m_M10; }
            set { m_M10 = value; }
            }

        /// <summary>
        /// M11
        /// </summary>
        public float M11
            {
            get { return m_M11; }
            set { m_M11 = value; }
            }

        /// <summary>
        /// Dx
        /// </summary>
        public float Dx
            {
            get { return m_Dx; }
            set { m_Dx = value; }
            }

        /// <summary>
        /// Dy
        /// </summary>
        public float Dy
            {
            get { return m_Dy; }
            set { m_Dy = value; }
            }

        #endregion

        #region constructors
        public AtRTTransformMatrixReader()
            {
            }

        /// <summary>
        /// Reads seven 4-byte values after the ID without checking the length. Dy sits at offset
        /// 28, so an array shorter than 32 bytes makes BitConverter throw.
        /// </summary>
        public AtRTTransformMatrixReader(byte[] pbyteData)
            {
            int iIndex = 0;
            // skip ID, we already know that's what this is
            iIndex += 4;
            id = BitConverter.ToUInt32(pbyteData, iIndex); iIndex += 4;
            M00 = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            M01 = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            M10 = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            M11 = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            Dx = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            Dy = BitConverter.ToSingle(pbyteData, iIndex); iIndex += 4;
            }
        #endregion
        }

    /// <summary>
    /// Fields and byte decoding for the four-float transform message written by
    /// AtTransform.ToBytes.
    /// </summary>
    public class AtTransformReader
        {
        public static readonly int ID = 1121;
        #region variables
        /// <summary>
        /// m00 and m11 start at 1 and the other two at 0, so an unset transform read as a 2×2
        /// matrix is the identity.
        /// </summary>
        float m_m00 = (float)1;
        float m_m01;
        float m_m10;
        float m_m11 = (float)1;

        #endregion

        #region properties

        /// <summary>
        /// Abbreviated M00
        /// </summary>
        public float m00
            {
            get { return m_m00; }
            set { m_m00 = value; }
            }

        /// <summary>
        /// Abbreviated M01
        /// </summary>
        public float m01
            {
            get { return m_m01; }
            set { m_m01 = value; }
            }

        /// <summary>
        /// Abbreviated M10
        /// </summary>
        public float m10
            {
            get { return m_m10; }
            set { m_m10 = value; }
            }

        /// <summary>
        /// Abbreviated M11
        /// </summary>
        public float m11
            {
            get { return m_m11; }
            set { m_m11 = value; }
            }

        #endregion

        #region constructors
        public AtTransformReader()
            {
            }

        /// <summary>
        /// Reads m00, m01, m10 and m11 at offsets 4, 8, 12 and 16 without checking the length, so
        /// an array under 20 bytes makes BitConverter throw.
        /// </summary>
        public AtTransformReader(byte[] pbyteData)
            {
            int iIndex = 0;
            // skip ID, we already know that's what this is
            iIndex += 4;

            m00 = BitConverter.ToSingle(pbyteData, iIndex);
            iIndex += 4;
            m01 = BitConverter.ToSingle(pbyteData, iIndex);
            iIndex += 4;
            m10 = BitConverter.ToSingle(pbyteData, iIndex);
            iIndex += 4;
            m11 = BitConverter.ToSingle(pbyteData, iIndex);
            iIndex += 4;
            }
        #endregion
        }
    }
