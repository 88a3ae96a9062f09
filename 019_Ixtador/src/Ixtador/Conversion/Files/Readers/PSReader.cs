using System;
using System.IO;
using System.Text;
using App.Fonts;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// Reads the PostScript family: a PDF (the data starts with "%PDF") through the PDF reader, an
    /// Illustrator file (.ai) through the Illustrator reader and any other PostScript or EPS file
    /// through the EPS reader. The format reader's questions and reports come back through its
    /// notification event and are raised as this reader's events.
    /// </summary>
    [FileConversionComponent(ConversionType.Read, typeof(PSReader), "PDF")]
    [FileConversionComponent(ConversionType.Read, typeof(PSReader), "PS")]
    [FileConversionComponent(ConversionType.Read, typeof(PSReader), "EPS")]
    [FileConversionComponent(ConversionType.Read, typeof(PSReader), "AI")]
    public sealed class PSReader : FileReader, IDisposable
    {
        private IPSReader psReader;
        private StreamReader reader;

        protected override bool ReadFile(string filePath)
        {
            using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return this.ReadFile(stream, Path.GetExtension(filePath));
            }
        }

        protected override bool ReadFile(Stream stream)
        {
            return this.ReadFile(stream, string.Empty);
        }

        protected override void OnAfterPreprocessedData()
        {
            if (this.psReader != null)
            {
                this.psReader.OnAfterPreprocessedData();
            }
        }

        protected override void OnAfterPostProcessedData()
        {
            if (this.psReader != null)
            {
                this.psReader.OnAfterPostProcessedData();
            }
        }

        public void Dispose()
        {
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
        }

        private bool ReadFile(Stream stream, string extension)
        {
            // The PDF reader seeks in the stream, so a stream that cannot seek is copied first.
            if (!stream.CanSeek)
            {
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                stream = copy;
            }

            byte[] header = new byte[4];
            long start = stream.Position;
            int read = stream.Read(header, 0, header.Length);
            stream.Position = start;

            if (read == 4 && Encoding.ASCII.GetString(header) == "%PDF")
            {
                this.psReader = new PdfReader(this.ApplyDefaultFillingToText);
            }
            else if (string.Equals(extension, ".ai", StringComparison.OrdinalIgnoreCase))
            {
                this.psReader = new PostScriptReader();
            }
            else
            {
                this.psReader = new PostScriptReader2();
            }

            this.reader = new StreamReader(stream, Encoding.Default);
            this.psReader.SetDocument(this.DocumentOfShapes);
            this.psReader.SetReader(this.reader);
            this.psReader.SetErrorInformation(this.ErrorInformationInstance);
            this.psReader.SetReaderAsyncContext(this.FileReaderContext);
            this.psReader.NotificationRequesting += this.OnNotificationRequesting;
            this.psReader.ReadFile();
            this.FileInformationInstance = this.psReader.FileInfo;

            // Texts whose fonts are missing are laid out after the caller has named substitutes.
            if (this.psReader.UnprocessedTextList.Count > 0)
            {
                FontSubstitution fontSubstitution = new FontSubstitution(this.psReader.UnavailableFonts, this.psReader.UnprocessedTextList);
                fontSubstitution.FontSubstituting += (sender, e) => this.OnUnavailableFontsSubstituting(e);
                this.Processors.Add(fontSubstitution);
            }

            return true;
        }

        /// <summary>
        /// Passes what the format reader asks or reports to this reader's listeners, by the kind
        /// of arguments it sends.
        /// </summary>
        private void OnNotificationRequesting(object sender, EventArgs e)
        {
            if (e is PageNoRequestingEventArgs)
            {
                this.OnPageNoRequesting((PageNoRequestingEventArgs)e);
            }
            else if (e is TextHatchingEventArgs)
            {
                this.OnTextFillingFound((TextHatchingEventArgs)e);
            }
            else if (e is UnsupportedShapeEventArgs)
            {
                this.OnUnknownShapeFound((UnsupportedShapeEventArgs)e);
            }
            else if (e is UnsupportedVersionEventArgs)
            {
                this.OnUnsupportedVersionFound((UnsupportedVersionEventArgs)e);
            }
            else if (e is FilledShapeEventArgs)
            {
                this.OnFilledShapeFound((FilledShapeEventArgs)e);
            }
        }
    }
}
