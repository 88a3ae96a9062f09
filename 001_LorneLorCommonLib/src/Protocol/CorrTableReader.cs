using System;
using System.Globalization;
using System.IO;
using System.Xml;
using LorneLor.CommonLib.General;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Holds one correction table read from XML: the correction offsets of every grid point (the
    /// comma-separated "x-axis", "y-axis" and "z-axis" lists, in point order), and from a rev 2
    /// table its actuator units, head distances, K factors and head offsets. Points run row by row:
    /// point i sits in column i % columns and row i / columns of the grid.
    /// </summary>
    public class CorrTableReader : BaseConfig, IBaseXmlReader
    {
        /// <summary>
        /// A new table holds 65 x 65 zero offsets, the size of a converted .ctb table.
        /// </summary>
        private const int DefaultPointsPerSide = 65;

        private Point3D[] m_aCorrectOffsets;
        private ActuatorUnits m_eActuatorUnits = ActuatorUnits.bits16;

        private float m_fKFactor = 500;
        private float m_fYKFactor = 500;
        private float m_fZKFactor = 500;
        private float m_fXOffset = 0;
        private float m_fYOffset = 0;
        private float m_fZOffset = 0;

        private double m_dXYMirrorDistInMm = 0;
        private double m_dYMirrorToRefSurfaceDistInMm = 0;
        private double m_dRefSurfaceToWorkSurfaceDistInMm = 0;

        /// <summary>
        /// Grid layout from the table's TableStructure; NaN or 0 means "not given", and the grid is
        /// then taken as square and spread over the whole actuator range.
        /// </summary>
        private int m_iColumns = 0;
        private double m_dXMin = double.NaN;
        private double m_dXStride = double.NaN;
        private double m_dYMin = double.NaN;
        private double m_dYStride = double.NaN;

        CultureInfo usCulture = new CultureInfo("en-US", false);

        string m_strDefaultFileName = "Corr1.xml";
        string m_strType = "CorrTableData";
        string m_strVersion = "1.0";

        public CorrTableReader()
        {
            m_aCorrectOffsets = new Point3D[DefaultPointsPerSide * DefaultPointsPerSide];
            for (int i = 0; i < m_aCorrectOffsets.Length; i++)
                m_aCorrectOffsets[i] = new Point3D(0, 0, 0);
        }

        public override string DefaultFileName
        {
            get { return m_strDefaultFileName; }
        }

        public override string Type
        {
            get { return m_strType; }
        }

        public override string Version
        {
            get { return m_strVersion; }
        }

        public Point3D[] CorrectOffsets
        {
            get { return m_aCorrectOffsets; }
        }

        public int TotalPoints
        {
            get { return m_aCorrectOffsets.Length; }
        }

        public object this[int piIndex]
        {
            get { return m_aCorrectOffsets[piIndex]; }
        }

        public ActuatorUnits CorrTableActuatorUnits
        {
            get { return m_eActuatorUnits; }
            set { m_eActuatorUnits = value; }
        }

        /// <summary>
        /// The K factors (actuator units per mm) are the diagonal of the table's
        /// mmToActuatorSpaceTransform; the head offsets are its translation (Dx, Dy, Dz).
        /// </summary>
        public float KFactor
        {
            get { return m_fKFactor; }
            set { m_fKFactor = value; }
        }

        public float YKFactor
        {
            get { return m_fYKFactor; }
            set { m_fYKFactor = value; }
        }

        public float ZKFactor
        {
            get { return m_fZKFactor; }
            set { m_fZKFactor = value; }
        }

        public float XOffset
        {
            get { return m_fXOffset; }
            set { m_fXOffset = value; }
        }

        public float YOffset
        {
            get { return m_fYOffset; }
            set { m_fYOffset = value; }
        }

        public float ZOffset
        {
            get { return m_fZOffset; }
            set { m_fZOffset = value; }
        }

        public double XYMirrorDistInMm
        {
            get { return m_dXYMirrorDistInMm; }
            set { m_dXYMirrorDistInMm = value; }
        }

        public double YMirrorToRefSurfaceDistInMm
        {
            get { return m_dYMirrorToRefSurfaceDistInMm; }
            set { m_dYMirrorToRefSurfaceDistInMm = value; }
        }

        public double RefSurfaceToWorkSurfaceDistInMm
        {
            get { return m_dRefSurfaceToWorkSurfaceDistInMm; }
            set { m_dRefSurfaceToWorkSurfaceDistInMm = value; }
        }

        public void FromXML(StreamReader poData)
        {
            XmlTextReader xmlRead = new XmlTextReader((TextReader)poData);

            FromXML(xmlRead);
            xmlRead.Close();
        }

        public void FromXML(string pstrData)
        {
            if (pstrData.Length == 0)
            {
                return;
            }

            StringReader strRead = new StringReader(pstrData);
            XmlTextReader xmlRead = new XmlTextReader((TextReader)strRead);

            FromXML(xmlRead);
            xmlRead.Close();
            strRead.Close();
        }

        /// <summary>
        /// Each known element sets its value from its text; elements left out keep their current
        /// values. When any axis list is read, the table is rebuilt with as many points as the
        /// longest list, a missing or shorter list giving 0. The axis lists of SupplementalLayers
        /// are not part of the table and are skipped.
        /// </summary>
        public void FromXML(XmlTextReader pxmlRead)
        {
            string strElement = null;
            double[][] aadAxes = new double[3][];

            while (true)
            {
                if (pxmlRead.NodeType == XmlNodeType.Element)
                {
                    strElement = pxmlRead.Name;
                    if (strElement == "Data")
                    {
                        string szDataType = pxmlRead.GetAttribute("type");
                        if (szDataType.CompareTo(this.Type) != 0)
                        {
                            throw new FormatException("Parsing " + szDataType +
                                " when expecting " + Type);
                        }
                    }
                    else if (strElement == "SupplementalLayers")
                    {
                        pxmlRead.Skip();
                        continue;
                    }
                }
                else if (pxmlRead.NodeType == XmlNodeType.Text && strElement != null)
                {
                    int iAxis = Array.IndexOf(new[] { "x-axis", "y-axis", "z-axis" }, strElement);
                    if (iAxis >= 0)
                        aadAxes[iAxis] = ToList(pxmlRead.Value);
                    else
                        SetValue(strElement, pxmlRead.Value);
                }
                else if (pxmlRead.NodeType == XmlNodeType.EndElement)
                {
                    strElement = null;
                }

                if (!pxmlRead.Read())
                {
                    break;
                }
            }

            if (aadAxes[0] != null || aadAxes[1] != null || aadAxes[2] != null)
            {
                int iPoints = 0;
                foreach (double[] adAxis in aadAxes)
                    iPoints = Math.Max(iPoints, adAxis == null ? 0 : adAxis.Length);

                m_aCorrectOffsets = new Point3D[iPoints];
                for (int i = 0; i < iPoints; i++)
                {
                    m_aCorrectOffsets[i] = new Point3D(ValueAt(aadAxes[0], i), ValueAt(aadAxes[1], i),
                        ValueAt(aadAxes[2], i));
                }
            }
        }

        private void SetValue(string pstrElement, string pstrValue)
        {
            switch (pstrElement)
            {
                case "ActuatorUnits":
                    // "bits-16" reads as bits16, "fieldFraction" as it is.
                    m_eActuatorUnits = (ActuatorUnits)Enum.Parse(typeof(ActuatorUnits),
                        pstrValue.Replace("-", "").Trim(), true);
                    break;
                case "XtoYMirrorDist-mm": XYMirrorDistInMm = ToDouble(pstrValue); break;
                case "YMirrorToRefSurfaceDist-mm": YMirrorToRefSurfaceDistInMm = ToDouble(pstrValue); break;
                case "RefSurfaceToWorkSurfaceDist-mm": RefSurfaceToWorkSurfaceDistInMm = ToDouble(pstrValue); break;
                case "Xx": KFactor = (float)ToDouble(pstrValue); break;
                case "Yy": YKFactor = (float)ToDouble(pstrValue); break;
                case "Zz": ZKFactor = (float)ToDouble(pstrValue); break;
                case "Dx": XOffset = (float)ToDouble(pstrValue); break;
                case "Dy": YOffset = (float)ToDouble(pstrValue); break;
                case "Dz": ZOffset = (float)ToDouble(pstrValue); break;
                case "X-NumCols": m_iColumns = (int)ToDouble(pstrValue); break;
                case "XActuatorMin": m_dXMin = ToDouble(pstrValue); break;
                case "XActuatorStride": m_dXStride = ToDouble(pstrValue); break;
                case "YActuatorMin": m_dYMin = ToDouble(pstrValue); break;
                case "YActuatorStride": m_dYStride = ToDouble(pstrValue); break;
            }
        }

        private double ToDouble(string pstrValue)
        {
            return Convert.ToDouble(pstrValue.Replace(',', '.'), usCulture);
        }

        private double[] ToList(string pstrValue)
        {
            string[] astrItems = pstrValue.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            double[] adRet = new double[astrItems.Length];
            for (int i = 0; i < astrItems.Length; i++)
                adRet[i] = Convert.ToDouble(astrItems[i].Trim(), usCulture);
            return adRet;
        }

        private static double ValueAt(double[] padAxis, int piIndex)
        {
            return (padAxis != null && piIndex < padAxis.Length) ? padAxis[piIndex] : 0;
        }

        /// <summary>
        /// Grid position of point piIndex in actuator units, before correction.
        /// </summary>
        private Point3D IdealPoint(int piIndex)
        {
            int iColumns = m_iColumns > 0 ? m_iColumns : (int)Math.Round(Math.Sqrt(TotalPoints));
            int iRows = (TotalPoints + iColumns - 1) / iColumns;
            int iBits = m_eActuatorUnits == ActuatorUnits.bits24 ? 24 : (m_eActuatorUnits == ActuatorUnits.bits20 ? 20 : 16);
            double dRange = Math.Pow(2, iBits);

            double dXMin = double.IsNaN(m_dXMin) ? -dRange / 2 : m_dXMin;
            double dYMin = double.IsNaN(m_dYMin) ? -dRange / 2 : m_dYMin;
            double dXStride = double.IsNaN(m_dXStride) ? dRange / (iColumns - 1) : m_dXStride;
            double dYStride = double.IsNaN(m_dYStride) ? dRange / (iRows - 1) : m_dYStride;

            return new Point3D(dXMin + (piIndex % iColumns) * dXStride, dYMin + (piIndex / iColumns) * dYStride, 0);
        }

        public CorrTableReader TransformTable(CorrTableReader poSource, Matrix poMatrix)
        {
            return TransformTable(poSource, poMatrix, 0, 0, 0);
        }

        /// <summary>
        /// Returns a copy of poSource whose grid is moved by poMatrix (in actuator units): each
        /// corrected point (grid point plus offset) is transformed and its new offset taken from
        /// the grid point. Z offsets are kept, raised by pdOffsetZ and by the tilt of the field
        /// rotated pdRotationX degrees about X and pdRotationY degrees about Y, worked out in mm
        /// through the K factors. poSource is not changed.
        /// </summary>
        public CorrTableReader TransformTable(CorrTableReader poSource, Matrix poMatrix,
            double pdRotationX, double pdRotationY, double pdOffsetZ)
        {
            CorrTableReader oRet = (CorrTableReader)poSource.MemberwiseClone();
            oRet.m_aCorrectOffsets = new Point3D[poSource.TotalPoints];

            double dTanX = Math.Tan(pdRotationX * Math.PI / 180);
            double dTanY = Math.Tan(pdRotationY * Math.PI / 180);

            for (int i = 0; i < poSource.TotalPoints; i++)
            {
                Point3D oIdeal = poSource.IdealPoint(i);
                Point3D oMoved = poMatrix.ApplyTransform(oIdeal + poSource.CorrectOffsets[i]);
                Point3D oOffset = oMoved - oIdeal;

                if (dTanX != 0 || dTanY != 0)
                    oOffset.Z += poSource.ZKFactor * (oMoved.Y / poSource.YKFactor * dTanX - oMoved.X / poSource.KFactor * dTanY);
                oOffset.Z += pdOffsetZ;
                oRet.m_aCorrectOffsets[i] = oOffset;
            }
            return oRet;
        }

        /// <summary>
        /// Writes the table as sent to the controller: X, Y and Z offset of each point in order, as
        /// 8-byte doubles, so pbBuffer needs TotalPoints * 3 * 8 bytes. piTableSize gives the bytes
        /// written and piCorrectedPoints the points; piBinSize is left as it is.
        /// </summary>
        public void ProcessCorrectionData(CorrTableReader poSource, ref byte[] pbBuffer,
            out int piTableSize, ref int piBinSize, out int piCorrectedPoints)
        {
            int iIndex = 0;
            foreach (Point3D oPt in poSource.CorrectOffsets)
            {
                Array.Copy(BitConverter.GetBytes(oPt.X), 0, pbBuffer, iIndex, 8); iIndex += 8;
                Array.Copy(BitConverter.GetBytes(oPt.Y), 0, pbBuffer, iIndex, 8); iIndex += 8;
                Array.Copy(BitConverter.GetBytes(oPt.Z), 0, pbBuffer, iIndex, 8); iIndex += 8;
            }
            piTableSize = iIndex;
            piCorrectedPoints = poSource.TotalPoints;
        }
    }
}
