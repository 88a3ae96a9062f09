/*
 * Models a drill shape as a list of drill points plus location, size, angle, flip, italic angle, a
 * lower-left and upper-right boundary, and two drilling recipes with flags that choose between
 * them. The constructor creates every point object and both recipes, and CopyShape deep-copies all
 * of them from another DrillShape. Serialize writes the scalars first, then each optional object
 * behind a presence boolean, then the points, flags and recipes. Deserialize branches on
 * deserializeVersion: below 34 it reads an older layout, and from 34 on it reads exactly what
 * Serialize writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Drill;

namespace ScanMaster.Data.Shapes
{
    public class DrillShape : IxtadorShape,IBinarySerializable
    {
        public const IxtadorShapeType DrillShapeType = (IxtadorShapeType)2500 - 1254;

        #region Field

        /// <summary>
        /// DrillPointList hands out this list itself, so callers add and remove points directly;
        /// CopyShape clears and refills it.
        /// </summary>
        private PagedList<DrillPoint> drillPointList;
        private IxtadorPoint location;
        private float height;
        private float width;
        private float drillShapeAngle;
        /// <summary>
        /// The boundary corners become null after Deserialize reads a false presence flag or after
        /// SetOriginalDataBoundary receives null; the SetCbn corner methods write into the existing
        /// objects, so they need these non-null.
        /// </summary>
        private IxtadorPoint cbnLowerLeft;
        private IxtadorPoint cbnUpperRight;
        private bool flippedHorizontally;
        private float italicAngle;

        #endregion

        #region Property

        /// <summary>
        /// diillPointList
        /// </summary>
        public PagedList<DrillPoint> DrillPointList
        {
            get
            {
                return drillPointList;
            }
        }
       
        /// <summary>
        /// Height
        /// </summary>
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Width
        /// </summary>
        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// DrillShapeAngle
        /// </summary>
        public float DrillShapeAngle
        {
            get { return drillShapeAngle; }
            set { drillShapeAngle = value; }
        }

        /// <summary>
        /// Location wraps the field in a new read-only view, while the corner properties use
        /// AsReadOnly.
        /// </summary>
        public IxtadorPointReadOnly Location
        {
            get { return new IxtadorPointReadOnly(location); }
        }

        public IxtadorPointReadOnly CbnLowerLeftCorner
        {
            get { return cbnLowerLeft.AsReadOnly(); }
        }

        public IxtadorPointReadOnly CbnUpperRightCorner
        {
            get { return cbnUpperRight.AsReadOnly(); }
        }

        public bool FlippedHorizontally
        {
            get { return flippedHorizontally; }
            set { flippedHorizontally = value; }
        }

        public float ItalicAngle
        {
            get { return italicAngle; }
            set { italicAngle = value; }
        }

        /// <summary>
        /// 使用drill Recipe方式的drill recipe
        /// </summary>
        public DrillingRecipe DrillRecipeOfUseRecipeMode { get; set; }

        /// <summary>
        /// 使用manual方式的drill recipe
        /// </summary>
        public DrillingRecipe DrillRecipeOfManualMode { get; set; }

        /// <summary>
        /// 指示是否使用drilling recipe
        /// </summary>
        public bool UseDrillingRecipe { get; set; }

        /// <summary>
        /// 指示是否使用recipe里的pass recipe
        /// </summary>
        public bool UsePassRecipesOfDrllRecipe { get; set; }


        #endregion

        #region Function

        public DrillShape()
            :base()
        {
            // Every reference field starts non-null, so Deserialize can read location and corners
            // into existing objects.
            drillPointList = new PagedList<DrillPoint>();
            location = new IxtadorPoint();
            cbnLowerLeft = new IxtadorPoint();
            cbnUpperRight = new IxtadorPoint();

            //v7.6.8.*新增的加载drilling rcipe的形式， 为了比较好的兼容性，此处创建新的drillingrecipe 实例对象
            this.DrillRecipeOfUseRecipeMode = new DrillingRecipe();
            this.DrillRecipeOfManualMode = new DrillingRecipe();

            // Set in the constructor, so each new drill shape starts with the lower-left reference
            // point style.
            SetReferencePointStyle(ReferencePositionStyle.LowerLeft, false);
        }

        public override IxtadorShapeType ShapeType
        {
            get { return DrillShapeType; }
        }

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast throws InvalidCastException when the source is not a DrillShape.
            DrillShape drill = (DrillShape)(sourceShape);
            drillPointList.Clear();
            foreach (DrillPoint point in drill.DrillPointList)
            {
                // Each point is cloned, so the copy and the source never share DrillPoint objects.
                drillPointList.Add(point.CloneDrillPoint());
            }
            // Fresh corner objects keep the copy from sharing the source's; a null corner in the
            // source leaves this one as a new default point rather than null.
            cbnLowerLeft = new IxtadorPoint();
            cbnUpperRight = new IxtadorPoint();

            if (drill.cbnLowerLeft != null)
                cbnLowerLeft.Copy(drill.CbnLowerLeftCorner.ToIxtadorPoint());
            if (drill.cbnUpperRight != null)
                cbnUpperRight.Copy(drill.CbnUpperRightCorner.ToIxtadorPoint());
            // Copies the coordinates into this shape's own location object instead of taking the
            // source's reference.
            SetLocation(drill.Location);

            FlippedHorizontally = drill.FlippedHorizontally;
            Height = drill.Height;
            ItalicAngle = drill.ItalicAngle;
            DrillShapeAngle = drill.drillShapeAngle;
            Width = drill.Width;

            this.UseDrillingRecipe = drill.UseDrillingRecipe;
            this.UsePassRecipesOfDrllRecipe = drill.UsePassRecipesOfDrllRecipe;

            //保存drill recipe
            this.DrillRecipeOfUseRecipeMode = drill.DrillRecipeOfUseRecipeMode == null ? null : drill.DrillRecipeOfUseRecipeMode.Clone();
            this.DrillRecipeOfManualMode = drill.DrillRecipeOfManualMode == null ? null : drill.DrillRecipeOfManualMode.Clone();
        }

        public void AddPoint(IxtadorPoint point)
        {
            drillPointList.Add(new DrillPoint(point));
        }
        public void AddPoint(float x, float y, float z)
        {
            drillPointList.Add(new DrillPoint(x,y,z));
        }
        /// <summary>
        /// Only this overload sets the radius from the caller; the other two rely on the DrillPoint
        /// constructors.
        /// </summary>
        public void AddPoint(float x, float y, float z,float radius)
        {
            drillPointList.Add(new DrillPoint(x, y, z, radius));
        }

        public void SetLocation(float x, float y, float z)
        {
            // The coordinates are compared exactly, so setting (1, 2, 3) on a shape already at (1,
            // 2, 3) writes nothing.
            if (location.X != x || location.Y != y || location.Z != z)
            {
                location.X = x;
                location.Y = y;
                location.Z = z;
            }
        }

        public void SetLocation(IxtadorPoint logoLocation)
        {
            SetLocation(logoLocation.X, logoLocation.Y, logoLocation.Z);
        }

        /// <summary>
        /// Sets the location.
        /// </summary>
        /// <param name="logoLocation">The location.</param>
        public void SetLocation(IxtadorPointReadOnly logoLocation)
        {
            SetLocation(logoLocation.X, logoLocation.Y, logoLocation.Z);
        }

        /// <summary>
        /// Sets the CBN lower left corner.
        /// </summary>
        /// <param name="lowerLeft">The lower left.</param>
        public void SetCbnLowerLeftCorner(IxtadorPoint lowerLeft)
        {
            // Coordinates are copied into the existing corner, so the caller's point is not kept.
            cbnLowerLeft.X = lowerLeft.X;
            cbnLowerLeft.Y = lowerLeft.Y;
            cbnLowerLeft.Z = lowerLeft.Z;
        }

        /// <summary>
        /// Sets the CBN upper right corner.
        /// </summary>
        /// <param name="upperRightPoint">The upper right.</param>
        public void SetCbnUpperRightCorner(IxtadorPoint upperRightPoint)
        {
            cbnUpperRight.X = upperRightPoint.X;
            cbnUpperRight.Y = upperRightPoint.Y;
            cbnUpperRight.Z = upperRightPoint.Z;
        }

        /// <summary>
        /// Sets the original data boundary.
        /// </summary>
        /// <param name="lowerLeftBoundary">The lower left boundary.</param>
        /// <param name="upperRightBoundary">The upper right boundary.</param>
        public void SetOriginalDataBoundary(IxtadorPoint lowerLeftBoundary, IxtadorPoint upperRightBoundary)
        {
            // Unlike the SetCbn corner methods, this keeps the caller's references, so later
            // changes to those points show up in CbnLowerLeftCorner and CbnUpperRightCorner.
            cbnLowerLeft = lowerLeftBoundary;
            cbnUpperRight = upperRightBoundary;
        }

        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            // The field order below must match the version 34 branch of Deserialize exactly, since
            // the reader has no markers to resync on.
            base.Serialize(writer, serializeVersion);
            writer.Write(height);
            writer.Write(width);
            writer.Write(drillShapeAngle);
            writer.Write(flippedHorizontally);
            writer.Write(italicAngle);
            // write out location
            if (location == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                location.Serialize(writer);
            }

            // write CBN coordinates
            if (cbnLowerLeft == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                cbnLowerLeft.Serialize(writer);
            }

            if (cbnUpperRight == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                cbnUpperRight.Serialize(writer);
            }

            // write points
            if (drillPointList == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                // The count includes null entries, each written as a single false, so the reader
                // loops count times and skips them.
                writer.Write(drillPointList.Count);
                foreach (DrillPoint point in drillPointList)
                {
                    if (point == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        point.Serialize(writer, serializeVersion);
                    }
                }
            }

            //添加是否使用drill recipe
            writer.Write(this.UseDrillingRecipe);
            writer.Write(this.UsePassRecipesOfDrllRecipe);

            //save drill recipe
            if (this.DrillRecipeOfUseRecipeMode != null)
            {
                writer.Write(true);
                //drill pass
                this.DrillRecipeOfUseRecipeMode.Serialize(writer, serializeVersion);
            }
            else
            {
                writer.Write(false);
            }

            if (this.DrillRecipeOfManualMode != null)
            {
                writer.Write(true);
                this.DrillRecipeOfManualMode.Serialize(writer, serializeVersion);
            }
            else
            {
                writer.Write(false);
            }
        }
        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            // The base shape data always comes first, whatever the version.
            base.Deserialize(reader,deserializeVersion);
          
            // Older streams use a separate layout, with an Int32 count after italicAngle that must
            // be consumed before the location flag.
            if (deserializeVersion < 34f)
            {
                height = reader.ReadSingle();
                width = reader.ReadSingle();
                drillShapeAngle = reader.ReadSingle();

                flippedHorizontally = reader.ReadBoolean();
                italicAngle = reader.ReadSingle();
                int drillPointCount = reader.ReadInt32();

                // read location
                if (reader.ReadBoolean() == true)
                {
                    // Reads into the location object made by the constructor; a false flag sets
                    // the field to null instead.
                    location.Deserialize(reader);
                }
                else
                {
                    location = null;
                }

                // read original data boundary
                if (reader.ReadBoolean() == true)
                {
                    cbnLowerLeft.Deserialize(reader);
                }
                else
                {
                    cbnLowerLeft = null;
                }

                if (reader.ReadBoolean() == true)
                {
                    cbnUpperRight.Deserialize(reader);
                }
                else
                {
                    cbnUpperRight = null;
                }

                // read the drill points
                if (reader.ReadBoolean() == true)
                {
                    // Points are appended without clearing the list, and null entries are skipped,
                    // so count 3 with flags true, false, true adds two points.
                    int count = reader.ReadInt32();

                    for (int i = 0; i < count; i++)
                    {
                        if (reader.ReadBoolean() == true)
                        {
                            DrillPoint drillPoint = new DrillPoint();
                            drillPoint.Deserialize(reader, deserializeVersion);
                            drillPointList.Add(drillPoint);
                        }
                    }
                }
                // The older layout stores drill passes here; each pattern is built from its type
                // only to consume its bytes, none is kept on the shape, and the recipe fields keep
                // the constructor's instances.
                if (reader.ReadBoolean() == true)
                {
                    // read the drill pass count
                    int passCount = reader.ReadInt32();
                    for (int i = 0; i < passCount; i++)
                    {
                        if (reader.ReadBoolean() == true)
                        {
                            // Read the type of drill - we need to create the derived type depending onthe type of the drill pattern
                            DrillPatternType drillingPatternType = (DrillPatternType)reader.ReadInt32();
                            DrillPattern drillingPattern = null;
                            switch (drillingPatternType)
                            {
                                case DrillPatternType.JumpAndDrill:
                                    drillingPattern = new JumpAndDrillPattern();
                                    break;
                                case DrillPatternType.PointAndShoot:
                                    drillingPattern = new PointAndShootDrillPattern();
                                    break;
                                case DrillPatternType.Circle:
                                    drillingPattern = new CircleDrillPattern();
                                    break;
                                case DrillPatternType.Spiral:
                                    drillingPattern = new SpiralDrillPattern();
                                    break;
                                // For a type outside the four cases no pattern is made and no
                                // further bytes are read for that entry.
                                default:
                                    break;
                            }

                            if (drillingPattern != null)
                            {
                                drillingPattern.Deserialize(reader, deserializeVersion);
                            }
                        }
                    }
                }
            }
            else if (deserializeVersion >= 34f)
            {
                // From version 34 on the layout mirrors Serialize, without the extra count after
                // italicAngle.
                height = reader.ReadSingle();
                width = reader.ReadSingle();
                drillShapeAngle = reader.ReadSingle();
                flippedHorizontally = reader.ReadBoolean();
                italicAngle = reader.ReadSingle();
               
                // read location
                if (reader.ReadBoolean() == true)
                {
                    location.Deserialize(reader);
                }
                else
                {
                    location = null;
                }

                // read original data boundary
                if (reader.ReadBoolean() == true)
                {
                    cbnLowerLeft.Deserialize(reader);
                }
                else
                {
                    cbnLowerLeft = null;
                }

                if (reader.ReadBoolean() == true)
                {
                    cbnUpperRight.Deserialize(reader);
                }
                else
                {
                    cbnUpperRight = null;
                }

                // read the drill points
                if (reader.ReadBoolean() == true)
                {
                     int count = reader.ReadInt32();

                    for (int i = 0; i < count; i++)
                    {
                        if (reader.ReadBoolean() == true)
                        {
                            DrillPoint drillPoint = new DrillPoint();
                            drillPoint.Deserialize(reader, deserializeVersion);
                            drillPointList.Add(drillPoint);
                        }
                    }
                }

                //读取是否使用drill recipe
                this.UseDrillingRecipe = reader.ReadBoolean();
                this.UsePassRecipesOfDrllRecipe = reader.ReadBoolean();

                //读取drill recipe
                if (reader.ReadBoolean() == true)
                {
                    // A new recipe replaces the constructor's instance before reading, and a false
                    // flag sets the field to null.
                    this.DrillRecipeOfUseRecipeMode = new DrillingRecipe();
                    //drill pass
                    this.DrillRecipeOfUseRecipeMode.Deserialize(reader, deserializeVersion);
                }
				else
				{
                    this.DrillRecipeOfUseRecipeMode = null;
				}

                if (reader.ReadBoolean() == true)
                {
                    this.DrillRecipeOfManualMode = new DrillingRecipe();
                    this.DrillRecipeOfManualMode.Deserialize(reader, deserializeVersion);
                }
                else
                {
                    this.DrillRecipeOfManualMode = null;
                }

            }

        }
        #endregion Function

    }
}
