/*
 * Reads a PDF through the stream reader given by SetReader and turns one chosen page into shapes
 * on the ShapeDocument given by SetDocument. ReadFile walks backward from the end of the file to
 * find the startxref offset and hands it to the object resolver to load the cross-reference table.
 * It then reads the trailer dictionary that follows and applies any Encrypt entries.
 * InterpretObjects resolves the page tree, may ask a NotificationRequesting subscriber which page
 * to show, and feeds that page's decoded content to a ContentStreamParser that shares this
 * reader's text and font lists. OnAfterPostProcessedData runs afterwards and swaps each
 * placeholder for unprocessed text with a group or hatch built by that same parser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Algorithms;

namespace App.Fonts
{
	internal sealed class PdfDocumentReader : IPSReader, ITextSink
	{
		#region Declaration Section

		/// <summary>
		/// Target of the conversion: InterpretFirstPage sets its Units, the content parser adds
		/// shapes to its LayerList, and OnAfterPostProcessedData later replaces some of those
		/// shapes.
		/// </summary>
		private ShapeDocument _document;
		/// <summary>
		/// Its BaseStream is seeked directly for the startxref search, ReadLine on the reader
		/// itself reads the trailer dictionaries, and the same reader is handed to the object
		/// resolver.
		/// </summary>
		private StreamReader _reader;
		private PdfFileInformation _fileInformation;
		private ErrorInformationEventArgs _errorArgs;
		private PdfDictionary _rootDictionary;
		/// <summary>
		/// Created in ReadFile once the cross-reference offset is known; every indirect reference
		/// in this class is resolved through it.
		/// </summary>
		private IObjectResolver _interpreter;
		private PdfDictionary _pageDictionary;

		/// <summary>
		/// These three lists are passed into each ContentStreamParser, which fills them, and are
		/// exposed as they are through the IPSReader properties.
		/// </summary>
		private List<UnprocessedText> _unprocessedTexts;
		private List<string> _unavailableFonts;
		private List<string> _availableFonts;

		private bool _terminate;
		/// <summary>
		/// Kept after parsing because OnAfterPostProcessedData asks it for the text group that
		/// matches each unprocessed text index; it stays null when the page had no Contents entry.
		/// </summary>
		private ContentStreamParser _pageContentInterpreter;
		/// <summary>
		/// Null means reading cannot be canceled; when set, IsCanceled is polled between trailer
		/// dictionaries, before page interpretation and between text replacements.
		/// </summary>
		FileReaderAsyncContext _readerContext;
		/// <summary>
		/// Passed as it is to the content parser and to the default-hatch helper.
		/// </summary>
		private bool _show;
		/// <summary>
		/// Backing delegate for NotificationRequesting; only InterpretObjects raises it.
		/// </summary>
		EventHandler<EventArgs> _notificationHandler;
		#endregion

		#region Constructor
		public PdfDocumentReader(bool show)
		{
			_fileInformation = new PdfFileInformation();
			_unprocessedTexts = new List<UnprocessedText>();
			_unavailableFonts = new List<string>();
			_availableFonts = new List<string>();
            _show = show;
		} 
		#endregion

		#region private Methods
		#region Methods related to Reading
		/// <summary>
		/// read the last cross reference table
		/// </summary>
		/// <returns></returns>
		private int ReadLastXRefTable()
		{
			// Returns the number written after the startxref keyword, found by reading whole lines
			// backward starting two bytes before the end of the file.
			string lineText;
			char[] charsToTrim = { '\0' };
			Stream fileStream = _reader.BaseStream;
			int result = 0;

			fileStream.Seek(-2, SeekOrigin.End);
			while (true)
			{
				lineText = ReadPreviousLine();
				string lineText2 = lineText.TrimEnd(charsToTrim);
				result = lineText.Length;
				// A line other than startxref (trailing spaces ignored) is skipped:
				// ReadPreviousLine leaves the position just past its terminator, so backing up its
				// length plus five bytes lands inside the preceding line, which the next call
				// reads.
				if (lineText.TrimEnd(' ') != "startxref")
				{
					long l=fileStream.Seek(-(result + 5), SeekOrigin.Current);
				}
				else
				{
					break;
				}
			}
			// From the startxref line onward, lines are read until one parses as an integer, and
			// that integer is the offset passed to InterpretXRefTable.
			while (true)
			{
				lineText = ReadPreviousLine();
				if (int.TryParse(lineText, out result))
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Moves the file pointer
		/// </summary>
		/// <returns></returns>
		private string ReadPreviousLine()
		{
			// Steps back from the current position to the nearest CR or LF, then reads forward and
			// returns the text up to the next CR or LF without terminators, leaving the position
			// just past that terminator.
			char currentChar = ' ';
			string lineText = string.Empty;
			int lineIndex = 0;
			Stream fileStream = _reader.BaseStream;
			while (true)
			{
				// Reading one byte and then seeking back two moves the position one byte toward
				// the start of the file on each pass.
				currentChar = (char)fileStream.ReadByte();
				long seekPos = fileStream.Seek(-2, SeekOrigin.Current);
				if ((currentChar == '\n') || (currentChar == '\r'))
					break;
			}
			// After the last pass the position is one byte before the terminator that was found,
			// so stepping forward two starts reading right after it.
			fileStream.Seek(2, SeekOrigin.Current);
			do
			{
				int intCurrByte = fileStream.ReadByte();
				// End of file ends the line early and returns what was read so far.
				if (intCurrByte == -1)
				{
					break;
				}
				currentChar = (char)intCurrByte;
                switch (currentChar)
                {
                    case '\n':
                        break;
                    case '\r':
                        break;
                    default:
                        // lineIndex always equals the current length, so this Insert appends.
                        lineText = lineText.Insert(lineIndex, currentChar.ToString());
                        lineIndex++;
                        break;
                }
			}
			while (!(currentChar == '\n' || currentChar == '\r'));
			return lineText;
		}
		/// <summary>
		/// Read the Root Dictionary of a Pdf file
		/// </summary>
		/// <returns></returns>
		private PdfDictionary ReadRootDictionary()
		{
			// Skips blank lines from the reader's current position and parses the dictionary that
			// starts at the first '<' of the first non-blank line; ReadFile calls it right after
			// the cross-reference table and again for each later dictionary.
			string line=_reader.ReadLine();
			while (line.Trim()==string.Empty )
			{
				line = _reader.ReadLine();
			}
			char[] lineChars = line.ToCharArray();
			PdfDictionary dictionary = null;
			for (int i = 0; i < lineChars.Length; i++)
			{
				char currentChar = lineChars[i];
				if (currentChar == '<')
				{
					int ignoreCount;
					string dictionaryText = ReadDictionary(ref lineChars, i, out ignoreCount);
					dictionary = PdfDictionary.CreateDirectory(dictionaryText.ToCharArray(), 0, out ignoreCount);
					break;
				}
			}
			// Null when that line holds no '<', which is what ends the loop over further
			// dictionaries in ReadFile.
			return dictionary;
		} 
		/// <summary>
		/// This method reads the file and determines  whether to 
		/// get the complete dictionary or to go on to next line
		/// </summary>
		/// <param name="lineChars"></param>
		/// <param name="startPos"></param>
		/// <param name="newIgnoreCount"></param>
		/// <returns></returns>
		private string ReadDictionary(ref char[] lineChars, int startPos, out int newIgnoreCount)
		{
			// Collects the text between the outermost << and >> from startPos, pulling more lines
			// from the reader while the nesting is open; for example '<< /A << /B 1 >> >>' from
			// index 0 yields ' /A << /B 1 >> '.
			string text = string.Empty;
			int count = 0;
			int i;
			int finalValue = -1;
			int ignoreCount = 0;
			while (true)
			{
				for (i = startPos; i < lineChars.Length; i++)
				{
					char currentChar = lineChars[i];
					switch (currentChar)
					{
						case '<':
							if (i < (lineChars.Length - 1))
							{
								currentChar = lineChars[i + 1];
								if (currentChar == '<')
								{
									// count is the nesting depth of <<; only the outermost pair is
									// left out of the text, while nested pairs and single angle
									// brackets are copied.
									count++;
									if (count > 1)
									{
										text = text + "<<";
									}
									// Skips the second '<' of the pair.
									i++;
								}
								else
								{
									text = text + '<';
								}
							}
							else
							{
								text = text + '<';
							}
							break;
						case '>':
							if (i < (lineChars.Length - 1))
							{
								currentChar = lineChars[i + 1];
								if (currentChar == '>')
								{
									count--;
									if (count == 0)
									{
										// finalValue is the index of the first '>' of the closing
										// pair; setting i past the end leaves the for loop.
										finalValue = i;
										i = lineChars.Length + 10;
									}
									else
									{
										text = text + ">>";
									}
									i++;
								}
								else
								{
									text = text + '>';
								}
							}
							else
							{
								text = text + ">";
							}
							break;
						default:
							text = text + currentChar;
							break;
					}
				}
				if (count == 0)
				{
					break;
				}
				// The dictionary continues on the next line: a newline keeps the line break in the
				// text, and lineChars is replaced, which the caller sees through the ref
				// parameter.
				ignoreCount = ignoreCount + lineChars.Length;
				text = text + '\n';
				string lineText = _reader.ReadLine();
				lineChars = lineText.ToCharArray();
			}
			// newIgnoreCount is the offset from startPos to the closing '>>' when one was found,
			// otherwise to where scanning stopped; for '<< /Size 5 >>' at startPos 0 it is 11.
			if (finalValue == -1)
			{
				newIgnoreCount = i - startPos;
			}
			else
			{
				newIgnoreCount = finalValue - startPos;
			}
			return text;
		}
 
		#endregion
		#region Methods related to Interpreting 
		private void InterpretObjects()
		{
			// Pages is expected in the root dictionary; its value is resolved into _pageDictionary
			// only when it is an indirect reference.
			object pagesEntry = _rootDictionary.ObjectList["Pages"];
			PdfObject pageObjectReference = ((PdfDictionaryEntry)pagesEntry).Value;
			int totalPages = 0;
			int defaultPageToShow = 1;
			if (pageObjectReference.TypeOfPdfObject == PdfObjectType.IndirectReference)
			{
				_pageDictionary = _interpreter.GetIndirectedDictionary((PdfIndirectReference)pageObjectReference);
			}
			// PageTreeReader counts the pages and fetches one by number; number 1 is used unless a
			// subscriber asks for another.
			PageTreeReader extractor = new PageTreeReader(_pageDictionary, _interpreter);
			totalPages = extractor.PageCount;
			if (totalPages > 1)
			{
				// The page question is raised only for documents with more than one page and only
				// when a handler is attached; the handler's PageNoToShow is used as given.
				if (_notificationHandler != null)
				{
					PageNoRequestingEventArgs eventNotify = new PageNoRequestingEventArgs();
					eventNotify.TotalNoOfPages = totalPages;
					_notificationHandler(this, eventNotify);
					defaultPageToShow = eventNotify.PageNoToShow;
				}
			}
			pageObjectReference = extractor.GetPage(defaultPageToShow);
			PdfDictionary firstPage = null;
			// Only a page that comes back as a dictionary is interpreted; anything else leaves the
			// document without shapes.
			if (pageObjectReference.TypeOfPdfObject == PdfObjectType.Dictionary)
			{
				firstPage = (PdfDictionary)pageObjectReference; InterpretFirstPage(firstPage);
			}
		}
		/// <summary>
		/// Interprets the selected page of a PDF
		/// </summary>
		/// <param name="pageDictionary"></param>
		private void InterpretFirstPage(PdfDictionary pageDictionary)
		{
			// ResolveDictionaryObject follows one level of indirection and returns null when
			// Resources is absent.
			PdfDictionary resourceDictionary = (PdfDictionary)ResolveDictionaryObject(pageDictionary, "Resources");
			MemoryStream stream;
			object content = pageDictionary.ObjectList["Contents"];
			object mediaBox = pageDictionary.ObjectList["MediaBox"];
			PdfObject currentObject;
			// A MediaBox holding a single number scales the point unit, so 2 gives a value of 144;
			// an absent MediaBox gives 72, and any other MediaBox form, such as an array, leaves
			// Units as it was.
			if (mediaBox != null)
			{
				currentObject = ((PdfDictionaryEntry)mediaBox).Value;
				if (currentObject.TypeOfPdfObject == PdfObjectType.Number)
				{
					int newValue = (int)((PdfNumber)currentObject).Value;
					this._document.Units = new Unit(UnitType.Point, 72f * newValue,"FILE_CONV_POINTS_PER_INCH");
				}
			}
			else
			{
				this._document.Units = new Unit(UnitType.Point, 72f,"FILE_CONV_POINTS_PER_INCH");
			}

			// A page without Contents produces no shapes.
			if (content == null)
				return;
			currentObject = ((PdfDictionaryEntry)content).Value;
			if (currentObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
			{
				// An indirect Contents may resolve to a single stream, parsed here, or to an
				// array, which falls through to the array branch below because currentObject is
				// reassigned.
				currentObject = _interpreter.GetIndirectedObject((PdfIndirectReference)currentObject);
				if (currentObject.TypeOfPdfObject == PdfObjectType.Stream)
				{
					stream = ((PdfStreamObject)currentObject).Decode();
					_pageContentInterpreter = new ContentStreamParser(_interpreter, resourceDictionary, _unprocessedTexts, _availableFonts, _unavailableFonts, _show);
					_pageContentInterpreter.SetFontResources(this);
					_pageContentInterpreter.ParseContentStream(this._document.LayerList, stream, 0);
				}
			}
			// Each indirectly referenced stream in the array is decoded and appended to one
			// buffer, so the page is parsed in a single pass; items that are not indirect
			// references to streams are skipped.
			if (currentObject.TypeOfPdfObject == PdfObjectType.Array)
			{
				PdfArray contents = (PdfArray)currentObject;
				stream = null;
				try
				{
					stream = new MemoryStream();
					// Written after each part so an operator at the end of one stream is not
					// joined to the first token of the next.
					byte[] terminatorCharacters = { 0x0A, 0x0B };
					for (int i = 0; i < contents.Items.Count; i++)
					{
						currentObject = contents.Items[i];
						if (currentObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
						{
							currentObject = _interpreter.GetIndirectedObject((PdfIndirectReference)currentObject);
							if (currentObject.TypeOfPdfObject == PdfObjectType.Stream)
							{
								MemoryStream seperateStream = ((PdfStreamObject)currentObject).Decode();
								// GetBuffer can be longer than the data, so only Length bytes are
								// copied.
								stream.Write(seperateStream.GetBuffer(), 0, (int)seperateStream.Length);
								stream.Write(terminatorCharacters, 0, 2);
							}
						}
					}
					_pageContentInterpreter = new ContentStreamParser(_interpreter, resourceDictionary, _unprocessedTexts, _availableFonts, _unavailableFonts, _show);
					_pageContentInterpreter.SetFontResources(this);
					_pageContentInterpreter.ParseContentStream(this._document.LayerList, stream, 0);
				}
				finally
				{
					if (stream != null)
					{
						stream.Close();
					}
				}
			}
		}

		/// <summary>
		/// Returns the value stored under keyName, following one indirect reference, or null when
		/// the key is absent.
		/// </summary>
		public PdfObject ResolveDictionaryObject(PdfDictionary dictionary, string keyName)
		{
			PdfObject resultObject = null;
			object typedObject = dictionary.ObjectList[keyName];
			if (typedObject != null)
			{
				resultObject = ((PdfDictionaryEntry)typedObject).Value;
				if (resultObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
				{
					resultObject = _interpreter.GetIndirectedObject((PdfIndirectReference)resultObject);
				}
			}
			return resultObject;
		}

		public PdfObject ResolveReference(PdfIndirectReference reference)
		{
			PdfObject resultingObject = _interpreter.ReadIndirectObject(reference);
			return resultingObject;
		}
		#endregion
		#endregion

		#region IPSReader Members

		#region IFileReader Members

		/// <summary>
		/// Provides the information about the file having been read
		/// </summary>
		public Ixtador.Conversion.Files.Readers.FileInformation FileInfo
		{
			get { return _fileInformation; }
		}
        

		public void OnAfterPreprocessedData()
		{

		}

		public void OnAfterPostProcessedData()
		{
			// Each unprocessed text has a placeholder shape in the document, found by its text; it
			// is replaced by the parser's group for the same index, or by a default hatch when the
			// helper returns one, so the list must keep the order the parser used.
			for (int i = 0; i < _unprocessedTexts.Count; i++)
			{
                // On cancellation the remaining placeholders stay in place.
                if (_readerContext != null)
                {
                    if (_readerContext.IsCanceled)
                        break;
                }
				IList<CharacterSetting> settings = _unprocessedTexts[i].Characters;
				CompositeIndex index = _document.FindShapeIndex(_unprocessedTexts[i].Text);
				IxtadorGroup group = _pageContentInterpreter.GetTextGroup(i, settings);
				IxtadorHatch hatch = FileConversionUtil.GetDefaultHatchForTextShapes(group, _show);
				if (hatch != null)
                    _document.LayerList[index.LayerIndex].ShapeList[index.ShapeIndex] = hatch;
				else 
				    _document.LayerList[index.LayerIndex].ShapeList[index.ShapeIndex] = group;
			}
		}

		public void ReadFile()
		{
			char[] lineDelimitors = { ' ' };
			int xRefTable;
			object encryptReference = null;
			// ReadRootDictionary reads from wherever InterpretXRefTable left the shared reader, so
			// these calls must stay in this order.
			xRefTable = ReadLastXRefTable();
			_interpreter = new IObjectResolver(_reader);
			_interpreter.InterpretXRefTable(xRefTable);
			_rootDictionary = ReadRootDictionary();
			encryptReference = _rootDictionary.ObjectList["Encrypt"];
			// When the trailer has an Encrypt entry, further dictionaries are read one after
			// another and each Encrypt entry found is passed to the resolver, until a line without
			// '<' ends the loop.
			if (encryptReference != null)
			{
				_interpreter.SetEncryptionInformation(encryptReference);
				PdfDictionary tempRootDictionary = ReadRootDictionary();
				while (tempRootDictionary != null)
				{
                    if (_readerContext != null)
                    {
                        if (_readerContext.IsCanceled)
                            break;
                    }
					encryptReference = tempRootDictionary.ObjectList["Encrypt"];
					if (encryptReference != null)
					{
						_interpreter.SetEncryptionInformation(encryptReference);
					}
					tempRootDictionary = ReadRootDictionary();
				}
			}
            // A canceled read skips page interpretation, so no shapes are added.
            if (_readerContext != null)
            {
                if (!_readerContext.IsCanceled)
                {
                    InterpretObjects();
                }
            }
            else
            {
                InterpretObjects();
            }
        }

		#region Public Properties

 
		#region IPSReader Members

		/// <summary>
		/// Gives information about unprocessed texts
		/// </summary>
		public IList<UnprocessedText> UnprocessedTextList
		{
			get
			{
				return this._unprocessedTexts;
			}

		}
		/// <summary>
		/// Gives information about unavailable fonts
		/// </summary>
		public IList<string> UnavailableFonts
		{
			get { return this._unavailableFonts; }
		}
		/// <summary>
		/// Gives information about available fonts
		/// </summary>
		public IList<string> AvailableFonts
		{
			get
			{
				return _availableFonts;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Raised to ask which page should be shown when the document has more than one page.
		/// </summary>
		public event EventHandler<EventArgs> NotificationRequesting
		{
			add { _notificationHandler += value; }
			remove { _notificationHandler -= value; }
		}

		#endregion

		#region ConvertToShapeDocument
		public void SetErrorInformation(ErrorInformationEventArgs eventArg)
		{
			_errorArgs = eventArg;
		}
		/// <summary>
		/// Sets the Termination Flag
		/// </summary>
		public void SetTerminateReading(bool terminate)
		{
			_terminate = terminate;
		}
		/// <summary>
		/// Sets the Document instance
		/// </summary>
		/// <param name="document"></param>
		public void SetDocument(ShapeDocument document)
		{
			// SetDocument and SetReader must both be called before ReadFile, which uses the
			// document and reader without null checks.
			_document = document;
		}

		public void SetReader(StreamReader reader)
		{
			_reader = reader;
		}
		#endregion
		/// <summary>
		/// Sets reader context for cancellation support
		/// </summary>
		/// <param name="context"></param>
		public void SetReaderAsyncContext(FileReaderAsyncContext context)
		{
			this._readerContext = context;
		}
		#endregion
	}
}
