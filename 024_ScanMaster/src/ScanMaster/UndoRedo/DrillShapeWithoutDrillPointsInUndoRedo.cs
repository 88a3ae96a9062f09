/*
 * Holds an undo/redo snapshot of a DrillShape's settings without its drill points: common shape
 * attributes, size, angles, corners, location, pattern and recipes. CopyFromDrillShape captures
 * state from a live shape and CopyToDrillShape writes it back; the common attributes pass through
 * DrillShapeCommonInfoHelper via the private wrapper methods. Serialize and Deserialize handle the
 * same fields in the same order, with a boolean presence marker before each optional object, so a
 * field added to one must be added at the same position in the other. Recipes are cloned in both
 * copy directions, so the snapshot and the shape never hold the same recipe instance.
 */
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using System;
using System.Collections.Generic;
using System.IO;

namespace ScanMaster.UndoRedo
{
    public class DrillShapeWithoutDrillPointsInUndoRedo : IBinarySerializable
    {
        //Shape Common Info
        private IxtadorShapeFlags shapeFlag;
        /// <summary>
        /// Packed color whose top byte is treated as alpha; it is set to 0xFF when data older than
        /// the alpha-aware version is read.
        /// </summary>
        private Int32 color = 0;
        private float thickness = 0;
        /// <summary>
        /// May be null; the helper clones it whenever it is copied to or from a shape.
        /// </summary>
        private IPropertyExtender shapeExtender = null;
        /// <summary>
        /// Shared by reference with the shape and serialized only as its manipulator type.
        /// </summary>
        private IShapeManipulator shapeManipulator = null;

        //Drill Info
        private IList<DrillPassRecipe> passRecipes = new List<DrillPassRecipe>( );
        /// <summary>
        /// Created up front because Deserialize reads into the existing point instead of allocating
        /// one; a false presence marker sets it to null.
        /// </summary>
        private IxtadorPoint location = new IxtadorPoint( );
        private float height = 0.0f;
        private float width = 0;
        private float drillShapeAngle = 0.0f;
        /// <summary>
        /// CopyFromDrillShape replaces both corner points with new instances before copying values
        /// into them.
        /// </summary>
        private IxtadorPoint cbnLowerLeftCorner = new IxtadorPoint( );
        private IxtadorPoint cbnUpperRightCorner = new IxtadorPoint( );
        private bool isFlippedHorizontally = false;
        private float italicAngle = 0.0f;
        /// <summary>
        /// The execute mode and the pattern are written and read by Serialize and Deserialize only;
        /// the copy methods do not touch them.
        /// </summary>
        private DrillPatternExecuteMode patternExecuteMode;
        private DrillPattern drillPattern = null;
        /// <summary>
        /// The recipe for each mode is stored independently and cloned on every copy.
        /// </summary>
        private DrillingRecipe drillRecipeOfUseRecipeMode;
        private DrillingRecipe drillRecipeOfManualMode;
        private bool useDrillingRecipe;
        private bool useRecipesOfDrillRecipe;

        #region Shape Common Properties

        public IxtadorShapeFlags ShapeFlag
        {
            get
            {
                return shapeFlag;
            }

            set
            {
                shapeFlag = value;
            }
        }

        public int Color
        {
            get
            {
                return color;
            }

            set
            {
                color = value;
            }
        }

        public float Thickness
        {
            get
            {
                return thickness;
            }

            set
            {
                thickness = value;
            }
        }

        public IPropertyExtender ShapeExtender
        {
            get
            {
                return shapeExtender;
            }

            set
            {
                shapeExtender = value;
            }
        }

        public IShapeManipulator ShapeManipulator
        {
            get
            {
                return shapeManipulator;
            }

            set
            {
                shapeManipulator = value;
            }
        }
        #endregion
        #region Binary Serializable methods

        private void CopyToShape(DrillShape drillShape)
        {
            // The DrillShape is passed to the helper as an IxtadorShape, which is where the common
            // attributes live.
            DrillShapeCommonInfoHelper.CopyToShape(this, (IxtadorShape)drillShape);
        }

        private void CopyFromShape(DrillShape drillShape)
        {
            DrillShapeCommonInfoHelper.CopyFromShape(drillShape, this);
        }

        private void SerializeShape(BinaryWriter writer, float serializeVersion)
        {
            DrillShapeCommonInfoHelper.SerializeShape(this, writer, serializeVersion);
        }

        private void DeserializeShape(BinaryReader reader, float deserializeVersion)
        {
            DrillShapeCommonInfoHelper.DeserializeShape(this, reader, deserializeVersion);
        }

        /// <summary>
        /// Common attributes are copied first, then the drill-specific geometry and recipe
        /// settings.
        /// </summary>
        public void CopyFromDrillShape(DrillShape drillShape)
        {
            this.CopyFromShape(drillShape);
            // New instances keep the corners non-null even after an earlier Deserialize set them
            // to null following a false marker.
            this.cbnLowerLeftCorner = new IxtadorPoint();
            this.cbnUpperRightCorner = new IxtadorPoint();
            this.cbnLowerLeftCorner.Copy(drillShape.CbnLowerLeftCorner.ToIxtadorPoint());
            this.cbnUpperRightCorner.Copy(drillShape.CbnUpperRightCorner.ToIxtadorPoint());
            this.location.Copy(drillShape.Location.X, drillShape.Location.Y, drillShape.Location.Z);
            isFlippedHorizontally = drillShape.FlippedHorizontally;
            height = drillShape.Height;
            italicAngle = drillShape.ItalicAngle;
            drillShapeAngle = drillShape.DrillShapeAngle;
            width = drillShape.Width;
            useDrillingRecipe = drillShape.UseDrillingRecipe;
            useRecipesOfDrillRecipe = drillShape.UsePassRecipesOfDrllRecipe;
            // The clone keeps later edits to the live shape's recipe from changing this snapshot.
            this.drillRecipeOfUseRecipeMode = drillShape.DrillRecipeOfUseRecipeMode.Clone();
            this.drillRecipeOfManualMode = drillShape.DrillRecipeOfManualMode.Clone();
        }

        public void CopyToDrillShape(DrillShape drillShape)
        {
            this.CopyToShape(drillShape);
            drillShape.SetCbnLowerLeftCorner(cbnLowerLeftCorner);
            drillShape.SetCbnUpperRightCorner(cbnUpperRightCorner);
            drillShape.SetLocation(location);
            drillShape.FlippedHorizontally = isFlippedHorizontally;
            drillShape.Height = height;
            drillShape.ItalicAngle = italicAngle;
            drillShape.DrillShapeAngle = drillShapeAngle;
            drillShape.Width = width;
            drillShape.UseDrillingRecipe = useDrillingRecipe;
            drillShape.UsePassRecipesOfDrllRecipe = useRecipesOfDrillRecipe;
            // Cloning again lets the same snapshot be applied more than once without the shape and
            // the snapshot sharing a recipe.
            drillShape.DrillRecipeOfUseRecipeMode = drillRecipeOfUseRecipeMode.Clone();
            drillShape.DrillRecipeOfManualMode = drillRecipeOfManualMode.Clone();
        }

        /// <summary>
        /// Layout: common block, height, width, angle, flip flag, italic angle, execute mode, then
        /// marker plus body for location, each corner and the pattern, then the two recipe flags,
        /// then marker plus body for each recipe.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            this.SerializeShape(writer, serializeVersion);
            writer.Write(this.height);
            writer.Write(this.width);
            writer.Write(this.drillShapeAngle);
            writer.Write(this.isFlippedHorizontally);
            writer.Write(this.italicAngle);
            writer.Write((int)this.patternExecuteMode);
            if (location == null)
                writer.Write(false);
            else
            {
                writer.Write(true);
                location.Serialize(writer);
            }
            if (cbnLowerLeftCorner == null)
                writer.Write(false);
            else
            {
                writer.Write(true);
                cbnLowerLeftCorner.Serialize(writer);
            }
            if (cbnUpperRightCorner == null)
                writer.Write(false);
            else
            {
                writer.Write(true);
                cbnUpperRightCorner.Serialize(writer);
            }

            if (drillPattern == null)
                writer.Write(false);
            else
            {
                writer.Write(true);
                // The pattern type is written before its body so Deserialize can pick the concrete
                // class before reading the body.
                writer.Write((int)drillPattern.DrillingType);
                drillPattern.Serialize(writer, serializeVersion);
            }

            writer.Write(useDrillingRecipe);
            writer.Write(useRecipesOfDrillRecipe);

            if (drillRecipeOfUseRecipeMode != null)
            {
                writer.Write(true);
                drillRecipeOfUseRecipeMode.Serialize(writer, serializeVersion);
            }
            else
                writer.Write(false);

            if (drillRecipeOfManualMode != null)
            {
                writer.Write(true);
                drillRecipeOfManualMode.Serialize(writer, serializeVersion);
            }
            else
                writer.Write(false);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            DrillPatternType drillPatternType = DrillPatternType.JumpAndDrill;
            this.DeserializeShape(reader, deserializeVersion);
            this.height = reader.ReadSingle();
            this.width = reader.ReadSingle();
            this.drillShapeAngle = reader.ReadSingle();
            this.isFlippedHorizontally = reader.ReadBoolean();
            this.italicAngle = reader.ReadSingle();
            this.patternExecuteMode = (DrillPatternExecuteMode)reader.ReadInt32();
            if (reader.ReadBoolean())
            {
                // Reads into the existing point.
                this.location.Deserialize(reader);
            }
            else
            {
                this.location = null;
            }

            if (reader.ReadBoolean())
            {
                this.cbnLowerLeftCorner.Deserialize(reader);
            }
            else
            {
                this.cbnLowerLeftCorner = null;
            }

            if (reader.ReadBoolean())
            {
                this.cbnUpperRightCorner.Deserialize(reader);
            }
            else
            {
                this.cbnUpperRightCorner = null;
            }

            // Only the four listed pattern types create an object; for any other type value
            // drillPattern stays null and no body is read.
            if (reader.ReadBoolean())
            {
                drillPatternType = (DrillPatternType)reader.ReadInt32();
                this.drillPattern = null;
                if (drillPatternType == DrillPatternType.JumpAndDrill)
                {
                    this.drillPattern = new JumpAndDrillPattern();
                }
                else if (drillPatternType == DrillPatternType.PointAndShoot)
                {
                    this.drillPattern = new PointAndShootDrillPattern();
                }
                else if (drillPatternType == DrillPatternType.Circle)
                {
                    this.drillPattern = new CircleDrillPattern();
                }
                else if (drillPatternType == DrillPatternType.Spiral)
                {
                    this.drillPattern  = new SpiralDrillPattern(); 
                }

                if (this.drillPattern != null)
                {
                    this.drillPattern.Deserialize(reader, deserializeVersion);
                }
            }

            useDrillingRecipe = reader.ReadBoolean();
            useRecipesOfDrillRecipe = reader.ReadBoolean();

            if (reader.ReadBoolean())
            {
                // Each recipe is a new instance, unlike the points, which are read into existing
                // objects.
                drillRecipeOfUseRecipeMode = new DrillingRecipe();
                drillRecipeOfUseRecipeMode.Deserialize(reader, deserializeVersion);
            }
            else
                drillRecipeOfUseRecipeMode = null;

            if (reader.ReadBoolean())
            {
                drillRecipeOfManualMode = new DrillingRecipe();
                drillRecipeOfManualMode.Deserialize(reader, deserializeVersion);
            }
            else
                drillRecipeOfManualMode = null;
        }
        #endregion
    }
}
