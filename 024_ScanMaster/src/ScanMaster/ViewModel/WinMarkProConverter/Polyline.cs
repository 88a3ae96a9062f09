/*
 * Builds one polyline entity from a binary archive, then fills its settings from name/value text
 * pairs. ReadEntity reads a sub-version and a vertex count, then x,y or x,y,z floats for each
 * vertex into VertexList, and then hands the rest of the archive to the base class's
 * LoadProperties. LoadShapeSpecificProperties compares each property name with strings returned by
 * QOK.A, and parses the value into the matching property with int.Parse or with invariant-culture
 * float.Parse. Every accessor and method wraps its body in a try/catch that passes the exception
 * and its context to a QPK method and then rethrows it. VertexList is the one value that grows
 * across calls; every other value is a scalar that is overwritten each time its name comes in.
 */
using Archive = WinMarkProConverter.Archive;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using System.Globalization;
using A;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    /// <summary>
    /// Only the vertex block comes from the binary stream in ReadEntity; the hatch, raster,
    /// position, spot and array values below come only from text pairs through
    /// LoadShapeSpecificProperties. CommandType reports MagicNumber.Polyline for this class.
    /// </summary>
    class Polyline : BaseMarkEntity, ICommand
    {
        /// <summary>
        /// The constructor creates this as an empty list, and ReadEntity appends to it, so the
        /// points keep the order in which they appear in the archive.
        /// </summary>
        List<Point3D> vertexList;
        /// <summary>
        /// These int flags come from int.Parse, so text such as "1" or "0" is accepted, but "true"
        /// or "1.0" throws a FormatException in LoadShapeSpecificProperties.
        /// </summary>
        int plineClosed;
        int polylineFilled;
        /// <summary>
        /// The hatch angles, separation and offset are floats parsed with the invariant culture;
        /// hatchNumber is the one hatch value kept as an int.
        /// </summary>
        float hatchBaseAngle;
        float hatchSeparation;
        float hatchOffset;
        int hatchNumber;
        float hatchStepAngle;
        int polylineMarkOutline;
        float polylineOutlinePower;

        /// <summary>
        /// Set from its own property name with invariant-culture float.Parse; nothing in this class
        /// reads it back except its getter.
        /// </summary>
        float offVectorResolution;

        /// <summary>
        /// The raster values: resolution is a float, while the bi-directional flag and the scan
        /// direction are ints parsed without a culture argument.
        /// </summary>
        float resolution;
        int biDirectionalRaster;
        int rasterScanDir;

        /// <summary>
        /// The four object bounds are set independently, each from its own name; nothing here
        /// checks that left is below right or that top and bottom are ordered.
        /// </summary>
        float objectLeftPos;
        float objectRightPos;
        float objectTopPos;

        float objectBottomPos;

        float tag1;

        float tag2;

        float tag3;
        float tag4;

        /// <summary>
        /// The spot-marking values: the style is an int, and the duration and lens spot size are
        /// invariant-culture floats.
        /// </summary>
        int spotMarkingStyle;
        float spotMarkDuration;
        float lensSpotSize;
        /// <summary>
        /// Unlike most fields above, the array fields are exposed through public setters, so code
        /// outside this class can change them after parsing.
        /// </summary>
        int arrayRows;
        int arrayColumns;
        float columnSpacing;
        float rowSpacing;
        int showArrayShape;
        int markArrayShape;
        float arrayAngle;
        /// <summary>
        /// LoadShapeSpecificProperties never assigns these two bools; this class changes them only
        /// through the public ShowArray and MarkArray setters.
        /// </summary>
        bool showArray;
        bool markArray;
        /// <summary>
        /// Creating the list here means the Add calls in ReadEntity work on a fresh instance
        /// without any null check.
        /// </summary>
        public Polyline()
        {
            VertexList = new List<Point3D>();
        }
        /// <summary>
        /// The setter is public, so a caller can replace the list; ReadEntity then appends to
        /// whatever list is current at the time it runs.
        /// </summary>
        public List<Point3D> VertexList
        {
            get
            {
                // Every getter in this class has this shape: on failure it passes the exception
                // and the instance to QPK.A, and the bare throw then rethrows the same exception
                // with its original stack trace.
                try
                {
                    return vertexList;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                // Every setter passes the value being assigned to QPK.D as well as the instance,
                // so a failed assignment is reported together with the value it was given.
                try
                {
                    vertexList = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Parsed with int.Parse and no culture argument, which uses the current culture's number
        /// format, unlike the float properties that pin the invariant culture; the private setter
        /// limits assignment to this class.
        /// </summary>
        public int PlineClosed
        {
            get
            {
                try
                {
                    return plineClosed;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    plineClosed = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Parsed the same way as PlineClosed; text that is not a whole number within int range
        /// makes int.Parse throw, and LoadShapeSpecificProperties reports and rethrows that
        /// exception.
        /// </summary>
        public int PolylineFilled
        {
            get
            {
                try
                {
                    return polylineFilled;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    polylineFilled = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Float values like this come from float.Parse with the invariant culture, so '.' is the
        /// decimal separator whatever the current culture.
        /// </summary>
        public float HatchBaseAngle
        {
            get
            {
                try
                {
                    return hatchBaseAngle;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    hatchBaseAngle = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Read with the invariant culture, so the text "0.05" gives 0.05 even when the current
        /// culture uses a comma as its decimal separator.
        /// </summary>
        public float HatchSeparation
        {
            get
            {
                try
                {
                    return hatchSeparation;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    hatchSeparation = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float that, like the other hatch values, is assigned only when its
        /// name matches in LoadShapeSpecificProperties.
        /// </summary>
        public float HatchOffset
        {
            get
            {
                try
                {
                    return hatchOffset;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    hatchOffset = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Held as an int, so a text value such as "2.0" is rejected by int.Parse instead of being
        /// rounded.
        /// </summary>
        public int HatchNumber
        {
            get
            {
                try
                {
                    return hatchNumber;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    hatchNumber = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// An invariant-culture float set only through the private setter, from its own property
        /// name.
        /// </summary>
        public float HatchStepAngle
        {
            get
            {
                try
                {
                    return hatchStepAngle;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    hatchStepAngle = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// An int flag parsed without a culture argument; until its name arrives with a non-empty
        /// value, it keeps the default of 0.
        /// </summary>
        public int PolylineMarkOutline
        {
            get
            {
                try
                {
                    return polylineMarkOutline;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    polylineMarkOutline = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float; an empty value string leaves it untouched, because
        /// LoadShapeSpecificProperties skips empty values before it matches any name.
        /// </summary>
        public float PolylineOutlinePower
        {
            get
            {
                try
                {
                    return polylineOutlinePower;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    polylineOutlinePower = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The backing field markObject is declared after this property rather than with the other
        /// fields, but it too is assigned only through this private setter, from int.Parse.
        /// </summary>
        public int MarkObject
        {
            get
            {
                try
                {
                    return markObject;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    markObject = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        int markObject;
        /// <summary>
        /// An invariant-culture float parsed from its own property name.
        /// </summary>
        public float OffVectorResolution
        {
            get
            {
                try
                {
                    return offVectorResolution;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    offVectorResolution = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float; it keeps its value of 0 until a matching non-empty pair is
        /// loaded.
        /// </summary>
        public float Resolution
        {
            get
            {
                try
                {
                    return resolution;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    resolution = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An int flag parsed without a culture argument.
        /// </summary>
        public int BiDirectionalRaster
        {
            get
            {
                try
                {
                    return biDirectionalRaster;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    biDirectionalRaster = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An int parsed without a culture argument; the code here does not limit its range.
        /// </summary>
        public int RasterScanDir
        {
            get
            {
                try
                {
                    return rasterScanDir;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    rasterScanDir = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// One of four bounds, each parsed separately; for example, the text "-12.5" gives -12.5f
        /// whatever the current culture.
        /// </summary>
        public float ObjectLeftPos
        {
            get
            {
                try
                {
                    return objectLeftPos;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    objectLeftPos = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Parsed separately from ObjectLeftPos, so the two values are not kept consistent with
        /// each other.
        /// </summary>
        public float ObjectRightPos
        {
            get
            {
                try
                {
                    return objectRightPos;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    objectRightPos = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float set from its own property name.
        /// </summary>
        public float ObjectTopPos
        {
            get
            {
                try
                {
                    return objectTopPos;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    objectTopPos = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float set from its own property name, independent of ObjectTopPos.
        /// </summary>
        public float ObjectBottomPos
        {
            get
            {
                try
                {
                    return objectBottomPos;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    objectBottomPos = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        public float Tag1
        {
            get
            {
                try
                {
                    return tag1;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    tag1 = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        public float Tag2
        {
            get
            {
                try
                {
                    return tag2;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    tag2 = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        public float Tag3
        {
            get
            {
                try
                {
                    return tag3;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    tag3 = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        public float Tag4
        {
            get
            {
                try
                {
                    return tag4;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    tag4 = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An int parsed without a culture argument.
        /// </summary>
        public int SpotMarkingStyle
        {
            get
            {
                try
                {
                    return spotMarkingStyle;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    spotMarkingStyle = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float; a value that is too large becomes infinity, as the comment
        /// in LoadShapeSpecificProperties describes.
        /// </summary>
        public float SpotMarkDuration
        {
            get
            {
                try
                {
                    return spotMarkDuration;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    spotMarkDuration = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An invariant-culture float set from its own property name.
        /// </summary>
        public float LensSpotSize
        {
            get
            {
                try
                {
                    return lensSpotSize;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    lensSpotSize = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter is public; when the value is parsed, int.Parse throws OverflowException for
        /// text beyond int range, such as "3000000000".
        /// </summary>
        public int ArrayRows
        {
            get
            {
                try
                {
                    return arrayRows;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arrayRows = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter is public and the value is parsed with int.Parse, like ArrayRows.
        /// </summary>
        public int ArrayColumns
        {
            get
            {
                try
                {
                    return arrayColumns;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arrayColumns = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The setter is public; the value is parsed as an invariant-culture float.
        /// </summary>
        public float ColumnSpacing
        {
            get
            {
                try
                {
                    return columnSpacing;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    columnSpacing = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter is public; the value is parsed as an invariant-culture float.
        /// </summary>
        public float RowSpacing
        {
            get
            {
                try
                {
                    return rowSpacing;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    rowSpacing = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }


        /// <summary>
        /// The setter is public; it is matched against QOK.A(180668), the branch checked after the
        /// one for MarkArrayShape.
        /// </summary>
        public int ShowArrayShape
        {
            get
            {
                try
                {
                    return showArrayShape;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    showArrayShape = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter is public; it is matched against QOK.A(180649) and parsed with int.Parse.
        /// </summary>
        public int MarkArrayShape
        {
            get
            {
                try
                {
                    return markArrayShape;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    markArrayShape = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter is public; the value is parsed as an invariant-culture float.
        /// </summary>
        public float ArrayAngle
        {
            get
            {
                try
                {
                    return arrayAngle;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arrayAngle = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the sub-version, then the vertex count, then the vertices, then the base
        /// properties, in that fixed order, because each read takes the next value from the
        /// archive. The command and the common properties are only passed to QPK.A when reading
        /// fails.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand _iCommand,
            ref GlobalLaserProperties commonProp)
        {
            // These locals are declared outside the try block so that the catch block can report
            // them and show how far the read got before it failed.
            int subVersion = 0;
            int vertexCount = 0;
            float x = 0.0f, y = 0.0f, z = 0.0f;
            int flatIndex = 0, spatialIndex = 0;
            try
            {
                // The sub-version decides the vertex layout below; MagicNumber.PolylineSubVersion
                // is the key this class passes to the base class's ReadSubVersion.
                subVersion = ReadSubVersion(ar, MagicNumber.PolylineSubVersion);
                vertexCount = 0;
                // The count is read before any coordinate. A count of zero or less makes both
                // loops run no times.
                ar.Read(out vertexCount);
                // Sub-version 10001 stores two floats per vertex; for example, a count of 3 reads
                // 6 floats, as x0,y0,x1,y1,x2,y2.
                if (subVersion == 10001)
                {
                    for (flatIndex = 0; flatIndex < vertexCount; flatIndex++)
                    {
                        ar.Read(out x);
                        ar.Read(out y);
                        // Flat vertices get a z of 0.0, so the list holds Point3D values in both
                        // layouts.
                        VertexList.Add(new Point3D(x, y, 0.0));
                    }
                }
                else if (subVersion == 10002)
                {
                    // Sub-version 10002 stores three floats per vertex; for example, a count of 3
                    // reads 9 floats, as x,y,z for each vertex in turn.
                    for (spatialIndex = 0; spatialIndex < vertexCount; spatialIndex++)
                    {
                        ar.Read(out x);
                        ar.Read(out y);
                        ar.Read(out z);
                        VertexList.Add(new Point3D(x, y, z));
                    }
                }
                // This runs for every sub-version once the vertex block is done. For a sub-version
                // other than 10001 or 10002, no coordinate floats are read, so LoadProperties
                // starts reading right after the count.
                base.LoadProperties(ar);
            }
            catch (System.Exception exception)
            {
                // The report carries both loop indexes, so flatIndex or spatialIndex shows the
                // vertex at which the archive read failed.
                QPK.A(exception, new object[] { this, ar, _iCommand, commonProp, subVersion, vertexCount, x, y, z, flatIndex, spatialIndex });
                throw;
            }
        }
        /// <summary>
        /// Maps one property name to one field. Names are tested in a fixed if/else chain, and the
        /// first match wins. A name that matches no branch is ignored without error, and a null or
        /// empty value is skipped before any name is compared.
        /// </summary>
        protected override void LoadShapeSpecificProperties( string strProp, string strValue)
        {
            // Stays 0 if the value is empty, or if OOK.A throws before it returns.
            uint propertyHash = 0u;
            try
            {
                // An empty value leaves the property at its current value, which is 0 for a fresh
                // instance, rather than parsing "" and throwing.
                if (!string.IsNullOrEmpty(strValue))
                {
                    // The result of OOK.A is kept only so that it can be passed to QPK.E if a
                    // later parse fails.
                    propertyHash = OOK.A(strProp);
                    // Each branch compares the name, using ordinal string equality, with the
                    // string that QOK.A returns for a fixed number.
                    if (strProp == QOK.A(182012))
                    {
                        // int.Parse throws FormatException for text that is not an integer and
                        // OverflowException for text outside int range; both go to the catch block
                        // below.
                        PlineClosed = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(182035))
                    {
                        PolylineFilled = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(182064))
                    {
                        // float.Parse accepts exponent notation and invariant-culture separators. A
                        // value too large for float becomes infinity on .NET Framework rather than
                        // throwing.
                        HatchBaseAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182093))
                    {
                        HatchSeparation = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182124))
                    {
                        HatchOffset = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182147))
                    {
                        HatchNumber = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(182170))
                    {
                        HatchStepAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182199))
                    {
                        PolylineMarkOutline = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(182238))
                    {
                        PolylineOutlinePower = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180410))
                    {
                        // The branches from here on use numbers in the 180xxx range and are
                        // checked after all the 182xxx names above, so their order in the chain
                        // does not follow the field order.
                        MarkObject = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180431))
                    {
                        OffVectorResolution = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180470))
                    {
                        Resolution = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180491))
                    {
                        BiDirectionalRaster = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180530))
                    {
                        RasterScanDir = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(182279))
                    {
                        ObjectLeftPos = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182306))
                    {
                        ObjectRightPos = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182335))
                    {
                        ObjectTopPos = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(182360))
                    {
                        ObjectBottomPos = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180708))
                    {
                        SpotMarkingStyle = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180741))
                    {
                        SpotMarkDuration = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180774))
                    {
                        LensSpotSize = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180557))
                    {
                        ArrayRows = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180576))
                    {
                        ArrayColumns = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180601))
                    {
                        ColumnSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180628))
                    {
                        RowSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                    else if (strProp == QOK.A(180649))
                    {
                        MarkArrayShape = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180668))
                    {
                        ShowArrayShape = int.Parse(strValue);
                    }
                    else if (strProp == QOK.A(180687))
                    {
                        ArrayAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Any properties assigned before the failing pair keep their new values. The name,
                // the value and the hash are reported, and then the same exception is rethrown.
                QPK.E(exception, this, strProp, strValue, propertyHash);
                throw;
            }
        }
        /// <summary>
        /// Always returns MagicNumber.Polyline; the try/catch only follows the pattern used by
        /// every other accessor.
        /// </summary>
        public MagicNumber CommandType
        {
            get
            {
                try
                {
                    return MagicNumber.Polyline;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The public setter is the only way this flag changes, because parsing never assigns it.
        /// </summary>
        public bool ShowArray
        {
            get
            {
                try
                {
                    return showArray;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    showArray = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The public setter is the only way this flag changes, because parsing never assigns it.
        /// </summary>
        public bool MarkArray
        {
            get
            {
                try
                {
                    return markArray;
                }
                catch (System.Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    markArray = value;
                }
                catch (System.Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
        }
        public void SaveProperties(string strProp, string strValue)
        {
            try
            {
            }
            catch (System.Exception exception)
            {
                QPK.B(exception, this, strProp, strValue);
                throw;
            }
        }
    }
}
