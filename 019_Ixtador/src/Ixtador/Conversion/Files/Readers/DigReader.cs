/*
 * Reads a binary DIG file of fixed-layout records into polylines and lines on one layer. Either
 * ReadFile overload wraps the data in a BinaryReader, then ReadAndPostProcess adds the layer, runs
 * ReadDigFile and closes the reader. ReadDigFile turns each record into a TagDig and keeps only
 * records whose ElementType is 'G'. Their B field decides whether a point continues the current
 * polyline or ends it and starts a new one. Cancelling through FileReaderContext stops the loop
 * and makes the read return false.
 */
namespace Ixtador.Conversion.Files.Readers
{
    using System.IO;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Writers;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using System;
    using System.Runtime.InteropServices;

    [FileConversionComponent(ConversionType.Read, typeof(DigReader), "DIG")]
    public class DigReader : FileReader, IDisposable
    {
        private BinaryReader binaryReader;
        private bool isDisposed;

        public DigReader()
        {
        }

        protected override bool ReadFile(Stream stream)
        {
            bool flag = false;

            try
            {
                // ReadAndPostProcess closes this reader, and closing a BinaryReader also closes
                // the stream it wraps, so the caller's stream can't be used afterwards.
                this.binaryReader = new BinaryReader(stream);

                flag = this.ReadAndPostProcess();
            }
            catch (IOException)
            {
                throw;
            }

            return flag;
        }

        protected override bool ReadFile(string filePath)
        {
            bool flag = false;

            if (File.Exists(filePath))
            {
                try
                {
                    Stream fileStream = null;

                    try
                    {
                        // FileMode.Open throws if the file is gone after the Exists check; the
                        // finally block closes the stream even when reading throws.
                        fileStream = new FileStream(filePath, FileMode.Open);
                        this.binaryReader = new BinaryReader(fileStream);

                        flag = this.ReadAndPostProcess();
                    }
                    finally
                    {
                        if (fileStream != null)
                        {
                            fileStream.Close();
                        }
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                // A missing path throws FileNotFoundException rather than returning false.
                throw new FileNotFoundException();
            }

            return flag;
        }

        protected override void OnAfterPreprocessedData()
        {
            base.OnAfterPreprocessedData();
        }

        protected override void OnAfterPostProcessedData()
        {
            base.OnAfterPostProcessedData();
        }

        private bool ReadAndPostProcess()
        {
            bool flag = true;
            bool readIsCanceled = false;
            if (this.DocumentOfShapes != null)
            {
                // Shapes are later added to LayerList[0], which is this layer only when the
                // document started with no layers.
                IxtadorLayer shapeLayer = new IxtadorLayer();
                shapeLayer.LayerName = "DigLayer";
                this.DocumentOfShapes.LayerList.Add(shapeLayer);

                try
                {
                    // The value is true on a normal end and false on cancellation, so a cancelled
                    // read returns false.
                    readIsCanceled = this.ReadDigFile();

                    if (!readIsCanceled)
                    {
                        flag = false;
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                // A null DocumentOfShapes also throws FileNotFoundException.
                throw new FileNotFoundException();
            }

            // Reached only when no exception escaped; otherwise the reader stays open until
            // Dispose runs.
            if (this.binaryReader != null)
            {
                this.binaryReader.Close();
            }

            return flag;
        }

        private bool ReadDigFile()
        {
            bool flag = true;
            TagDig tagDIG;

            int walkFileFactor;
            float fileLength;
            float actualLength = 0.0f;
            IxtadorPoint shapePoint = new IxtadorPoint();
            IxtadorPolyline shapeLDF = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            try
            {
                fileLength = this.binaryReader.BaseStream.Length;
                // Type.GetType with an unqualified name like this resolves only from the calling
                // assembly or the core library; Marshal.SizeOf then gives the number of bytes read
                // per record.
                Type fileType = Type.GetType("Ixtador.Conversion.Files.Writers.TagDig");
                int size = Marshal.SizeOf(fileType);

                // The position counter advances by 30 per record, independent of the size actually
                // read, and the loop stops once it reaches the stream length.
                for (; actualLength < fileLength; actualLength += 30f)
                {
                    if (this.FileReaderContext != null)
                    {
                        if (this.FileReaderContext.IsCanceled)
                        {
                            flag = false;
                            break;
                        }
                    }

                    GCHandle handle;
                    // Each record gets a fresh zeroed buffer, so a short final read leaves the
                    // remaining bytes zero.
                    byte[] buffer = new byte[size];
                    this.binaryReader.Read(buffer, 0, size);
                    // The buffer is pinned so its address stays fixed while PtrToStructure copies
                    // it into a TagDig; the handle is freed right after.
                    handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    tagDIG = (TagDig)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), fileType);
                    handle.Free();

                    // Records with any other ElementType are skipped.
                    if (tagDIG.ElementType == 'G')
                    {
                        walkFileFactor = shapeLDF.Vertices.Count;
                        // shapePoint is one instance reused for every record, so it is cloned
                        // whenever it is stored.
                        shapePoint.X = (float)tagDIG.I1;
                        shapePoint.Y = (float)tagDIG.I2;

                        // A nonzero B with a new point ends the current polyline and starts the
                        // next one at that point. Example: B=1 (0,0), then B=0 (10,0), (10,10),
                        // (0,0), then B=1 (5,5) gives four vertices whose first equals the last.
                        // The last vertex is removed, a closed triangle is emitted, and a new
                        // polyline starts at (5,5).
                        if (tagDIG.B != 0)
                        {
                            if (walkFileFactor > 1)
                            {
                                if (!shapeLDF.Vertices[walkFileFactor - 1].EqualXY(shapePoint))
                                {
                                    // Exactly two vertices are emitted as a Line instead of a
                                    // polyline, and that polyline object is then dropped.
                                    if (walkFileFactor == 2)
                                    {
                                        IxtadorLine lineDig = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        lineDig.StartPoint = shapeLDF.Vertices[0];
                                        lineDig.EndPoint = shapeLDF.Vertices[1];
                                        this.DocumentOfShapes.LayerList[0].ShapeList.Add(lineDig);
                                    }
                                    else if (shapeLDF.Vertices[0].EqualXY(shapeLDF.Vertices[walkFileFactor - 1]))
                                    {
                                        shapeLDF.Vertices.RemoveAt(walkFileFactor - 1);
                                        shapeLDF.Closed = true;
                                        this.DocumentOfShapes.LayerList[0].ShapeList.Add(shapeLDF);
                                    }
                                    else
                                    {
                                        this.DocumentOfShapes.LayerList[0].ShapeList.Add(shapeLDF);
                                    }

                                    shapeLDF = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                                    shapeLDF.Vertices.Add(shapePoint.Clone());
                                    continue;
                                }
                            }

                            // With at most one vertex, the polyline is reset to hold just this
                            // point; with more vertices and a repeated point, nothing changes.
                            if (walkFileFactor <= 1)
                            {
                                shapeLDF.Vertices.Clear();
                                shapeLDF.Vertices.Add(shapePoint.Clone());
                            }
                        }
                        else
                        {
                            // With B zero, a point is appended only after a start point exists and
                            // only if it differs from the last vertex, so points before any start,
                            // and repeats, are dropped.
                            if (walkFileFactor > 0)
                            {
                                if (!shapeLDF.Vertices[walkFileFactor - 1].EqualXY(shapePoint))
                                {
                                    shapeLDF.Vertices.Add(shapePoint.Clone());
                                }
                            }
                        }
                    }
                }

            // The last polyline is emitted even if it holds a single vertex.
            if (shapeLDF.Vertices.Count > 0)
            {
                this.DocumentOfShapes.LayerList[0].ShapeList.Add(shapeLDF);
            }
        }   
            catch (Exception)
            {
                flag = false;
                throw;
            }

            return flag;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    if (this.binaryReader != null)
                    {
                        ((IDisposable)this.binaryReader).Dispose();
                    }

                    if (this.binaryReader != null)
                    {
                        ((IDisposable)this.binaryReader).Dispose();
                    }
                }
            }

            this.isDisposed = true;
        }

        ~DigReader()
        {
            this.Dispose(false);
        }
    }
}
