/*
 * Registers one reader class for six file extensions. For a path, it chooses a format-specific
 * IFileReader by extension, gives it the document, the StreamReader, the error sink and the async
 * context, and runs it inside CreateReader. For a stream, it first runs whatever reader object an
 * earlier read left, then always an Excellon reader on the same StreamReader. Both overloads close
 * the StreamReader in a finally block. Both return false when the async context reports
 * cancellation or the terminate flag is set.
 */
namespace Ixtador.Conversion.Files.Readers
{
    using System;
    using System.Globalization;
    using System.IO;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers.DrillFile;
    using Ixtador.Framework.Logging;
    using Ixtador.Framework.Shapes;
    using Ixtador.Conversion.Files;
    using ImageMagick;
    using Ixtador.Conversion.Files.EventArguments;
    using App.Fonts;
    using System.Text;

    /// <summary>
    /// ドリルファイルの読込オブジェクトクラス
    /// </summary>
    [FileConversionComponent(ConversionType.Read, typeof(Ixtador.Conversion.Files.Readers.DrillFileReader), "CSV")]
    [FileConversionComponent(ConversionType.Read, typeof(Ixtador.Conversion.Files.Readers.DrillFileReader), "SA")]
    [FileConversionComponent(ConversionType.Read, typeof(Ixtador.Conversion.Files.Readers.DrillFileReader), "TXT")]
    [FileConversionComponent(ConversionType.Read, typeof(Ixtador.Conversion.Files.Readers.DrillFileReader), "DRD")]
    [FileConversionComponent(ConversionType.Read, typeof(Ixtador.Conversion.Files.Readers.DrillFileReader), "DRL")]
    [FileConversionComponent(ConversionType.Read, typeof(Ixtador.Conversion.Files.Readers.DrillFileReader), "TAP")]
    public class DrillFileReader : FileReader, IDisposable
    {
        /// <summary>
        /// Created anew by each ReadFile call and closed in that call's finally block, so it stays
        /// open only while a read is in progress.
        /// </summary>
        private StreamReader m_reader = null;

        ///<summary>
        ///ファイルリーダオブジェクト
        ///</summary>
        protected StreamReader Reader
        {
            get { return m_reader; }
            set { m_reader = value; }
        }

        //読込中断フラグ
        private bool m_terminateReading = false;

        /// <summary>
        /// Only the constructor and this property write the flag; it is read after the format
        /// reader has run to decide the return value.
        /// </summary>
        protected bool TerminateReading
        {
            get { return m_terminateReading; }
            set { m_terminateReading = value; }
        }

        //ファイル形式読込オブジェクト
        private IFileReader m_readerObject = null;

        //破棄済みフラグ
        private bool m_disposed = false;

        /// <summary>
        /// データ読込時のフォーマット定義
        /// </summary>
        private DrillFileDataFormatInfo m_drillFileDataFormat = null;

        /// <summary>
        /// データ読込時のフォーマット定義
        /// </summary>
        public DrillFileDataFormatInfo DrillFileDataFormat
        {
            get { return m_drillFileDataFormat; }
            set { m_drillFileDataFormat = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DrillFileReader()
            : base()
        {
            m_reader = null;
            m_readerObject = null;
            m_terminateReading = false;
            // Every Excellon reader this class creates shares this one format instance, so
            // settings changed on it apply to later reads.
            DrillFileDataFormat = new DrillFileDataFormatInfo();
        }

        /// <summary>
        ///ファイルパスを指定して、ファイルを読込む
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <remarks>ファイルパスが正常な場合は、ファイルパスの拡張よりファイル形式を判断して、適じた読み込みを行う</remarks>
        protected override bool ReadFile(string filePath)
        {
            bool executeProcessResult = true;

            // A missing path throws FileReadingException without opening anything.
            if (File.Exists(filePath))
            {
                try
                {
                    // Opens with Encoding.Default, whereas the stream overload relies on
                    // StreamReader's own default encoding handling.
                    this.m_reader = new StreamReader(filePath, Encoding.Default);
                    //ファイル形式読み込みオブジェクトを生成する
                    this.CreateReader(filePath);

                    // CreateReader has already run the whole read by this point, so these checks
                    // only decide the return value.
                    if (FileReaderContext != null)
                    {
                        if (FileReaderContext.IsCanceled == true)
                        {
                            executeProcessResult = false;
                        }
                    }

                    if (m_terminateReading == true)
                    {
                        executeProcessResult = false;
                    }
                }
                catch (IOException)
                {
                    throw;
                }
                finally
                {
                    // The format reader holds this same StreamReader object, so closing it here
                    // also ends that reader's access to the file.
                    if (null != this.m_reader)
                    {
                        this.m_reader.Close();
                    }
                }
            }
            else
            {
                throw new FileReadingException(ErrorMessages.IxtadorConversionFiles_FileReader_InvalidFileName);
            }
            return executeProcessResult;
        }

        /// <summary>
        ///ストリームを指定して、ファイルを読込む
        /// </summary>
        /// <param name="stream">ファイルストリーム</param>
        protected override bool ReadFile(Stream stream)
        {
            var executeProcessResult = true;

            try
            {
                // No encoding is given, so StreamReader uses its UTF-8 default with byte order
                // mark detection, unlike the path overload.
                this.m_reader = new StreamReader(stream);

                // A reader chosen by an earlier path read, or the Excellon reader from an earlier
                // stream read, runs first. Both readers share one StreamReader, so the Excellon
                // pass continues from wherever the first reader stopped.
                if (m_readerObject != null)
                {
                    m_readerObject.SetDocument(this.DocumentOfShapes);
                    m_readerObject.SetReader(m_reader);
                    m_readerObject.SetErrorInformation(this.ErrorInformationInstance);
                    m_readerObject.SetReaderAsyncContext(this.FileReaderContext);
                    m_readerObject.ReadFile();
                }

                // An Excellon reader is always created here regardless of content, and it receives
                // the document, reader, error sink and context before ReadFile is called.
                m_readerObject = new ExcellonReader(this.DrillFileDataFormat);
                m_readerObject.SetDocument(this.DocumentOfShapes);
                m_readerObject.SetReader(m_reader);
                m_readerObject.SetErrorInformation(this.ErrorInformationInstance);
                m_readerObject.SetReaderAsyncContext(this.FileReaderContext);
                m_readerObject.ReadFile();

                if (FileReaderContext != null)
                {
                    if (FileReaderContext.IsCanceled == true)
                    {
                        executeProcessResult = false;
                    }
                }

                if (m_terminateReading == true)
                {
                    executeProcessResult = false;
                }
            }
            catch (IOException)
            {
                throw;
            }
            finally
            {
                if (null != this.m_reader)
                {
                    // StreamReader.Close also closes the stream that was passed in, so the caller
                    // cannot read that stream again after this call.
                    this.m_reader.Close();
                }
            }
            return executeProcessResult;
        }

        /// <summary>
        /// ドリルファイルから指定拡張子に沿った読み込みオブジェクトを生成
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        private void CreateReader(string filePath)
        {
            string ext = Path.GetExtension(filePath);
            // The extension is lower-cased with the invariant culture before matching; an
            // unmatched extension leaves m_readerObject unchanged, so on a fresh instance nothing
            // is read and the path overload still returns true.
            switch (ext.ToLower(CultureInfo.InvariantCulture))
            {
                // Three extensions map to ExcellonReader, two to CsvDrillFileReader and one to
                // HansDrillFileReader.
                case StringUtility.DrdExtension:
                    this.m_readerObject = new ExcellonReader(this.DrillFileDataFormat);
                    break;

                case StringUtility.DrlExtension:
                    this.m_readerObject = new ExcellonReader(this.DrillFileDataFormat);
                    break;

                case StringUtility.TapExtension:
                    this.m_readerObject = new ExcellonReader(this.DrillFileDataFormat);
                    break;

                case StringUtility.CsvExtension:
                    this.m_readerObject = new CsvDrillFileReader();
                    break;

                case StringUtility.TxtExtension:
                    this.m_readerObject = new CsvDrillFileReader();
                    break;

                case StringUtility.SaExtension:
                    this.m_readerObject = new HansDrillFileReader();
                    break;
            }

            //読込定義設定
            if (m_readerObject != null)
            {
                // Uses the same setup order as the stream overload; the format reader reads the
                // whole file within this call, before ReadFile checks cancellation.
                m_readerObject.SetDocument(this.DocumentOfShapes);
                m_readerObject.SetReader(m_reader);
                m_readerObject.SetErrorInformation(this.ErrorInformationInstance);
                m_readerObject.SetReaderAsyncContext(this.FileReaderContext);
                m_readerObject.ReadFile();
            }
        }

        #region  IDisposable 実装
        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// リソースを解放する
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (this.m_reader != null)
                    {
                        // Releases the StreamReader if one is still referenced; ReadFile has
                        // normally closed it already.
                        this.m_reader.Dispose();
                    }

                }
            }
            m_disposed = true;
        }

        /// <summary>
        /// デストラクタにて読込処理を破棄する
        /// </summary>
        /// <remarks>
        /// 動的リソースをDispose()にて確実に破棄しているため、
        /// 本メソッドでDispose()の利用を強制しない
        /// </remarks>
        ~DrillFileReader()
        {
            // With false, only the disposed flag is set and the StreamReader is left untouched.
            Dispose(false);
        }
        #endregion
    }
}
