/*
 * Converts a binary or ASCII STL stream into shapes of the reader's document, either one triangle
 * face per facet or a single height map. ReadFile opens the input, ReadStlFile adds a layer, and
 * TransferToIxtadorFile detects the encoding, parses the facets, stores their bounding box in
 * minPoint and maxPoint, and raises a settings request so a handler chooses the output. For a
 * height map, Read3DFacet lifts the model so no Z is negative, scan-converts every face into
 * disBuffer and copies it into the map. Sizes and height ranges found on the way go into fileInfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers.Stl;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// 读取 stl 文件.
    /// </summary>
    [FileConversionComponent(ConversionType.Read, typeof(StlReader), "STL")]

    public class StlReader : FileReader, IDisposable
    {
        /// <summary>
        /// Bounding box of all facets, set by FindDockSize; its X and Y range is what the
        /// height-map grid spans.
        /// </summary>
        private IxtadorPoint minPoint;
        private IxtadorPoint maxPoint;
        /// <summary>
        /// Input of the current read; the encoding check reads it to the end, so each parser
        /// repositions it first.
        /// </summary>
        private FileStream stlFile;
        private StlFileInformation fileInfo;
        /// <summary>
        /// Grid columns and rows, set by Read3DFacet before rasterizing.
        /// </summary>
        private int mapWidth;
        private int mapHeight;
        /// <summary>
        /// Rasterized heights, mapWidth cells per row, with column k of row j stored mirrored at j
        /// * mapWidth + mapWidth - 1 - k; cells no face covers stay 0.
        /// </summary>
        private float[] disBuffer;
        private bool disposed;

        public StlReader()
        {
            fileInfo = new StlFileInformation();
            FileInformationInstance = fileInfo;
            minPoint = new IxtadorPoint();
            maxPoint = new IxtadorPoint();
        }

        /// <summary>
        /// Returns the height at (x, y) on the plane through the face's corners; points outside the
        /// triangle still get the plane's value.
        /// </summary>
        private static float ComputeFaceZ(Ixtador3DFace p, float x, float y)
        {
            float z = 0;
            float p1x = p.FirstCornerPoint.X;
            float p1y = p.FirstCornerPoint.Y;
            float p1z = p.FirstCornerPoint.Z;
            float p2x = p.SecondCornerPoint.X;
            float p2y = p.SecondCornerPoint.Y;
            float p2z = p.SecondCornerPoint.Z;
            float p3x = p.ThirdCornerPoint.X;
            float p3y = p.ThirdCornerPoint.Y;
            float p3z = p.ThirdCornerPoint.Z;
            // A is the X part of the normal (p2 - p1) x (p3 - p1); B equals -A, so both are zero
            // together.
            float A = (p1y - p2y) * (p1z - p3z) - (p1y - p3y) * (p1z - p2z);
            float B = (p1z - p2z) * (p1y - p3y) - (p1z - p3z) * (p1y - p2y);
            #region 处理平面
            // A horizontal face has one height everywhere.
            if (p2z == p3z)
            {
                if (p3z == p1z)
                {
                    return p2z;
                }
            }
            // With k1 = normal Y / normal X and k2 = normal Z / normal X the plane reads x + k1*y
            // + k2*z = d. Example: corners (0,0,0), (1,0,1), (0,1,0) give A = -1, k1 = 0, k2 = -1,
            // d = 0, so z = x.
            if ((A != 0) && (B != 0))
            {
                float k1 = ((p1x - p3x) * (p1z - p2z) - (p1x - p2x) * (p1z - p3z)) / A; //x=k1*z+c1
                float k2 = ((p1x - p3x) * (p1y - p2y) - (p1x - p2x) * (p1y - p3y)) / B; //x=k2*y+c2

                #region 特殊情况
                // A near-zero k2 means the face stands almost vertical, so z is instead
                // interpolated along x on edge p1-p3, or p1-p2 when p1 and p3 have nearly equal X.
                if ((k2 * k2) < 1e-5)
                {
                    float line_k1 = p1x - p3x;
                    if ((line_k1 * line_k1) > 1e-5)
                    {
                        float line_k = (p1z - p3z) / (p1x - p3x);
                        float line_c = (p1z - line_k * p1x);
                        return line_k * x + line_c;
                    }
                    float line_k2 = (p1z - p2z) / (p1x - p2x);
                    float line_c1 = (p1z - line_k2 * p1x);
                    return line_k2 * x + line_c1;

                }
                #endregion
                // d is the plane constant at p1, so the next line solves the plane equation for z.
                float d = p1x + k1 * p1y + k2 * p1z;
                z = (d - k1 * y - x) / k2;
            }
            else if (A == 0)//第一种情况
            {
                float k2;
                if (p1y != p2y)
                {
                    k2 = (p2y - p1y) / (p1z - p2z);
                }
                else
                {
                    k2 = (p3y - p1y) / (p1z - p3z);
                }
                float d = p1y + k2 * p1z;
                z = (d - y) / k2;
            }
            #endregion


            return z;
        }

        /// <summary>
        /// Orders the corners by Y into p_near (smallest), p_middle and p_far by reassigning
        /// references. Example: Y values 5, 2, 8 first give near = second, far = first; then 8 &gt;
        /// 5 makes the third p_far and the first p_middle.
        /// </summary>
        private static void ComputeThreePoints(Ixtador3DFace p, ref IxtadorPoint p_near, ref IxtadorPoint p_middle, ref IxtadorPoint p_far)
        {
            if (p.FirstCornerPoint.Y < p.SecondCornerPoint.Y)
            {
                p_near = p.FirstCornerPoint;
                p_far = p.SecondCornerPoint;
                p_middle = p.ThirdCornerPoint;
            }
            else
            {
                p_near = p.SecondCornerPoint;
                p_far = p.FirstCornerPoint;
                p_middle = p.ThirdCornerPoint;
            }

            if (p_far.Y < p.ThirdCornerPoint.Y)
            {
                p_middle = p_far;
                p_far = p.ThirdCornerPoint;
            }
            else if (p_near.Y > p.ThirdCornerPoint.Y)
            {
                p_middle = p_near;
                p_near = p.ThirdCornerPoint;
            }

        }

        /// <summary>
        /// Writes the plane height for columns xMin through xMax of row j, at x = minPoint.X + i *
        /// xStep, into the mirrored disBuffer cell; MappingTriangle then rereads these cells for
        /// its maximum.
        /// </summary>
        private void GetZFromFacet(Ixtador3DFace p, float z, int j, int xMin, int xMax, float y)
        {
            int idx = 0;
            int zMax = -1;
            float xStep = (maxPoint.X - minPoint.X) / mapWidth;

            for (int i = xMin; i <= xMax; i++)
            {
                float x = (i * xStep) + minPoint.X;
                float temp = ComputeFaceZ(p, x, y);
                if (temp > z)
                {
                    z = temp;
                }
                idx = j * mapWidth + mapWidth - 1 - i;
                if (zMax < idx)
                {
                    zMax = idx;
                }
                disBuffer[idx] = temp;
            }
        }

        /// <summary>
        /// Scan-converts each face: the long edge p_near-p_far bounds one end of every row, the
        /// edges p_near-p_middle and p_middle-p_far the other end for the upper and lower half. Row
        /// j samples y = minPoint.Y + j * yStep. Cells are overwritten, so where faces overlap in X
        /// and Y the later face in the list wins. The largest height written, or -1 if none is
        /// larger, goes to fileInfo.MaxDepth.
        /// </summary>
        private void MappingTriangle(List<Ixtador3DFace> triangleFaceList)
        {
            int idx = 0;
            float maxZ = -1.0f;

            IxtadorPoint p_near = null;
            IxtadorPoint p_middle = null;
            IxtadorPoint p_far = null;

            int mWidth = mapWidth;
            int mHeight = mapHeight;
            float xStep = (maxPoint.X - minPoint.X) / mWidth;
            float yStep = (maxPoint.Y - minPoint.Y) / mHeight;
            float xMin = minPoint.X;
            float yMin = minPoint.Y;
            for (int i = 0; i < triangleFaceList.Count; ++i)
            {
                Ixtador3DFace tempFacet = triangleFaceList[i];
                ComputeThreePoints(tempFacet, ref p_near, ref p_middle, ref p_far);

                float tempKyxz = (p_far.X - p_near.X) / (p_far.Y - p_near.Y);
                float tempCyxz = p_near.X - p_near.Y * tempKyxz;
                // Adding 0.99 before truncating rounds up to the first row at or above the vertex
                // unless the fraction is at most 0.01: 2.3 gives 3, 2.0 and 2.005 give 2. The end
                // row truncates, keeping rows inside the face's span.
                int yMinInt = (int)(0.99 + (float)(p_near.Y - yMin) / yStep);
                if (yMinInt < 0) { yMinInt = 0; }
                else if (yMinInt >= mHeight) { yMinInt = mHeight - 1; }

                int yMaxInt = (int)((float)(p_middle.Y - yMin) / yStep);
                if (yMaxInt >= mHeight) { yMaxInt = mHeight - 1; }
                if (yMaxInt < 0) { yMaxInt = 0; }

                float temp = p_middle.Y - p_near.Y;
                // A half whose two Y ends nearly coincide is skipped, avoiding a short-edge slope
                // divided by about zero.
                if ((temp * temp) > 1e-7)
                {
                    float tempKyxy = (p_middle.X - p_near.X) / temp;
                    float tempCyxy = p_near.X - p_near.Y * tempKyxy;
                    for (int j = yMinInt; j <= yMaxInt; j++)//扫描线
                    {
                        float y = j * yStep + yMin;
                        float xMincmp = tempKyxy * y + tempCyxy;
                        float xMincmp2 = tempKyxz * y + tempCyxz;
                        int xMinInt, xMaxInt;
                        // The edge crossings come in either order; the left is rounded up and the
                        // right truncated so only columns sampled inside the face are filled, then
                        // both are clamped to the grid.
                        if (xMincmp < xMincmp2)
                        {
                            xMinInt = (int)(0.99 + (xMincmp - xMin) / xStep);
                            xMaxInt = (int)((xMincmp2 - xMin) / xStep);
                        }
                        else
                        {
                            xMinInt = (int)(0.99 + (xMincmp2 - xMin) / xStep);
                            xMaxInt = (int)((xMincmp - xMin) / xStep);
                        }

                        if (xMinInt < 0)
                        {
                            xMinInt = 0;
                        }
                        else if (xMinInt >= mWidth)
                        {
                            xMinInt = mWidth - 1;
                        }
                        if (xMaxInt >= mWidth)
                        {
                            xMaxInt = mWidth - 1;
                        }
                        else if (xMaxInt < 0)
                        {
                            xMaxInt = 0;
                        }

                        // Fills the span, then rescans it to raise maxZ.
                        this.GetZFromFacet(tempFacet, maxZ, j, xMinInt, xMaxInt, y);
                        for (int k = xMinInt; k <= xMaxInt; k++)
                        {
                            idx = j * mWidth + mWidth - 1 - k;
                            if (disBuffer[idx] > maxZ) { maxZ = disBuffer[idx]; }
                        }
                    }
                }
                // The lower half repeats these rules with edge p_middle-p_far and computes heights
                // inline.
                temp = p_far.Y - p_middle.Y;
                if ((temp * temp) > 1e-7)
                {
                    yMinInt = (int)(0.99 + (p_middle.Y - yMin) / yStep);
                    if (yMinInt < 0) { yMinInt = 0; }
                    else if (yMinInt >= mHeight) { yMinInt = mHeight - 1; }

                    yMaxInt = (int)((float)(p_far.Y - yMin) / yStep);
                    if (yMaxInt >= mHeight) { yMaxInt = mHeight - 1; }
                    if (yMaxInt < 0) { yMaxInt = 0; }

                    float tempKzyx = (p_far.X - p_middle.X) / temp;
                    float tempCzyx = p_middle.X - p_middle.Y * tempKzyx;
                    for (int j = yMinInt; j <= yMaxInt; j++)
                    {
                        float y = j * yStep + yMin;
                        float xMincmp = tempKzyx * y + tempCzyx;
                        float xMincmp2 = tempKyxz * y + tempCyxz;
                        int xMinInt, xMaxInt;
                        if (xMincmp < xMincmp2)
                        {
                            xMinInt = (int)(0.99 + (xMincmp - xMin) / xStep);
                            xMaxInt = (int)((xMincmp2 - xMin) / xStep);
                        }
                        else
                        {
                            xMinInt = (int)(0.99 + (xMincmp2 - xMin) / xStep);
                            xMaxInt = (int)((xMincmp - xMin) / xStep);
                        }

                        if (xMinInt < 0)
                        {
                            xMinInt = 0;
                        }
                        else if (xMinInt >= mWidth)
                        {
                            xMinInt = mWidth - 1;
                        }
                        if (xMaxInt >= mWidth)
                        {
                            xMaxInt = mWidth - 1;
                        }
                        else if (xMaxInt < 0)
                        {
                            xMaxInt = 0;
                        }

                        for (int k = xMinInt; k <= xMaxInt; k++)
                        {
                            float x = k * xStep + xMin;
                            float newZ = ComputeFaceZ(tempFacet, x, y);
                            if (newZ > maxZ)
                            {
                                maxZ = newZ;
                            }
                            idx = j * mWidth + mWidth - 1 - k;
                            disBuffer[idx] = newZ;
                        }
                    }
                }
            }

            fileInfo.MaxDepth = maxZ;
        }

        /// <summary>
        /// Adds -minPoint.Z to every corner so the lowest point lands at Z = 0; minPoint and
        /// maxPoint keep the old Z. Example: minimum -2.5 moves a corner at 1 to 3.5. Each corner
        /// must be its own point object, as both parsers create them, or a shared one moves twice.
        /// </summary>
        private void TransferTriFacetSTL(List<Ixtador3DFace> triangleFaceList)
        {
            float deltaZ = -1 * minPoint.Z;
            for (int i = 0; i < triangleFaceList.Count; i++)
            {
                triangleFaceList[i].FirstCornerPoint.Z = triangleFaceList[i].FirstCornerPoint.Z + deltaZ;
                triangleFaceList[i].SecondCornerPoint.Z = triangleFaceList[i].SecondCornerPoint.Z + deltaZ;
                triangleFaceList[i].ThirdCornerPoint.Z = triangleFaceList[i].ThirdCornerPoint.Z + deltaZ;
            }
        }

        /// <summary>
        /// Builds a width-by-height map: allocates a zeroed grid, lifts negative models,
        /// rasterizes, then copies the grid in reverse. Reversal undoes the mirrored columns and
        /// flips rows: disBuffer index j*W + W-1-k lands at (H-1-j)*W + k, so output row 0 holds
        /// the highest sampled Y.
        /// </summary>
        private IxtadorHeightMap Read3DFacet(List<Ixtador3DFace> p, int width, int height)
        {
            this.mapWidth = width;
            this.mapHeight = height;
            this.disBuffer = new float[width * height];
            if (minPoint.Z < 0)
            {
                TransferTriFacetSTL(p);
            }

            this.MappingTriangle(p);

            IxtadorHeightMap heightMap = null;
            Ixtador.Framework.Shapes.IxtadorShapeType type = Ixtador.Framework.Shapes.IxtadorShapeType.HeightMap;
            
            heightMap = (IxtadorHeightMap)ShapeFactory.CreateShape(type);

            heightMap.InitializeBuffer(height, width);
            // ImageRealWidth and ImageRealHeight were stored by TransferToIxtadorFile before this
            // call.
            heightMap.Location.X = fileInfo.ImageRealWidth;
            heightMap.Location.Y = fileInfo.ImageRealHeight;

            fileInfo.HeightMapWidth = width;
            fileInfo.HeightMapHeight = height;

            #region MappingTriangle
            float[] dataBuffer = heightMap.GetDataBuffer();
            float max = float.MinValue;
            float min = float.MaxValue;

            int k = disBuffer.Length - 1;
            for (int i = 0; i < dataBuffer.Length; ++i)
            {

                // On cancel the copy stops; later cells are not written and the min and max cover
                // only the copied part.
                if (FileReaderContext != null)
                {
                    if (FileReaderContext.IsCanceled)
                    {
                        break;
                    }
                    
                }
                dataBuffer[i] = disBuffer[k--];

                if (dataBuffer[i] > max) { max = dataBuffer[i]; }
                if (dataBuffer[i] < min) { min = dataBuffer[i]; }

            }
            // If nothing was copied these remain float.MinValue and float.MaxValue.
            fileInfo.MaxHeight = max;
            fileInfo.MinHeight = min;
            #endregion

            return heightMap;
        }

        /// <summary>
        /// Counts trimmed lines starting with "facet"; "endfacet" does not match, so each block
        /// counts once.
        /// </summary>
        private int GetTriangleFaceNumberOfASCIICode()
        {
            int number = 0;
            StreamReader stlReader = new StreamReader(stlFile);

            stlReader.BaseStream.Seek(0x00, SeekOrigin.Begin);
            while (!stlReader.EndOfStream)
            {
                string lineString = stlReader.ReadLine();
                if (lineString.Trim().StartsWith("facet", StringComparison.Ordinal))
                {
                    number++;
                }
            }
            return number;
        }

        /// <summary>
        /// Turns each "facet normal" block into one face from its first three vertex lines, adding
        /// it only when "endfacet" is reached; lines between blocks are ignored.
        /// </summary>
        private List<Ixtador3DFace> Readstlfile_ASCIICode()
        {
            string linestring;
            string[] values = null;

            List<Ixtador3DFace> face1List = new List<Ixtador3DFace>();
            this.stlFile.Position = 0x00;
            StreamReader stlReader = new StreamReader(stlFile);
            // Vertex numbers must be separated by spaces; runs of spaces are collapsed by
            // RemoveEmptyEntries.
            string[] separator = { " " };
            while (!stlReader.EndOfStream)
            {
                Ixtador3DFace s3DFace
                    =
                    (Ixtador3DFace)ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.ThreeDFace);
                linestring = stlReader.ReadLine();
                //去除前后空格
                linestring = linestring.Trim();
                if (linestring.StartsWith("facet", StringComparison.Ordinal))
                {
                    if (!linestring.StartsWith("facet normal", StringComparison.Ordinal))
                    {
                        continue;
                    }

                    int i = 0;
                    // Runs until endfacet; after three vertices it would also stop at end of
                    // stream.
                    while (i < 3 || !stlReader.EndOfStream)
                    {
                        linestring = stlReader.ReadLine();
                        //去除前后空格
                        linestring = linestring.Trim();
                        if (linestring.StartsWith("endfacet", StringComparison.Ordinal))
                        {
                            face1List.Add(s3DFace);
                            values = null;
                            break;
                        }
                        // Dropping six characters removes "vertex"; "outer loop" and "endloop"
                        // leave one token, so only lines with exactly three numbers become
                        // corners, e.g. "vertex 1.5 0 -2".
                        linestring = linestring.Substring("vertex".Length);
                        values = linestring.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        if (values.Length == 3)
                        {
                            switch (i)
                            {
                                case 0:
                                    s3DFace.FirstCornerPoint = new IxtadorPoint();
                                    // Invariant format: "." is the decimal separator in any
                                    // culture.
                                    s3DFace.FirstCornerPoint.X = Convert.ToSingle(values[0], NumberFormatInfo.InvariantInfo);
                                    s3DFace.FirstCornerPoint.Y = Convert.ToSingle(values[1], NumberFormatInfo.InvariantInfo);
                                    s3DFace.FirstCornerPoint.Z = Convert.ToSingle(values[2], NumberFormatInfo.InvariantInfo);
                                    break;
                                case 1:
                                    s3DFace.SecondCornerPoint = new IxtadorPoint();
                                    s3DFace.SecondCornerPoint.X = Convert.ToSingle(values[0], NumberFormatInfo.InvariantInfo);
                                    s3DFace.SecondCornerPoint.Y = Convert.ToSingle(values[1], NumberFormatInfo.InvariantInfo);
                                    s3DFace.SecondCornerPoint.Z = Convert.ToSingle(values[2], NumberFormatInfo.InvariantInfo);
                                    break;
                                case 2:
                                    s3DFace.ThirdCornerPoint = new IxtadorPoint();
                                    s3DFace.ThirdCornerPoint.X = Convert.ToSingle(values[0], NumberFormatInfo.InvariantInfo);
                                    s3DFace.ThirdCornerPoint.Y = Convert.ToSingle(values[1], NumberFormatInfo.InvariantInfo);
                                    s3DFace.ThirdCornerPoint.Z = Convert.ToSingle(values[2], NumberFormatInfo.InvariantInfo);
                                    break;
                            }
                            i++;
                        }
                    }
                }
                // values is reset at each endfacet, so this stops the scan only after a block
                // ended without endfacet on a line lacking three numbers.
                if (values != null && values.Length != 3)
                {
                    break;
                }

            }
            return face1List;
        }
        
        /// <summary>
        /// Reads binary STL: 80-byte header, 32-bit facet count, then 50-byte records of a 12-byte
        /// normal (skipped), nine floats for three corners and two skipped bytes. Blocks of
        /// 1,049,600 bytes hold exactly 20,992 records, so none straddles two blocks.
        /// </summary>
        private List<Ixtador3DFace> Readstlfile()
        {
            const int blockSize = 1049600;
            const int triFacetSize = 50;
            int Number = 0;
            byte[] allTriFacetBlockData = new byte[blockSize];
            MemoryStream currentTriFacetBlockData = null;
            BinaryReader triFacetBlockReader = null;
            BinaryReader stlfileReader = new BinaryReader(stlFile);

            long head = stlFile.Seek(0x50, SeekOrigin.Begin);
            int amountOfTriFacet = stlfileReader.ReadInt32();
            // Caps the declared count by the whole records left and by int.MaxValue / 50, so 50 *
            // count fits an int. Example: a 1,084-byte file leaves 1,000 bytes, so a claim of 25
            // or a negative count becomes 20.
            long availableTriFacet = Math.Min((stlFile.Length - stlFile.Position) / triFacetSize, int.MaxValue / triFacetSize);
            if (availableTriFacet < 0)
            {
                availableTriFacet = 0;
            }
            if (amountOfTriFacet < 0 || amountOfTriFacet > availableTriFacet)
            {
                amountOfTriFacet = (int)availableTriFacet;
            }

            List<Ixtador3DFace> triFaceList = new List<Ixtador3DFace>(amountOfTriFacet);
            int sizeOfFile = triFacetSize * amountOfTriFacet;

            // One pass per full block plus a final partial one: 30,000 records are 1,500,000
            // bytes, read as 1,049,600 then 450,400 (9,008 records); an exact multiple gives a
            // last pass of 0 bytes.
            int readFacetCount = sizeOfFile / blockSize + 1;

            int count = blockSize;
            for (int pos = readFacetCount; pos > 0; pos--)
            {
                if (pos == 1)
                {
                    count = sizeOfFile % blockSize;
                }

                // Only the first count bytes are parsed, so leftovers of the previous block past
                // count are ignored.
                stlFile.Read(allTriFacetBlockData, 0x00, count);

                try
                {
                    currentTriFacetBlockData = new MemoryStream(allTriFacetBlockData);
                    using (triFacetBlockReader = new BinaryReader(currentTriFacetBlockData))
                    {
                        // The BinaryReader now owns the MemoryStream and disposes it via using;
                        // the finally disposes it only if the reader was never created.
                        currentTriFacetBlockData = null;
                        for (int i = 0; i < count; i += triFacetSize)
                        {
                            Ixtador3DFace s3DFace
                                =
                                (Ixtador3DFace)ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.ThreeDFace);

                            // Each record starts at offset i; adding 12 skips its normal, and the
                            // two trailing bytes are passed over by moving to the next record.
                            triFacetBlockReader.BaseStream.Position = i + 12;

                            s3DFace.FirstCornerPoint = new IxtadorPoint();
                            s3DFace.FirstCornerPoint.X = triFacetBlockReader.ReadSingle();
                            s3DFace.FirstCornerPoint.Y = triFacetBlockReader.ReadSingle();
                            s3DFace.FirstCornerPoint.Z = triFacetBlockReader.ReadSingle();

                            s3DFace.SecondCornerPoint = new IxtadorPoint();
                            s3DFace.SecondCornerPoint.X = triFacetBlockReader.ReadSingle();
                            s3DFace.SecondCornerPoint.Y = triFacetBlockReader.ReadSingle();
                            s3DFace.SecondCornerPoint.Z = triFacetBlockReader.ReadSingle();

                            s3DFace.ThirdCornerPoint = new IxtadorPoint();
                            s3DFace.ThirdCornerPoint.X = triFacetBlockReader.ReadSingle();
                            s3DFace.ThirdCornerPoint.Y = triFacetBlockReader.ReadSingle();
                            s3DFace.ThirdCornerPoint.Z = triFacetBlockReader.ReadSingle();

                            triFaceList.Add(s3DFace);
                            Number++;
                        }

                    }
                }
                finally
                {
                    if (currentTriFacetBlockData != null)
                    {
                        currentTriFacetBlockData.Dispose();
                    }
                }
            }
            // Closing the BinaryReader also closes stlFile.
            stlfileReader.Close();

            return triFaceList;
        }
        /// <summary>
        /// Widens [xmin, xmax] with the face's smallest and largest coordinate on one axis (0 = X,
        /// 1 = Y, 2 = Z); any other axis leaves both at 0, widening the range to include 0.
        /// </summary>
        private static void FindDockSizeIn(Ixtador3DFace s3DFace, ref float xmin, ref float xmax, int axis)
        {
            float sm = 0;
            float la = 0;
            switch (axis)
            {
                case 0:
                    if (s3DFace.FirstCornerPoint.X > s3DFace.SecondCornerPoint.X)
                    {
                        la = s3DFace.FirstCornerPoint.X;
                        sm = s3DFace.SecondCornerPoint.X;
                    }
                    else
                    {
                        la = s3DFace.SecondCornerPoint.X;
                        sm = s3DFace.FirstCornerPoint.X;
                    }
                    if (la < s3DFace.ThirdCornerPoint.X)
                    {
                        la = s3DFace.ThirdCornerPoint.X;
                    }
                    else if (sm > s3DFace.ThirdCornerPoint.X)
                    {
                        sm = s3DFace.ThirdCornerPoint.X;
                    }
                    break;
                case 1:
                    if (s3DFace.FirstCornerPoint.Y > s3DFace.SecondCornerPoint.Y)
                    {
                        la = s3DFace.FirstCornerPoint.Y;
                        sm = s3DFace.SecondCornerPoint.Y;
                    }
                    else
                    {
                        la = s3DFace.SecondCornerPoint.Y;
                        sm = s3DFace.FirstCornerPoint.Y;
                    }
                    if (la < s3DFace.ThirdCornerPoint.Y)
                    {
                        la = s3DFace.ThirdCornerPoint.Y;
                    }
                    else if (sm > s3DFace.ThirdCornerPoint.Y)
                    {
                        sm = s3DFace.ThirdCornerPoint.Y;
                    }
                    break;
                case 2:
                    if (s3DFace.FirstCornerPoint.Z > s3DFace.SecondCornerPoint.Z)
                    {
                        la = s3DFace.FirstCornerPoint.Z;
                        sm = s3DFace.SecondCornerPoint.Z;
                    }
                    else
                    {
                        la = s3DFace.SecondCornerPoint.Z;
                        sm = s3DFace.FirstCornerPoint.Z;
                    }
                    if (la < s3DFace.ThirdCornerPoint.Z)
                    {
                        la = s3DFace.ThirdCornerPoint.Z;
                    }
                    else if (sm > s3DFace.ThirdCornerPoint.Z)
                    {
                        sm = s3DFace.ThirdCornerPoint.Z;
                    }
                    break;
            }

            if (xmax < la)
            {
                xmax = la;
            }

            if (xmin > sm)
            {
                xmin = sm;
            }
        }
        private void FindDockSize(List<Ixtador3DFace> triangleFaceList)
        {
            // Sentinels: the box is exact while coordinates stay within ±1e8. With no faces, or a
            // cancel before the first, min stays 1e8 and max -1e8, so the stored sizes are
            // negative.
            const float sMaxInitial = 1e8f;
            const float sMInitial = -1e8f;

            float xmin = sMaxInitial, xmax = sMInitial,
                ymin = sMaxInitial, ymax = sMInitial,
                zmin = sMaxInitial, zmax = sMInitial;

            for (int i = 0; i < triangleFaceList.Count; ++i)
            {
                if (FileReaderContext != null)
                {
                    if (FileReaderContext.IsCanceled)
                    {
                        break;
                    }

                }
                Ixtador3DFace s3DFace = triangleFaceList[i];
                FindDockSizeIn(s3DFace, ref xmin, ref xmax, 0);
                FindDockSizeIn(s3DFace, ref ymin, ref ymax, 1);
                FindDockSizeIn(s3DFace, ref zmin, ref zmax, 2);
            }
            this.minPoint.X = xmin;
            this.minPoint.Y = ymin;
            this.minPoint.Z = zmin;
            this.maxPoint.X = xmax;
            this.maxPoint.Y = ymax;
            this.maxPoint.Z = zmax;
        }

        /// <summary>
        /// Returns the last line left in the stream, or an empty string if none is left.
        /// </summary>
        private static string GetLastLineOfFile(StreamReader reader)
        {
            int lines = -1;
            string lastline = string.Empty;
            while (!reader.EndOfStream)
            {
                lastline = reader.ReadLine();
                lines++;
            }
            return lastline;
        }
        /// <summary>
        /// Treats the stream as ASCII only if, ignoring case, the first line starts with "solid",
        /// the next non-blank line with "facet" and the last line with "endsolid"; otherwise it is
        /// parsed as binary, even with a header beginning "solid". Reading starts at the stream's
        /// current position and runs to its end.
        /// </summary>
        private bool IsASCIICodeSTLFile()
        {

            string line1String;
            string line2String;
            string lastLinestring;
            StreamReader stlReader = new StreamReader(stlFile);
            line1String = stlReader.ReadLine();
            line2String = stlReader.ReadLine();
            while (string.IsNullOrEmpty(line2String) || string.IsNullOrEmpty(line1String))
            {
                return false;
            }
            // Whitespace-only lines between them are skipped.
            while (string.IsNullOrEmpty(line2String.Trim()))
            {
                line2String = stlReader.ReadLine();
            }

            lastLinestring = GetLastLineOfFile(stlReader);

            bool check1 = line1String.Trim().StartsWith("solid", true, CultureInfo.InvariantCulture);
            bool check2 = line2String.Trim().StartsWith("facet", true, CultureInfo.InvariantCulture);
            bool check3 = lastLinestring.Trim().StartsWith("endsolid", true, CultureInfo.InvariantCulture);
            if (check1 && check2 && check3)
            {
                return true;
            }
            return false;

        }

        private List<Ixtador3DFace> ReadSTLfile()
        {
            if (IsASCIICodeSTLFile())
            {
                return Readstlfile_ASCIICode();
            }
            return Readstlfile();
        }

        /// <summary>
        /// Builds the settings offered to the handler. It also sets fileInfo's laser space to
        /// (0,0)-(6,6) and copies it crosswise: the height limits from X, the width limits from Y.
        /// StlFileWidth and StlFileHeight need the sizes stored just before the call; image size,
        /// Resolution and OutputAsHeightMap stay 0 and false.
        /// </summary>
        private StlReaderSetting DefaultStlReaderSetting()
        {
            StlReaderSetting defReaderSetting = new StlReaderSetting();
            fileInfo.LaserSpaceMin = new IxtadorPoint(0, 0);
            fileInfo.LaserSpaceMax = new IxtadorPoint(6, 6);
            float paraminX = fileInfo.LaserSpaceMin.X;
            float paramaxX = fileInfo.LaserSpaceMax.X;
            float paraminY = fileInfo.LaserSpaceMin.Y;
            float paramaxY = fileInfo.LaserSpaceMax.Y;


            defReaderSetting.MaxHeight = paramaxX;
            defReaderSetting.MaxWidth = paramaxY;
            defReaderSetting.MinHeight = paraminX;
            defReaderSetting.MinWidth = paraminY;
            defReaderSetting.StlFileHeight = fileInfo.FileHeight;
            defReaderSetting.StlFileWidth = fileInfo.FileWidth;
            return defReaderSetting;
        }

        /// <summary>
        /// FindDockSize must run first: the stored sizes and Read3DFacet's grid both depend on
        /// minPoint and maxPoint.
        /// </summary>
        private void TransferToIxtadorFile()
        {
            List<Ixtador3DFace> facetList = ReadSTLfile();
            if (facetList != null)
            {
                FindDockSize(facetList);
                float tempWidth = maxPoint.X - minPoint.X;
                float tempHeight = maxPoint.Y - minPoint.Y;
                float tempDepthHeight = maxPoint.Z - minPoint.Z;
                fileInfo.FileHeight = tempHeight;
                fileInfo.FileWidth = tempWidth;
                fileInfo.FileZHeight = tempDepthHeight;

                StlReaderSetting readerSetting = DefaultStlReaderSetting();
                ReaderSettingRequestingEventArgs readerSettingEventParam = new ReaderSettingRequestingEventArgs();
                readerSettingEventParam.ReaderSettingInstance = readerSetting;
                // A handler may edit or replace the settings, but ReaderSettingInstance must end
                // up a non-null StlReaderSetting.
                OnReaderSettingRequesting(readerSettingEventParam);
                readerSetting = (StlReaderSetting)readerSettingEventParam.ReaderSettingInstance;

                var realWidth = readerSetting.ImageWidth;
                var realHeight = readerSetting.ImageHeight;

                fileInfo.ImageRealHeight = realHeight;
                fileInfo.ImageRealWidth = realWidth;
                fileInfo.Resolution = readerSetting.Resolution;
                if (readerSetting.OutputAsHeightMap)
                {
                    // Grid size truncates Resolution times image size: Resolution 10, ImageWidth
                    // 12.5 and ImageHeight 8 give 125 columns and 80 rows.
                    IxtadorHeightMap map = Read3DFacet(facetList, (int)(readerSetting.Resolution * realWidth), (int)(readerSetting.Resolution * realHeight));

                    // LayerList[0] is the layer ReadStlFile just added only when the list was
                    // empty before.
                    DocumentOfShapes.LayerList[0].AddShapes(map);
                }
                else
                {
                    // Faces go in with their parsed Z, since only the height-map path lifts the
                    // model; a cancel leaves the rest out.
                    foreach (Ixtador3DFace tempFacet in facetList)
                    {
                        if (FileReaderContext != null)
                        {
                            if (FileReaderContext.IsCanceled)
                            {
                                break;
                            }

                        }
                        DocumentOfShapes.LayerList[0].AddShapes(tempFacet);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a layer named "Default Layer", converts, then closes stlFile; with a null
        /// DocumentOfShapes nothing is converted. It returns true whenever it returns normally,
        /// cancelled or not; errors leave as exceptions before the close, leaving the stream to
        /// Dispose.
        /// </summary>
        private bool ReadStlFile()
        {
            bool success = true;
            const bool isCanceled = false;
            if (DocumentOfShapes != null)
            {
                IxtadorLayer tempLayer = new IxtadorLayer();
                tempLayer.LayerName = "Default Layer";
                DocumentOfShapes.LayerList.Add(tempLayer);
                try
                {
                    TransferToIxtadorFile();
                    if(!isCanceled)
                    {
                        success = true;
                    }
                }
                catch (IOException)
                {
                    throw;
                }
                
            }
            if (this.stlFile != null)
            {
                this.stlFile.Close();
            }
            return success;
        }

        /// <summary>
        /// A missing path returns false without error. Closing again after ReadStlFile is harmless,
        /// as closing a closed FileStream does nothing.
        /// </summary>
        protected override bool ReadFile(string filePath)
        {
            bool success = false;
            if (this.stlFile != null)
            {
                this.stlFile.Close();
            }
            if (File.Exists(filePath))
            {
                this.stlFile = File.OpenRead(filePath);
                success = ReadStlFile();
                this.stlFile.Close();
            }
            return success;
        }

        /// <summary>
        /// The stream must be a FileStream or the cast throws; the encoding check reads from its
        /// current position, and it is closed before returning, so the caller cannot reuse it.
        /// </summary>
        protected override bool ReadFile(Stream stream)
        {
            bool success = false;
            if (this.stlFile != null)
            {
                this.stlFile.Close();
            }
            this.stlFile = (FileStream)stream;

            success = ReadStlFile();
            this.stlFile.Close();

            return success;
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// From the finalizer disposing is false, so only the flag is set and the managed stream is
        /// left alone.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && this.stlFile != null)
                {
                    this.stlFile.Dispose();
                }

                this.disposed = true;
            }
        }

        ~StlReader()
        {
            Dispose(false);
        }
    }
}
