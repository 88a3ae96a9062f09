using App.Fonts;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;
using System.Globalization;
using System.IO;

namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// The CSV Format Drill File Reader.
    /// Reads the camtastic CSV
    /// Format described here http://camtasticsoftware.com/__trashed-3/drillrequirements/
    /// Example
    /// 569.170,-136.076,0.600000
    /// 23.367,-42.464,0.600000
    /// 221.518,-224.968,0.600000
    /// -80.709,-285.177,0.600000
    /// 385.000,-255.826,0.600000
    /// 25.185,-423.426,0.600000
    /// -38.668,-103.032,0.600000
    /// 19.816,-67.169,0.600000
    /// </summary>
    public sealed class CsvDrillFileReader : IFileReader
    {
        #region Private Data Members
        /// <summary>
        /// The reader is supplied through SetReader and closed by ReadFromDRLFile once a document
        /// is present.
        /// </summary>
        private StreamReader _objStreamReader;
        private Files.EventArguments.ErrorInformationEventArgs _objErrorInformationEventArgs;
        private bool _stopReading;
        private ShapeDocument _objDocument;
        private FileReaderAsyncContext _objAsyncContext;
        /// <summary>
        /// The byte position of the underlying stream is recorded after every line read. Because
        /// StreamReader buffers its input, this position can run ahead of the line just returned.
        /// </summary>
        private long _currentPosition;
        /// <summary>
        /// The result of the last split is kept between calls and reset at the start of each line.
        /// </summary>
        private string[] _lineElements;
        #endregion Private Data Members

        #region public CsvDrillFileReader class constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvDrillFileReader"/> class.
        /// </summary>
        public CsvDrillFileReader()
        {
            this._objStreamReader = null;
            this._objErrorInformationEventArgs = null;
            this._stopReading = false;
            this._objDocument = null;
            this._objAsyncContext = null;
            this._currentPosition = 0;
            this._lineElements = null;
        }
        #endregion public CsvDrillFileReader class constructor

        #region Private Methods
        /// <summary>
        /// Reads from DRL file.
        /// </summary>
        /// <exception cref="FileReadingException"></exception>
        private Boolean ReadFromDRLFile()
        {
            Boolean fileReadStatus = false, isThrowException = false;
            if (null != this._objDocument)
            {
                // A new drill layer is added at the end of the layer list, and dots are written
                // to that last layer.
                IxtadorLayer layer = new IxtadorLayer
                {
                    LayerName = StringConstants.DRILL_LAYER_NAME
                };
                this._objDocument.LayerList.Add(layer);
                // Coordinates are read as inches, with no unit conversion applied.
                this._objDocument.Units = new Ixtador.Framework.Unit(UnitType.Inch);
                try
                {
                    ProcessInterestedData();
                    if (null != this._objAsyncContext)
                    {
                        if (this._objAsyncContext.IsCanceled)
                        {
                            fileReadStatus = false;
                        }
                    }

                    if (!isThrowException)
                    {
                        fileReadStatus = true;
                    }
                }
                catch (FileReadingException)
                {
                    // A FileReadingException passes straight out, and the stream is then not
                    // closed by this method.
                    throw;
                }
            }
            else
            {
                throw new FileReadingException(FileConversionResourceStrings.DocumentNotFoundTransparencyErrMsg);
            }

            // Close the Stream Reader after Reading the whole drl file.
            if (null != this._objStreamReader)
            {
                this._objStreamReader.Close();
            }

            return fileReadStatus;
        }

        /// <summary>
        /// Processes the interested data.
        /// </summary>
        private void ProcessInterestedData()
        {
            String line = string.Empty;
            // The flag is set before the loop so that a file with no data lines at all is still
            // reported as an invalid format. CheckForInterestedData clears it for each line it
            // handles.
            this._stopReading = true;
            // Reading stops at the end-of-data marker or at the end of the stream, whichever comes
            // first.
            while ((line = ReadLine()) != StringConstants.CSV_DRILL_FILE_END_OF_DATA && null != line)
            {
                if (null != this._objAsyncContext && this._objAsyncContext.IsCanceled)
                {
                    break;
                }

                CheckForInterestedData(line);
                // The first line that cannot be parsed ends reading. Dots already added are kept.
                if (this._stopReading)
                {
                    break;
                }
            }

            // The error is logged both for a bad line and for a file with no lines. This requires
            // SetErrorInformation to have been called beforehand.
            if (this._stopReading)
            {
                string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_InvalidFormatFound);
                this._objErrorInformationEventArgs.ErrorInformation.Add(message);
            }
        }

        /// <summary>
        /// Reads the line.
        /// </summary>
        /// <returns></returns>
        private string ReadLine()
        {
            string readLine = string.Empty;
            try
            {
                readLine = this._objStreamReader.ReadLine();
                this._currentPosition = this._objStreamReader.BaseStream.Position;
                if (null != readLine)
                {
#pragma warning disable CA1309
                    // Surrounding whitespace is trimmed, so a line of spaces only becomes empty
                    // and is skipped.
                    readLine = readLine.Trim();
                    readLine = readLine.Replace(System.Environment.NewLine, String.Empty);
#pragma warning restore CA1309
                }
            }
            catch (Exception)
            {
                throw;
            }

            return readLine;
        }

        /// <summary>
        /// Checks the string of a particular pattern and adds it to Shape Document.
        /// </summary>
        /// <param name="line">The line.</param>
        private void CheckForInterestedData(string line)
        {
            // An empty line clears the stop flag and adds nothing, so blank lines between points
            // do not end reading.
            this._stopReading = false;
            Double toolNumber = Double.MinValue;
            Double toolDiameter = Double.MinValue;
            Boolean valueChanged = false;

            String splitChars = StringConstants.CSV_DRILL_FILE_DATA_SPACE_COMMA_SEPARATOR;

            this._lineElements = null;
            if (line.Length > 0)
            {
                // When a comma is present the split is on commas. Otherwise the line is split on
                // each character of the default separator string.
                if (line.Contains(StringConstants.CSV_DRILL_FILE_DATA_COMMA_SEPARATOR) || line.Contains(StringConstants.CSV_DRILL_FILE_DATA_SPACE_COMMA_SEPARATOR))
                {
                    splitChars = StringConstants.CSV_DRILL_FILE_DATA_COMMA_SEPARATOR;
                }
                this._lineElements = line.Split(splitChars.ToCharArray());
                if (null != this._lineElements)
                {
                    // Only the first two fields are used, as X and Y. A third field, such as the
                    // 0.600000 in the examples, is ignored. A line with fewer than two fields
                    // stops reading.
                    if (this._lineElements.Length >= 2)
                    {
                        // A comma that survives the split is turned into a point before parsing.
                        // TryParse uses the invariant culture.
                        valueChanged = Double.TryParse(this._lineElements[0].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out toolNumber);
                        valueChanged &= Double.TryParse(this._lineElements[1].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out toolDiameter);
                    }
                }
                // Double.MinValue serves as the "not parsed" marker, so an input exactly equal to
                // it would also be rejected.
                if (valueChanged && toolNumber != Double.MinValue && toolDiameter != Double.MinValue)
                {
                    IxtadorDot dotShape = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                    // The values are narrowed to Single. Example: 569.170 is stored as about
                    // 569.17.
                    dotShape.X = (Single)toolNumber;
                    dotShape.Y = (Single)toolDiameter;
                    this._objDocument.LayerList[this._objDocument.LayerList.Count - 1].ShapeList.Add(dotShape);
                }
                else
                {
                    this._stopReading = true;
                }
            }
        }
        #endregion Private Methods
        #region Public Methods
        /// <summary>
        /// Called when File Preprocessing OnAfterPreprocessedData.
        /// </summary>
        public void OnAfterPreprocessedData()
        {
        }

        /// <summary>
        /// Called when File Post Processing OnAfterPostProcessedData.
        /// </summary>
        public void OnAfterPostProcessedData()
        {
        }

        /// <summary>
        /// Reads the DRL File.
        /// </summary>
        public void ReadFile()
        {
            Boolean isSuccess = ReadFromDRLFile();
        }

        /// <summary>
        /// Sets the error information.
        /// </summary>
        /// <param name="eventArg">The event argument.</param>
        public void SetErrorInformation(Ixtador.Conversion.Files.EventArguments.ErrorInformationEventArgs eventArg)
        {
            this._objErrorInformationEventArgs = eventArg;
        }

        /// <summary>
        /// Sets the terminate reading.
        /// </summary>
        /// <param name="terminate">if set to <c>true</c> [terminate].</param>
        public void SetTerminateReading(Boolean terminate)
        {
            // This sets the flag only. The reading loop resets it for each line, so a call made
            // between lines has no lasting effect.
            this._stopReading = terminate;
        }

        /// <summary>
        /// Sets the document.
        /// </summary>
        /// <param name="document">The document.</param>
        public void SetDocument(ShapeDocument document)
        {
            this._objDocument = document;
        }

        /// <summary>
        /// Sets the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void SetReader(StreamReader reader)
        {
            this._objStreamReader = reader;
        }

        /// <summary>
        /// Sets the reader async context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void SetReaderAsyncContext(FileReaderAsyncContext context)
        {
            this._objAsyncContext = context;
        }
        #endregion Public Methods
    }
}
