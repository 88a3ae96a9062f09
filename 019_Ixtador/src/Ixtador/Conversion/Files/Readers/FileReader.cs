/*
 * Reads a drawing source, given as a file path or a stream, into a ShapeDocument and reports what
 * happened through events. Read and ReadAsync store the source in shared fields and run
 * ReadDocument, either on the calling thread or on a new thread. ReadDocument switches the thread
 * culture, creates a fresh document, hands it to the abstract ReadFile of a subclass, and then
 * runs pre-processors, a hook, post-processors and a second hook. It then raises the
 * file-information and error events and restores the culture. The source, context and document
 * fields belong to the current read, and each Read or ReadAsync call overwrites them.
 */
using App.Fonts;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Ixtador.Conversion.Files.Readers
{
	/// <summary>
	/// Provides an input filter.
	/// </summary>
	public abstract class FileReader
	{
		#region Private fields
		/// <summary>
		/// Backing field for FileInformationHandling. ReadDocument invokes it directly after a
		/// successful read, but only when a subclass has set _fileInformation.
		/// </summary>
		private EventHandler<FileInformationEventArgs> _fileInformationHandlingHandler;
		/// <summary>
		/// Processors for pre/post processing.
		/// </summary>
		private List<IProcessingAlgorithm> _processors = new List<IProcessingAlgorithm>();

		/// <summary>
		/// Replaced by a new ShapeDocument at the start of every ReadDocument call. It is set to
		/// null when ReadFile returns false, when the file is missing, or when an exception is
		/// caught.
		/// </summary>
		private ShapeDocument _document = null;

		/// <summary>
		/// ReadDocument calls the path overload of ReadFile only when this is non-empty and _stream
		/// is null.
		/// </summary>
		private string _filePath = null;

		/// <summary>
		/// ReadDocument calls the stream overload of ReadFile only when this is non-null and
		/// _filePath is null or empty.
		/// </summary>
		private Stream _stream;

		/// <summary>
		/// Filled by a subclass through FileInformationInstance during ReadFile. ReadDocument sends
		/// it to FileInformationHandling subscribers after a successful read.
		/// </summary>
		private FileInformation _fileInformation;

		/// <summary>
		/// One instance is kept for the reader's lifetime. ReadDocument raises
		/// ErrorInformationHandling with it only when its ErrorInformation collection has at least
		/// one entry.
		/// </summary>
		private ErrorInformationEventArgs _errorInformation = new ErrorInformationEventArgs();

		/// <summary>
		/// Set once by InitializeThreshold in the constructor to 1e-12.
		/// </summary>
		private double _squaredThreshold;

		/// <summary>
		/// Null during synchronous reads. ReadDocument uses that to choose between rethrowing an
		/// exception and storing it in the context.
		/// </summary>
		private FileReaderAsyncContext _readerContext;

		#endregion // Private fields

		#region Event handlers

		/// <summary>
		/// Backing delegates for the public events below. Their add and remove accessors swap them
		/// with Interlocked.CompareExchange.
		/// </summary>
		private EventHandler<UnsupportedVersionEventArgs> _unsupportedVersion;
		/// <summary>
		/// The event is occured while handling a filled shape.
		/// </summary>
		private EventHandler<FilledShapeEventArgs> _filledShapeHandling;
		private EventHandler<TextHatchingEventArgs> _textFillingHandling;
		private EventHandler<UnsupportedShapeEventArgs> _unsupportedShapeHandling;
		private EventHandler<FontsSubstituteEventArgs> _unavailableFontsHandling;
		private EventHandler<ErrorInformationEventArgs> _errorInformationHandlingHandler;
		private EventHandler<ReaderSettingRequestingEventArgs> _readerSettingHandling;
		private EventHandler<PageNoRequestingEventArgs> _pageNoHandling;

		/// <summary>
		/// The event is occured when file reading is finished.
		/// </summary>
		private AsyncCompletedEventHandler _completedHandling;

		private bool _applyDefaultFillingToText = false;

		#endregion // Event handlers

		#region Properties
		/// <summary>
		/// Gets the processors to be invoked.
		/// </summary>
		protected IList<IProcessingAlgorithm> Processors
		{
			// Returns the live list rather than a copy, so processors that subclasses add here are
			// run by InvokePreProcessors and InvokePostProcessors in list order.
			get { return _processors; }
		}

		/// <summary>
		/// The document that ReadFile fills. It is only valid during or after a ReadDocument call
		/// and is null before the first read.
		/// </summary>
		protected ShapeDocument DocumentOfShapes
		{
			get { return _document; }
		}

		protected FileInformation FileInformationInstance
		{
			get { return _fileInformation; }
			// Set by a subclass while reading. It is not reset between reads.
			set { _fileInformation = value; }
		}

		protected ErrorInformationEventArgs ErrorInformationInstance
		{
			// Subclasses add problems to this object's ErrorInformation collection, and those
			// problems are reported once the read finishes.
			get { return _errorInformation; }
		}

		protected double SquaredThreshold
		{
			// 1e-12, the square of 1e-6.
			get { return _squaredThreshold; }
		}

		protected FileReaderAsyncContext FileReaderContext
		{
			get { return _readerContext; }
			// Lets a subclass check whether the current read is asynchronous (non-null) or
			// synchronous (null).
			set { _readerContext = value; }
		}


		public Unit Units
		{
			get
			{
				// Before any read, or after a failed one, this returns a 1-centimetre unit built
				// the same way ReadDocument builds its default unit.
				if (_document != null)
					return _document.Units;

				return new Unit(UnitType.Centimeter, 1f, StringTable.A(3337));
			}
		}

		public bool ApplyDefaultFillingToText
		{
			get { return _applyDefaultFillingToText; }
			set { _applyDefaultFillingToText = value; }
		}
		#endregion // Properties


		#region Public events
    /// <summary>
    /// Lock-free subscribe: the current delegate is read, combined with the new one, and stored
    /// only if the field still holds the value that was read. Otherwise the loop retries, so two
    /// threads subscribing at once cannot drop each other's handler. Every event below uses the
    /// same pattern.
    /// </summary>
    public event EventHandler<FileInformationEventArgs> FileInformationHandling
    {
        add
        {
            // use an interlocked exchange for thread-safety
            EventHandler<FileInformationEventArgs> orig;
            do
            {
                orig = _fileInformationHandlingHandler;
            }
            while (Interlocked.CompareExchange(
                     ref _fileInformationHandlingHandler,
                     (EventHandler<FileInformationEventArgs>)Delegate.Combine(orig, value),
                     orig) != orig);
        }
        remove
        {
            EventHandler<FileInformationEventArgs> orig;
            do
            {
                orig = _fileInformationHandlingHandler;
            }
            while (Interlocked.CompareExchange(
                     ref _fileInformationHandlingHandler,
                     (EventHandler<FileInformationEventArgs>)Delegate.Remove(orig, value),
                     orig) != orig);
        }
    }
		/// <summary>
		/// The event occurring while handling the version to be not supported.
		/// </summary>
		public event EventHandler<UnsupportedVersionEventArgs> UnsupportedVersionFound
		{
			add
			{
				EventHandler<UnsupportedVersionEventArgs> orig;
				do
				{
					orig = _unsupportedVersion;
				}
				while (Interlocked.CompareExchange(
					 ref _unsupportedVersion, (EventHandler<UnsupportedVersionEventArgs>)Delegate.Combine(orig, value),
					 orig) != orig);
			}
			remove
			{
				EventHandler<UnsupportedVersionEventArgs> orig;
				do
				{
					orig = _unsupportedVersion;
				}
				while (Interlocked.CompareExchange(
					 ref _unsupportedVersion, (EventHandler<UnsupportedVersionEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// The event occurring while handling a filled shape.
		/// </summary>
		public event EventHandler<FilledShapeEventArgs> FilledShapeFound
		{
			add
			{
				EventHandler<FilledShapeEventArgs> orig;
				do
				{
					orig = _filledShapeHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _filledShapeHandling, (EventHandler<FilledShapeEventArgs>)Delegate.Combine(orig, value),
					 orig) != orig);
			}
			remove
			{
				EventHandler<FilledShapeEventArgs> orig;
				do
				{
					orig = _filledShapeHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _filledShapeHandling, (EventHandler<FilledShapeEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// The event occuring when Text.FillType is Hatching or not defined.
		/// </summary>
		public event EventHandler<TextHatchingEventArgs> TextFillingFound
		{
			add
			{
				EventHandler<TextHatchingEventArgs> orig;
				do
				{
					orig = _textFillingHandling;
				}
				while (Interlocked.CompareExchange(ref _textFillingHandling,
					 (EventHandler<TextHatchingEventArgs>)Delegate.Combine(orig, value), orig) != orig);
			}
			remove
			{
				EventHandler<TextHatchingEventArgs> orig;
				do
				{
					orig = _textFillingHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _textFillingHandling, (EventHandler<TextHatchingEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// The event occurring while handling a shape to be not knowing.
		/// </summary>
		public event EventHandler<UnsupportedShapeEventArgs> UnknownShapeFound
		{
			add
			{
				EventHandler<UnsupportedShapeEventArgs> orig;
				do
				{
					orig = _unsupportedShapeHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _unsupportedShapeHandling,
					 (EventHandler<UnsupportedShapeEventArgs>)Delegate.Combine(orig, value),
					 orig) != orig);
			}
			remove
			{
				EventHandler<UnsupportedShapeEventArgs> orig;
				do
				{
					orig = _unsupportedShapeHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _unsupportedShapeHandling,
					 (EventHandler<UnsupportedShapeEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// The event occurring while handling having unavailable fonts.
		/// </summary>
		public event EventHandler<FontsSubstituteEventArgs> UnavailableFontsSubstituting
		{
			add
			{
				EventHandler<FontsSubstituteEventArgs> orig;
				do
				{
					orig = _unavailableFontsHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _unavailableFontsHandling, (EventHandler<FontsSubstituteEventArgs>)Delegate.Combine(orig, value),
					 orig) != orig);
			}
			remove
			{
				EventHandler<FontsSubstituteEventArgs> orig;
				do
				{
					orig = _unavailableFontsHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _unavailableFontsHandling, (EventHandler<FontsSubstituteEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// The event occurring while handling faults. Thrown when problems are happened 
		/// while handling events.
		/// </summary>
		public event EventHandler<ErrorInformationEventArgs> ErrorInformationHandling
		{
			add
			{
				EventHandler<ErrorInformationEventArgs> orig;
				do
				{
					orig = _errorInformationHandlingHandler;
				}
				while (Interlocked.CompareExchange(
					 ref _errorInformationHandlingHandler, (EventHandler<ErrorInformationEventArgs>)Delegate.Combine(orig, value),
					 orig) != orig);
			}
			remove
			{
				EventHandler<ErrorInformationEventArgs> orig;
				do
				{
					orig = _errorInformationHandlingHandler;
				}
				while (Interlocked.CompareExchange(
					 ref _errorInformationHandlingHandler, (EventHandler<ErrorInformationEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// Raised only through OnReaderSettingRequesting, which subclasses call while reading.
		/// </summary>
		public event EventHandler<ReaderSettingRequestingEventArgs> ReaderSettingRequesting
		{
			add
			{
				EventHandler<ReaderSettingRequestingEventArgs> orig;
				do
				{
					orig = _readerSettingHandling;
				}
				while (Interlocked.CompareExchange(ref _readerSettingHandling,
					 (EventHandler<ReaderSettingRequestingEventArgs>)Delegate.Combine(orig, value), orig) != orig);

			}
			remove
			{
				EventHandler<ReaderSettingRequestingEventArgs> orig;
				do
				{
					orig = _readerSettingHandling;
				}
				while (Interlocked.CompareExchange(ref _readerSettingHandling,
					 (EventHandler<ReaderSettingRequestingEventArgs>)Delegate.Remove(orig, value), orig) != orig);
			}
		}

		/// <summary>
		/// Raised only through OnPageNoRequesting, which subclasses call while reading.
		/// </summary>
		public event EventHandler<PageNoRequestingEventArgs> PageNumberRequesting
		{
			add
			{
				EventHandler<PageNoRequestingEventArgs> orig;
				do
				{
					orig = _pageNoHandling;
				}
				while (Interlocked.CompareExchange(ref _pageNoHandling,
					 (EventHandler<PageNoRequestingEventArgs>)Delegate.Combine(orig, value), orig) != orig);
			}
			remove
			{
				EventHandler<PageNoRequestingEventArgs> orig;
				do
				{
					orig = _pageNoHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _pageNoHandling, (EventHandler<PageNoRequestingEventArgs>)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}

		/// <summary>
		/// The event occurring when the file reader is completed.
		/// </summary>
		public event AsyncCompletedEventHandler FileReadingCompleted
		{
			add
			{
				AsyncCompletedEventHandler orig;
				do
				{
					orig = _completedHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _completedHandling, (AsyncCompletedEventHandler)Delegate.Combine(orig, value),
					 orig) != orig);
			}
			remove
			{
				AsyncCompletedEventHandler orig;
				do
				{
					orig = _completedHandling;
				}
				while (Interlocked.CompareExchange(
					 ref _completedHandling, (AsyncCompletedEventHandler)Delegate.Remove(orig, value),
					 orig) != orig);
			}
		}
		#endregion // Public events

		#region Constructors
		/// <summary>
		/// Initializes the instance of the FileReader components.
		/// </summary>
		protected FileReader()
		{
			// Computes _squaredThreshold before any read can use it.
			this.InitializeThreshold();
		}


		#endregion // Constructors

		#region Virtual methods

		/// <summary>
		/// Called when a file has completed reading and preprocessing.
		/// </summary>
		protected virtual void OnAfterPreprocessedData()
		{
		}

		/// <summary>
		/// Called when a file has been read and postprocessed.
		/// </summary>
		protected virtual void OnAfterPostProcessedData()
		{
		}

		/// <summary>
		/// Gets a file reader's culture name.
		/// </summary>
		/// <returns>A file reader's culture.</returns>
		protected virtual CultureInfo GetFileReaderCultureSetting()
		{
			// ReadDocument applies this culture to both CurrentCulture and CurrentUICulture for
			// the whole read. With en-US, number parsing that uses the current culture expects '.'
			// as the decimal separator.
			return new CultureInfo("en-US");
		}

		#endregion // Virtual methods

		#region Protected methods

		/// <summary>
		/// Raisers like this one are called by subclasses from inside ReadFile. Handlers therefore
		/// run on the reading thread, which is a new thread when ReadAsync is used.
		/// </summary>
		protected void OnUnknownShapeFound(UnsupportedShapeEventArgs eventArg)
		{
			// The handler is copied into a local first, so an unsubscribe on another thread
			// between the null check and the call cannot cause a NullReferenceException.
			EventHandler<UnsupportedShapeEventArgs> unknownShapeFindingHandler = _unsupportedShapeHandling;
			if (unknownShapeFindingHandler != null)
			{
				unknownShapeFindingHandler(this, eventArg);
			}
		}

		protected void OnUnsupportedVersionFound(UnsupportedVersionEventArgs eventArg)
		{
			EventHandler<UnsupportedVersionEventArgs> unsupportedVersionHandler = _unsupportedVersion;
			if (unsupportedVersionHandler != null)
			{
				unsupportedVersionHandler(this, eventArg);
			}
		}

		protected void OnFileInformationHandling(FileInformationEventArgs eventArg)
		{
			EventHandler<FileInformationEventArgs> handler = _fileInformationHandlingHandler;
			if (handler != null)
			{
				handler(this, eventArg);
			}
		}

		protected void OnFilledShapeFound(FilledShapeEventArgs eventArg)
		{
			EventHandler<FilledShapeEventArgs> filledShapeHandler = _filledShapeHandling;
			if (filledShapeHandler != null)
			{
				filledShapeHandler(this, eventArg);
			}
		}

		protected void OnTextFillingFound(TextHatchingEventArgs eventArg)
		{
			EventHandler<TextHatchingEventArgs> textFillingHandler = _textFillingHandling;
			if (textFillingHandler != null)
			{
				textFillingHandler(this, eventArg);
			}
		}

		protected void OnUnavailableFontsSubstituting(FontsSubstituteEventArgs eventArg)
		{
			EventHandler<FontsSubstituteEventArgs> unavailableFontsHandler = _unavailableFontsHandling;
			if (unavailableFontsHandler != null)
			{
				unavailableFontsHandler(this, eventArg);
			}
		}

		protected void OnErrorInformationHandling(ErrorInformationEventArgs eventArg)
		{
			EventHandler<ErrorInformationEventArgs> errorInformationHandling = _errorInformationHandlingHandler;
			if (errorInformationHandling != null)
			{
				errorInformationHandling(this, eventArg);
			}
		}

		protected void OnReaderSettingRequesting(ReaderSettingRequestingEventArgs eventArg)
		{
			EventHandler<ReaderSettingRequestingEventArgs> readerSettingHandling = _readerSettingHandling;
			if (readerSettingHandling != null)
			{
				readerSettingHandling(this, eventArg);
			}
		}

		protected void OnPageNoRequesting(PageNoRequestingEventArgs eventArg)
		{
			EventHandler<PageNoRequestingEventArgs> pageNoHandling = _pageNoHandling;
			if (pageNoHandling != null)
			{
				pageNoHandling(this, eventArg);
			}
		}

		protected void OnFileReadCompleted(AsyncCompletedEventArgs eventArg)
		{
			AsyncCompletedEventHandler completedHandling = _completedHandling;
			if (completedHandling != null)
			{
				completedHandling(this, eventArg);
			}
		}

		#endregion // Protected methods

		#region Private methods
		private void InitializeThreshold()
		{
			this._squaredThreshold = 6;
			// Worked through: 10^6 = 1,000,000, its reciprocal is 1e-6, and squaring on the next
			// line gives 1e-12.
			this._squaredThreshold = 1 / Math.Pow(10, this._squaredThreshold);
			this._squaredThreshold *= this._squaredThreshold;
		}

		/// <summary>
		/// Synchronous read. Because the context is null, exceptions from ReadDocument reach the
		/// caller. The result is null when ReadFile returns false, and also when filePath is null
		/// or empty, because then neither source branch runs.
		/// </summary>
		public ShapeDocument Read(string filePath)
		{
			// A stream left over from an earlier Read on this instance is cleared, so that
			// ReadDocument reads from this path.
			this._filePath = filePath;
			this._stream = null;
			this._readerContext = null;
			this.ReadDocument();
			return this._document;
		}

		/// <summary>
		/// Synchronous read from a caller-owned stream. This class does not close or rewind it.
		/// </summary>
		public ShapeDocument Read(Stream stream)
		{
			this._stream = stream;
			this._filePath = null;
			this._readerContext = null;
			this.ReadDocument();
			return this._document;
		}

		/// <summary>
		/// Starts reading on a new thread and returns at once. The context reports progress: it
		/// receives the document when the read starts, stores any exception in Error, and gets
		/// OnReadFileCompleted at the end.
		/// </summary>
		public FileReaderAsyncContext ReadAsync(string filePath)
		{
			this._filePath = filePath;
			this._stream = null;
			this._readerContext = new FileReaderAsyncContext();
			this._readerContext.IsBusy = true;

			// A new Thread is a foreground thread by default, so the process stays alive until the
			// read finishes.
			Thread thread = new Thread(ReadDocument);
			thread.Start();

			return this._readerContext;
		}

		public FileReaderAsyncContext ReadAsync(Stream stream)
		{
			this._stream = stream;
			this._filePath = null;
			this._readerContext = new FileReaderAsyncContext();
			this._readerContext.IsBusy = true;

			Thread thread = new Thread(ReadDocument);
			thread.Start();

			return this._readerContext;
		}

		/// <summary>
		/// Reads a file.
		/// </summary>
		/// <param name="filePath">A file path if not using a stream. otherwise "".</param>
		/// <returns>True, if read successfully, other not.</returns>
		protected abstract bool ReadFile(string filePath);

		/// <summary>
		/// Reads a file.
		/// </summary>
		/// <returns>True, if read successfully, other not.</returns>
		protected abstract bool ReadFile(Stream stream);

		private delegate void ReaderCancelHandler(FileReaderAsyncContext readerContext, out bool cancelled);

		/// <summary>
		/// Reads a file by using IFileInputFilter.
		/// </summary>
		private void ReadDocument()
		{
			bool isReadFile = false;

			// The caller's cultures are saved here so the finally block can put them back, even
			// when the exception is rethrown.
			CultureInfo currentCulture = CultureInfo.CurrentCulture;
			CultureInfo currentUICulture = CultureInfo.CurrentUICulture;
			CultureInfo fileCulture = this.GetFileReaderCultureSetting();
			CultureInfo invariantCulture = this.GetFileReaderCultureSetting();
			Thread.CurrentThread.CurrentCulture = invariantCulture;
			Thread.CurrentThread.CurrentUICulture = fileCulture;

			this._document = new ShapeDocument();
			// The layer at index 0 of the new document is removed before ReadFile runs, so the
			// document holds only layers the reader adds.
			this._document.LayerList.RemoveAt(0);
            this._document.Units = new Unit(UnitType.Centimeter, 1, StringTable.A(3337));
			if (this._readerContext != null)
			{
				// The context keeps this reference. Later assignments of null to _document do not
				// change what the context holds.
				this._readerContext.ShapeDocument = this._document;
			}

			try
			{
				// The source is chosen by which field is set. If both are set, or neither, no
				// branch runs, isReadFile stays false and the document becomes null without an
				// exception.
				if (string.IsNullOrEmpty(this._filePath) && this._stream != null)
				{
					isReadFile = this.ReadFile(this._stream);
				}
				else if (this._stream == null && !string.IsNullOrEmpty(this._filePath))
				{
					if (System.IO.File.Exists(this._filePath))
					{
						isReadFile = this.ReadFile(this._filePath);
					}
					else
					{
						this._document = null;
						// Caught below: rethrown to a synchronous caller, or stored in the
						// context's Error for ReadAsync.
						throw new FileNotFoundException();
					}
				}

				// Order matters. Pre-processors run, then OnAfterPreprocessedData, then
				// post-processors, then OnAfterPostProcessedData. None of them run when ReadFile
				// fails.
				if (isReadFile)
				{
					this.InvokePreProcessors();
					this.OnAfterPreprocessedData();
					this.InvokePostProcessors();
					this.OnAfterPostProcessedData();

					// Raised only after a successful read and only when a subclass supplied file
					// information.
					if (this._fileInformationHandlingHandler != null && this._fileInformation != null)
					{
						FileInformationEventArgs args = new FileInformationEventArgs();
						args.FileInformationInstance = this._fileInformation;
						this._fileInformationHandlingHandler(this, args);
					}
				}
				else
				{
					this._document = null;
				}

				// Collected errors are reported whether or not ReadFile succeeded, as long as no
				// exception escaped.
				if (this._errorInformationHandlingHandler != null && this._errorInformation.ErrorInformation.Count > 0)
				{
					this._errorInformationHandlingHandler(this, this._errorInformation);
				}
			}
			catch (Exception ex)
			{
				this._document = null;

				// An asynchronous read has no caller to receive the exception, so it is stored in
				// the context. A synchronous read rethrows it with its original stack trace.
				if (this._readerContext != null)
				{
					this._readerContext.Error = ex;
				}
				else
				{
					throw;
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
				Thread.CurrentThread.CurrentUICulture = currentUICulture;
			}

			// Completion is signalled after the culture is restored, including after a stored
			// error. This is never reached on a synchronous rethrow, but that path has no context
			// anyway.
			if (this._readerContext != null)
			{
				this._readerContext.OnReadFileCompleted(new EventArgs());
			}
		}

		/// <summary>
		/// Invoke pre-processors' invoking method.
		/// </summary>
		private void InvokePreProcessors()
		{
			// Pre-processors are skipped by exact runtime type. After a processor with
			// IgnoreSameProcesses set runs, later processors of the same type are skipped. For the
			// list [A1(ignore), A2, B], A1 runs, A2 is skipped and B runs. If A1 had the flag
			// unset, A2 would also run and its own flag would decide for later A entries.
			List<Type> ignoringProcessorList = new List<Type>();
			if (this._processors != null)
			{
				foreach (IProcessingAlgorithm processor in this._processors)
				{
					if (processor.TypeOfProcess == ProcessingType.Pre)
					{
						if (!ignoringProcessorList.Contains(processor.GetType()))
						{
							processor.InvokeProcessing();

							if (processor.IgnoreSameProcesses)
							{
								ignoringProcessorList.Add(processor.GetType());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Invoke post-processors' invoking method.
		/// </summary>
		private void InvokePostProcessors()
		{
			if (this._processors != null)
			{
				foreach (IProcessingAlgorithm processor in this._processors)
				{
					// Post-processors are not de-duplicated: each one marked Post runs in list
					// order.
					if (processor.TypeOfProcess == ProcessingType.Post)
					{
						processor.InvokeProcessing();
					}
				}
			}
		}
		#endregion // Private methods
	}
}
