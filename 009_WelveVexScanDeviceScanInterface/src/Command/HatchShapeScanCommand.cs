using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
   /// <summary>
   /// This class will wrap up a collection of hatch patterns and individual / collections of shapes to be hatched.
   /// </summary>
   public class HatchShapeScanCommand : ScanCommand
   {
      #region Private Fields     
      private List<HatchPattern> patternList;
      private List<IxtadorShape> boundaryShapeList;
      #endregion

      #region Public Properties
      /// <summary>
      /// The patterns to hatch the list of shapes with.
      /// </summary>
      public ReadOnlyCollection<HatchPattern> HatchPatternList
      {
         get
         {
            // Each get copies the list, so callers cannot change the command's patterns through
            // it, and every access costs a new allocation.
            List<HatchPattern> shapes = new List<HatchPattern>(patternList);
            return shapes.AsReadOnly();
         }
      }

      /// <summary>
      /// The list of Boundary IxtadorShapes
      /// </summary>
      public ReadOnlyCollection<IxtadorShape> BoundaryShapeList
      {
         get
         {
            List<IxtadorShape> shapes = new List<IxtadorShape>(boundaryShapeList);
            return shapes.AsReadOnly();
         }
      }

      /// <summary>
      /// The maximum segmentation error used for curved boundary shapes.
      /// </summary>
      public float MaximumSegmentationError { get; set; }

      /// <summary>
      /// Determines how high above zero to hatch the shapes.
      /// </summary>
      public float ZOffset { get; set; }

      /// <summary>
      /// Denotes whether the hatch is generated in the scan device.
      /// </summary>
      public bool GenerateInScanDevice { get; set; }

      #endregion

      /// <summary>
      /// Constructor.
      /// </summary>
      public HatchShapeScanCommand() : base()
      {
         // Both lists start empty so Serialize writes a count of zero instead of failing on a null
         // list.
         patternList = new List<HatchPattern>();
         boundaryShapeList = new List<IxtadorShape>();
         GenerateInScanDevice = false;
      }


      /// <summary>
      /// Adds a collection of hatch patterns to the current list.
      /// </summary>
      /// <param name="patterns">An collection of hatch pattern to add to the current list of patterns.</param>
      public void AddPatterns(IList<HatchPattern> patterns)
      {
         // AddRange appends, so calling twice keeps duplicates; a null argument throws.
         patternList.AddRange(patterns);
      }

      /// <summary>
      /// Adds a collection of boundary shapes to the current list.
      /// </summary>
      /// <param name="boundaries">An collection of shapes to add to the current collection of shapes.</param>
      public void AddBoundaryShapes(IList<IxtadorShape> boundaries)
      {
         boundaryShapeList.AddRange(boundaries);
      }

      /// <summary>
      /// Writing the line pattern.
      /// </summary>
      /// <param name="writer">The binary writer.</param>
      /// <param name="linePattern">The line pattern.</param>
      private void WriteLinePattern(BinaryWriter writer, HatchPatternLine linePattern)
      {
         // Shared properties: HatchPatternLine
         writer.Write(linePattern.BorderGap);
         // The writer always emits every field, including the repeat count and the incremental
         // rotation fields, while the reader skips them on older versions, so output is meant for
         // readers of version 26.0 or later.
         writer.Write(linePattern.Spacing);
         writer.Write(linePattern.Angle);
         writer.Write(linePattern.BaseX);
         writer.Write(linePattern.BaseY);
         writer.Write((int)linePattern.CornerStyle);
         writer.Write((int)linePattern.BorderGapDirection);
         writer.Write((int)linePattern.LineStyle);
         writer.Write((int)linePattern.OffsetAlgorithm);
         // Booleans are written as 4-byte ints, not as the single byte BinaryWriter would write
         // for a bool.
         WriteBooleanProperty(writer, linePattern.WithOffset);
         WriteBooleanProperty(writer, linePattern.ApplySmoothing);
         writer.Write(linePattern.IndividualHatchLineRepeatCount);
         WriteBooleanProperty(writer, linePattern.IsIncrementalRotationEnabled);
         writer.Write(linePattern.IncrementalStepAngle);
         writer.Write(linePattern.IncrementalStartAngle);
         writer.Write(linePattern.IncrementalStepCount);
      }

      /// <summary>
      /// Writing the Rectangle pattern.
      /// </summary>
      /// <param name="writer">The binary writer.</param>
      /// <param name="rectangularPattern">The Rectangle pattern.</param>
      private void WriteRectangularPattern(BinaryWriter writer, HatchPatternRectLine rectangularPattern)
      {
         // Shared properties: HatchPatternLine
         writer.Write(rectangularPattern.BorderGap);
         writer.Write(rectangularPattern.Spacing);
         writer.Write(rectangularPattern.Angle);
         writer.Write(rectangularPattern.BaseX);
         writer.Write(rectangularPattern.BaseY);
         writer.Write((int)rectangularPattern.CornerStyle);
         writer.Write((int)rectangularPattern.BorderGapDirection);
         writer.Write((int)rectangularPattern.LineStyle);
         writer.Write((int)rectangularPattern.OffsetAlgorithm);
         WriteBooleanProperty(writer, rectangularPattern.WithOffset);
         WriteBooleanProperty(writer, rectangularPattern.ApplySmoothing);
         writer.Write(rectangularPattern.IndividualHatchLineRepeatCount);
         WriteBooleanProperty(writer, rectangularPattern.IsIncrementalRotationEnabled);
         writer.Write(rectangularPattern.IncrementalStepAngle);
         writer.Write(rectangularPattern.IncrementalStartAngle);
         writer.Write(rectangularPattern.IncrementalStepCount);
         // HatchPatternRectLine
         writer.Write(rectangularPattern.StartOffset);
         // The rectangle-specific fields follow the shared line fields, so the shared block must
         // stay identical to WriteLinePattern.
         writer.Write(rectangularPattern.EndOffset);
         writer.Write(rectangularPattern.LineReduction);
         WriteBooleanProperty(writer, rectangularPattern.EqualizeDistance);
      }

      /// <summary>
      /// Writing the helix pattern.
      /// </summary>
      /// <param name="writer">The binary writer.</param>
      /// <param name="helixPattern">The helix pattern.</param>
      private void WriteHelixPattern(BinaryWriter writer, HatchPatternHelix helixPattern)
      {
         // HatchPatternHelix
         writer.Write(helixPattern.HelixGap);
         // Unlike the line patterns, the helix has no border gap, base point or smoothing, so the
         // readers for the different pattern types are not interchangeable.
         writer.Write((int)helixPattern.HelixStyle);
         writer.Write((int)helixPattern.CornerStyle);
         writer.Write((int)helixPattern.OffsetAlgorithm);
         writer.Write(helixPattern.IndividualHatchLineRepeatCount);
      }

      /// <summary>
      /// Writing the offset in out pattern.
      /// </summary>
      /// <param name="writer">The binary writer.</param>
      /// <param name="offsetInOutPattern">The offset in out pattern.</param>
      private void WriteOffsetInOutPattern(BinaryWriter writer, HatchPatternOffsetInOut offsetInOutPattern)
      {
         // HatchPatternOffsetInOut
         writer.Write(offsetInOutPattern.InsideOffsetGap);
         writer.Write(offsetInOutPattern.InsideOffsetCount);
         writer.Write(offsetInOutPattern.OutsideOffsetGap);
         writer.Write(offsetInOutPattern.OutsideOffsetCount);
         writer.Write((int)offsetInOutPattern.CornerStyle);
         writer.Write((int)offsetInOutPattern.OffsetAlgorithm);
         writer.Write(offsetInOutPattern.IndividualHatchLineRepeatCount);
      }

      /// <summary>
      /// Writing the offset pattern.
      /// </summary>
      /// <param name="writer">The binary writer.</param>
      /// <param name="offsetPattern">The offset pattern.</param>
      private void WriteOffsetPattern(BinaryWriter writer, HatchPatternOffset offsetPattern)
      {
         // HatchPatternOffset
         writer.Write(offsetPattern.OffsetGap);
         writer.Write((int)offsetPattern.OffsetStyle);
         writer.Write((int)offsetPattern.CornerStyle);
         writer.Write((int)offsetPattern.OffsetAlgorithm);
         WriteBooleanProperty(writer, offsetPattern.ApplySmoothing);
         writer.Write(offsetPattern.IndividualHatchLineRepeatCount);
      }

      private static void WriteBooleanProperty(BinaryWriter writer, bool property)
      {
         if (property)
         {
            // Writing 1 or 0 as Int32 keeps each boolean 4 bytes wide, matching
            // ReadBooleanProperty.
            writer.Write(1);
         }
         else
         {
            writer.Write(0);
         }
      }

      private static bool ReadBooleanProperty(BinaryReader reader)
      {
         bool value = false;

         // Only the value 1 counts as true; any other int, such as 2 or -1, reads as false.
         if (reader.ReadInt32() == 1)
         {
            value = true;
         }

         return value;
      }

      /// <summary>
      /// Reading the line pattern.
      /// </summary>
      /// <param name="reader">The binary reader.</param>
      /// <param name="linePattern">The line pattern.</param>
      /// <param name="version">The version.</param>
      private void ReadLinePattern(BinaryReader reader, HatchPatternLine linePattern, float version)
      {
         // Shared properties: HatchPatternLine
         linePattern.BorderGap = reader.ReadSingle();
         linePattern.Spacing = reader.ReadSingle();
         linePattern.Angle = reader.ReadSingle();
         linePattern.BaseX = reader.ReadSingle();
         linePattern.BaseY = reader.ReadSingle();
         linePattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
         linePattern.BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
         linePattern.LineStyle = (HatchLineStyle)reader.ReadInt32();
         linePattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
         linePattern.WithOffset = ReadBooleanProperty(reader);
         linePattern.ApplySmoothing = ReadBooleanProperty(reader);
         // Multipass parameters for Canopus start with 25.01
         if (version >= 25.01f)
         {
            // Before 25.01 no repeat count was stored, so the property keeps its default value.
            linePattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
         }
         // Incremental Rotation parameters for Canopus start with 26.00
         if (version >= 26.0f)
         {
            // This block must come after the repeat count, because that is the order in which the
            // writer emits them.
            linePattern.IsIncrementalRotationEnabled = ReadBooleanProperty(reader);
            linePattern.IncrementalStepAngle = reader.ReadSingle();
            linePattern.IncrementalStartAngle = reader.ReadSingle();
            linePattern.IncrementalStepCount = reader.ReadInt32();
         }
      }

      /// <summary>
      /// Reading the Rectangle pattern.
      /// </summary>
      /// <param name="reader">The binary reader.</param>
      /// <param name="rectangularPattern">The Rectangle pattern.</param>
      /// <param name="version">The version.</param>
      private void ReadRectangularPattern(BinaryReader reader, HatchPatternRectLine rectangularPattern, float version)
      {
         // Shared properties: HatchPatternLine
         rectangularPattern.BorderGap = reader.ReadSingle();
         rectangularPattern.Spacing = reader.ReadSingle();
         rectangularPattern.Angle = reader.ReadSingle();
         rectangularPattern.BaseX = reader.ReadSingle();
         rectangularPattern.BaseY = reader.ReadSingle();
         rectangularPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
         rectangularPattern.BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
         rectangularPattern.LineStyle = (HatchLineStyle)reader.ReadInt32();
         rectangularPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
         rectangularPattern.WithOffset = ReadBooleanProperty(reader);
         rectangularPattern.ApplySmoothing = ReadBooleanProperty(reader);
         // Multipass parameters for Canopus start with 25.01
         if (version >= 25.01f)
         {
            rectangularPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
         }
         // Incremental Rotation parameters for Canopus start with 26.00
         if (version >= 26.0f)
         {
            rectangularPattern.IsIncrementalRotationEnabled = ReadBooleanProperty(reader);
            rectangularPattern.IncrementalStepAngle = reader.ReadSingle();
            rectangularPattern.IncrementalStartAngle = reader.ReadSingle();
            rectangularPattern.IncrementalStepCount = reader.ReadInt32();
         }
         // HatchPatternRectLine
         rectangularPattern.StartOffset = reader.ReadSingle();
         rectangularPattern.EndOffset = reader.ReadSingle();
         rectangularPattern.LineReduction = reader.ReadSingle();
         rectangularPattern.EqualizeDistance = ReadBooleanProperty(reader);
      }

      /// <summary>
      /// Reading the helix pattern.
      /// </summary>
      /// <param name="reader">The binary reader.</param>
      /// <param name="helixPattern">The helix pattern.</param>
      /// <param name="version">The version.</param>
      private void ReadHelixPattern(BinaryReader reader, HatchPatternHelix helixPattern, float version)
      {
         // HatchPatternHelix
         helixPattern.HelixGap = reader.ReadSingle();
         helixPattern.HelixStyle = (HelixStyle)reader.ReadInt32();
         helixPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
         helixPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
         // Multipass parameters for Canopus start with 25.01
         if (version >= 25.01f)
         {
            // The catch covers only the property setter throwing NotImplementedException; the int
            // has already been consumed, so the stream stays aligned.
            try
            {
               helixPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
            }
            catch (NotImplementedException)
            {
               // If the property does not exist in certain implementation, than inherit from hatch pattern's value
            }
         }
      }

      /// <summary>
      /// Reading the offset in out pattern.
      /// </summary>
      /// <param name="reader">The binary reader.</param>
      /// <param name="offsetInOutPattern">The offset in out pattern.</param>
      /// <param name="version">The version.</param>
      private void ReadOffsetInOutPattern(BinaryReader reader, HatchPatternOffsetInOut offsetInOutPattern, float version)
      {
         // HatchPatternOffsetInOut
         offsetInOutPattern.InsideOffsetGap = reader.ReadSingle();
         offsetInOutPattern.InsideOffsetCount = reader.ReadInt32();
         offsetInOutPattern.OutsideOffsetGap = reader.ReadSingle();
         offsetInOutPattern.OutsideOffsetCount = reader.ReadInt32();
         offsetInOutPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
         offsetInOutPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
         // Multipass parameters for Canopus start with 25.01
         if (version >= 25.01f)
         {
            try
            {
               offsetInOutPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
            }
            catch (NotImplementedException)
            {
               // If the property does not exist in certain implementation, than inherit from hatch pattern's value
            }
         }
      }

      /// <summary>
      /// Reading the offset pattern.
      /// </summary>
      /// <param name="reader">The binary reader.</param>
      /// <param name="offsetPattern">The offset pattern.</param>
      /// <param name="version">The version.</param>
      private void ReadOffsetPattern(BinaryReader reader, HatchPatternOffset offsetPattern, float version)
      {
         // HatchPatternOffset
         offsetPattern.OffsetGap = reader.ReadSingle();
         offsetPattern.OffsetStyle = (HatchOffsetStyle)reader.ReadInt32();
         offsetPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
         offsetPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
         offsetPattern.ApplySmoothing = ReadBooleanProperty(reader);
         // Multipass parameters for Canopus start with 25.01
         if (version >= 25.01f)
         {
            try
            {
               offsetPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
            }
            catch (NotImplementedException)
            {
               // If the property does not exist in certain implementation, than inherit from hatch pattern's value
            }
         }
      }

      #region ScanCommand Methods
      /// <summary>
      /// This property is used to quickly know the type of scan command.
      /// </summary>
      public override ScanCommandType ScanCommandType
      {
         get
         {
            return ScanCommandType.Hatch;
         }
      }

      /// <summary>
      /// Serializes this object into binary format.
      /// </summary>
      /// <param name="writer">BinaryWriter object used to serialize/write.</param>
      public override void Serialize(BinaryWriter writer)
      {
         // ZOffset and MaximumSegmentationError head the record and are read back in this order.
         writer.Write(ZOffset);
         writer.Write(MaximumSegmentationError);

         // Write the patterns
         ScanCommandUtilities.SerializeHatchPatternList(writer, HatchPatternList);

         // Write out the boundaries
         writer.Write(BoundaryShapeList.Count);
         foreach (var shape in BoundaryShapeList)
         {
            switch (shape.ShapeType)
            {
               case IxtadorShapeType.Line:
                  IxtadorLine lineShape = (IxtadorLine)shape;
                  // Tag 1 marks a line; the tags 1, 2 and 3 must match the cases in Deserialize.
                  writer.Write(1);
                  writer.Write(lineShape.StartPoint.X);
                  writer.Write(lineShape.StartPoint.Y);
                  writer.Write(lineShape.StartPoint.Z);
                  writer.Write(lineShape.EndPoint.X);
                  writer.Write(lineShape.EndPoint.Y);
                  writer.Write(lineShape.EndPoint.Z);
                  break;

               case IxtadorShapeType.Polyline:
                  IxtadorPolyline polylineShape = (IxtadorPolyline)shape;
                  writer.Write(2);
                  WriteBooleanProperty(writer, polylineShape.Closed);
                  writer.Write(polylineShape.Vertices.Count);
                  foreach (var vertex in polylineShape.Vertices)
                  {
                     writer.Write(vertex.X);
                     writer.Write(vertex.Y);
                     writer.Write(vertex.Z);
                  }
                  break;

               case IxtadorShapeType.EllipticalArc:
                  IxtadorEllipticalArc ellipticalArcShape = (IxtadorEllipticalArc)shape;
                  writer.Write(3);
                  writer.Write(ellipticalArcShape.CenterPoint.X);
                  writer.Write(ellipticalArcShape.CenterPoint.Y);
                  writer.Write(ellipticalArcShape.CenterPoint.Z);
                  writer.Write(ellipticalArcShape.AxisAngle);
                  writer.Write(ellipticalArcShape.MajorLength);
                  writer.Write(ellipticalArcShape.RatioMinorMajor);
                  writer.Write(ellipticalArcShape.StartAngle);
                  writer.Write(ellipticalArcShape.SweepAngle);
                  // Each arc also carries the command-wide segmentation error; on read, the value
                  // from the last arc overwrites MaximumSegmentationError.
                  writer.Write(MaximumSegmentationError);
                  break;

               default:
                  // Unsupported shapes produce only the tag 0, with no payload, and the reader
                  // drops them.
                  writer.Write(0);
                  break;
            }
         }

         // This is written as a 4-byte int, which matches the reader only from version 25.06 on.
         WriteBooleanProperty(writer, GenerateInScanDevice);
      }

      /// <summary>
      /// Deserializes this object from binary format.
      /// </summary>
      /// <param name="reader">BinaryReader object used to deserialize/read.</param>
      /// <param name="version">The version of the binary data.</param>
      public override void Deserialize(BinaryReader reader, float version)
      {
         ZOffset = reader.ReadSingle();
         MaximumSegmentationError = reader.ReadSingle();

         // Patterns are replaced, but boundaryShapeList is not cleared, so deserializing into a
         // used instance appends to its existing boundaries.
         patternList = new List<HatchPattern>();

         ScanCommandUtilities.DeserializeHatchPatternList(reader, version, patternList);

         // Read the boundaries
         int boundaryCount = reader.ReadInt32();
         int i = 0;
         while (i < boundaryCount)
         {
            IxtadorShape shape = null;
            int shapeType = reader.ReadInt32();
            // The counter advances for every tag, including unknown ones, so the loop always reads
            // exactly boundaryCount tags.
            i++;
            switch (shapeType)
            {
               case 1:
                  IxtadorLine ixtadorLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                  ixtadorLine.StartPoint.X = reader.ReadSingle();
                  ixtadorLine.StartPoint.Y = reader.ReadSingle();
                  ixtadorLine.StartPoint.Z = reader.ReadSingle();
                  ixtadorLine.EndPoint.X = reader.ReadSingle();
                  ixtadorLine.EndPoint.Y = reader.ReadSingle();
                  ixtadorLine.EndPoint.Z = reader.ReadSingle();
                  shape = ixtadorLine;
                  break;

               case 2:
                  IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                  ixtadorPolyline.Closed = ReadBooleanProperty(reader);
                  var vertexCount = reader.ReadInt32();
                  for (int j = 0; j < vertexCount; j++)
                  {
                     var x = reader.ReadSingle();
                     var y = reader.ReadSingle();
                     var z = reader.ReadSingle();
                     ixtadorPolyline.Vertices.Add(new IxtadorPoint(x, y, z));
                     // The shape is assigned only inside the loop, so a polyline with zero
                     // vertices is read but not added.
                     shape = ixtadorPolyline;
                  }
                  break;

               case 3:
                  IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                  ixtadorEllipticalArc.CenterPoint.X = reader.ReadSingle();
                  ixtadorEllipticalArc.CenterPoint.Y = reader.ReadSingle();
                  ixtadorEllipticalArc.CenterPoint.Z = reader.ReadSingle();
                  ixtadorEllipticalArc.AxisAngle = reader.ReadSingle();
                  ixtadorEllipticalArc.MajorLength = reader.ReadSingle();
                  ixtadorEllipticalArc.RatioMinorMajor = reader.ReadSingle();
                  ixtadorEllipticalArc.StartAngle = reader.ReadSingle();
                  ixtadorEllipticalArc.SweepAngle = reader.ReadSingle();
                  MaximumSegmentationError = reader.ReadSingle();
                  shape = ixtadorEllipticalArc;
                  break;
            }

            // Unknown tags give a null shape and are skipped; a tag other than 0 with a payload
            // would misalign the rest of the stream.
            if (shape != null)
            {
               boundaryShapeList.Add(shape);
            }
         }

         // Versions 25.04 up to 25.06 stored this flag as one byte, and later versions store it as
         // a 4-byte int; earlier versions have no flag, so the constructor's false remains.
         if (version >= 25.04f && version < 25.06f)
         {
            GenerateInScanDevice = reader.ReadBoolean();
         }
         else if (version >= 25.06f)
         {
            GenerateInScanDevice = ReadBooleanProperty(reader);
         }
      }
      #endregion
   }
}
