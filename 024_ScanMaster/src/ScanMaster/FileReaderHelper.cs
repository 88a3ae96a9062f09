using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using System.Globalization;
using System.Windows.Input;
using System.IO;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Drawing;

using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Conversion.Files;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.EventArguments;

using Ixtador.Sectioning;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
using Ixtador.Framework.Hatch;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes.Associations;

using ScanMaster.Data.Util;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer;
using ScanMaster.Customize;

using hyp = Ixtador.Framework.Util.MathUtil;
using UserMessages = A.MJJ;

namespace ScanMaster
{
    /// <summary>
    /// A Helper class use to import file's contents into scan master. 
    /// </summary>
    internal sealed partial class FileReaderHelper : IDisposable
    {
        private bool importingFile;
        private bool noUserInteraction;

        private string fileName;
        private StringBuilder errorInformation;

        private FileReader shapeFileReader;
        private SviFileReader dxfReader;
        private JsonReader jsonReader;

        private string exceptionMessage;
        private bool batchMode;
        private ImageFileReader imageReader;

        private ShapeDocument shapeDocument;

        private DrillFileDataFormatInfo inputParameter;

        private FileReaderAsyncContext fileReaderASyncPointer;

        private EventHandler fileReadCompleteFiredEvent;

        private bool disposed;

        #region Constructor / Initializer
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filePath">Path of file that need be imported.</param>
        /// <param name="importShape">Flag to show whether need import shapes.</param>
        /// <param name="importSilent">Flag to show that whether file reading should be silent one without prompting 
        /// user or should prompt user to provide necessary inputs.</param>
        /// <param name="batchMode">Flag to represent whether is in batch mode.</param>
        public FileReaderHelper(String filePath, bool importShape, bool importSilent, bool batchMode)
        {
            this.importingFile = importShape;
            this.noUserInteraction = importSilent;
            this.fileName = filePath;
            this.batchMode = batchMode;

            this.errorInformation = new StringBuilder();

            this.DrillFileDataFormat = new DrillFileDataFormatInfo();
            // Drill coordinates default to 2 integer digits and 6 decimal digits. GetFileReader
            // hands this format to the drill reader it creates.
            this.DrillFileDataFormat.IntegerPart = 2;
            this.DrillFileDataFormat.DecimalPart = 6;

            this.InitializeFileReader();
        }

        /// <summary>
        /// Picks the reader of the file's kind: 019's shape file readers (their messages, fonts,
        /// fillings and page questions handled here), the designer's JSON drawings, the masked
        /// vector (.svi) files or images; a file of another kind gets no reader and reads nothing.
        /// </summary>
        private void InitializeFileReader()
        {
            string extension = Path.GetExtension(this.fileName).ToLower(CultureInfo.CurrentCulture);
            this.shapeFileReader = FileReaderHelper.GetFileReader(this.fileName, this.DrillFileDataFormat);
            if (this.shapeFileReader != null)
            {
                this.shapeFileReader.FileInformationHandling += this.UpdateFileInformationHandler;
                this.shapeFileReader.UnsupportedVersionFound += this.HandleUnsupportedVersion;
                this.shapeFileReader.FilledShapeFound += this.FillShapeHandling;
                this.shapeFileReader.UnknownShapeFound += this.UnsupportedShapeHandling;
                this.shapeFileReader.UnavailableFontsSubstituting += this.HandleFontsSubstituted;
                this.shapeFileReader.ErrorInformationHandling += this.ErrorEventHandler;
                this.shapeFileReader.PageNumberRequesting += this.noOfPages_Requesting;
            }
            else if (extension == ".json")
            {
                this.jsonReader = new JsonReader();
            }
            else if (extension == ".svi")
            {
                this.dxfReader = new SviFileReader();
            }
            else if (ImageFileReader.IsImageFile(this.fileName))
            {
                this.imageReader = new ImageFileReader();
            }
        }
        #endregion Constructor / Initializer

        #region Properties
        /// <summary>
        /// Gets or sets ShapeDocument of this entity. 
        /// </summary>
        public ShapeDocument Document
        {
            get { return this.shapeDocument; }
            set { this.shapeDocument = value; }
        }

        /// <summary>
        /// Gets or sets DrillFileParameter of this entity; the drill reader picked for the file
        /// takes it too.
        /// </summary>
        public DrillFileDataFormatInfo DrillFileDataFormat
        {
            get { return this.inputParameter; }
            set
            {
                this.inputParameter = value;
                DrillFileReader drillFileReader = this.shapeFileReader as DrillFileReader;
                if (drillFileReader != null)
                {
                    drillFileReader.DrillFileDataFormat = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets FileReaderAsyncPointer of this entity. 
        /// </summary>
        public FileReaderAsyncContext FileReaderAsyncContext
        {
            get { return this.fileReaderASyncPointer; }
            set { this.fileReaderASyncPointer = value; }
        }
        #endregion Properties

        #region Events

        /// <summary>
        /// ReadFileCompleted event.
        /// </summary>
        public event EventHandler ReadFileCompleted
        {
            add
            {
                EventHandler originalValue;
                EventHandler currentValue;
                EventHandler combinedValue;
                // Adding a handler is lock-free. Combine builds a new delegate, and
                // CompareExchange stores it only if the field still holds the value read at the
                // start of the pass. If another thread changed the field in between, the loop
                // reads it again and retries, so no concurrent subscription is lost.
                do
                {
                    originalValue = this.fileReadCompleteFiredEvent;
                    combinedValue = (EventHandler)EventHandler.Combine(originalValue, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.fileReadCompleteFiredEvent, combinedValue, originalValue);
                } while (currentValue != originalValue);
            }

            remove
            {
                EventHandler originalValue;
                EventHandler currentValue;
                EventHandler combinedValue;
                // This uses the same retry loop as add, so a concurrent add or remove is never
                // overwritten.
                do
                {
                    originalValue = this.fileReadCompleteFiredEvent;
                    combinedValue = (EventHandler)EventHandler.Remove(originalValue, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.fileReadCompleteFiredEvent, combinedValue, originalValue);
                } while (currentValue != originalValue);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Factory method that creates IShapeFileReader based on provided file extension.
        /// </summary>
        /// <param name="sFilePath">File Path.</param>
        /// <param name="dataFormatInfo">Drill File Reader DataFormatInfo.</param>
        /// <returns>Suitable reader.</returns>
        public static FileReader GetFileReader(string sFilePath, DrillFileDataFormatInfo dataFormatInfo)
        {
            // The extension is lowercased, so ".DXF" and ".dxf" pick the same reader. An unlisted
            // extension returns null, and the caller must handle that.
            string extension = Path.GetExtension(sFilePath).ToLower(CultureInfo.CurrentCulture);
            switch (extension)
            {
                case ".dxf":
                    return new DxfReader();
                case ".ovf":
                case ".ps":
                    return new PSReader();
                case ".plt":
                    return new PltReader();
                case ".gcd":
                    return new GCodeReader();
                case ".n":
                case ".ncd":
                case ".ndf":
                case ".drl":
                case ".drd":
                case ".tap":
                case ".csv":
                case ".txt":
                case ".sa":
                    return new DrillFileReader { DrillFileDataFormat = dataFormatInfo };
                case ".svg":
                    return new SvgReader();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Forgets the messages of an earlier reading.
        /// </summary>
        private void ClearErrorInformation()
        {
            this.errorInformation.Clear();
            this.exceptionMessage = null;
        }

        /// <summary>
        /// Handling the error in file reader by adding the error messages to the list.
        /// </summary>
        /// <param name="sErrorInfo">String that store the error messsage.</param>
        private void AddErrorInformation(string sErrorInfo)
        {
            this.errorInformation.AppendLine(sErrorInfo);
        }

        /// <summary>
        /// Handling the error in file reader by adding the error messages to the list.
        /// </summary>
        /// <param name="sErrorInfo">String that store the error messsage.</param>
        /// <param name="messageParameters">Parameters to format error string to. Is optional.</param>
        private void AddErrorInformation(String sErrorInfo, params String[] messageParameters)
        {
            this.errorInformation.AppendLine(String.Format(CultureInfo.CurrentCulture, sErrorInfo, messageParameters));
        }

        /// <summary>
        /// Called when fire no of pages requesting event. An legacy method's signature.
        /// </summary>
        /// <param name="sender">Event firal.</param>
        /// <param name="e">Event argument.</param>
        private void noOfPages_Requesting(object sender, PageNoRequestingEventArgs e)
        {
            PdfPageSelectionView pdfPageSelectionView = null;
            PdfPageSelectionViewModel pdfPageSelectionViewModel = null;
            bool? dialogResult = null;

            try
            {
                pdfPageSelectionView = new PdfPageSelectionView();

                pdfPageSelectionViewModel = new PdfPageSelectionViewModel(e.TotalNoOfPages);

                pdfPageSelectionView.DataContext = pdfPageSelectionViewModel;
                dialogResult = WindowHelper.ShowDialog(pdfPageSelectionView);

                // A null dialog result also ends in the catch below, because Nullable.Value throws
                // InvalidOperationException when there is no value.
                if (dialogResult.Value)
                {
                    e.PageNoToShow = pdfPageSelectionViewModel.SelectedPageNumber;
                }
                else
                {
                    // Sets to integer max to indicate that user has canceled the reading proceed. Hence no shape document will be returnee.
                    e.PageNoToShow = int.MaxValue;
                }
            }
            catch (InvalidOperationException)
            {
                // Not working on UIThread, use this to set page number.
                e.PageNoToShow = 1;
            }
        }

        /// <summary>
        /// Check whether the shape document is successfully loaded.
        /// </summary>
        private void CheckReadFileDataResult()
        {
            bool isBoundaryBoxNull;
            bool isShapeListEmpty;

            // A missing document sets only the failure message. No detail is appended to the error
            // list.
            if (this.Document == null)
            {
                this.exceptionMessage = UserMessages.FileReaderHelper_FailedToImport;
                return;
            }

            isBoundaryBoxNull = this.Document.DocumentBoundingBox == null;
            isShapeListEmpty = this.Document.Any();

            // This means the file does not contain any usable shape.
            if ((this.importingFile && isShapeListEmpty == false) ||
                (this.importingFile == false && isBoundaryBoxNull == true))
            {
                this.AddErrorInformation(UserMessages.FileReaderHelper_FailedToFindShapes);

                this.exceptionMessage = UserMessages.FileReaderHelper_FailedToImport;

                // This is for the case the situation that reading a file returns a null drawing.
                // Then doc should be set to null.
                this.Document = null;
                return;
            }

            // This checks whether any error occurs and pops up error info dialog in this situation.
            if (this.errorInformation.Length > 0)
            {
                this.exceptionMessage = UserMessages.FileReaderHelper_FileImportedErrors;
            }
        }

        /// <summary>
        /// Reads the input file as per the file type provided.
        /// </summary>
        public void ReadFile()
        {
            LaserProperties laserProperties = null;

            // Reset file message information list.
            this.Document = null;
            this.ClearErrorInformation();

            // Only the first non-null reader is used, checked in this order: shape file reader,
            // DXF, JSON, image.
            if (this.shapeFileReader != null)
            {
                FileReaderAsyncContext fileReaderAsyncPointer = null;

                // This path returns at once and Document stays null. Post-processing, the result
                // check and the completion event happen in OnReadFileCompleted.
                fileReaderAsyncPointer = this.shapeFileReader.ReadAsync(this.fileName);
                fileReaderAsyncPointer.ReadFileCompleted += new EventHandler<EventArgs>(this.OnReadFileCompleted);

                // The context is stored so that OnReadFileCompleted can take the document from it
                // and CancelReading can stop it.
                this.FileReaderAsyncContext = fileReaderAsyncPointer;
            }
            else if (this.dxfReader != null)
            {
                // Unlike ReadFile(ref LaserProperties), the synchronous branches here catch
                // nothing, so a reader exception reaches the caller. When that happens, no dialog
                // is shown and no event is raised.
                this.Document = this.dxfReader.Read(this.fileName, new Unit(UnitType.Millimeter));

                this.ReadDxfFile(this.Document);

                this.CheckReadFileDataResult();
                this.DisplayFileErrorInformation();

                if (this.fileReadCompleteFiredEvent != null)
                {
                    this.fileReadCompleteFiredEvent(this, EventArgs.Empty);
                }
            }
            else if (this.jsonReader != null)
            {
                laserProperties = new LaserProperties();

                // The reader fills a local LaserProperties, which this overload does not return.
                this.Document = jsonReader.Read(this.fileName, new Unit(UnitType.Pixel), ref laserProperties);

                this.ReadDxfFile(this.Document);

                this.CheckReadFileDataResult();
                this.DisplayFileErrorInformation();

                if (this.fileReadCompleteFiredEvent != null)
                {
                    this.fileReadCompleteFiredEvent(this, EventArgs.Empty);
                }
            }
            else if (this.imageReader != null)
            {
                this.Document = this.imageReader.Read(this.fileName, null);

                this.ReadDxfFile(this.Document);

                this.CheckReadFileDataResult();
                this.DisplayFileErrorInformation();

                if (this.fileReadCompleteFiredEvent != null)
                {
                    this.fileReadCompleteFiredEvent(this, EventArgs.Empty);
                }
            }
        }

        private void OnReadFileCompleted(object sender, EventArgs e)
        {
            // This reads the context stored in ReadFile, not the sender.
            this.Document = fileReaderASyncPointer.ShapeDocument;

            this.ReadDxfFile(this.Document);

            this.CheckReadFileDataResult();
            this.DisplayFileErrorInformation();

            if (this.fileReadCompleteFiredEvent != null)
            {
                this.fileReadCompleteFiredEvent(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Reads the input file as per the file type provided.
        /// </summary>
        /// <param name="laserProperties">Laser Properties.</param>
        /// <returns>Shape document from reader.</returns>
        public ShapeDocument ReadFile(ref LaserProperties laserProperties)
        {
            // Each catch keeps only the exception message for the error dialog. The exception is
            // not rethrown.
            FileReadingException fileReadingException = null;
            FormatException formatException = null;
            NotImplementedException readerRegisterException = null;
            FileNotFoundException fileNotFound = null;
            IOException ioException = null;
            Exception exception = null;

            // Reset file message information list.
            this.Document = null;
            this.ClearErrorInformation();

            // Invokes the file reader.
            if (this.shapeFileReader != null || this.dxfReader != null || this.jsonReader != null || this.imageReader != null)
            {
                try
                {
                    if (this.shapeFileReader != null)
                    {
                        // These specific catches apply only to the shape file reader. Exceptions
                        // from the other readers go to the general catch below.
                        try
                        {
                            this.Document = this.shapeFileReader.Read(this.fileName);
                        }
                        catch (FileReadingException fileReadException)
                        {
                            fileReadingException = fileReadException;
                            this.errorInformation.AppendLine(fileReadingException.Message);
                        }
                        catch (FormatException fe)
                        {
                            formatException = fe;
                            this.errorInformation.AppendLine(formatException.Message);
                        }
                        catch (NotImplementedException ne)
                        {
                            readerRegisterException = ne;
                            this.errorInformation.AppendLine(readerRegisterException.Message);
                        }
                        catch (FileNotFoundException fnfe)
                        {
                            fileNotFound = fnfe;
                            this.errorInformation.AppendLine(fileNotFound.Message);
                        }
                        catch (IOException ioException2)
                        {
                            ioException = ioException2;
                            this.errorInformation.AppendLine(ioException.Message);
                        }
                    }
                    else if (this.dxfReader != null)
                    {
                        this.Document = this.dxfReader.Read(this.fileName, new Unit(UnitType.Millimeter));
                    }
                    else if (this.jsonReader != null)
                    {
                        this.Document = jsonReader.Read(this.fileName, new Unit(UnitType.Pixel), ref laserProperties);
                    }
                    else if (this.imageReader != null)
                    {
                        this.Document = this.imageReader.Read(this.fileName, null);
                    }
                }
                catch (Exception generalException)
                {
                    exception = generalException;
                    this.errorInformation.AppendLine(exception.Message);
                }

                // This checks the file reader invoking result.
                if (this.Document != null)
                {
                    this.ReadDxfFile(this.Document);
                }

                this.CheckReadFileDataResult();
            }

            // This runs even when no reader is set. In that case the dialog appears only if an
            // earlier message is still set.
            this.DisplayFileErrorInformation();

            return this.Document;
        }

        /// <summary>
        /// Post processes a read document: gives every layer a qualified name and
        /// processes the shapes of each layer.
        /// </summary>
        /// <param name="shapeDocument">Shape document to be post processed.</param>
        private void ReadDxfFile(ShapeDocument shapeDocument)
        {
            // Count is read on every pass. Renaming does not change the number of layers.
            int i = 0;

            // Retreives each layer in document.
            while (i < shapeDocument.LayerList.Count)
            {
                // A layer is renamed before its shapes are processed. The list passed in includes
                // the layer itself, so a generated name is checked against every current name.
                FileReaderHelper.SetQualifiedLayerName(shapeDocument.LayerList[i], shapeDocument.LayerList);
                this.ReadDxfFile(shapeDocument.LayerList[i].ShapeList);
                i += 1;
            }
        }

        /// <summary>
        /// Renames the layer to a qualified name.
        /// </summary>
        /// <param name="layer">Layer to be renamed.</param>
        /// <param name="layers">All layers of the document.</param>
        private static void SetQualifiedLayerName(IxtadorLayer layer, IList<IxtadorLayer> layers)
        {
            // Gets a qualified name for renaming.
            string sValidVariableName = FileReaderHelper.GenerateQualifiedLayerName(layer.LayerName, layers);
            layer.LayerName = sValidVariableName;
        }

        /// <summary>
        /// Gets a qualified name for renaming.
        /// </summary>
        /// <param name="name">Name to be checked.</param>
        /// <param name="layers">All layers of the document.</param>
        /// <returns>A qualified layer name.</returns>
        private static string GenerateQualifiedLayerName(string name, IList<IxtadorLayer> layers)
        {
            string validVariableName = name;

            // This check whether the current name is a legal layer name.
            string sErrorInfo = string.Empty;
            // A name that passes validation is returned unchanged, even when another layer already
            // uses it.
            bool isValidName = UserTextInputValidator.IsValidShapeOrLayerEntityName(validVariableName, UserMessages.Entity_Layer, out sErrorInfo);
            if (isValidName == false)
            {
                // If inalid, generate a new one for generating a new name.
                validVariableName = UserTextInputValidator.GenerateValidVariableName(UserMessages.Entity_Layer + name);

                // A numeric suffix starting at 1 is tried until no layer has the result. For
                // example, if base "B1" already exists, the name becomes "B2".
                int iSubLayer = 1;
                string newLayerName = string.Empty;
                bool sameLayerNameFound = true;
                do
                {
                    sameLayerNameFound = false;
                    // After each clash the scan starts over from the first layer, so the final
                    // name is unique among all layers.
                    newLayerName = validVariableName + iSubLayer.ToString(CultureInfo.CurrentCulture);

                    // This checks if there is a layer with the same name in the document.
                    foreach (IxtadorLayer egsLayer in layers)
                    {
                        if (egsLayer.LayerName == newLayerName)
                        {
                            ++iSubLayer;
                            sameLayerNameFound = true;
                            break;
                        }
                    }
                } while (sameLayerNameFound);

                validVariableName = newLayerName;
            }
            return validVariableName;
        }

        /// <summary>
        /// Replaces the customizable shapes in the list, recursing into groups.
        /// </summary>
        /// <param name="shapeList">Shape list to process.</param> 
        private void ReadDxfFile(IList<IxtadorShape> shapeList)
        {
            int i = 0;
            IxtadorShape shape = null;

            // Retreives each shape in the layer.
            while (i < shapeList.Count)
            {
                shape = shapeList[i];
                if (shape.ShapeType == IxtadorShapeType.PathText)
                {
                    // The replacement goes in the same slot, so the list length and the loop index
                    // stay valid.
                    shapeList[i] = FileReaderHelper.GetCustomizedSmartTex(shape);
                }
                else if (shape.ShapeType == IxtadorShapeType.Group)
                {
                    this.ReadDxfFile(((IxtadorGroup)shape).ShapeList);
                }
                i += 1;
            }
        }

        /// <summary>
        /// Transfer read dxf shape to customized IxtadorPolyline if any otherwise just returns given shape.
        /// </summary>
        /// <param name="shape">Shape to be transfered.</param>
        /// <returns>Transfered shape.</returns>
        private static IxtadorShape GetCustomizedSmartTex(IxtadorShape shape)
        {
            // Any shape that is not a face comes back as the same instance.
            if (shape.ShapeType == IxtadorShapeType.ThreeDFace)
            {
                shape = FileReaderHelper.GetCustomizedPolyline((Ixtador3DFace)shape);
            }

            return shape;
        }

        /// <summary>
        /// Transfer read dxf shape to customized IxtadorPolyline based on given Ixtador3DFace.
        /// </summary>
        /// <param name="shape">Shape to be transfered.</param>
        /// <returns>Transfered Polyline.</returns>
        private static IxtadorPolyline GetCustomizedPolyline(Ixtador3DFace shape)
        {
            // A face becomes a closed triangle: the first corner is added again as the last
            // vertex. Each corner is cloned so the polyline does not share point objects with the
            // face.
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Vertices.Add(shape.FirstCornerPoint.Clone());
            polyline.Vertices.Add(shape.SecondCornerPoint.Clone());
            polyline.Vertices.Add(shape.ThirdCornerPoint.Clone());
            polyline.Vertices.Add(shape.FirstCornerPoint.Clone());
            return polyline;
        }

        /// <summary>
        /// Display those error informations in the fileInformation.
        /// </summary>
        private void DisplayFileErrorInformation()
        {
            FileReadErrorViewModel fileReadErrorViewModel = null;

            // This popup dialog displayes error messages.
            if (this.noUserInteraction == false)
            {
                if (string.IsNullOrEmpty(this.exceptionMessage) == false)
                {
                    FileReaderErrorView fileReaderErrorView = new FileReaderErrorView();

                    fileReadErrorViewModel = new FileReadErrorViewModel(exceptionMessage, errorInformation.ToString());

                    fileReaderErrorView.DataContext = fileReadErrorViewModel;
                    WindowHelper.ShowDialog(fileReaderErrorView);
                }
            }
        }

        /// <summary>
        /// A call back function used to handle the font substitution.
        /// </summary>
        /// <param name="sender">The object that calls this callback.</param>
        /// <param name="e">Event arg.</param>
        private void HandleFontsSubstituted(Object sender, FontsSubstituteEventArgs e)
        {
            // Do font subsititue.
            String fontName;
            // The keys are copied first because the loop writes to e.FontsList. Changing a
            // Dictionary while enumerating its Keys throws.
            foreach (var FontsStore in new System.Collections.Generic.List<String>(e.FontsList.Keys))
            {
                fontName = FontsStore;
                // The later checks override the earlier ones. Precedence is: built-in default,
                // then the preference default font, then a matching OVF or installed font.
                String bestMatch = Ixtador.Framework.Util.TtfFace.DEFAULT_FONT_NAME;
                String niceFontName = String.Empty;

                // First, check if the default font name exists.
                if (TextUtil.IsFontExist(ApplicationPreference.Instance.DefaultFontName, ref niceFontName))
                    bestMatch = niceFontName;

                // Then, check if the corresponding fonts(Inner encapsulated) exist.
                if (string.Compare(Path.GetExtension(fontName), ".OVF", StringComparison.Ordinal) == 0)
                {
                    if (TextUtil.IsOvfFontExist("000gbs-b__.OVF", ref niceFontName))
                        bestMatch = niceFontName;
                }
                else if (TextUtil.IsFontExistsInInstalledFonts(fontName, ref niceFontName))
                    bestMatch = niceFontName;

                // Adding required font information to file information.
                AddErrorInformation(UserMessages.FileReaderHelper_MissingFont, fontName, bestMatch);

                // Set the result to the event arg.
                e.FontsList[fontName] = bestMatch;
            }
        }

        /// <summary>
        /// File informatio updating event handler,since we need not update anything, simply return.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void UpdateFileInformationHandler(object sender, FileInformationEventArgs e)
        {
        }

        /// <summary>
        /// Called when has need to find hatch pattern due to 
        /// closed shape being filled with hatch style.
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event argument.</param>
        private void FillShapeHandling(object sender, FilledShapeEventArgs e)
        {
            foreach (KeyValuePair<FillingShapeType, IList<HatchPattern>> entry in e.FillingShapeList)
            {
                var shapeType = entry.Key;
                switch (shapeType)
                {
                    case FillingShapeType.RoundRectangle:
                    case FillingShapeType.Rectangle:
                    case FillingShapeType.Circle:
                    case FillingShapeType.Arc:
                    case FillingShapeType.Ellipse:
                    case FillingShapeType.Sector:
                    case FillingShapeType.Polyarc:
                        var isDefaultHatchPatternFound = false;
                        // Each default pattern is cloned before scaling, so the shared profile
                        // patterns are never rescaled.
                        var patterns = HatchSupportiveFunctions.GetDefaultHatchPatterns(ApplicationPreference.Instance.DefaultHatchProfileName);
                        if (patterns != null)
                        {
                            foreach (var pattern in patterns)
                            {
                                // Clones a new one.
                                HatchPattern newPattern = pattern.Clone();

                                // Re-sets hatch pattern as the right unit used by Document.
                                this.AdjustHatchPatternUnit(newPattern, ApplicationPreference.Instance.ApplicationDefaultUnit, e.Uints);

                                // Sets found pattern to the information list. This will be used 
                                // by Document creating hatch shape used.
                                entry.Value.Add(newPattern);
                                isDefaultHatchPatternFound = true;
                            }
                        }

                        // The fallback pattern is one 45 degree line hatch with spacing 1. It is
                        // defined in centimeters and scaled to the document unit.
                        if (!isDefaultHatchPatternFound)
                        {
                            // Create a default hatch pattern.
                            var pattern = new HatchPatternLine
                            {
                                BaseX = 0,
                                BaseY = 0,
                                Angle = 45,
                                Spacing = 1,
                                BorderGap = 0,
                                LineStyle = HatchLineStyle.SolidWhiteWhiteOutlineHatch,
                                CornerStyle = HatchCornerStyle.Sharp,
                                BorderGapDirection = HatchLineBorderGapDirection.Left
                            };

                            // Re-sets hatch pattern as the right unit used by Document.
                            this.AdjustHatchPatternUnit(pattern, new Unit(UnitType.Centimeter), e.Uints);

                            // Sets found pattern to the information list.
                            entry.Value.Add(pattern);
                        }
                        break;
                    case FillingShapeType.Spiral:
                    // These types get no pattern, only a message. Enum values not listed here are
                    // skipped without a message.
                    case FillingShapeType.Undefined:
                        this.AddErrorInformation(UserMessages.FileReaderHelper_FilledShapeFound);
                        break;
                }
            }
        }

        /// <summary>
        /// Adjusts a hatch pattern to allow it to be properly formatted in another unit.
        /// </summary>
        /// <param name="pattern">Pattern to be processed.</param>
        /// <param name="hatchPatternUnit">Unit current hatch pattern used.</param>
        /// <param name="documentUnit">Unit Document used.</param>
        private void AdjustHatchPatternUnit(HatchPattern pattern, Unit hatchPatternUnit, Unit documentUnit)
        {
            // With an undefined document unit, the pattern keeps its own unit unscaled.
            if (documentUnit.UnitType != UnitType.Unitless)
            {
                HatchUtil.ScaleHatchPattern(pattern, hatchPatternUnit, documentUnit);
            }
        }

        /// <summary>
        /// Handles situation that unsupported shape been read.
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event argument.</param>
        private void UnsupportedShapeHandling(object sender, UnsupportedShapeEventArgs e)
        {
            foreach (string shapeTypeName in e.UnsupportedShapeTypeList)
            {
                this.AddErrorInformation(UserMessages.FileReaderHelper_UnknownShape, shapeTypeName);
            }
        }

        /// <summary>
        /// Get a string of supported versions.
        /// </summary>
        /// <param name="versions">An list of versions.</param>
        /// <returns>A string of versions.</returns>
        private static string GetVersionString(IEnumerable<string> versions)
        {
            // This gets the supported file version list string.
            string lsSupportedVersionList = string.Empty;
            // Every version is followed by "; ", and the trailing space is then removed. For
            // example, {"A", "B"} becomes "A; B;", and an empty list gives "".
            versions.ToList().ForEach(x => lsSupportedVersionList += x + "; ");

            // Removes the last white space.
            if (lsSupportedVersionList.Length > 0)
            {
                // Removes the last white space.
                lsSupportedVersionList = lsSupportedVersionList.Remove(lsSupportedVersionList.Length - 1);
            }

            return lsSupportedVersionList;
        }

        /// <summary>
        /// Upcased file extension.
        /// </summary>
        /// <returns>Upcased file extension.</returns>
        private String GetStandardizedFileExtension()
        {
            string sltheType = Path.GetExtension(this.fileName);
            // An empty extension is returned as is. Otherwise the first character is upper-cased
            // and the rest lower-cased, so ".DXF" becomes ".dxf".
            if (sltheType.Length > 0)
            {
                char cltheType = char.ToUpper(sltheType[0], CultureInfo.CurrentCulture);
                sltheType = cltheType + sltheType.Substring(1).ToLower(CultureInfo.CurrentCulture);
            }

            return sltheType;
        }

        /// <summary>
        /// Handle the FileReaderVersionEvent occured while reading Scanmaster/DXF file.
        /// </summary>
        /// <param name="sender">Object sender, can not be null.</param>
        /// <param name="e">FileReaderVersionEventArgs, can not be null.</param>
        private void HandleUnsupportedVersion(object sender, UnsupportedVersionEventArgs e)
        {
            string sltheType = this.GetStandardizedFileExtension();

            // This puts the file type, file version and supported versions in the error information list.
            this.errorInformation.AppendFormat(CultureInfo.CurrentUICulture, UserMessages.FileReaderHelper_UnsupportedVersion,
                                        sltheType, e.FileVersion, FileReaderHelper.GetVersionString(e.SupportedVersions));

            // This marks whether continue reading this file or aborting it due to the error.
            if (e.CanContinueReading == false)
            {
                this.AddErrorInformation(UserMessages.FileReaderHelper_ReadingAborted);
            }
            else
            {
                // This is the description of the versions that cannot read by this version of ScanMaster
                this.AddErrorInformation(UserMessages.FileReaderHelper_ReadBackwardComShapes);

                // Reading continues only when the reader reports that it can.
                e.ContinueReading = true;
            }
        }

        /// <summary>
        /// Event handler that used to handle reader's error that cannot be recovered by reader.
        /// </summary>
        /// <param name="sender">Object sender, can not be null.</param>
        /// <param name="e">FileReaderErrorEventArgs, can not be null.</param>
        private void ErrorEventHandler(object sender, ErrorInformationEventArgs e)
        {
            for (int i = 0; i < e.ErrorInformation.Count; i++)
            {
                this.AddErrorInformation(e.ErrorInformation[i]);
            }
        }

        #endregion Helper Methods

        #region Functions

        /// <summary>
        /// Cancels current file reading asynchronously.
        /// </summary>
        internal void CancelReading()
        {
            if (this.FileReaderAsyncContext != null)
            {
                // The handler is detached before cancelling, so a cancelled read never runs
                // post-processing or raises ReadFileCompleted.
                this.FileReaderAsyncContext.ReadFileCompleted -= new EventHandler<EventArgs>(this.OnReadFileCompleted);
                this.FileReaderAsyncContext.Cancel();

                // This blocks the calling thread in 50 ms steps until the reader stops.
                while (this.FileReaderAsyncContext.IsBusy)
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Do the association for newly loaded shape classes.
        /// </summary>
        /// <param name="hatchShapes">List of Hatch shapes.</param>
        /// <param name="document">The sm document.</param>
        /// <param name="isAssociativityOn">If associativity is on.</param>
        /// <param name="isBoundaryAdded">Is boundary added.</param>
        internal static void ReadFileAssociate(IList<IxtadorHatch> hatchShapes, ShapeDocument document, bool isAssociativityOn, bool isBoundaryAdded)
        {
            if (isAssociativityOn == true)
            {
                var compositeIndexSearcher = new ShapeCompositeIndexSearcher(document);
                foreach (var shape in hatchShapes)
                {
                    if (shape.Associativity)
                    {
                        var shapeIndex = compositeIndexSearcher.FindShapeIndex(shape);
                        int layerIndex = shapeIndex.ShapeIndex;
                        int shapeIndexx = shapeIndex.LayerIndex;

                        // Clearing the flag keeps the hatch from being associated again on a later
                        // call.
                        shape.Associativity = false;

                        // Following statement inserts all boundary shapes in cache list to shape document.
                        foreach (var boundaryShape in shape.BoundaryShapeList)
                        {
                            if (isBoundaryAdded)
                            {
                                // Boundaries go directly after the hatch, in list order, each one
                                // after the last. When the index passes the end, they are appended
                                // instead.
                                layerIndex = layerIndex + 1;
                                if (layerIndex > document.LayerList[shapeIndexx].ShapeList.Count - 1)
                                {
                                    document.LayerList[shapeIndexx].ShapeList.Add(boundaryShape);
                                }
                                else {
                                    document.LayerList[shapeIndexx].ShapeList.Insert(layerIndex, boundaryShape);
                                }
                            }

                            // This is used as boundary.
                            var shapeAssociation = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.HatchAndShape, document);
                            shapeAssociation.Initialize(shape, boundaryShape);

                            // This registers the association between the child and parent member shape.
                            document.ShapeAssociations.Register(boundaryShape, shapeAssociation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called to do associations with TextPath shape.
        /// </summary>
        internal static void ReadFileAssociate(IList<IxtadorPathText> pathTextShapes, ShapeDocument document, bool isAssociativityOn, bool isBoundaryAdded)
        {
            if (isAssociativityOn == true)
            {
                var shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(document);
                foreach (var pathText in pathTextShapes)
                {
                    if (pathText.Associativity)
                    {
                        CompositeIndex shapeIndex = shapeCompositeIndexSearcher.FindShapeIndex(pathText);
                        int theIndex = shapeIndex.ShapeIndex;
                        int layerIndex = shapeIndex.LayerIndex;

                        pathText.Associativity = false;

                        // This get the shape in path.
                        IxtadorShape boundaryShape = pathText.Path;
                        if (boundaryShape != null)
                        {
                            if (isBoundaryAdded)
                            {
                                // This places the path right after the text. If the text is last
                                // in the layer, the path is appended.
                                theIndex = theIndex + 1;
                                if (theIndex > document.LayerList[layerIndex].ShapeList.Count - 1)
                                {
                                    document.LayerList[layerIndex].ShapeList.Add(boundaryShape);
                                }
                                else {
                                    document.LayerList[layerIndex].ShapeList.Insert(theIndex, boundaryShape);
                                }
                            }

                            // This is used as boundary.
                            var shapeAssociation = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.PathTextAndShape, document);
                            shapeAssociation.Initialize(pathText, boundaryShape);

                            // This registers the association between the child and parent member shape.
                            document.ShapeAssociations.Register(boundaryShape, shapeAssociation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called to do associations with hatch shapes through the action receiver.
        /// </summary>
        internal static void ReadFileAssociate(IList<IxtadorHatch> hatchShapes, ShapeDocument document, bool isAssociativityOn, bool isBoundaryAdded, IActionReceiver actionReceiver, IList<IxtadorShape> unableToSection, float defaultDepth)
        {
            if (isAssociativityOn == true)
            {
                var shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(document);
                foreach (var shape in hatchShapes)
                {
                    if (shape.Associativity)
                    {
                        var shapeIndex = shapeCompositeIndexSearcher.FindShapeIndex(shape);
                        var theIndex = shapeIndex.ShapeIndex;
                        var layerIndex = shapeIndex.LayerIndex;

                        shape.Associativity = false;

                        // Following statement inserts all boundary shapes in cache list to shape document.
                        foreach (var boundaryShape in shape.BoundaryShapeList)
                        {
                            // This force the Z to be user selected Z value.
                            LaserPropertiesUtilityFunctions.SetDefaultExtenderProperties(boundaryShape, defaultDepth);
                            if (isBoundaryAdded)
                            {
                                theIndex = theIndex + 1;
                                if (theIndex > document.LayerList[layerIndex].ShapeList.Count - 1)
                                {
                                    document.LayerList[layerIndex].ShapeList.Add(boundaryShape);
                                }
                                else {
                                    document.LayerList[layerIndex].ShapeList.Insert(theIndex, boundaryShape);
                                }
                                // Only boundaries inserted into the document are recorded in
                                // unableToSection.
                                unableToSection.Add(boundaryShape);
                            }

                            // This is used as boundary.
                            var shapeAssociation = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.HatchAndShape, actionReceiver.Document);
                            shapeAssociation.Initialize(shape, boundaryShape);

                            // This registers the association between the child and parent member shape.
                            actionReceiver.AddShapeAssociation(boundaryShape, shapeAssociation);
                        }
                    }
                }
            }
        }

        #endregion Functions

        #region Predicate

        /// <summary>
        /// Judge if provided file path indicates an archive file.
        /// </summary>
        /// <param name="filePath">Input or output file path to be checked.</param>
        /// <returns>True means is an archive file.</returns>
        internal static bool IsArchiveFile(string filePath)
        {
            // A null or empty path counts as an archive. The comparison is ordinal, so ".SCN" in
            // upper case is not an archive.
            bool result = true;
            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(filePath) == false)
            {
                // This checks whether the file has the archive extension.
                if (string.Compare(extension, ".scn", StringComparison.Ordinal) != 0)
                {
                    result = false;
                }
            }
            return result;
        }
        #endregion Predicate

        #region Dispose

        /// <summary>
        /// Method for object clean-up.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed == false)
            {
                if (this.dxfReader != null)
                    this.dxfReader.Dispose();
                
                if (this.jsonReader != null)
                    this.jsonReader.Dispose();

                if (this.imageReader != null)
                    this.imageReader.Dispose();
                
            }
            // Calling Dispose again does nothing more than set the flag.
            this.disposed = true;
            GC.SuppressFinalize(this);
        }
        #endregion Dispose
    }
}
