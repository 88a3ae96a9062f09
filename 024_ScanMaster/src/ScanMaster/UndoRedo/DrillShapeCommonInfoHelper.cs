/*
 * Moves the common shape attributes (flag, color, thickness, extender, manipulator) between a live
 * IxtadorShape and a DrillShapeWithoutDrillPointsInUndoRedo snapshot, and writes and reads them as
 * a binary block. Both copy methods clone the extender, so the snapshot and the shape each hold
 * their own instance, while the manipulator reference is shared. SerializeShape and
 * DeserializeShape must keep the same field order: flag, color, thickness, manipulator type,
 * extender presence marker, then extender body.
 */
using System;
using System.IO;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;

namespace ScanMaster.UndoRedo
{
    static class DrillShapeCommonInfoHelper
    {
        /// <summary>
        /// Stream version from which stored colors carry their own alpha byte; colors read from
        /// older versions are forced opaque.
        /// </summary>
        private const float ColorAlphaSerializeVersion = 1.0f;

        public static void CopyToShape(DrillShapeWithoutDrillPointsInUndoRedo source, Ixtador.Framework.Shapes.IxtadorShape target)
        {
            target.Color = source.Color;
            target.Thickness = source.Thickness;
            target.ShapeFlag = source.ShapeFlag;
            // Cloning gives the shape its own extender, so applying the same snapshot again later
            // still starts from the stored values.
            if (source.ShapeExtender != null)
                target.Extender = source.ShapeExtender.Clone();
            else
                target.Extender = null;
            // The manipulator is assigned by reference, not cloned.
            target.Manipulator = source.ShapeManipulator;
        }

        public static void CopyFromShape(Ixtador.Framework.Shapes.IxtadorShape source, DrillShapeWithoutDrillPointsInUndoRedo target)
        {
            target.Color = source.Color;
            target.Thickness = source.Thickness;
            target.ShapeFlag = source.ShapeFlag;

            if (source.Extender != null)
                target.ShapeExtender = source.Extender.Clone();
            else
                target.ShapeExtender = null;

            target.ShapeManipulator = source.Manipulator;
        }

        public static void SerializeShape(DrillShapeWithoutDrillPointsInUndoRedo shape, BinaryWriter writer, float serializeVersion)
        {
            writer.Write((Int32)shape.ShapeFlag);
            writer.Write(shape.Color);
            writer.Write(shape.Thickness);

            // Only the manipulator type is stored; DeserializeShape rebuilds the object through
            // ShapeFactory.GetManipulator.
            if (shape.ShapeManipulator == null)
                writer.Write((Int32)IxtadorManipulatorType.None);
            else
                writer.Write((Int32)shape.ShapeManipulator.ManipulatorType);

            // The boolean marker tells the reader whether extender bytes follow.
            if (shape.ShapeExtender == null)
                writer.Write(false);
            else
            {
                writer.Write(true);
                ((IBinarySerializable)shape.ShapeExtender).Serialize(writer, serializeVersion);
            }
        }

        public static void DeserializeShape(DrillShapeWithoutDrillPointsInUndoRedo shape, BinaryReader reader, float deserializeVersion)
        {
            shape.ShapeFlag = (Ixtador.Framework.Shapes.IxtadorShapeFlags)reader.ReadInt32();
            shape.Color = reader.ReadInt32();
            // Example: a color 0x00FF0000 read from a version 0.9 stream becomes 0xFFFF0000, with
            // its top byte set to 0xFF.
            if (deserializeVersion < ColorAlphaSerializeVersion)
            {
                shape.Color = shape.Color | unchecked((int)0xFF000000);
            }
            shape.Thickness = reader.ReadSingle();
            var manipulatorType = (IxtadorManipulatorType)reader.ReadInt32();
            shape.ShapeManipulator = ShapeFactory.GetManipulator(manipulatorType);

            if (reader.ReadBoolean())
            {
                // An existing extender is reused and read into, and a PropertyExtender is created
                // only when none is present; when the marker is false the current extender is left
                // as it is.
                if (shape.ShapeExtender == null)
                {
                    shape.ShapeExtender = new PropertyExtender();
                }
                ((IBinarySerializable)shape.ShapeExtender).Deserialize(reader, deserializeVersion);
            }
        }
    }
}
