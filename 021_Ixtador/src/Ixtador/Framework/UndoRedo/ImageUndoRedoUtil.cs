/*
 * Moves an image's shape-level properties other than raster data between a live shape and an
 * ImageWithoutRasterPropertyInUndoRedo holder, and writes or reads them in a fixed binary order.
 * The two copy methods mirror each other. The write and read methods must keep the same field
 * order: flags, color, thickness, manipulator type, an extender flag with its data, then reference
 * position. Reading adjusts to older data by comparing the version.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System.IO;
namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Util class for Image undoredo in conversion between pure image shape and image object in undoredo
    /// </summary>
    public static class ImageUndoRedoUtil 
    {
        /// <summary>
        /// Copy Shape Properties from image other than raster to a shape
        /// </summary>
        /// <param name="sourceUndoRedoImage"></param>
        /// <param name="destinationImage"></param>
        public static void CopyIxtadorShapePropertiesOnlyToIxtadorShape(ImageWithoutRasterPropertyInUndoRedo sourceUndoRedoImage, IxtadorShape destinationImage)
        {
            destinationImage.ShapeFlag = sourceUndoRedoImage.ShapeFlag;
            destinationImage.Color = sourceUndoRedoImage.Color;
            destinationImage.Thickness = sourceUndoRedoImage.Thickness;
            if (sourceUndoRedoImage.ShapeExtender != null)
            {
                // The destination receives a clone, not the holder's own extender; if the holder
                // has no extender, the destination's is set to null.
                destinationImage.Extender = sourceUndoRedoImage.ShapeExtender.Clone();
            }
            else
            {
                destinationImage.Extender = null;
            }
            // The manipulator and the scope delegate are assigned as they are, so source and
            // destination refer to the same objects.
            destinationImage.Manipulator = sourceUndoRedoImage.ShapeManipulator;
            destinationImage.GetShapeScope = sourceUndoRedoImage.GetShapeScope;
            destinationImage.SetReferencePointStyle(sourceUndoRedoImage.ReferencePosition, false);
        }

        /// <summary>
        /// Copy shape properties from other shape except image excluding raster.
        /// </summary>
        /// <param name="sourceImage"></param>
        /// <param name="destinationUndoRedoImage"></param>
        public static void CopyIxtadorShapePropertiesOnlyFromIxtadorShape(IxtadorShape sourceImage, ImageWithoutRasterPropertyInUndoRedo destinationUndoRedoImage)
        {
            destinationUndoRedoImage.ShapeFlag = sourceImage.ShapeFlag;
            destinationUndoRedoImage.Color = sourceImage.Color;
            destinationUndoRedoImage.Thickness = sourceImage.Thickness;
            if (sourceImage.Extender != null)
            {
                // A clone is stored so the holder has its own extender instance rather than the
                // shape's.
                destinationUndoRedoImage.ShapeExtender = sourceImage.Extender.Clone();
            }
            else
            {
                destinationUndoRedoImage.ShapeExtender = null;
            }
            destinationUndoRedoImage.ShapeManipulator = sourceImage.Manipulator;
            destinationUndoRedoImage.GetShapeScope = sourceImage.GetShapeScope;
            destinationUndoRedoImage.ReferencePosition = sourceImage.ReferencePosition;
        }

        /// <summary>
        /// Serialize all state only can be undone/redone from a command
        /// </summary>
        /// <param name="undoRedoImage">undo redo image</param>
        /// <param name="writer">binary writer</param>
        /// <param name="serializeVersion">serialize version</param>
        public static void SerializeIxtadorShapePropertiesOnly(ImageWithoutRasterPropertyInUndoRedo undoRedoImage, BinaryWriter writer, float serializeVersion)
        {
            writer.Write((int)undoRedoImage.ShapeFlag);
            writer.Write(undoRedoImage.Color);
            writer.Write(undoRedoImage.Thickness);
            if (undoRedoImage.ShapeManipulator == null)
            {
                // With no manipulator a 0 is written, so the reader always finds an int here and
                // passes it to the factory.
                writer.Write(0);
            }
            else
            {
                writer.Write((int)undoRedoImage.ShapeManipulator.ManipulatorType);
            }
            if (undoRedoImage.ShapeExtender == null)
            {
                // This bool tells the reader whether extender data follows.
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                undoRedoImage.ShapeExtender.Serialize(writer, serializeVersion);
            }
            // The reference position is always written, but it is read back only for versions 0.95
            // and up.
            writer.Write((int)undoRedoImage.ReferencePosition);
        }

        /// <summary>
        /// Deserialize all state can be undone/redoneonly from a command
        /// </summary>
        /// <param name="undoRedoImage">undo redo image</param>
        /// <param name="reader">binary reader</param>
        /// <param name="deserializeVersion">deserialize version</param>
        public static void DeserializeIxtadorShapePropertiesOnly(ImageWithoutRasterPropertyInUndoRedo undoRedoImage, BinaryReader reader, float deserializeVersion)
        {
            undoRedoImage.ShapeFlag = (IxtadorShapeFlags)reader.ReadInt32();
            undoRedoImage.Color = reader.ReadInt32();

            // For data older than version 0.93 the top eight bits of the color are forced on; for
            // example, 0x00112233 becomes 0xFF112233.
            if (deserializeVersion < 0.93f)
            {
                undoRedoImage.Color = undoRedoImage.Color | unchecked((int)0xFF000000);
            }

            undoRedoImage.Thickness = reader.ReadSingle();
            IxtadorManipulatorType shapeManipulatorType = (IxtadorManipulatorType)reader.ReadInt32();
            // The manipulator is not stored as data; it is rebuilt from its type through the
            // factory.
            undoRedoImage.ShapeManipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(shapeManipulatorType);
            if (reader.ReadBoolean())
            {
                // An existing extender is reused and overwritten. When the flag is false, the
                // holder's extender is left as it was.
                if (undoRedoImage.ShapeExtender == null)
                {
                    undoRedoImage.ShapeExtender = new PropertyExtender();
                }
                undoRedoImage.ShapeExtender.Deserialize(reader, deserializeVersion);
            }
            // Older data has no reference position, so the holder keeps the value it already had.
            if (deserializeVersion >= 0.95f)
            {
                ReferencePositionStyle referencePositionStyle = (ReferencePositionStyle)reader.ReadInt32();
                undoRedoImage.ReferencePosition = referencePositionStyle;
            }
        }
    }
}
