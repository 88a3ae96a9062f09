/*
 * Reads a text DirectX mesh file into 3D faces on one layer. ReadDirectXFile checks the header
 * line, and NormalizeDXData joins the lines of the data section into one comma-separated string.
 * ProcessDirectXComponent cuts out the mesh part with regular expressions, and ProcessDirectXData
 * splits that into a point list and a face list. Faces refer to points in pointList by index, and
 * each face's points become 3D faces through FileConversionUtil.Create3DFaces. The steps share
 * state through dxString, pointList and isWrongFile, so they must run in this order.
 */
namespace Ixtador.Conversion.Files.Readers
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Globalization;
    using Ixtador.Framework.Shapes;
    using System.Text;
    using System.Text.RegularExpressions;
    using Ixtador.Conversion.Files.Misc;

    [FileConversionComponent(ConversionType.Read, typeof(DirectXReader), "X")]
    public sealed class DirectXReader : FileReader, IDisposable
    {
        private StreamReader streamReader;
        private string dxString;
        private bool isWrongFile;
        private bool isDisposed;
        /// <summary>
        /// ProcessPointsComponent only appends to this list, and face indices refer to its
        /// positions.
        /// </summary>
        private List<IxtadorPoint> pointList = new List<IxtadorPoint>();

        public DirectXReader()
        {
        }

        protected override bool ReadFile(Stream stream)
        {
            bool flag = false;

            try
            {
                // ReadAndProcessData closes this StreamReader, which also closes the stream it
                // wraps.
                this.streamReader = new StreamReader(stream);

                flag = this.ReadAndProcessData();
                stream.Close();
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
                    this.streamReader = new StreamReader(filePath);

                    flag = this.ReadAndProcessData();
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                // A missing path throws FileReadingException rather than returning false.
                throw new FileReadingException("FileNotFound");
            }

            return flag;
        }

        private bool ReadAndProcessData()
        {
            bool flag = true;

            if (this.DocumentOfShapes != null)
            {
                IxtadorLayer shapeLayer = new IxtadorLayer();
                shapeLayer.LayerName = "DrawingLayer";
                this.DocumentOfShapes.LayerList.Add(shapeLayer);

                try
                {
                    // ReadDirectXFile returns false on a bad header or a cancelled read, but
                    // isWrongFile is set only for the bad header.
                    flag = this.ReadDirectXFile();

                    // So the result is false only when the header check failed; a cancelled read
                    // still yields true.
                    if (!this.isWrongFile)
                    {
                        flag = true;
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException("DirectXFileShape");
            }

            // Reached only when no exception escaped.
            if (this.streamReader != null)
            {
                this.streamReader.Close();
            }

            return flag;
        }

        private bool ReadDirectXFile()
        {
            bool flag = true;

            // The first line is consumed here, so NormalizeDXData starts scanning at the second
            // line.
            string line = this.streamReader.ReadLine();

            // The header must contain DXLib, matched case-sensitively anywhere in the line.
            if (line.IndexOf("DXLib", StringComparison.Ordinal) < 0)
            {
                flag = false;
            }

            if (flag)
            {
                flag = this.NormalizeDXData();

                if (flag)
                {
                    // Parsing runs only after a full, uncancelled pass, because the mesh text is
                    // taken from the dxString that NormalizeDXData builds.
                    this.ProcessDirectXData(this.ProcessDirectXComponent());
                }
            }
            else
            {
                this.isWrongFile = true;
            }

            return flag;
        }

        private bool NormalizeDXData()
        {
            StringBuilder resultString = new StringBuilder();

            string currentLine = string.Empty;
            bool endOfFile = false;
            bool beginData = false;
            bool sectionFound = false;
            bool readIsCanceled = true;

            currentLine = this.streamReader.ReadLine();

            while (currentLine != null && !endOfFile)
            {
                if (this.FileReaderContext != null)
                {
                    if (this.FileReaderContext.IsCanceled)
                    {
                        readIsCanceled = false;
                        break;
                    }
                }

                // Lines before the first line that starts with SECTION, after trimming, are not
                // collected.
                if (!sectionFound)
                {
                    if (currentLine.Trim().StartsWith("SECTION", StringComparison.Ordinal))
                    {
                        sectionFound = true;
                    }
                }

                // This test runs before beginData can be set below, so the first ENDSEC line only
                // switches modes; a later line containing ENDSEC or EOF, in any case, ends the
                // scan.
                if (beginData)
                {
                    // IndexOf greater than zero means a match at the very start of a line doesn't
                    // count.
                    if (currentLine.IndexOf("ENDSEC", StringComparison.OrdinalIgnoreCase) > 0
                        || currentLine.IndexOf("EOF", StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        endOfFile = true;
                    }
                }

                if (sectionFound && !beginData)
                {
                    if (currentLine.IndexOf("ENDSEC", StringComparison.Ordinal) > 0)
                    {
                        beginData = true;
                    }
                }

                // Each collected line is appended with a comma and a space, including the SECTION
                // line and the line that ends the scan; lines A and B give "A, B, ".
                if (sectionFound)
                {
                    resultString.Append(currentLine + ", ");
                }

                currentLine = this.streamReader.ReadLine();
            }

            this.dxString = resultString.ToString();

            // Returns false only when cancelled; the text gathered so far is still stored in
            // dxString.
            return readIsCanceled;
        }

        private void ProcessDirectXData(string tableStrings)
        {
            int commaIndex = -1;
            commaIndex = tableStrings.IndexOf(",", StringComparison.Ordinal);

            // The text before the first comma goes to the point parser. The face text starts two
            // characters after the comma and stops one character before the end. For example, with
            // the comma at index 4 in a 10-character string, faces come from indices 6 through 8.
            if (commaIndex > 0)
            {
                string pointComponent = tableStrings.Substring(0, commaIndex);

                this.ProcessPointsComponent(pointComponent);

                string facesComponent = tableStrings.Substring(commaIndex + 2, tableStrings.Length - (commaIndex + 3));

                this.ProcessFacesComponent(facesComponent);
            }
        }

        private void ProcessPointsComponent(string pointString)
        {
            int commaIndex = -1;
            int beginIndex = 0;
            int elementLength = 0;
            int numberOfPoints = 0;
            string currentPoint = string.Empty;
            float[] pointAxes = new float[3];

            // The first field is the point count. Each point then takes three comma-separated
            // numbers read with the invariant culture, so the decimal separator must be a period.
            commaIndex = pointString.IndexOf(",", StringComparison.OrdinalIgnoreCase);
            // The leading count is parsed as Int32.
            numberOfPoints = Int32.Parse(pointString.Substring(0, commaIndex), CultureInfo.InvariantCulture);

            beginIndex = commaIndex + 1;

            for (int i = 0; i < numberOfPoints; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    commaIndex = pointString.IndexOf(",", beginIndex, StringComparison.Ordinal);
                    if (commaIndex > 0)
                    {
                        elementLength = commaIndex - beginIndex;
                    }
                    else
                    {
                        elementLength = pointString.Length - beginIndex;
                    }

                    currentPoint = pointString.Substring(beginIndex, elementLength);
                    pointAxes[j] = (float)Convert.ToDouble(currentPoint, CultureInfo.InvariantCulture);
                    beginIndex = commaIndex + 1;
                }

                // The three values map in order to X, Y and Z.
                IxtadorPoint newPoint = new IxtadorPoint(pointAxes[0], pointAxes[1], pointAxes[2]);

                this.pointList.Add(newPoint);

                // One extra character is skipped after each point, on top of the comma after its
                // third value.
                beginIndex++;
            }
        }

        private void ProcessFacesComponent(string facesString)
        {
            int commaIndex = -1;
            int beginIndex = 0;
            int elementLength = 0;
            int numberOfFaces = 0;
            int numbersOnCurrentFace = 0;
            string currentFace = string.Empty;
            int numberReference = 0;
            int[] pointReferences;
            IList<Ixtador3DFace> faceList = new List<Ixtador3DFace>();
            List<IxtadorPoint> pointsInCurrentLine = new List<IxtadorPoint>();

            commaIndex = facesString.IndexOf(",", StringComparison.Ordinal);
            // The face count comes first. Each face then starts with its own index count, parsed
            // as Int16, so a count above 32767 throws.
            numberOfFaces = Int32.Parse(facesString.Substring(0, commaIndex), CultureInfo.InvariantCulture.NumberFormat);
            beginIndex = commaIndex + 1;

            for (int i = 0; i < numberOfFaces; i++)
            {
                commaIndex = facesString.IndexOf(",", beginIndex, StringComparison.Ordinal);
                elementLength = commaIndex - beginIndex;
                numbersOnCurrentFace = Int16.Parse(facesString.Substring(beginIndex, elementLength), CultureInfo.InvariantCulture.NumberFormat);
                pointReferences = new int[numbersOnCurrentFace];
                beginIndex = commaIndex + 1;

                for (int j = 0; j < numbersOnCurrentFace; j++)
                {
                    // An index normally ends at the next "; " if it comes before a "}", and
                    // otherwise at that "}". When no "}" remains, a comma ends it, even if a "; "
                    // exists.
                    commaIndex = facesString.IndexOf("; ", beginIndex, StringComparison.Ordinal);
                    if (commaIndex == -1 || commaIndex > facesString.IndexOf("}", beginIndex, StringComparison.Ordinal))
                    {
                        commaIndex = facesString.IndexOf("}", beginIndex, StringComparison.Ordinal);
                        if (commaIndex == -1)
                        {
                            commaIndex = facesString.IndexOf(",", beginIndex, StringComparison.Ordinal);
                        }
                    }

                    elementLength = commaIndex - beginIndex;
                    currentFace = facesString.Substring(beginIndex, elementLength);
                    numberReference = Int32.Parse(currentFace, CultureInfo.InvariantCulture);
                    pointReferences[j] = numberReference;
                    beginIndex = commaIndex + 1;
                }

                foreach (int item in pointReferences)
                {
                    // Indices outside pointList are skipped silently, so a face can end up with
                    // fewer points than its count.
                    if (item < this.pointList.Count && item >= 0)
                    {
                        // Points are cloned so the objects passed on are separate from those
                        // stored in pointList.
                        pointsInCurrentLine.Add(this.pointList[item].Clone());       
                    }
                }

                faceList = FileConversionUtil.Create3DFaces(pointsInCurrentLine);
                // The list is reused for the next face, so it is cleared after each one.
                pointsInCurrentLine.Clear();

                if (faceList.Count > 0)
                {
                    foreach (IxtadorShape shapeToAdd in faceList)
                    {
                        // Faces go to LayerList[0], which is the layer added in ReadAndProcessData
                        // only when the document started with no layers.
                        this.DocumentOfShapes.LayerList[0].ShapeList.Add(shapeToAdd);
                    }
                }

                // One character is skipped after each face before the next face's index count is
                // read.
                beginIndex++;
            }
        }

        private string ProcessDirectXComponent()
        {
            string returnString = string.Empty;
            string pattern = string.Empty;

            if (this.dxString == null)
            {
                return string.Empty;
            }

            returnString = this.dxString;

            // With Singleline and a greedy .+, the match runs from the first "Mesh", in any case,
            // to the last semicolon in the text; with no match the result is empty.
            pattern = @"Mesh.+;";

            Regex meshFinder = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

            returnString = meshFinder.Match(returnString).ToString();

            // Removes a semicolon-brace pair, or two such pairs in a row, e.g. ";}" or ";};{".
            pattern = @"(;[{}])?;[{}]";
            Regex unwantingInfo = new Regex(pattern);
            returnString = unwantingInfo.Replace(returnString, string.Empty);

            // Drops the words Mesh or Mm, in any case, together with the whitespace that follows
            // them.
            pattern = @"(Mesh|Mm)\s";
            Regex unwantingWords = new Regex(pattern, RegexOptions.IgnoreCase);
            returnString = unwantingWords.Replace(returnString, string.Empty);

            // Collapses ";," and ";;" into a single semicolon, so "1;,2" becomes "1;2".
            pattern = @"[;][,;]";
            Regex replaceSemicolons = new Regex(pattern);
            returnString = replaceSemicolons.Replace(returnString, ";");

            unwantingWords = null;

            return returnString;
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
                    if (this.streamReader != null)
                    {
                        this.streamReader.Dispose();
                    }
                }
            }

            this.isDisposed = true;
        }

        ~DirectXReader()
        {
            this.Dispose(false);
        }
    }
}
