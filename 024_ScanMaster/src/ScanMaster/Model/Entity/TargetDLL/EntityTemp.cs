/*
 * Models two kinds of mark entity read from an archive: a polyline made of 3D points with hatch,
 * outline and array settings, and a dot that stores one point and a duration. In each class
 * ReadEntity reads a sub-version, a point count and then the point records, where the sub-version
 * picks between 2D records (x, y) and 3D records (x, y, z). Y is negated as each point is stored,
 * and the laser property list is read after the points. Named settings arrive later as name/value
 * text pairs through SaveProperties, which parses the text into the matching field. Copy returns a
 * clone with its own point list, and every member reports any exception with its locals through
 * ErrorReporter before rethrowing it.
 */
using Archive = WinMarkProConverter.Archive;
using A;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HatchPattern = WinMarkProConverter.Tools.LinePattern;

namespace ScanMaster.Model.Entity.TargetDLL
{
    /// <summary>
    /// Polyline entity. After ReadEntity, pointList holds the nodes with Y already negated, Start
    /// and End are taken from the exported Points view, and for one particular node count the
    /// bounding values come from FindAngle. SaveProperties fills the hatch, outline and closed
    /// settings from text; the array fields are only set through their property setters.
    /// </summary>
    class PolylineMarkEntity : BaseMarkEntity, ICommand
    {
        /// <summary>
        /// Node coordinates in archive order, stored with Y negated. It starts empty, so ReadEntity
        /// appends to it, and a second ReadEntity call on the same instance would add to the points
        /// already there.
        /// </summary>
        List<Point3D> pointList;
        ICommonProperties commonProperties;
        /// <summary>
        /// Stays null until SaveProperties receives a fill value equal to the pooled constant,
        /// which replaces it with a new list holding one default HatchPattern.
        /// </summary>
        List<HatchPattern> hatchPatterns;
        LaserProperties laserProperties;
        /// <summary>
        /// Kept as the parsed integer; Is_closed turns it into a bool, so any nonzero value reads
        /// as closed.
        /// </summary>
        int isClosed;
        /// <summary>
        /// Node count as read from the archive; it bounds the point loop in ReadEntity and is
        /// compared with a pooled constant to decide whether FindAngle runs.
        /// </summary>
        int nodeCount;
        float width;
        float height;
        float angle;
        /// <summary>
        /// Filled only through the out parameter of FindAngle, or through the Lower_Left setter, so
        /// it can be null; Copy checks for that before copying.
        /// </summary>
        List<float> lowerLeft;
        /// <summary>
        /// Start and end hold [X, Y, Z] lists taken from Points during ReadEntity, so their Y is
        /// already negated.
        /// </summary>
        List<float> start;
        List<float> end;
        float lengthOfLine;
        int polylineFilled;
        float hatchBaseAngle;
        float hatchSeparation;
        float hatchOffset;
        int hatchNumber;
        float hatchStepAngle;
        int polylineMarkOutline;
        float polylineOutlinePower;
        int arrayRows;
        int arrayColumns;
        float columnSpacing;
        float rowSpacing;
        float arrayAngle;
        bool markArray;
        bool showArray;

        /// <summary>
        /// Only the point list and laser properties are created here; hatchPatterns, lowerLeft,
        /// start and end stay null until ReadEntity, SaveProperties or a setter fills them.
        /// </summary>
        public PolylineMarkEntity()
        {
            pointList = new List<Point3D>();
            laserProperties = new LaserProperties();
        }

        /// <summary>
        /// Builds a new list of [X, Y, Z] lists from pointList on every read, so changes to the
        /// returned lists do not reach the stored points. Each read costs one pass over the nodes.
        /// </summary>
        public List<List<float>> Points
        {
            get
            {
                try
                {
                    return GetPoints();
                }
                catch (Exception exception)
                {
                    // Reports the failure with this entity as context; the bare throw then
                    // rethrows the same exception with its original stack trace, so callers still
                    // see the failure.
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns and replaces the live list itself, not a copy, so outside changes to it change
        /// this entity's geometry.
        /// </summary>
        public List<Point3D> ListOfPoint3D
        {
            get
            {
                try
                {
                    return pointList;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    pointList = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean on an int returns true for any nonzero value, so 1 and -1 both read as
        /// closed.
        /// </summary>
        public bool Is_closed
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(isClosed);
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        public LaserProperties Laser_Properties
        {
            get
            {
                try
                {
                    return laserProperties;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Can return null when SaveProperties has not set a matching fill value.
        /// </summary>
        public List<HatchPattern> Hatch_Patterns
        {
            get
            {
                try
                {
                    return hatchPatterns;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The setter stores the caller's list reference as it is; Copy makes its own list so the
        /// clone does not share it.
        /// </summary>
        public List<float> Lower_Left
        {
            get
            {
                try
                {
                    return lowerLeft;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    lowerLeft = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Width and Height are written only by the FindAngle call in ReadEntity, so they stay 0
        /// for node counts that skip that call.
        /// </summary>
        public float Width
        {
            get
            {
                try
                {
                    return width;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        public float Height
        {
            get
            {
                try
                {
                    return height;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returned by FindAngle in ReadEntity for the one node count that triggers it; otherwise
        /// it stays 0.
        /// </summary>
        public float Angle
        {
            get
            {
                try
                {
                    return angle;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads a fixed pooled integer and tests it against zero; it does not look at the points,
        /// so every instance gives the same answer.
        /// </summary>
        public bool Is_Clockwise
        {
            get
            {
                try
                {
                    return ConstantPool.GetInt(31711) != 0;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Assigned in ReadEntity from an element of Points; Copy passes it to the List
        /// constructor, which needs it to be non-null.
        /// </summary>
        public List<float> Start
        {
            get
            {
                try
                {
                    return this.start;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.start = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public List<float> End
        {
            get
            {
                try
                {
                    return this.end;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.end = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The private setter means only this class can change the value.
        /// </summary>
        public float LengthOfLine
        {
            get
            {
                try
                {
                    return this.lengthOfLine;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this.lengthOfLine = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the count read from the archive, not pointList.Count. The two can differ when
        /// the sub-version matches neither branch, because then no points are added.
        /// </summary>
        public int NumberOfNode
        {
            get
            {
                try
                {
                    return nodeCount;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Also set through SaveProperties, where one pooled value of it creates the single default
        /// hatch pattern.
        /// </summary>
        public int PolylineFilled
        {
            get
            {
                try
                {
                    return this.polylineFilled;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.polylineFilled = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The hatch settings below store the parsed SaveProperties values without checks, so
        /// negative or zero values pass through unchanged.
        /// </summary>
        public float HatchBaseAngle
        {
            get
            {
                try
                {
                    return hatchBaseAngle;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hatchBaseAngle = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float HatchSeparation
        {
            get
            {
                try
                {
                    return this.hatchSeparation;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hatchSeparation = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float HatchOffset
        {
            get
            {
                try
                {
                    return this.hatchOffset;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hatchOffset = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public int HatchNumber
        {
            get
            {
                try
                {
                    return this.hatchNumber;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hatchNumber = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float HatchStepAngle
        {
            get
            {
                try
                {
                    return this.hatchStepAngle;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hatchStepAngle = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public int PolylineMarkOutline
        {
            get
            {
                try
                {
                    return this.polylineMarkOutline;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.polylineMarkOutline = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float PolylineOutlinePower
        {
            get
            {
                try
                {
                    return this.polylineOutlinePower;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.polylineOutlinePower = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Array settings are plain stored values here; nothing in this class reads them or sets
        /// them from the archive.
        /// </summary>
        public int ArrayRows
        {
            get
            {
                try
                {
                    return this.arrayRows;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.arrayRows = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public int ArrayColumns
        {
            get
            {
                try
                {
                    return this.arrayColumns;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.arrayColumns = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float ColumnSpacing
        {
            get
            {
                try
                {
                    return this.columnSpacing;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.columnSpacing = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float RowSpacing
        {
            get
            {
                try
                {
                    return this.rowSpacing;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.rowSpacing = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float ArrayAngle
        {
            get
            {
                try
                {
                    return this.arrayAngle;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.arrayAngle = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public bool MarkArray
        {
            get
            {
                try
                {
                    return this.markArray;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.markArray = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public bool ShowArray
        {
            get
            {
                try
                {
                    return this.showArray;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.showArray = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Copies each Point3D into a three-float list. The start index and the step both come from
        /// the constant pool, so the loop runs while index is below pointList.Count and stops at
        /// once on an empty list.
        /// </summary>
        private List<List<float>> GetPoints()
        {
            List<List<float>> points = default;
            int index = default;
            List<float> point = default;
            try
            {
                points = new List<List<float>>();
                index = ConstantPool.GetInt(31715);
                while (index < pointList.Count)
                {
                    // Order is X, Y, Z; Start and End index into these lists, so callers rely on
                    // this order.
                    point = new List<float> { pointList[index].X, pointList[index].Y, pointList[index].Z };
                    points.Add(point);
                    index += ConstantPool.GetInt(31719);
                }
                return points;
            }
            catch (Exception exception)
            {
                // Passes the partly built list, the current index and the last point to the
                // report, so a failure mid-loop shows how far the loop got.
                ErrorReporter.Report4(exception, this, points, index, point);
                throw;
            }
        }
        /// <summary>
        /// A pooled constant cast to MagicNumber; it does not depend on any state read into the
        /// entity.
        /// </summary>
        public MagicNumber CommandType
        {
            get
            {
                try
                {
                    return (MagicNumber)ConstantPool.GetInt(31723);
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Steps must follow the archive layout: sub-version, node count, node records, then the
        /// property list. Reading out of this order would shift every later field. commonProp is
        /// passed by ref so ReadPropertyList can replace the shared global properties.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            int subVersion = default;
            float x = default, y = default, z = default;
            int index2D = default, index3D = default;
            try
            {
                // ReadSubVersion receives a pooled MagicNumber and returns the version that
                // selects the record layout below.
                subVersion = ReadSubVersion(ar, (MagicNumber)ConstantPool.GetInt(31727));
                // The count is read straight into the field, so it stays set even when a later
                // step throws.
                ar.Read(out this.nodeCount);

                // Only two sub-versions read point data; for any other value no node records are
                // consumed here and pointList stays as it was.
                if (subVersion == ConstantPool.GetInt(31731))
                {
                    index2D = ConstantPool.GetInt(31739);
                    while (index2D < nodeCount)
                    {
                        ar.Read(out x);
                        ar.Read(out y);

                        // Y is negated as it is stored, and Z takes a pooled constant because 2D
                        // records carry no Z.
                        pointList.Add(new Point3D(x, -y, ConstantPool.GetFloat(31743)));
                        index2D += ConstantPool.GetInt(31747);
                    }


                }
                else if (subVersion == ConstantPool.GetInt(31735))
                {
                    // Same loop as the 2D branch, but it reads three floats per node, so a wrong
                    // sub-version would misalign every later read.
                    index3D = ConstantPool.GetInt(31751);
                    while (index3D < nodeCount)
                    {
                        ar.Read(out x);
                        ar.Read(out y);
                        ar.Read(out z);
                        // The stored Z is the archive value; only Y is negated.
                        pointList.Add(new Point3D(x, -y, z));

                        index3D += ConstantPool.GetInt(31755);
                    }
                }


                // Runs after all node records are read, so the archive position is at the property
                // list.
                ReadPropertyList(ar, _iCommand, this.laserProperties, ref commonProp);


                // Points is rebuilt for each of these two reads. If no nodes were read, or a
                // pooled index is beyond the list, indexing throws ArgumentOutOfRangeException,
                // which is reported and rethrown.
                this.Start = this.Points[ConstantPool.GetInt(31759)];
                this.End = this.Points[ConstantPool.GetInt(31763)];
                // NumberOfNode returns nodeCount, so this test uses the archive count and not
                // pointList.Count.
                if (this.NumberOfNode == ConstantPool.GetInt(31767))
                {
                    // pointList goes by ref, so FindAngle may replace the list. lowerLeft, width
                    // and height are filled through out parameters, and the returned value becomes
                    // angle.
                    angle = FindAngle(ref this.pointList, out this.lowerLeft, out this.width, out this.height);
                }
            }
            catch (Exception exception)
            {
                // Sends every local with the exception, so a failed read shows the sub-version,
                // the last coordinates and how far each loop got.
                ErrorReporter.Report10(exception,
                    this, ar, _iCommand, commonProp, (object)subVersion,
                    x, y, z, (object)index2D, (object)index3D);
                throw;
            }
        }
        /// <summary>
        /// Sets one field from a named setting. The name's hash is compared with pooled thresholds
        /// to narrow the branch, then with one exact hash, and then the name itself is compared
        /// with a pooled string, so only an exact name match assigns. Unknown names and hash
        /// collisions fall through and change nothing.
        /// </summary>
        public void SaveProperties(string strProp, string strValue)
        {
            uint hash = default;
            try
            {
                commonProperties = laserProperties;
                // Hashing first means most names are rejected by integer comparisons before any
                // string comparison runs.
                hash = StringHash.Compute(strProp);
                // Hashes at or below this threshold go to the hatch offset, step, base angle and
                // outline power branches; higher hashes go to the branches further down.
                if (hash <= (uint)ConstantPool.GetInt(31771))
                {
                    if (hash <= (uint)ConstantPool.GetInt(31775))
                    {
                        if (hash == (uint)ConstantPool.GetInt(31779))
                        {
                            // The string check guards against another name that happens to have
                            // the same hash.
                            if (strProp != StringPool.Get(175502))
                            {
                                return;
                            }
                            // float.Parse reads with the invariant culture and int.Parse with the
                            // current culture. Both throw FormatException on empty or malformed
                            // text, or OverflowException when the value is out of range. The
                            // exception is reported and rethrown, and the field keeps its old value.
                            PolylineOutlinePower = float.Parse(strValue, CultureInfo.InvariantCulture);
                        }
                        else if (hash == (uint)ConstantPool.GetInt(31783))
                        {
                            if (strProp != StringPool.Get(175388))
                            {
                                return;
                            }
                            HatchOffset = float.Parse(strValue, CultureInfo.InvariantCulture);
                        }
                        // After either inner branch, or when neither hash matches, the method
                        // returns without checking the other branches.
                        return;
                    }
                    // Reached only for hashes above the inner threshold and not above the outer
                    // one.
                    if (hash == (uint)ConstantPool.GetInt(31787))
                    {
                        if (strProp == StringPool.Get(175434))
                        {
                            HatchStepAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                        }
                    }
                    else if (hash == (uint)ConstantPool.GetInt(31791) && strProp == StringPool.Get(175328))
                    {
                        HatchBaseAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                }
                else if (hash <= (uint)ConstantPool.GetInt(31795))
                {
                    if (hash == (uint)ConstantPool.GetInt(31799))
                    {
                        if (strProp != StringPool.Get(175276))
                        {
                            return;
                        }
                        // Written to the field directly because Is_closed has no setter.
                        isClosed = int.Parse(strValue);
                        return;
                    }
                    else if (hash == (uint)ConstantPool.GetInt(31803) && strProp == StringPool.Get(175299))
                    {
                        // The value is stored before the comparison below, so a non-matching fill
                        // value still updates PolylineFilled but leaves hatchPatterns untouched.
                        this.PolylineFilled = int.Parse(strValue);
                        // On a match the hatch list is replaced, not appended to, so repeating
                        // this setting leaves exactly one default HatchPattern.
                        if (this.PolylineFilled == ConstantPool.GetInt(31819))
                        {
                            this.hatchPatterns = new List<HatchPattern>();
                            this.hatchPatterns.Add(new HatchPattern());
                        }
                    }
                }
                else if (hash == (uint)ConstantPool.GetInt(31807))
                {
                    if (strProp != StringPool.Get(175411))
                    {
                        return;
                    }
                    HatchNumber = int.Parse(strValue);
                }
                else if (hash == (uint)ConstantPool.GetInt(31811))
                {
                    if (strProp == StringPool.Get(175357))
                    {
                        HatchSeparation = float.Parse(strValue, CultureInfo.InvariantCulture);
                    }
                }
                else if (hash == (uint)ConstantPool.GetInt(31815))
                {
                    if (strProp != StringPool.Get(175463))
                    {
                        return;
                    }
                    // Like the other int branches, this uses int.Parse with the current culture.
                    PolylineMarkOutline = int.Parse(strValue);
                }
            }
            catch (Exception exception)
            {
                // The computed hash is reported with the name and value, so a parse failure shows
                // which branch was taken.
                ErrorReporter.Report4(exception, this, strProp, strValue, hash);
                throw;
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field by value or reference, so laserProperties and
        /// hatchPatterns stay shared with the original. The lists replaced below are the only parts
        /// that become separate.
        /// </summary>
        public PolylineMarkEntity Copy()
        {
            PolylineMarkEntity copy = default;
            try
            {
                copy = (PolylineMarkEntity)MemberwiseClone();

                // Gives the clone its own list object, so adding or removing points on one entity
                // does not affect the other.
                copy.ListOfPoint3D = new List<Point3D>(ListOfPoint3D);

                // lowerLeft is filled only when FindAngle ran or a caller set it, so a null here
                // is left in place on the clone.
                if (Lower_Left != null)
                    copy.Lower_Left = new List<float>(Lower_Left);

                // Start and End have no null check. On an entity that has not been through
                // ReadEntity or the setters, the List constructor throws ArgumentNullException,
                // which is reported and rethrown.
                copy.Start = new List<float>(Start);
                copy.End = new List<float>(End);
                return copy;
            }
            catch (Exception exception)
            {
                ErrorReporter.Report2(exception, this, copy);
                throw;
            }
        }
    }
    /// <summary>
    /// Dot entity. ReadEntity adds one point built from the point records, and SaveProperties sets
    /// a single named value, the duration, scaled by a pooled factor.
    /// </summary>
    class DotMarkEntity : BaseMarkEntity, ICommand
    {

        /// <summary>
        /// Grows by one point per ReadEntity call; Location flattens it into X, Y, Z floats.
        /// </summary>
        List<Point3D> pointList;
        LaserProperties laserProperties;
        /// <summary>
        /// Set only through SaveProperties via the private setter, already multiplied by the pooled
        /// factor.
        /// </summary>
        float duration;
        int arrayRows;
        int arrayColumns;
        float columnSpacing;
        float rowSpacing;
        float arrayAngle;
        bool markArray;
        bool showArray;



        /// <summary>
        /// Only the point list and the laser properties need creating; the value fields start at
        /// their defaults.
        /// </summary>
        public DotMarkEntity()
        {
            pointList = new List<Point3D>();
            laserProperties = new LaserProperties();
        }

        /// <summary>
        /// Returns a new flat list on each read. For one point it has three entries, [X, Y, Z]; for
        /// two points it has six, with the second point's X at index 3.
        /// </summary>
        public List<float> Location
        {
            get
            {
                try
                {
                    return GetLocation();
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        public List<Point3D> ListOfPoint3D
        {
            get
            {
                try
                {
                    return pointList;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    pointList = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float Duration
        {
            get
            {
                try
                {
                    return duration;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            // The setter is private, so callers outside the class can only change the duration
            // through SaveProperties.
            private set
            {
                try
                {
                    duration = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public LaserProperties Laser_Properties
        {
            get
            {
                try
                {
                    return laserProperties;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The array settings are stored as given; this class never reads them while building
        /// points.
        /// </summary>
        public int ArrayRows
        {
            get
            {
                try
                {
                    return arrayRows;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arrayRows = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public int ArrayColumns
        {
            get
            {
                try
                {
                    return arrayColumns;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arrayColumns = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float ColumnSpacing
        {
            get
            {
                try
                {
                    return columnSpacing;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    columnSpacing = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float RowSpacing
        {
            get
            {
                try
                {
                    return rowSpacing;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    rowSpacing = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public float ArrayAngle
        {
            get
            {
                try
                {
                    return arrayAngle;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arrayAngle = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public bool MarkArray
        {
            get
            {
                try
                {
                    return this.markArray;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.markArray = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        public bool ShowArray
        {
            get
            {
                try
                {
                    return this.showArray;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.showArray = value;
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report2(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the polyline's Points, this puts the coordinates of all points into one list and
        /// does not nest them per point.
        /// </summary>
        private List<float> GetLocation()
        {
            List<float> location = default;
            int index = default;
            try
            {
                location = new List<float>();
                index = ConstantPool.GetInt(31823);
                while (index < pointList.Count)
                {
                    // The order is X, Y, Z for each point; readers of Location rely on every
                    // triple starting at a multiple of three.
                    location.Add(pointList[index].X);
                    location.Add(pointList[index].Y);
                    location.Add(pointList[index].Z);
                    index += ConstantPool.GetInt(31827);
                }
                return location;
            }
            catch (Exception exception)
            {
                ErrorReporter.Report3(exception, this, location, index);
                throw;
            }
        }

        /// <summary>
        /// A fixed pooled value; it differs from the polyline's only by the pool entry it reads.
        /// </summary>
        public MagicNumber CommandType
        {
            get
            {
                try
                {
                    return (MagicNumber)ConstantPool.GetInt(31831);
                }
                catch (Exception exception)
                {
                    ErrorReporter.Report1(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the sub-version, the point count, the point records and then the property list, in
        /// archive order. Unlike the polyline, it adds one point after the loop and not one per
        /// record.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand iC, ref GlobalLaserProperties commonProp)
        {
            int subVersion = default, pointCount = default;
            float x = default, y = default, z = default;
            int index2D = default, index3D = default;
            try
            {
                // The MagicNumber passed in is a different pool entry from the polyline's.
                subVersion = ReadSubVersion(ar, (MagicNumber)ConstantPool.GetInt(31835));
                // pointCount is a local here, so the entity keeps no record of how many records
                // the archive held.
                ar.Read(out pointCount);
                // Start values from the pool. They are what gets stored when pointCount is zero or
                // less and the loop body never runs.
                x = ConstantPool.GetFloat(31839);
                y = ConstantPool.GetFloat(31843);
                z = ConstantPool.GetFloat(31847);
                // Casting to uint makes this one comparison a range check: for a lower bound L and
                // a span S, it passes for L through L+S. A sub-version of L-1 gives -1, which
                // becomes uint.MaxValue and fails.
                if ((uint)(subVersion - ConstantPool.GetInt(31851)) <= (uint)ConstantPool.GetInt(31855))
                {
                    index2D = ConstantPool.GetInt(31863);
                    while (index2D < pointCount)
                    {
                        // Each pass overwrites x and y with the next record and then applies the
                        // pooled offsets, so all records are consumed to keep the archive aligned.
                        ar.Read(out x);
                        ar.Read(out y);
                        // The offsets are applied to the raw archive values before the Y negation
                        // below.
                        x += ConstantPool.GetFloat(31867);
                        y -= ConstantPool.GetFloat(31871);

                        index2D += ConstantPool.GetInt(31875);
                    }

                    // Added once, after the loop, so the point holds the values from the final
                    // record. The 2D layout has no Z, so it comes from the pool.
                    pointList.Add(new Point3D(x, -y, ConstantPool.GetFloat(31879)));
                }
                else if (subVersion == ConstantPool.GetInt(31859))
                {
                    // Reads three floats per record; only this sub-version carries Z.
                    index3D = ConstantPool.GetInt(31883);
                    while (index3D < pointCount)
                    {
                        ar.Read(out x);
                        ar.Read(out y);
                        ar.Read(out z);
                        x += ConstantPool.GetFloat(31887);
                        y -= ConstantPool.GetFloat(31891);
                        index3D += ConstantPool.GetInt(31895);
                    }
                    // As in the 2D branch, only the last record's adjusted values are stored. For
                    // a sub-version that matches neither branch no point is added.
                    pointList.Add(new Point3D(x, -y, z));
                }
                // Runs for every sub-version, including ones that read no points, because the
                // property list follows the point data in the archive.
                ReadPropertyList(ar, iC, this.laserProperties, ref commonProp);
            }
            catch (Exception exception)
            {
                // Uses the array form of the reporter because there are more locals here than the
                // fixed-arity overloads take.
                ErrorReporter.ReportAll(exception, new object[] { this, ar, iC, commonProp,
                    (object)subVersion,
                    (object)pointCount, x, y, z, (object)index2D, (object)index3D });
                throw;
            }
        }
        /// <summary>
        /// Only one name is recognised; any other name returns without changing anything.
        /// </summary>
        public void SaveProperties(string strProp, string strValue)
        {
            try
            {
                if (strProp == StringPool.Get(175543))
                {
                    // The parsed text is multiplied by a pooled factor before it is stored, so
                    // Duration does not read back the raw number. float.Parse with the invariant
                    // culture throws on empty or malformed text, and the exception is reported and
                    // rethrown.
                    Duration = float.Parse(strValue, CultureInfo.InvariantCulture) * ConstantPool.GetFloat(31947);
                }
            }
            catch (Exception exception)
            {
                ErrorReporter.Report3(exception, this, strProp, strValue);
                throw;
            }
        }

        /// <summary>
        /// The clone gets its own point list. laserProperties is still shared with the original,
        /// because MemberwiseClone copies that reference.
        /// </summary>
        public DotMarkEntity Copy()
        {
            DotMarkEntity copy = default;
            try
            {
                // The value fields such as duration and the array settings are copied as values by
                // MemberwiseClone, so they need no separate handling.
                copy = (DotMarkEntity)MemberwiseClone();
                copy.ListOfPoint3D = new List<Point3D>(ListOfPoint3D);
                return copy;
            }
            catch (Exception exception)
            {
                ErrorReporter.Report2(exception, this, copy);
                throw;
            }
        }
    }
}
