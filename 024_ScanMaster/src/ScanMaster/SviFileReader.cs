/*
 * Loads a binary vector file into a ShapeDocument of dots, lines, arcs and polylines, each tagged
 * with the laser settings in force when it was read. Read sets the document's units and target
 * layer, then ReadFile reopens the file through AdvanceFileStream and walks it block by block.
 * Each block prefix updates the running XOR mask, ReadHeader takes the block's unit and recomputes
 * the scale, and ReadRecords decodes tagged records until an end code or the end margin. Setting
 * records change the shared laserProperties; shape records are scaled and passed to AddShape,
 * which attaches a copy of those settings and adds the shape to the layer.
 */
using A;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Laser;
using ScanMaster.Svi;
using System;
using System.IO;
using System.Text;

namespace ScanMaster
{
    internal class SviFileReader : IDisposable
    {
        /// <summary>
        /// Current laser settings. Records update it in place and each shape receives its own
        /// clone, so later setting records do not change shapes already added.
        /// </summary>
        private ScanMaster.Data.Laser.LaserProperties laserProperties;
        /// <summary>
        /// Created once per reader, so a second Read call adds to the same document and its first
        /// layer.
        /// </summary>
        private ShapeDocument document;
        private BinaryReader reader;
        /// <summary>
        /// Running mask for the current file; each block prefix XORs a stored value into it.
        /// </summary>
        private int xorMask;
        private IxtadorLayer layer;
        /// <summary>
        /// Starts as a fixed default unit and is replaced by the unit found in each block header.
        /// </summary>
        private Ixtador.Framework.Unit fileUnit;
        /// <summary>
        /// Factor from file units to document units that every coordinate and radius is multiplied
        /// by; angles are not scaled.
        /// </summary>
        private float scale;
        private bool disposed;

        public SviFileReader()
        {
            this.fileUnit = new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)(ROK.A(45071)));
            this.document = new ShapeDocument();
            this.laserProperties = new ScanMaster.Data.Laser.LaserProperties();
        }

        /// <summary>
        /// Returns the shared document filled from fileName, with its units set to newUnit. The
        /// stream opened here only checks that the file is not empty, and ReadFile opens the file
        /// again itself. A zero-length file raises InvalidDataException, and read errors propagate
        /// unchanged.
        /// </summary>
        public ShapeDocument Read(string fileName, Ixtador.Framework.Unit newUnit)
        {
            ShapeDocument doc;
            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            this.document.Units = newUnit;
            // Preliminary scale from the default file unit; ReadHeader replaces it once a header
            // gives the real unit.
            this.scale = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, newUnit, 1f);
            // Shapes always go into the first layer, which is created only when the document has
            // none.
            if (this.document.LayerList.Count == 0)
            {
                this.layer = new IxtadorLayer();
                this.document.LayerList.Add(this.layer);
            }
            else
            {
                this.layer = this.document.LayerList[0];
            }

            if (stream.Length > 0L)
            {
                try
                {
                    this.ReadFile(fileName);
                    stream.Close();
                    doc = this.document;
                }
                catch (System.IO.EndOfStreamException)
                {
                    throw;
                }
                catch (System.IO.IOException)
                {
                    throw;
                }
            }
            else
            {
                throw new InvalidDataException();
            }
            return doc;
        }

        /// <summary>
        /// Gives the shape a clone of the current laser settings, registering the property if the
        /// shape lacks it and overwriting it otherwise, then adds the shape to the target layer.
        /// Needs Read to have set the layer first.
        /// </summary>
        private void AddShape(IxtadorShape shape)
        {
            try
            {
                if (shape.Extender == null)
                {
                    shape.Extender = new PropertyExtender();
                }

                if (!shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, (object) this.laserProperties.Clone());
                }
                else
                {
                    shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, (object) this.laserProperties.Clone());
                }
                this.layer.AddShapes(shape);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Decodes records until the position passes a fixed margin before the end of the stream,
        /// or until an end code returns control to ReadFile for the next block. Each record starts
        /// with an int type: codes at or below a threshold are laser settings, chosen by their
        /// offset from a base code, plus the dot shape. Higher codes are lines, arcs and polylines.
        /// A type that matches nothing reads no payload, so the next four bytes are taken as the
        /// next type.
        /// </summary>
        private void ReadRecords()
        {
            long length = default(long);
            int recordType = default(int);
            IxtadorLine line = default(IxtadorLine);
            IxtadorPolyline polyline = default(IxtadorPolyline);
            int vertexCount = default(int);
            IxtadorDot dot = default(IxtadorDot);
            IxtadorEllipticalArc arc = default(IxtadorEllipticalArc);
            int index = default(int);
            IxtadorPoint point = default(IxtadorPoint);
            Ixtador.Framework.Unit unit = default(Ixtador.Framework.Unit);
            try
            {
                length = this.reader.BaseStream.Length - ROK.A(44843);
                while (this.reader.BaseStream.Position < length)
                {
                    recordType = this.reader.ReadInt32();
                    if (recordType <= ROK.A(44847))
                    {
                        if (recordType == ROK.A(44851))
                        {
                            return;
                        }
                        // Offsets 0 through 19 each read the payload of one setting; any other
                        // offset falls to default.
                        switch (recordType - ROK.A(44855))
                        {
                            case 0:
                                unit = this.document.Units;
                                // For unit type 0 the converted speed is further divided by a
                                // fixed constant, and jump speed below follows the same rule;
                                // other unit types keep the converted value.
                                if (unit.UnitType == 0)
                                {
                                    this.laserProperties.MarkingSpeed = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, this.reader.ReadSingle()) / ROK.esw(44935);
                                }
                                else
                                {
                                    this.laserProperties.MarkingSpeed = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, this.reader.ReadSingle());
                                }
                                break;

                            case 1:
                                unit = this.document.Units;
                                if (unit.UnitType == 0)
                                {
                                    this.laserProperties.JumpSpeed = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, this.reader.ReadSingle()) / ROK.esw(44931);
                                }
                                else
                                {
                                    this.laserProperties.JumpSpeed = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, this.reader.ReadSingle());
                                }
                                break;

                            case 2:
                                this.laserProperties.JumpDelay = this.reader.ReadInt32();
                                break;

                            case 3:
                                this.laserProperties.MarkDelay = this.reader.ReadInt32();
                                break;

                            case 4:
                                this.laserProperties.PolyDelay = this.reader.ReadInt32();
                                break;

                            case 5:
                                // Stored as an integer in the file but kept as a float.
                                this.laserProperties.PipelineDelay = (float)this.reader.ReadInt32();
                                break;

                            case 6:
                                this.laserProperties.LaserOffDelay = this.reader.ReadInt32();
                                break;

                            case 7:
                                this.laserProperties.LaserOnDelay = this.reader.ReadInt32();
                                break;

                            case 8:
                                this.laserProperties.ModulationFrequency = this.reader.ReadSingle();
                                break;

                            case 9:
                                this.laserProperties.DutyCycleOne = this.reader.ReadSingle();
                                break;

                            case 10:
                                this.laserProperties.RepeatCount = this.reader.ReadInt32();
                                break;

                            case 11:
                                this.laserProperties.Power = this.reader.ReadSingle();
                                break;

                            case 12:
                                this.laserProperties.PulseWaveform = this.reader.ReadInt32();
                                break;

                            case 13:
                                this.laserProperties.WobbleThickness = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, this.reader.ReadSingle());
                                break;

                            case 14:
                                this.laserProperties.WobbleOverlapPercentage = this.reader.ReadSingle();
                                break;

                            case 15:
                                this.laserProperties.DutyCycleTwo = this.reader.ReadSingle();
                                break;

                            // Recognised type with no payload, so nothing is read.
                            case 16:
                                break;

                            case 17:
                                // This one record carries three values in this order: mode, limit,
                                // aggressiveness.
                                this.laserProperties.VelocityCompensationMode = (VelocityCompensationMode)this.reader.ReadInt32();
                                this.laserProperties.VelocityCompensationLimit = this.reader.ReadSingle();
                                this.laserProperties.VelocityCompensationAggressiveness = this.reader.ReadSingle();
                                break;

                            case 18:
                                this.laserProperties.MaxRadialError = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, this.reader.ReadSingle());
                                break;

                            case 19:
                                this.laserProperties.BreakAngle = this.reader.ReadSingle();
                                break;

                            default:
                                // Dot record: three scaled coordinates followed by an int kept on
                                // the shape as the SviObjectType property.
                                if (recordType == ROK.A(44859))
                                {
                                    dot = ShapeFactory.CreateShape(IxtadorShapeType.Dot) as IxtadorDot;
                                    dot.X = this.reader.ReadSingle() * this.scale;
                                    dot.Y = this.reader.ReadSingle() * this.scale;
                                    dot.Z = this.reader.ReadSingle() * this.scale;
                                    dot.Extender.SetProperty("SviObjectType", this.reader.ReadInt32());
                                    this.AddShape(dot);
                                }
                                break;
                        }
                    }
                    else if (recordType == ROK.A(44863))
                    {
                        // Line record: six floats, start X, Y, Z then end X, Y, Z, each multiplied
                        // by scale.
                        line = ShapeFactory.CreateShape(IxtadorShapeType.Line) as IxtadorLine;
                        line.StartPoint.X = this.reader.ReadSingle() * this.scale;
                        line.StartPoint.Y = this.reader.ReadSingle() * this.scale;
                        line.StartPoint.Z = this.reader.ReadSingle() * this.scale;
                        line.EndPoint.X = this.reader.ReadSingle() * this.scale;
                        line.EndPoint.Y = this.reader.ReadSingle() * this.scale;
                        line.EndPoint.Z = this.reader.ReadSingle() * this.scale;
                        this.AddShape(line);
                    }
                    else if (recordType == ROK.A(44867))
                    {
                        // Arc record: centre X, Y, Z and radius are scaled, then start and sweep
                        // angles are taken as stored. The shape starts as a circular arc, and
                        // MajorLength alone carries the radius.
                        arc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                        arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                        arc.CenterPoint.X = this.reader.ReadSingle() * this.scale;
                        arc.CenterPoint.Y = this.reader.ReadSingle() * this.scale;
                        arc.CenterPoint.Z = this.reader.ReadSingle() * this.scale;
                        arc.MajorLength = this.reader.ReadSingle() * this.scale;
                        arc.StartAngle = this.reader.ReadSingle();
                        arc.SweepAngle = this.reader.ReadSingle();
                        // When the squared difference between the sweep angle and a fixed value is
                        // within a fixed tolerance, the arc gets the ellipse manipulator instead
                        // of the circular-arc one.
                        if (Math.Pow(ROK.esx(44911) - arc.SweepAngle, 2.0) <= ROK.esx(44919))
                        {
                            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                        }
                        this.AddShape(arc);
                    }
                    else if (recordType == ROK.A(44871))
                    {
                        polyline = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                        // Polyline record: vertex count, closed flag (any nonzero int means
                        // closed), then three floats per vertex.
                        vertexCount = this.reader.ReadInt32();
                        polyline.Closed = ((uint) this.reader.ReadInt32()) > 0;
                        // Each vertex needs 12 bytes, so the count is checked against the bytes
                        // left in the stream. The long cast keeps the product from overflowing:
                        // 200,000,000 vertices need 2,400,000,000 bytes, beyond int range. A zero
                        // or negative count reads no vertices and adds an empty polyline.
                        if (vertexCount > 0 && (long)vertexCount * 12L > this.reader.BaseStream.Length - this.reader.BaseStream.Position)
                        {
                            throw new InvalidDataException();
                        }
                        if (vertexCount > 0)
                        {
                            for (index = 0; index < vertexCount; index += 1)
                            {
                                point = new IxtadorPoint();
                                point.X = this.reader.ReadSingle() * this.scale;
                                point.Y = this.reader.ReadSingle() * this.scale;
                                point.Z = this.reader.ReadSingle() * this.scale;
                                polyline.Vertices.Add(point);
                            }
                        }
                        this.AddShape(polyline);
                    }
                }
            }
            catch (Exception exception)
            {
                QPK.A(exception, this, length, recordType, line, polyline, vertexCount, dot, arc, index, point, unit);
                throw;
            }
        }

        /// <summary>
        /// Opens the file through AdvanceFileStream and reads blocks until a fixed margin before
        /// the end. Each block prefix holds four ints: two that are read and discarded, a value
        /// XORed into the running mask, and the header length. The new mask is given to the stream
        /// before the header is read, so the header and records are decoded with it.
        /// </summary>
        private void ReadFile(string fileName)
        {
            AdvanceFileStream stream = default(AdvanceFileStream);
            long endPosition = default(long);
            int headerLength = default(int);
            try
            {
                // The mask starts at zero for each file, so the first block prefix is read unmasked.
                this.xorMask = 0;
                stream = new AdvanceFileStream(fileName, FileMode.Open, FileAccess.Read, this.xorMask);
                this.reader = new BinaryReader(stream);
                endPosition = this.reader.BaseStream.Length - ROK.A(44995);
                while (this.reader.BaseStream.Position < endPosition)
                {
                    this.reader.ReadUInt32();
                    this.reader.ReadInt32();
                    // The mask is cumulative: the value read is XORed with the previous mask, so a
                    // block's mask depends on every prefix before it.
                    this.xorMask = this.reader.ReadInt32() ^ this.xorMask;
                    stream.XorMask = this.xorMask;
                    headerLength = this.reader.ReadInt32();
                    this.ReadHeader(headerLength);
                    this.ReadRecords();
                }
                this.reader.Close();
                stream.Close();
            }
            catch (Exception exception)
            {
                QPK.C(exception, this, fileName, stream, endPosition, headerLength);
                throw;
            }
        }

        /// <summary>
        /// Reads a header of the given length, skips two strings that begin at a fixed starting
        /// offset, and reads the unit byte after them. It then recomputes scale from that unit to
        /// the document's units. A negative length, or one longer than the rest of the stream,
        /// raises InvalidDataException before any bytes are read.
        /// </summary>
        private void ReadHeader(int length)
        {
            byte[] buffer = default(byte[]);
            int offset = default(int);
            try
            {
                if (length < 0 || length > this.reader.BaseStream.Length - this.reader.BaseStream.Position)
                {
                    throw new InvalidDataException();
                }
                buffer = this.reader.ReadBytes(length);
                offset = ROK.A(45003);
                ReadString(buffer, ref offset);
                ReadString(buffer, ref offset);
                this.fileUnit = ReadUnit(buffer, offset);
                this.scale = Ixtador.Framework.Unit.ConvertToUnits(this.fileUnit, this.document.Units, ROK.esw(45007));
            }
            catch (Exception exception)
            {
                QPK.E(exception, this, length, buffer, offset);
                throw;
            }
        }

        /// <summary>
        /// Reads an int byte count at offset, followed by that many UTF-16 bytes. It then skips two
        /// more bytes and pads so that count + 2 is a multiple of 4, leaving offset on the next
        /// field. For count 10: 12 % 4 = 0, no padding, and offset advances 4 + 10 + 2 = 16. For
        /// count 8: 10 % 4 = 2, padding 2, and offset again advances 16. A count of zero or less
        /// returns an empty string and advances offset by 4 only.
        /// </summary>
        private static string ReadString(byte[] buffer, ref int offset)
        {
            string str = default(string);
            int count = default(int);
            int position = default(int);
            int padding = default(int);
            try
            {
                str = string.Empty;
                count = BitConverter.ToInt32(buffer, offset);
                position = offset + 4;
                if (count > 0)
                {
                    str = Encoding.Unicode.GetString(buffer, position, count);
                    position += count;
                    position += 2;
                    padding = 4 - ((count + 2) % 4);
                    padding = (padding == 4) ? 0 : padding;
                    offset = position + padding;
                }
                else
                {
                    offset = position;
                }
                return str;
            }
            catch (Exception exception)
            {
                QPK.F(exception, buffer, offset, str, count, position, padding);
                throw;
            }
        }

        /// <summary>
        /// Maps the single byte at offset to a unit. A byte of 0, and one other fixed code, each
        /// select their own unit type; any other byte keeps the fallback created first.
        /// </summary>
        private static Ixtador.Framework.Unit ReadUnit(byte[] buffer, int offset)
        {
            Ixtador.Framework.Unit unit = default(Ixtador.Framework.Unit);
            int unitCode = default(int);
            try
            {
                unit = new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)(ROK.A(45043)));
                unitCode = buffer[(offset)];
                if (unitCode == 0)
                {
                    unit = new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)(ROK.A(45047)));
                }
                else if (unitCode == ROK.A(45051))
                {
                    unit = new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)(ROK.A(45055)));
                }
                return unit;
            }
            catch (Exception exception)
            {
                QPK.E(exception, buffer, offset, unit, unitCode);
                throw;
            }
        }

        /// <summary>
        /// Closes the reader through Dispose(true) and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Closes the reader only when called from Dispose and a reader exists. The flag is set on
        /// every call, so later calls do nothing further.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (!this.disposed)
                {
                    if (disposing && (this.reader != null))
                    {
                        this.reader.Close();
                    }
                }
                this.disposed = true;
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, disposing);
                throw;
            }
        }
    }
}
