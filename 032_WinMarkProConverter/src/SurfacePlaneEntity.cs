/*
 * Reads a surface-plane record for the given builder number. After a marker, version and triangle
 * count, it reads four floats per triangle, keeping none of them, and for version 2 reads three
 * coefficients exposed as Ax, By and C. The shared property list is read last. SaveProperties
 * ignores every key, so the coefficients come only from the binary record.
 */
using WinMarkProConverter.Variables;

namespace WinMarkProConverter
{
    class SurfacePlaneEntity : BaseMarkEntity, ICommand
    {
        private float _Ax, _By, _C;
        public float Ax { get { return _Ax; } }
        public float By { get { return _By; } }
        public float C { get { return _C; } }

        private int m_nBuildNumber;
        LaserProperties laserProp;

        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }

        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }

        /// <summary>
        /// The builder number comes from the drawing header and decides how the version field is
        /// treated.
        /// </summary>
        public SurfacePlaneEntity(int builNumber)
        {
            m_nBuildNumber = builNumber;
            laserProp = new LaserProperties();
        }

        public MagicNumber CommandType => MagicNumber.SurfacePlaneMagicNumber;

        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            // Reads the marker as a raw value instead of going through ReadSubVersion, so it is
            // not validated here.
            ar.Read(out uint nGoo); // read entity marker

            ar.Read(out int imVersion);
            int nTriangleCount;
            ar.Read(out nTriangleCount);

            // Read pads array. With adjustment for a bug
            if (m_nBuildNumber >= 8966 && m_nBuildNumber < 9892)
            {
                imVersion = 2;
            }

            // Depends on version
            switch (imVersion)
            {
                // An unknown version reads no triangles or coefficients, and Ax, By and C stay 0.
                default: break;

                // Read legacy pad array
                case 1:
                    float X, Y, Z, r;
                    for (int i = 0; i < nTriangleCount; i++)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);
                        ar.Read(out Z);
                        ar.Read(out r);
                    }
                    break;

                // Read regular trianlge pad array
                case 2:
                    // Each triangle holds four floats that are read only to advance the stream;
                    // the variables declared in case 1 are reused, since both cases share the
                    // switch's scope.
                    for (int i = 0; i < nTriangleCount; i++)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);
                        ar.Read(out Z);
                        ar.Read(out r);
                    }

                    ar.Read(out _Ax);
                    ar.Read(out _By);
                    ar.Read(out _C);
                    break;
            }

            ReadPropertyList(ar, _iCommand, laserProp, ref commonProp);
        }
        public void SaveProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "SurfaceCoef_Ax":
                    break;
                case "SurfaceCoef_By":
                    break;
                case "SurfaceCoef_C":
                    break;
                case "ViewNodes":
                    break;

            }
        }
    }
}
