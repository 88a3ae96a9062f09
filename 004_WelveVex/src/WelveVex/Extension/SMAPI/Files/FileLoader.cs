using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting;
using System.Text;
using A;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Files;
using WelveVex.Extension.SMAPI.License;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using IxtadorLayer = Ixtador.Framework.Shapes.IxtadorLayer;
using IxtadorShape = Ixtador.Framework.Shapes.IxtadorShape;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using System.Linq;
using System.Drawing.Text;

namespace WelveVex.Extension.SMAPI.Files
{
    internal class FileLoader
    {
        /// <summary>
        /// Ruta del fichero que se está leyendo o cadena vacía si se lee desde un Stream.
        /// </summary>
        private string filePath;

        /// <summary>
        /// StringBuilder en el que se guardan los avisos producidos durante la lectura.
        /// </summary>
        private StringBuilder readingLog;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de fichero.
        /// </summary>
        /// <param name="fileName">Ruta del fichero original.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Documento de Shapes para su exportación.</returns>
        private delegate FileDocument ReadFileHandler(string fileName,StringBuilder fileReadingLog);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadFile(string, StringBuilder)"/>
        /// </summary>
        private static readonly ReadFileHandler readFileHandler = ReadFile;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de capas de scan.
        /// </summary>
        /// <param name="fileName">Ruta del fichero original.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Scan para su exportación.</returns>
        private delegate IList<ScanLayer> ReadScanLayersHandler(string fileName,StringBuilder fileReadingLog);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadScanLayers"/>
        /// </summary>
        private static readonly ReadScanLayersHandler readScanLayersHandler = ReadScanLayers;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de capas de Ixtador.
        /// </summary>
        /// <param name="fileName">Ruta del fichero original.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Ixtador para su exportación.</returns>
        private delegate IList<IxtadorLayer> ReadIxtadorLayersHandler(string fileName,StringBuilder fileReadingLog);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadIxtadorLayers(string, StringBuilder)"/>
        /// </summary>
        private static readonly ReadIxtadorLayersHandler readIxtadorLayersHandler = ReadIxtadorLayers;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de capas de Ixtador especificando una unidad concreta.
        /// </summary>
        /// <param name="fileName">Ruta del fichero original.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <param name="unit">Unidad con la que interpretar la escala de los dibujos.</param>
        /// <returns>Capas de Ixtador para su exportación.</returns>
        private delegate IList<IxtadorLayer> ReadIxtadorLayersWithUnitHandler(string fileName,StringBuilder fileReadingLog,DistanceUnit unit);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadIxtadorLayers(string, StringBuilder, DistanceUnit)"/>
        /// </summary>
        private static readonly ReadIxtadorLayersWithUnitHandler readIxtadorLayersWithUnitHandler = ReadIxtadorLayers;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de Stream.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Documento de Shapes para su exportación.</returns>
        private delegate FileDocument ReadFileFromStreamHandler(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadFile(Stream, FileReaderType, StringBuilder)"/>
        /// </summary>
        private static readonly ReadFileFromStreamHandler readFileFromStreamHandler = ReadFile;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de capas de Ixtador.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Ixtador para su exportación.</returns>
        private delegate IList<IxtadorLayer> ReadIxtadorLayersFromStreamHandler(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadIxtadorLayers(Stream, FileReaderType, StringBuilder)"/>
        /// </summary>
        private static readonly ReadIxtadorLayersFromStreamHandler readIxtadorLayersFromStreamHandler = ReadIxtadorLayers;

        /// <summary>
        /// Delegado que apunta a uno de los métodos de lectura de capas de Ixtador indicando una unidad de destino.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="unit">Unidad objetivo a la que escalar el dibujo.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Ixtador para su exportación.</returns>
        private delegate IList<IxtadorLayer> ReadIxtadorLayersFromStreamWithUnitHandler(Stream fileStream,FileReaderType fileType,DistanceUnit unit,StringBuilder fileReadingLog);

        /// <summary>
        /// Delegado que apunta a <see cref="ReadIxtadorLayers(Stream, FileReaderType, DistanceUnit, StringBuilder)"/>
        /// </summary>
        private static readonly ReadIxtadorLayersFromStreamWithUnitHandler readIxtadorLayersFromStreamWithUnitHandler = ReadIxtadorLayers;

        /// <summary>
        /// Propiedad que devuelve el método de lectura de fichero.
        /// </summary>
        public static MethodInfo ReadFileRoutineMethod
        {
            get
            {
                // The name from XME.A must match one of the private static *Routine methods.
                // NonPublic keeps the public ReadFile overloads out of the search, so a single
                // match is found; renaming a routine or adding a private overload with the same
                // name makes this return null or throw AmbiguousMatchException.
                return typeof(FileLoader).GetMethod(XME.A(8888),BindingFlags.Static |BindingFlags.NonPublic);
            }
        }

        /// <summary>
        /// Propiedad que devuelve el método de lectura de capas para Scan.
        /// </summary>
        public static MethodInfo ReadScanLayersRoutineMethod
        {
             get
            {
                // Same rule as ReadFileRoutineMethod: the looked-up name must match exactly one
                // private static method, or callers get null or an AmbiguousMatchException.
                return typeof(FileLoader).GetMethod(XME.A(8919),BindingFlags.Static | BindingFlags.NonPublic);
            }
        }

        /// <summary>
        /// Propiedad que devuelve el método de lectura de capas para Ixtador.
        /// </summary>
        public static MethodInfo ReadIxtadorLayersRoutineMethod
        {
             get
            {
                // Same rule as ReadFileRoutineMethod: the looked-up name must match exactly one
                // private static method.
                return typeof(FileLoader).GetMethod(XME.A(8962),BindingFlags.Static | BindingFlags.NonPublic);
            }
        }

        /// <summary>
        /// Propiedad que devuelve el método de lectura de capas para Ixtador con una unidad concreta.
        /// </summary>
        public static MethodInfo ReadIxtadorLayersWithUnitsRoutineMethod
        {
            get
            {
                // Same rule as ReadFileRoutineMethod: the looked-up name must match exactly one
                // private static method.
                return typeof(FileLoader).GetMethod(XME.A(9003),BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Propiedad que devuelve el método de lectura de fichero dentro de un Stream.
        /// </summary>
        public static MethodInfo ReadFileFromStreamRoutineMethod
        {
            get
            {
                // Same rule as ReadFileRoutineMethod: the looked-up name must match exactly one
                // private static method.
                return typeof(FileLoader).GetMethod(XME.A(9062),BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Propiedad que devuelve el método de lectura de capas de Ixtador dentro de un Stream.
        /// </summary>
        public static MethodInfo ReadIxtadorLayersFromStreamRoutineMethod
        {
            get
            {
                // Same rule as ReadFileRoutineMethod: the looked-up name must match exactly one
                // private static method.
                return typeof(FileLoader).GetMethod(XME.A(9113), BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Propiedad que devuelve el método de lectura de capas de Ixtador dentro de un Stream con unidades concretas.
        /// </summary>
        public static MethodInfo ReadIxtadorLayersFromStreamWithUnitRoutineMethod
        {
            get
            {
                // Same rule as ReadFileRoutineMethod: the looked-up name must match exactly one
                // private static method.
                return typeof(FileLoader).GetMethod(XME.A(9174),BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Método de lectura de un fichero.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Documento de Shapes para su exportación.</returns>
        private static FileDocument ReadFileRoutine(string fileName,StringBuilder fileReadingLog)
        {
            // This goes through the static delegate rather than calling ReadFile by name. The
            // overload was picked from the delegate's signature when the field was initialised, so
            // changing a public overload's parameters breaks that field, not this line.
            return readFileHandler(fileName,fileReadingLog);
        }

        /// <summary>
        /// Método de lectura de un stream de un fichero.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Documento de Shapes para su exportación.</returns>
        private static FileDocument ReadFileFromStreamRoutine(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog)
        {
            // The overload was picked by the delegate's signature (Stream, FileReaderType,
            // StringBuilder) when the static field was initialised.
            return readFileFromStreamHandler(fileStream,fileType,fileReadingLog);
        }

        /// <summary>
        /// Método de extracción de capas del fichero especificado.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de scan del fichero leido.</returns>
        private static IList<ScanLayer> ReadScanLayersRoutine(string fileName,StringBuilder fileReadingLog)
        {
            // Bound to ReadScanLayers through the static delegate field.
            return readScanLayersHandler(fileName,fileReadingLog);
        }

        /// <summary>
        /// Método de extracción de capas del fichero especificado.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Ixtador del fichero leido.</returns>
        private static IList<IxtadorLayer> ReadIxtadorLayersRoutine(string fileName,StringBuilder fileReadingLog)
        {
            // Bound to the two-argument path overload of ReadIxtadorLayers through the delegate's
            // signature.
            return readIxtadorLayersHandler(fileName,fileReadingLog);
        }

        /// <summary>
        /// Método de extracción de capas del fichero especificado indicando una unidad concreta.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <param name="unit">Unidad con la que interpretar el escalado del dibujo.</param>
        /// <returns>Capas de Ixtador del fichero leido.</returns>
        private static IList<IxtadorLayer> ReadIxtadorLayersWithUnitsRoutine(string fileName,StringBuilder fileReadingLog,DistanceUnit unit)
        {
            // Bound to the path overload that takes a DistanceUnit. Here the unit comes last,
            // unlike the Stream variant.
            return readIxtadorLayersWithUnitHandler(fileName,fileReadingLog,unit);
        }

        /// <summary>
        /// Método de extracción de capas del fichero especificado.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Ixtador del fichero leido.</returns>
        private static IList<IxtadorLayer> ReadIxtadorLayersFromStreamRoutine(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog)
        {
            // Bound to the Stream overload of ReadIxtadorLayers that takes no unit.
            return readIxtadorLayersFromStreamHandler(fileStream,fileType,fileReadingLog);
        }

        /// <summary>
        /// Método de extracción de capas del fichero especificado.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="unit">Unidad objetivo a la que escalar el dibujo.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar todos los avisos producidos durante la lectura.</param>
        /// <returns>Capas de Ixtador del fichero leido.</returns>
        private static IList<IxtadorLayer> ReadIxtadorLayersFromStreamWithUnitRoutine(Stream fileStream,FileReaderType fileType,DistanceUnit unit,StringBuilder fileReadingLog)
        {
            // Bound to the Stream overload of ReadIxtadorLayers that takes a unit. In that overload
            // the unit comes before the log.
            return readIxtadorLayersFromStreamWithUnitHandler(fileStream,fileType,unit,fileReadingLog);
        }

        /// <summary>
        /// Añade un aviso al registro de lectura.
        /// </summary>
        /// <param name="message">Aviso a añadir.</param>
        private void AddToLog(string message)
        {
            // Null or empty messages are dropped, so an empty log means no warning was produced.
            // ReadShapeDocument depends on that to decide whether to add its generic failure
            // message.
            if (!string.IsNullOrEmpty(message))
            {
                readingLog.Append(message);
            }
        }

        /// <summary>
        /// Añade un aviso con formato al registro de lectura.
        /// </summary>
        /// <param name="format">Formato del aviso.</param>
        /// <param name="args">Valores a insertar en el formato.</param>
        private void AddToLog(string format,params string[] args)
        {
            // An empty format is dropped, as in the single-message overload. Arguments are
            // formatted with the current culture, so numbers in messages follow the user's locale.
            if (!string.IsNullOrEmpty(format))
            {
                readingLog.Append(string.Format(CultureInfo.CurrentCulture,format,args));
            }
        }

        /// <summary>
        /// Dependiendo del tipo de fichero que se tenga que leer, éste método devuelve un lector específico para el tipo de fichero proporcionado.
        /// </summary>
        /// <param name="fileType">Tipo del fichero a leer.</param>
        /// <returns>Lector del fichero o null si no hay lector para ese fichero.</returns>
        private static FileReader GetReader(FileReaderType fileType)
        {
            // Any type not listed below, including a valid enum member, leaves this null. Callers
            // then log a "no reader" message instead of throwing.
            FileReader reader = null;
            switch (fileType)
            {
                case FileReaderType.Dxf:
                    reader = new DxfReader();
                    break;
                // AI, PDF and EPS share one reader, so all three go through the same parsing path.
                case FileReaderType.Ai:
                case FileReaderType.Pdf:
                case FileReaderType.Eps:
                    reader = new PdfReader();
                    break;
                case FileReaderType.Hpgl:
                case FileReaderType.Plt:
                    reader = new HpglPltReader();
                    break;
                case FileReaderType.Nc:
                case FileReaderType.Tp:
                    reader = new NcTpReader();
                    break;
                // Several drill and point formats share the CSV/TXT reader.
                case FileReaderType.Drd:
                case FileReaderType.Drl:
                case FileReaderType.Tap:
                case FileReaderType.Csv:
                case FileReaderType.Txt:
                    reader = new CsvTxtReader();
                    break;
                case FileReaderType.Svg:
                    reader = new SvgReader();
                    break;
            }

            return reader;
        }

        /// <summary>
        /// Dependiendo de la extensión del fichero, se calcula el tipo del que se trata y se utiliza el lector correspondiente a ese tipo.
        /// </summary>
        /// <param name="filePath">Ruta del fichero.</param>
        /// <returns>El lector del fichero especificado o null si no hay lector para ese fichero.</returns>
        private static FileReader GetReader(string filePath)
        {
            FileReader reader = null;
            // A path with no extension gives an empty string here. It skips the normalisation and
            // then fails TryParse, so the result is null.
            string extension = Path.GetExtension(filePath);
            // This normalises the extension to the enum's member casing, for example ".DXF" gives
            // "Dxf" and ".svg" gives "Svg". Enum.TryParse without ignoreCase is case-sensitive and
            // would otherwise fail.
            if (extension.Length > 1)
            {
                extension = extension.Substring(1,extension.Length - 1);
                extension = string.Concat(extension.Substring(0,1).ToUpper(),extension.Substring(1,extension.Length - 1).ToLower());
            }

            FileReaderType fileType;
            // TryParse also accepts numeric strings, so an extension such as ".1" parses as the
            // enum member with value 1.
            if (Enum.TryParse<FileReaderType>(extension,out fileType))
            {
                reader = GetReader(fileType);
            }

            return reader;
        }

        /// <summary>
        /// Método para extraer el documento de la ruta fileName proporcionada.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Documento de Shapes para su exportación o null.</returns>
        public static FileDocument ReadFile(string fileName,StringBuilder fileReadingLog)
        {
            // A new loader is made for each call because the log and file path are held in
            // instance fields. Sharing one instance would mix the state of concurrent reads.
            FileLoader loader = new FileLoader();
            ShapeDocument shapeDocument = loader.ReadShapeDocument(fileName,fileReadingLog);
            FileDocument fileDocument = null;
            // A failed read gives a null document, and that null is passed through to the caller
            // instead of raising an error.
            if (shapeDocument != null)
            {
                fileDocument = ToFileDocument(shapeDocument);
            }

            return fileDocument;
        }

        /// <summary>
        /// Convierte un Stream de un fichero en un documento <see cref="ShapeDocument"/> y después lo convierte en un documento <see cref="FileDocument"/>
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Documento de Shapes para su exportación.</returns>
        public static FileDocument ReadFile(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog)
        {
            FileLoader loader = new FileLoader();
            ShapeDocument shapeDocument = loader.ReadShapeDocument(fileStream,fileType,fileReadingLog);
            FileDocument fileDocument = null;
            if (shapeDocument != null)
            {
                fileDocument = ToFileDocument(shapeDocument);
            }

            return fileDocument;
        }

        /// <summary>
        /// Método para extraer las capas de scan del fichero <paramref name="fileName"/> proporcionado.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Capas del fichero para scan.</returns>
        public static IList<ScanLayer> ReadScanLayers(string fileName,StringBuilder fileReadingLog)
        {
            FileLoader loader = new FileLoader();
            // A failed read gives a null document, which is passed through as null; ToScanLayers
            // reads shapeDocument.Layers.
            ShapeDocument shapeDocument = loader.ReadShapeDocument(fileName,fileReadingLog);
            return shapeDocument != null ? ToScanLayers(shapeDocument) : null;
        }

        /// <summary>
        /// Método para extraer las capas para IXTADOR del fichero <paramref name="fileName"/> proporcionado.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Capas del fichero para Ixtador.</returns>
        public static IList<IxtadorLayer> ReadIxtadorLayers(string fileName,StringBuilder fileReadingLog)
        {
            FileLoader loader = new FileLoader();
            ShapeDocument shapeDocument = loader.ReadShapeDocument(fileName,fileReadingLog);
            return shapeDocument != null ? shapeDocument.Layers : null;
        }

        /// <summary>
        /// Proporciona una lista de Ixtador capas de un fichero ajustando el tamaño de estas a la unidad que se especifica.
        /// </summary>
        /// <param name="filePath">Ruta del fichero a leer.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <param name="unit">Unidad con la que realizar el escalado.</param>
        /// <returns>Lista de capas ajustada a la unidad de entrada.</returns>
        public static IList<IxtadorLayer> ReadIxtadorLayers(string filePath,StringBuilder fileReadingLog,DistanceUnit unit)
        {
            FileLoader loader = new FileLoader();
            ShapeDocument shapeDocument = loader.ReadShapeDocument(filePath,fileReadingLog);
            // ApplyUnitScale ignores a null document, and a null document gives null layers.
            ApplyUnitScale(shapeDocument,unit);
            return shapeDocument != null ? shapeDocument.Layers : null;
        }

        /// <summary>
        /// Método de configuración del lector <paramref name="reader"/> de ficheros suscribiendo los avisos que produce.
        /// </summary>
        /// <param name="reader">Lector de ficheros</param>
        private void ConfigureReader(FileReader reader)
        {
            // A null reader is tolerated so that callers need not check before configuring.
            if (reader != null)
            {
                // Each of the reader's events is wired to a handler on this instance, so all the
                // reader's warnings end up in readingLog.
                NPH.A(reader,new EventHandler<ErrorInformationEventArgs>(this.OnErrorInformation));
                MPH.A(reader,new EventHandler<UnsupportedVersionEventArgs>(this.OnUnsupportedVersion));
                LPH.A(reader,new EventHandler<UnsupportedShapeEventArgs>(this.OnUnsupportedShape));
                KPH.A(reader,new EventHandler<FilledShapeEventArgs>(this.OnFilledShape));
                JPH.A(reader,new EventHandler<FileInformationEventArgs>(this.OnFileInformation));
                IPH.A(reader,new EventHandler<FontsSubstituteEventArgs>(this.OnFontsSubstitute));
            }
        }

        /// <summary>
        /// Método para extraer el fichero <see cref="ShapeDocument" /> desde la ruta del fichero facilitada.
        /// </summary>
        /// <param name="fileName">Ruta del fichero a abrir.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Documento de Shapes o null.</returns>
        private ShapeDocument ReadShapeDocument(string fileName,StringBuilder fileReadingLog)
        {
            // The log and path are set before anything else, because the event handlers and
            // GetFileTypeName read these fields while the reader runs.
            readingLog = fileReadingLog;
            filePath = fileName;
            FileReader reader = GetReader(fileName);
            ShapeDocument shapeDocument = null;
            if (reader == null)
            {
                this.AddToLog(XME.A(9251));
            }
            else
            {
                this.ConfigureReader(reader);
                try
                {
                    // The protection mode and the boxed argument array are passed to XJE.A, which
                    // runs reader.Read. The single argument must match Read's string parameter.
                    int protectionMode = YME.A(17016);
                    Func<string,ShapeDocument> read = reader.Read;
                    object[] arguments = new object[1];
                    arguments[0] = fileName;
                    shapeDocument = (ShapeDocument)XJE.A((YJE)protectionMode,read,arguments);
                }
                catch (LicenseException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // The generic message is added only if nothing else was logged, so a reader's
                    // own, more specific messages are not buried under it.
                    if (readingLog.Length == 0)
                    {
                        this.AddToLog(XME.A(9304));
                    }
                }
            }

            return shapeDocument;
        }

        /// <summary>
        /// Convierte un <see cref="Stream" /> en una lista de capas de Ixtador.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Capas de Ixtador del Stream leido.</returns>
        public static IList<IxtadorLayer> ReadIxtadorLayers(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog)
        {
            FileLoader loader = new FileLoader();
            // A null result of ReadShapeDocument gives null layers, just as in the path overload.
            ShapeDocument shapeDocument = loader.ReadShapeDocument(fileStream,fileType,fileReadingLog);
            return shapeDocument != null ? shapeDocument.Layers : null;
        }

        /// <summary>
        /// Convierte un <see cref="Stream" /> en una lista de capas de Ixtador escaladas a la unidad indicada.
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="unit">Unidad objetivo a la que escalar el dibujo.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Capas de Ixtador del Stream leido.</returns>
        public static IList<IxtadorLayer> ReadIxtadorLayers(Stream fileStream,FileReaderType fileType,DistanceUnit unit,StringBuilder fileReadingLog)
        {
            FileLoader loader = new FileLoader();
            ShapeDocument shapeDocument = loader.ReadShapeDocument(fileStream,fileType,fileReadingLog);
            // Scaling changes the shapes in place before the layers are returned.
            ApplyUnitScale(shapeDocument,unit);
            return shapeDocument != null ? shapeDocument.Layers : null;
        }

        /// <summary>
        /// Convierte un <see cref="Stream" /> en un documento <see cref="ShapeDocument"/>
        /// </summary>
        /// <param name="fileStream">Stream a leer.</param>
        /// <param name="fileType">Tipo del fichero del Stream.</param>
        /// <param name="fileReadingLog">StringBuilder para guardar los avisos producidos por el método.</param>
        /// <returns>Documento de Shapes o null.</returns>
        private ShapeDocument ReadShapeDocument(Stream fileStream,FileReaderType fileType,StringBuilder fileReadingLog)
        {
            readingLog = fileReadingLog;
            // A stream has no path. GetFileTypeName therefore returns an empty type name in
            // version warnings.
            filePath = string.Empty;
            FileReader reader = GetReader(fileType);
            ShapeDocument shapeDocument = null;
            if (reader == null)
            {
                this.AddToLog(XME.A(9251));
            }
            else
            {
                this.ConfigureReader(reader);
                try
                {
                    // This uses a different protection mode from the path overload, and the
                    // argument is the Stream, to match the Stream overload of Read.
                    int protectionMode = YME.A(17048);
                    Func<Stream,ShapeDocument> read = reader.Read;
                    object[] arguments = new object[1];
                    arguments[0] = fileStream;
                    shapeDocument = (ShapeDocument)XJE.A((YJE)protectionMode,read,arguments);
                }
                catch (LicenseException)
                {
                    throw;
                }
                catch (Exception)
                {
                    if (readingLog.Length == 0)
                    {
                        this.AddToLog(XME.A(9304));
                    }
                }

                // Unlike the path overload, the stream path always logs a null result. When the
                // read succeeded but left warnings, it logs a closing message instead.
                if (shapeDocument == null)
                {
                    this.AddToLog(XME.A(9349));
                }
                else if (readingLog.Length > 0)
                {
                    this.AddToLog(XME.A(9523));
                }
            }

            return shapeDocument;
        }

        /// <summary>
        /// Método estático para convertir un documento <see cref="ShapeDocument"/> en un <see cref="FileDocument"/>
        /// </summary>
        /// <param name="shapeDocument">Documento con los gráficos.</param>
        /// <returns>Fichero del que se extraen todos los gráficos.</returns>
        private static FileDocument ToFileDocument(ShapeDocument shapeDocument)
        {
            // This default scale is used when the document's unit type matches one of the two
            // checks below. Otherwise it is replaced by a conversion factor.
            float scale = YME.drl(17064);
            FileDocument fileDocument = new FileDocument();
            Unit unit = shapeDocument.Unit;
            UnitType unitType = unit.UnitType;
            if ((int)unitType == YME.A(17068))
            {
                PPH.A(fileDocument,(DistanceUnit)YME.A(17076));
            }
            else if ((int)unitType == YME.A(17072))
            {
                PPH.A(fileDocument,(DistanceUnit)YME.A(17080));
            }
            else
            {
                // For any other unit type the shapes are converted through QPH.A, and the document
                // is marked with the unit that conversion targets.
                scale = QPH.A(shapeDocument.Unit,RPH.A(),YME.drl(17084));
                PPH.A(fileDocument,(DistanceUnit)YME.A(17088));
            }

            // The layer order from the shape document is kept in the file document.
            foreach (IxtadorLayer layer in shapeDocument.Layers)
            {
                ScanLayer scanLayer = IJE.A(layer);
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    foreach (ScanShape scanShape in IxtadorToScanConverter.ToScanShapes(shape))
                    {
                        // Null entries from IxtadorToScanConverter.ToScanShapes and null results from scaling are skipped, so
                        // a layer may end up with fewer shapes than its source.
                        if (scanShape != null)
                        {
                            ScanShape scaledShape = IJE.A(scanShape,scale);
                            if (scaledShape != null)
                            {
                                scanLayer.Shapes.Add(scaledShape);
                            }
                        }
                    }
                }

                OPH.A(fileDocument).Add(scanLayer);
            }

            return fileDocument;
        }

        /// <summary>
        /// Método estático para aplicar a todas las shapes la relación de escalado de la unidad concreta indicada.
        /// </summary>
        /// <param name="shapeDocument">Documento de formas a escalar.</param>
        /// <param name="unit">Unidad objetivo a la que escalar las shapes.</param>
        private static void ApplyUnitScale(ShapeDocument shapeDocument,DistanceUnit unit)
        {
            // A null document is ignored here. This lets the callers pass the result of a failed
            // read straight in.
            if (shapeDocument != null)
            {
                float scale = YME.drl(17092);
                Unit documentUnit = shapeDocument.Unit;
                // A known unit type is converted with QPH.A. Only the two target units checked
                // below change the scale; any other unit keeps the default.
                if (documentUnit.UnitType != default(UnitType))
                {
                    if ((int)unit == YME.A(17096))
                    {
                        scale = QPH.A(shapeDocument.Unit,ZPH.A(),YME.drl(17104));
                    }
                    else if ((int)unit == YME.A(17100))
                    {
                        scale = QPH.A(shapeDocument.Unit,RPH.A(),YME.drl(17108));
                    }
                }
                else if (!string.IsNullOrEmpty(YPH.A(ref documentUnit)))
                {
                    if (!string.Equals(YPH.A(ref documentUnit),XME.A(9586),(StringComparison)YME.A(17112)))
                    {
                        float baseScale = YME.drl(17116);
                        // The scale is the inverse of the document's unit value. A Value of 0
                        // gives an infinite float scale, not an exception.
                        scale = baseScale / documentUnit.Value;
                        // For one target unit the scale is multiplied by an extra conversion
                        // factor.
                        if ((int)unit == YME.A(17120))
                        {
                            scale *= YME.drl(17124);
                        }
                    }
                }

                // Every shape in every layer is scaled in place, so the caller's document is
                // changed.
                foreach (IxtadorLayer layer in shapeDocument.Layers)
                {
                    foreach (IxtadorShape shape in layer.Shapes)
                    {
                        VPH.A(shape,scale);
                    }
                }
            }
        }

        /// <summary>
        /// Método estático para convertir un documento <see cref="ShapeDocument"/> en una lista de capas de scan.
        /// </summary>
        /// <param name="shapeDocument">Documento a convertir.</param>
        /// <returns>Lista de capas de scan.</returns>
        private static IList<ScanLayer> ToScanLayers(ShapeDocument shapeDocument)
        {
            // Both factors are passed to AQH.A on each shape before conversion, which changes the
            // Ixtador shape itself.
            float firstFactor = YME.drl(17128);
            float secondFactor = YME.drl(17132);
            IList<ScanLayer> scanLayers = new List<ScanLayer>();
            foreach (IxtadorLayer layer in shapeDocument.Layers)
            {
                ScanLayer scanLayer = new ScanLayer();
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    AQH.A(shape,firstFactor,secondFactor);
                    IList<ScanShape> scanShapes = IxtadorToScanConverter.ToScanShapes(shape);
                    // A null list from IxtadorToScanConverter.ToScanShapes is skipped. Null entries inside a list are still
                    // added, unlike in ToFileDocument.
                    if (scanShapes != null)
                    {
                        foreach (ScanShape scanShape in scanShapes)
                        {
                            scanLayer.Shapes.Add(scanShape);
                        }
                    }
                }

                // Every Ixtador layer gives one scan layer, even when it is empty, so the layer count
                // matches the source.
                scanLayers.Add(scanLayer);
            }

            return scanLayers;
        }

        /// <summary>
        /// Carpeta en la que se buscan las fuentes de sustitución.
        /// </summary>
        private static string FontsDirectory
        {
            get
            {
                // This path is built on the folder returned by BQH.A and is evaluated on every
                // access.
                return Path.Combine(BQH.A(),XME.A(9603));
            }
        }

        /// <summary>
        /// Método para manipular el aviso de fuentes a sustituir, buscando para cada una la fuente que la reemplaza.
        /// </summary>
        /// <param name="sender">Clase que genera el evento.</param>
        /// <param name="e">Evento generado por la clase.</param>
        private void OnFontsSubstitute(object sender,FontsSubstituteEventArgs e)
        {
            InstalledFontCollection installedFonts = new InstalledFontCollection();
            // The keys are copied with ToList because the loop writes back into the same
            // dictionary. Enumerating the live Keys while assigning would throw
            // InvalidOperationException.
            foreach (string fontName in EQH.A(e).Keys.ToList())
            {
                string substituteFont = XME.A(9614);
                // A font name with the extension compared here always maps to a single file in
                // FontsDirectory. Other names are looked up among the installed families.
                if (string.Compare(Path.GetExtension(fontName),XME.A(9625),(StringComparison)YME.A(17144)) == 0)
                {
                    substituteFont = Path.Combine(FontsDirectory,XME.A(9634));
                }
                else
                {
                    string familyName = Path.GetFileNameWithoutExtension(fontName);
                    // The family name must match exactly, including case. If none matches, the
                    // default substitute from XME.A(9614) is kept.
                    System.Drawing.FontFamily fontFamily = installedFonts.Families.Where(family => family.Name == familyName).FirstOrDefault();
                    if (fontFamily != null)
                    {
                        substituteFont = fontFamily.Name;
                    }
                }

                this.AddToLog(XME.A(9657),fontName,substituteFont);
                // Writing into the event's dictionary is how the reader learns the substitute.
                // Each substitution is also logged.
                EQH.A(e)[fontName] = substituteFont;
            }
        }

        /// <summary>
        /// Método para manipular el aviso de fichero leído <paramref name="sender"/> y el evento de la propia clase  <paramref name="e"/>.
        /// </summary>
        /// <param name="sender">Clase que genera el evento.</param>
        /// <param name="e">Evento generado por la clase.</param>
        private void OnFileInformation(object sender,FileInformationEventArgs e)
        {
        }

        /// <summary>
        /// Método para manipular el aviso de figura detectada como rellena <paramref name="sender"/> y el evento de la propia clase  <paramref name="e"/>.
        /// </summary>
        /// <param name="sender">Clase que genera el evento.</param>
        /// <param name="e">Evento generado por la clase.</param>
        private void OnFilledShape(object sender,FilledShapeEventArgs e)
        {
            // The lists in the event are changed in place. The reader uses the patterns added here
            // to fill the shapes.
            foreach (KeyValuePair<FillingShapeType,IList<HatchPattern>> filling in TQH.A(e))
            {
                FillingShapeType fillingType = filling.Key;
                // Types above the threshold get no hatch. One particular type also logs a warning
                // before it is skipped.
                if ((uint)fillingType > (uint)YME.A(17160))
                {
                    if ((int)fillingType == YME.A(17164))
                    {
                        this.AddToLog(XME.A(9740));
                    }

                    continue;
                }

                // Every accepted filling type gets exactly one pattern line with fixed spacing,
                // angle, style, corner and gap settings. These are appended after any patterns
                // already in the list.
                HatchPatternLine patternLine = new HatchPatternLine();
                PEG.A(patternLine,YME.drl(17168));
                NEG.A(patternLine,YME.drl(17172));
                REG.A(patternLine,YME.drl(17176));
                TEG.A(patternLine,YME.drl(17180));
                XEG.A(patternLine,YME.drl(17184));
                LEG.A(patternLine,(HatchLineStyle)YME.A(17188));
                FEG.A(patternLine,(HatchCornerStyle)YME.A(17192));
                VEG.A(patternLine,(HatchLineBorderGapDirection)YME.A(17196));
                HatchPattern hatchPattern = CGF.A(patternLine);
                filling.Value.Add(hatchPattern);
            }
        }

        /// <summary>
        /// Método para manipular el aviso de figura no soportada <paramref name="sender"/> y el evento de la propia clase  <paramref name="e"/>.
        /// </summary>
        /// <param name="sender">Clase que genera el evento.</param>
        /// <param name="e">Evento generado por la clase.</param>
        private void OnUnsupportedShape(object sender,UnsupportedShapeEventArgs e)
        {
            foreach (string shapeName in WQH.A(e))
            {
                this.AddToLog(XME.A(9841),shapeName);
            }
        }

        /// <summary>
        /// Método para manipular el aviso de versión de fichero no soportada <paramref name="sender"/> y el evento de la propia clase  <paramref name="e"/>.
        /// </summary>
        /// <param name="sender">Clase que genera el evento.</param>
        /// <param name="e">Evento generado por la clase.</param>
        private void OnUnsupportedVersion(object sender,UnsupportedVersionEventArgs e)
        {
            // This is written directly with AppendFormat rather than through AddToLog, so it is
            // always added, including the file type name, which is empty for streams.
            readingLog.AppendFormat(CRH.A(),XME.A(9928),this.GetFileTypeName(),BRH.A(e),JoinValues(ARH.A(e)));
            // If the event's flag is not set, a message is logged and the flag is left alone.
            // Otherwise a different message is logged and the flag is set from YME.A(17208).
            if (!YQH.A(e))
            {
                this.AddToLog(XME.A(10045));
                return;
            }

            this.AddToLog(XME.A(10080));
            XQH.A(e,YME.A(17208) != 0);
        }

        /// <summary>
        /// Devuelve el tipo del fichero leído a partir de la extensión de <see cref="filePath" />
        /// </summary>
        /// <returns>Tipo del fichero con la primera letra en mayúscula.</returns>
        private string GetFileTypeName()
        {
            // Path.GetExtension returns the extension with its dot. This gives ".dxf" as "Dxf",
            // since the dot at index 0 is dropped by taking index 1 and Substring(2). An empty
            // filePath gives an empty string.
            string fileType = Path.GetExtension(filePath);
            if (fileType.Length > 1)
            {
                char firstLetter = char.ToUpper(fileType[1]);
                fileType = string.Concat(firstLetter.ToString(),fileType.Substring(2).ToLower());
            }

            return fileType;
        }

        /// <summary>
        /// Método para manipular el aviso de error <paramref name="sender"/> y el evento de la propia clase  <paramref name="e"/>.
        /// </summary>
        /// <param name="sender">Clase que genera el evento.</param>
        /// <param name="e">Evento generado por la clase.</param>
        private void OnErrorInformation(object sender,ErrorInformationEventArgs e)
        {
            // Each entry is logged separately. Null or empty entries are dropped by AddToLog.
            for (int index = 0; index < e.OtherInfo.Count; index++)
            {
                this.AddToLog(e.OtherInfo[index]);
            }
        }

        /// <summary>
        /// Método estático para concatenar los elementos <paramref name="data"/> proporcionados.
        /// </summary>
        /// <param name="data">Cadenas a concatenar.</param>
        /// <returns>cadena de strings concatenada.</returns>
        private static string JoinValues(IEnumerable<string> data)
        {
            string result = string.Empty;
            // A separator is added after every value, and the trailing part is then cut off. No
            // values give an empty string, and a null sequence throws ArgumentNullException from
            // ToList.
            data.ToList().ForEach(value => result = string.Concat(result,value,XME.A(11671)));
            // The trim happens only when the result is longer than the threshold, so a short
            // result keeps its separator.
            if (result.Length > YME.A(17232))
            {
                result = result.Remove(result.Length - YME.A(17236));
            }

            return result;
        }
    }
}
