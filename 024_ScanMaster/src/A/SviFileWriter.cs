/*
 * Serializes a ShapeDocument into a binary stream: a plain prefix of signature, version and random
 * key, then a fixed-size header, then a laser-properties block and a geometry record for each
 * shape, and finally a closing int. Write drives the whole process. It builds the complete file in
 * a MemoryStream through the shared writer field. Only when every record is in place does it XOR
 * each 4-byte word from the header onward with the key and copy the bytes out. Laser state carries
 * across shapes in currentLaserProperties, so the first shape gets a full block and later shapes
 * get only the values that changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;

namespace A
{
	internal class SviFileWriter : IDisposable
	{
		private const int CurrentFormatVersion = 1000;
		private const int NextFormatVersion = 1001;
		private const uint FileSignature = 4293895194u;
		private string headerText = string.Empty;
		/// <summary>
		/// Multiplier applied to coordinates, lengths and some laser values; Write sets it to 1, so
		/// those values currently pass through unchanged.
		/// </summary>
		private float scale;
		private BinaryWriter writer;
		private ShapeDocument document;
		private LaserProperties defaultLaserProperties;
		/// <summary>
		/// Mirror of the last laser values emitted, used by WriteChangedLaserProperties to decide
		/// which delta records are needed.
		/// </summary>
		private LaserProperties currentLaserProperties;
		/// <summary>
		/// Random non-negative int from Random.Next, written in clear in the prefix and then XORed
		/// into every full word from headerPosition to the end.
		/// </summary>
		private int key;
		private float explodeTolerance;
		private Unit units;
		/// <summary>
		/// False until the first shape's full property block is written; it is reset at the start
		/// of each Write.
		/// </summary>
		private bool laserPropertiesWritten;
		/// <summary>
		/// Stream offset of the header's length field, which is 12 after the three 4-byte prefix
		/// values; it is also where the XOR pass begins.
		/// </summary>
		private long headerPosition;
		private IScanProjectContext scanProjectServices;
		private bool disposed;
		/// <summary>
		/// Returns the same value as CurrentFormatVersion, and Write stores it in the prefix.
		/// </summary>
		public static int FormatVersion => 1000;

		public SviFileWriter()
		{
			// Default units until Write replaces them with the document's own.
			units = new Unit(UnitType.Metric);
		}

		public unsafe void Write(Stream stream, ShapeDocument document, LaserProperties defaultLaserProperties, IScanProjectContext scanProjectServices)
		{
			this.scanProjectServices = scanProjectServices;
			units = document.Units;
			MemoryStream memoryStream = new MemoryStream();
			laserPropertiesWritten = false;
			currentLaserProperties = new LaserProperties();
			this.defaultLaserProperties = defaultLaserProperties;
			this.document = document;
			// BinaryWriter's encoding only affects char and string overloads, and WriteString
			// bypasses it by writing encoded bytes itself.
			writer = new BinaryWriter(memoryStream, Encoding.Unicode);
			explodeTolerance = 0.01f;
			// The tolerance is 0.01 divided by the document's CustomUnitsPerInch; for example, 100
			// units per inch gives 0.0001.
			explodeTolerance *= 1f / units.CustomUnitsPerInch;
			scale = 1f;
			key = new Random().Next();
			// Signature, version and key form the 12-byte prefix that the later XOR pass leaves
			// untouched.
			writer.Write(4293895194u);
			writer.Write(FormatVersion);
			writer.Write(key);
			WriteHeader();
			WriteLayers();
			// Closing int written after all layers.
			writer.Write(1);
			// Closing the writer also closes memoryStream, but MemoryStream.ToArray still returns
			// the buffer after close.
			writer.Close();
			byte[] array = memoryStream.ToArray();
			// The array must be pinned by fixed before it can be reinterpreted as int pointers.
			fixed (byte* ptr = array)
			{
				int* ptr2 = (int*)ptr;
				// Starting at headerPosition / 4 (12 / 4 = 3) skips the prefix words. Integer
				// division of Length by 4 means any trailing 1 to 3 bytes past the last full word
				// are left as written.
				for (int i = (int)(headerPosition / 4); i < array.Length / 4; i++)
				{
					int* ptr3 = ptr2 + i;
					*ptr3 ^= key;
				}
			}
			// Nothing reaches the caller's stream until the whole file has been built and XORed.
			stream.Write(array, 0, array.Length);
			memoryStream.Close();
		}

		/// <summary>
		/// A layer's own laser properties replace the defaults only when they are registered and
		/// non-null.
		/// </summary>
		private void WriteLayers()
		{
			// Layers and their shapes are written in list order, each shape preceded by its
			// property block, so the delta encoding depends on this order.
			foreach (IxtadorLayer layer in document.LayerList)
			{
				LaserProperties laserProperties = defaultLaserProperties;
				if (layer.Extender != null && layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName) && layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
				{
					laserProperties = layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
				}
				foreach (IxtadorShape shape in layer.ShapeList)
				{
					WriteShapeLaserProperties(shape, laserProperties);
					WriteShape(shape);
				}
			}
		}

		/// <summary>
		/// Resolves the effective properties with precedence shape override, then layer properties,
		/// then defaults. It emits a full block only for the first shape of the whole Write call
		/// and a delta block for every later shape, which may be empty.
		/// </summary>
		private void WriteShapeLaserProperties(IxtadorShape shape, LaserProperties layerLaserProperties)
		{
			LaserProperties laserProperties = layerLaserProperties;
			if (shape.Extender != null && shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName) && shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
			{
				laserProperties = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
			}
			if (laserPropertiesWritten)
			{
				WriteChangedLaserProperties(laserProperties);
				return;
			}
			laserPropertiesWritten = true;
			WriteAllLaserProperties(laserProperties);
		}

		/// <summary>
		/// Dots, lines, simple arcs and polylines have their own records; any other type writes
		/// nothing.
		/// </summary>
		private void WriteShape(IxtadorShape shape)
		{
			// Record tags are 0 for dots, 1 for circular arcs, 2 for lines and two-vertex
			// polylines, and 3 for longer polylines.
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Polyline:
				WritePolyline(shape as IxtadorPolyline);
				return;
			case IxtadorShapeType.EllipticalArc:
				WriteEllipticalArc(shape as IxtadorEllipticalArc);
				return;
			case IxtadorShapeType.Dot:
				WriteDot(shape as IxtadorDot);
				return;
			default:
				return;
			case IxtadorShapeType.Line:
				WriteLine(shape as IxtadorLine);
				return;
			}
			ExplodeShape(shape);
		}

		/// <summary>
		/// Each value follows its own int tag, except that the three velocity-compensation values
		/// share tag 113. Ending with Copy seeds currentLaserProperties, so later deltas compare
		/// against exactly what was emitted.
		/// </summary>
		private void WriteAllLaserProperties(LaserProperties properties)
		{
			writer.Write(99);
			writer.Write(((LaserPropertyBase)properties).JumpDelay);
			writer.Write(101);
			writer.Write(((LaserPropertyBase)properties).MarkDelay);
			writer.Write(102);
			writer.Write(((LaserPropertyBase)properties).PolyDelay);
			writer.Write(103);
			writer.Write(((LaserPropertyBase)properties).LaserOnDelay);
			writer.Write(104);
			writer.Write(((LaserPropertyBase)properties).LaserOffDelay);
			writer.Write(105);
			writer.Write(((LaserPropertyBase)properties).PipelineDelay);
			writer.Write(106);
			writer.Write(((LaserPropertyBase)properties).DutyCycleOne);
			writer.Write(107);
			writer.Write(((LaserPropertyBase)properties).DutyCycleTwo);
			writer.Write(108);
			writer.Write(((LaserPropertyBase)properties).ModulationFrequency);
			writer.Write(109);
			writer.Write(((LaserPropertyBase)properties).Power);
			writer.Write(110);
			writer.Write(((LaserPropertyBase)properties).PulseWaveform);
			writer.Write(111);
			writer.Write(((LaserPropertyBase)properties).WobbleThickness * scale);
			writer.Write(112);
			writer.Write(((LaserPropertyBase)properties).WobbleOverlapPercentage);
			writer.Write(113);
			writer.Write((int)((LaserPropertyBase)properties).VelocityCompensationMode);
			writer.Write(((LaserPropertyBase)properties).VelocityCompensationLimit);
			writer.Write(((LaserPropertyBase)properties).VelocityCompensationAggressiveness);
			writer.Write(114);
			writer.Write(((LaserPropertyBase)properties).RepeatCount);
			Unit documentUnits = document.Units;
			// Metric documents store speeds under tags 115/116 scaled by 0.001 (a MarkingSpeed of
			// 500 is written as 0.5); other unit types use tags 117/118 and write the raw value.
			if (documentUnits.UnitType == UnitType.Metric)
			{
				writer.Write(115);
				writer.Write(((LaserPropertyBase)properties).MarkingSpeed * scale * 0.001f);
				writer.Write(116);
				writer.Write(((LaserPropertyBase)properties).JumpSpeed * scale * 0.001f);
			}
			else
			{
				writer.Write(117);
				writer.Write(((LaserPropertyBase)properties).MarkingSpeed * scale);
				writer.Write(118);
				writer.Write(((LaserPropertyBase)properties).JumpSpeed * scale);
			}
			writer.Write(120);
			writer.Write(((LaserPropertyBase)properties).MaxRadialError * scale);
			writer.Write(123);
			writer.Write(((LaserPropertyBase)properties).BreakAngle);
			currentLaserProperties.Copy(properties);
		}

		/// <summary>
		/// Emits a tagged record only for each field that differs from currentLaserProperties and
		/// updates that field first, so an unchanged shape adds no bytes at all. Delta tags run 129
		/// to 148 and are distinct from the full-block tags.
		/// </summary>
		private void WriteChangedLaserProperties(LaserProperties properties)
		{
			if (((LaserPropertyBase)properties).JumpDelay != ((LaserPropertyBase)currentLaserProperties).JumpDelay)
			{
				((LaserPropertyBase)currentLaserProperties).JumpDelay = ((LaserPropertyBase)properties).JumpDelay;
				writer.Write(129);
				writer.Write(((LaserPropertyBase)properties).JumpDelay);
			}
			if (((LaserPropertyBase)properties).MarkDelay != ((LaserPropertyBase)currentLaserProperties).MarkDelay)
			{
				((LaserPropertyBase)currentLaserProperties).MarkDelay = ((LaserPropertyBase)properties).MarkDelay;
				writer.Write(131);
				writer.Write(((LaserPropertyBase)properties).MarkDelay);
			}
			if (((LaserPropertyBase)properties).PolyDelay != ((LaserPropertyBase)currentLaserProperties).PolyDelay)
			{
				((LaserPropertyBase)currentLaserProperties).PolyDelay = ((LaserPropertyBase)properties).PolyDelay;
				writer.Write(132);
				writer.Write(((LaserPropertyBase)properties).PolyDelay);
			}
			if (((LaserPropertyBase)properties).LaserOnDelay != ((LaserPropertyBase)currentLaserProperties).LaserOnDelay)
			{
				((LaserPropertyBase)currentLaserProperties).LaserOnDelay = ((LaserPropertyBase)properties).LaserOnDelay;
				writer.Write(133);
				writer.Write(((LaserPropertyBase)properties).LaserOnDelay);
			}
			if (((LaserPropertyBase)properties).LaserOffDelay != ((LaserPropertyBase)currentLaserProperties).LaserOffDelay)
			{
				((LaserPropertyBase)currentLaserProperties).LaserOffDelay = ((LaserPropertyBase)properties).LaserOffDelay;
				writer.Write(134);
				writer.Write(((LaserPropertyBase)properties).LaserOffDelay);
			}
			if (((LaserPropertyBase)properties).PipelineDelay != ((LaserPropertyBase)currentLaserProperties).PipelineDelay)
			{
				((LaserPropertyBase)currentLaserProperties).PipelineDelay = ((LaserPropertyBase)properties).PipelineDelay;
				writer.Write(135);
				writer.Write(((LaserPropertyBase)properties).PipelineDelay);
			}
			if (((LaserPropertyBase)properties).DutyCycleOne != ((LaserPropertyBase)currentLaserProperties).DutyCycleOne)
			{
				((LaserPropertyBase)currentLaserProperties).DutyCycleOne = ((LaserPropertyBase)properties).DutyCycleOne;
				writer.Write(136);
				writer.Write(((LaserPropertyBase)properties).DutyCycleOne);
			}
			if (((LaserPropertyBase)properties).DutyCycleTwo != ((LaserPropertyBase)currentLaserProperties).DutyCycleTwo)
			{
				((LaserPropertyBase)currentLaserProperties).DutyCycleTwo = ((LaserPropertyBase)properties).DutyCycleTwo;
				writer.Write(137);
				writer.Write(((LaserPropertyBase)properties).DutyCycleTwo);
			}
			if (((LaserPropertyBase)properties).ModulationFrequency != ((LaserPropertyBase)currentLaserProperties).ModulationFrequency)
			{
				((LaserPropertyBase)currentLaserProperties).ModulationFrequency = ((LaserPropertyBase)properties).ModulationFrequency;
				writer.Write(138);
				writer.Write(((LaserPropertyBase)properties).ModulationFrequency);
			}
			if (((LaserPropertyBase)properties).Power != ((LaserPropertyBase)currentLaserProperties).Power)
			{
				((LaserPropertyBase)currentLaserProperties).Power = ((LaserPropertyBase)properties).Power;
				writer.Write(139);
				writer.Write(((LaserPropertyBase)properties).Power);
			}
			if (((LaserPropertyBase)properties).PulseWaveform != ((LaserPropertyBase)currentLaserProperties).PulseWaveform)
			{
				((LaserPropertyBase)currentLaserProperties).PulseWaveform = ((LaserPropertyBase)properties).PulseWaveform;
				writer.Write(140);
				writer.Write(((LaserPropertyBase)properties).PulseWaveform);
			}
			if (((LaserPropertyBase)properties).WobbleThickness != ((LaserPropertyBase)currentLaserProperties).WobbleThickness)
			{
				((LaserPropertyBase)currentLaserProperties).WobbleThickness = ((LaserPropertyBase)properties).WobbleThickness;
				writer.Write(141);
				writer.Write(((LaserPropertyBase)properties).WobbleThickness);
			}
			if (((LaserPropertyBase)properties).WobbleOverlapPercentage != ((LaserPropertyBase)currentLaserProperties).WobbleOverlapPercentage)
			{
				((LaserPropertyBase)currentLaserProperties).WobbleOverlapPercentage = ((LaserPropertyBase)properties).WobbleOverlapPercentage;
				writer.Write(142);
				writer.Write(((LaserPropertyBase)properties).WobbleOverlapPercentage);
			}
			// The three velocity-compensation values travel as one record, so a change in any one
			// of them rewrites all three.
			if (((LaserPropertyBase)properties).VelocityCompensationMode != ((LaserPropertyBase)currentLaserProperties).VelocityCompensationMode || ((LaserPropertyBase)properties).VelocityCompensationLimit != ((LaserPropertyBase)currentLaserProperties).VelocityCompensationLimit || ((LaserPropertyBase)properties).VelocityCompensationAggressiveness != ((LaserPropertyBase)currentLaserProperties).VelocityCompensationAggressiveness)
			{
				((LaserPropertyBase)currentLaserProperties).VelocityCompensationMode = ((LaserPropertyBase)properties).VelocityCompensationMode;
				((LaserPropertyBase)currentLaserProperties).VelocityCompensationLimit = ((LaserPropertyBase)properties).VelocityCompensationLimit;
				((LaserPropertyBase)currentLaserProperties).VelocityCompensationAggressiveness = ((LaserPropertyBase)properties).VelocityCompensationAggressiveness;
				writer.Write(143);
				writer.Write((int)((LaserPropertyBase)properties).VelocityCompensationMode);
				writer.Write(((LaserPropertyBase)properties).VelocityCompensationLimit);
				writer.Write(((LaserPropertyBase)properties).VelocityCompensationAggressiveness);
			}
			if (((LaserPropertyBase)properties).RepeatCount != ((LaserPropertyBase)currentLaserProperties).RepeatCount)
			{
				((LaserPropertyBase)currentLaserProperties).RepeatCount = ((LaserPropertyBase)properties).RepeatCount;
				writer.Write(144);
				writer.Write(((LaserPropertyBase)properties).RepeatCount);
			}
			// Applies the same metric 0.001 factor as the full block, but both unit systems share
			// tag 145 here (and 146 for jump speed).
			if (((LaserPropertyBase)properties).MarkingSpeed != ((LaserPropertyBase)currentLaserProperties).MarkingSpeed)
			{
				((LaserPropertyBase)currentLaserProperties).MarkingSpeed = ((LaserPropertyBase)properties).MarkingSpeed;
				writer.Write(145);
				Unit documentUnits = document.Units;
				if (documentUnits.UnitType == UnitType.Metric)
				{
					writer.Write(((LaserPropertyBase)properties).MarkingSpeed * 0.001f);
				}
				else
				{
					writer.Write(((LaserPropertyBase)properties).MarkingSpeed);
				}
			}
			if (((LaserPropertyBase)properties).JumpSpeed != ((LaserPropertyBase)currentLaserProperties).JumpSpeed)
			{
				((LaserPropertyBase)currentLaserProperties).JumpSpeed = ((LaserPropertyBase)properties).JumpSpeed;
				writer.Write(146);
				Unit documentUnits2 = document.Units;
				if (documentUnits2.UnitType == UnitType.Metric)
				{
					writer.Write(((LaserPropertyBase)properties).JumpSpeed * 0.001f);
				}
				else
				{
					writer.Write(((LaserPropertyBase)properties).JumpSpeed);
				}
			}
			if (((LaserPropertyBase)properties).MaxRadialError != ((LaserPropertyBase)currentLaserProperties).MaxRadialError)
			{
				((LaserPropertyBase)currentLaserProperties).MaxRadialError = ((LaserPropertyBase)properties).MaxRadialError;
				writer.Write(147);
				writer.Write(((LaserPropertyBase)properties).MaxRadialError);
			}
			if (((LaserPropertyBase)properties).BreakAngle != ((LaserPropertyBase)currentLaserProperties).BreakAngle)
			{
				((LaserPropertyBase)currentLaserProperties).BreakAngle = ((LaserPropertyBase)properties).BreakAngle;
				writer.Write(148);
				writer.Write(((LaserPropertyBase)properties).BreakAngle);
			}
		}

		/// <summary>
		/// A per-shape tolerance property overrides the document tolerance. Each piece from the
		/// exploder goes back through WriteShape, with no new laser-property block between pieces.
		/// </summary>
		private void ExplodeShape(IxtadorShape shape)
		{
			float num = explodeTolerance;
			if (shape.Extender != null && shape.Extender.IsPropertyRegistered("SAFE_ShapeExplodeTolerance"))
			{
				num = shape.Extender.GetProperty<float>("SAFE_ShapeExplodeTolerance");
			}
			// A tolerance of exactly zero skips explosion, so the shape produces no bytes.
			if (num != 0f)
			{
				IEnumerator<IxtadorShape> enumerator = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, num).ResultShapes.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						IxtadorShape current = enumerator.Current;
						WriteShape(current);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Layout is a byte count, the UTF-16 bytes and two fixed marker bytes, or just -1 for null
		/// or empty strings. For example, "AB" written at offset 24 takes 4 + 4 + 2 bytes, ending
		/// at 34, then is zero-padded to 40.
		/// </summary>
		private void WriteString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				writer.Write(-1);
			}
			else
			{
				byte[] bytes = Encoding.Unicode.GetBytes(value);
				writer.Write(bytes.Length);
				writer.Write(bytes);
				writer.Write((byte)80);
				writer.Write((byte)84);
			}
			// Padding keeps every following field on an 8-byte boundary regardless of string
			// length.
			while (writer.BaseStream.Position % 8L != 0L)
			{
				writer.Write((byte)0);
			}
		}

		private void WriteHeader()
		{
			if (writer != null)
			{
				headerPosition = writer.BaseStream.Position;
				// Placeholder for the header length, which is patched at the end of this method
				// once the size is known.
				writer.Write(0);
				writer.Write(DateTime.Now.Ticks);
				WriteString(ApplicationInformation.ApplicationName);
				WriteString(headerText);
				Unit documentUnits = document.Units;
				switch (documentUnits.UnitType)
				{
				case UnitType.Custom:
					// A single byte records the unit system: one code for custom, one for metric,
					// and one for every other type.
					writer.Write((byte)6);
					break;
				case UnitType.Metric:
					writer.Write((byte)2);
					break;
				default:
					writer.Write((byte)4);
					break;
				}
				// The loop writes 976 zero bytes, a fixed reserved block whose size does not
				// depend on the string lengths above.
				for (int i = 48; i < 1024; i++)
				{
					writer.Write((byte)0);
				}
				long position = writer.BaseStream.Position;
				// The stored length counts the bytes after the 4-byte length field itself.
				long num = position - headerPosition - 4;
				writer.Seek((int)headerPosition, SeekOrigin.Begin);
				writer.Write((int)num);
				// Returns to the end so that layer records are appended after the header rather
				// than overwriting it.
				writer.Seek(0, SeekOrigin.End);
			}
		}

		private void WriteDot(IxtadorDot dot)
		{
			writer.Write(0);
			writer.Write(dot.X * scale);
			writer.Write(dot.Y * scale);
			writer.Write(dot.Z * scale);
			// Each dot also carries an int table selector read from its extender.
			writer.Write(dot.Extender.GetProperty<int>("LASER_TableSelector"));
		}

		private void WriteEllipticalArc(IxtadorEllipticalArc arc)
		{
			IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)arc.Clone();
			// Arcs with a MajorLength of zero or less produce no record.
			if (arc.MajorLength > 0.0)
			{
				// Only an exact ratio of 1.0 counts as circular and is written as center, radius
				// and angles; any other ratio is exploded into simpler shapes.
				if (arc.RatioMinorMajor == 1.0)
				{
					writer.Write(1);
					writer.Write(arc.CenterPoint.X * scale);
					writer.Write(arc.CenterPoint.Y * scale);
					writer.Write(arc.CenterPoint.Z * scale);
					writer.Write(arc.MajorLength * scale);
					writer.Write(arc.StartAngle);
					writer.Write(arc.SweepAngle);
					return;
				}
				ExplodeShape(ixtadorEllipticalArc);
			}
		}

		private void WriteLine(IxtadorLine line)
		{
			writer.Write(2);
			writer.Write(line.StartPoint.X * scale);
			writer.Write(line.StartPoint.Y * scale);
			writer.Write(line.StartPoint.Z * scale);
			writer.Write(line.EndPoint.X * scale);
			writer.Write(line.EndPoint.Y * scale);
			writer.Write(line.EndPoint.Z * scale);
		}

		private void WritePolyline(IxtadorPolyline polyline)
		{
			// Polylines with fewer than two vertices write nothing.
			if (polyline.Vertices.Count < 2)
			{
				return;
			}
			// Two-vertex polylines use the line record so readers see the same layout as
			// WriteLine.
			if (polyline.Vertices.Count == 2)
			{
				writer.Write(2);
				writer.Write(polyline.Vertices[0].X * scale);
				writer.Write(polyline.Vertices[0].Y * scale);
				writer.Write(polyline.Vertices[0].Z * scale);
				writer.Write(polyline.Vertices[1].X * scale);
				writer.Write(polyline.Vertices[1].Y * scale);
				writer.Write(polyline.Vertices[1].Z * scale);
				return;
			}
			writer.Write(3);
			writer.Write(polyline.Vertices.Count);
			// The closed flag is written as an int, 1 or 0, between the vertex count and the
			// vertices.
			writer.Write(polyline.Closed ? 1 : 0);
			for (int i = 0; i < polyline.Vertices.Count; i++)
			{
				writer.Write(polyline.Vertices[i].X * scale);
				writer.Write(polyline.Vertices[i].Y * scale);
				writer.Write(polyline.Vertices[i].Z * scale);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The writer is closed only on the first disposing call; later calls only reassert the
		/// flag.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing && writer != null)
				{
					writer.Close();
				}
			}
			disposed = true;
		}
	}
}
