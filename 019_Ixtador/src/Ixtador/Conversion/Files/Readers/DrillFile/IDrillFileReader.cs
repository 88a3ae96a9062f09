using System.IO;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// interface of drill file reader objects
    /// </summary>
    internal interface IDrillFileReader
    {
        /// <summary>
        /// throws PreprocessedFileEvent
        /// </summary>
        void OnAfterPreprocessedData();

        /// <summary>
        /// throws PreprocessedFinishedEvent event
        /// </summary>
        void OnAfterPostProcessedData();

        /// <summary>
        /// Read Excellon File
        /// </summary>
        void ReadFile();

        /// <summary>
        /// Set Error Information
        /// </summary>
        /// <param name="eventArg">Error ErrorInformationEventArgs Event</param>
        void SetErrorInformation(ErrorInformationEventArgs eventArg);

        /// <summary>
        /// set terminate
        /// </summary>
        /// <param name="terminate">if true, background worker shall be able to use cancellation pending</param>
        void SetTerminateReading(bool terminate);

        /// <summary>
        /// sets document to be filled up with shapes
        /// </summary>
        /// <param name="document"></param>
        void SetDocument(ShapeDocument document);

        /// <summary>
        /// sets file reader to be used for reading file
        /// </summary>
        /// <param name="reader"></param>
        void SetReader(StreamReader reader);

        /// <summary>
        /// sets context information for asynchronous communication
        /// </summary>
        /// <param name="context"></param>
        void SetReaderAsyncContext(FileReaderAsyncContext context);
    }
}
