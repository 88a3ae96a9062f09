using Ixtador.Conversion.Files.Readers.PS;
using System.Collections;
using System.Collections.Generic;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    /// <summary>
    /// Represents a dictionary object in a PDF file.
    /// </summary>
    public sealed class PdfDictionary: PdfObject
    {
        private PdfDictionaryType _dictionaryType;
        
        /// <summary>
        /// Keys are the key names as text from PdfName.ToString; values are the entry objects.
        /// </summary>
        Hashtable _dictionaryList;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDictionary"/> class.
        /// </summary>
        /// <param name="dictionaryType">Contains the type to define for the new object.</param>
        public PdfDictionary(PdfDictionaryType dictionaryType)
            : base(Ixtador.Conversion.Files.Readers.PS.PdfObjectType.Dictionary)
        {
                this._dictionaryType = dictionaryType;
                _dictionaryList = new Hashtable();
        }

        /// <summary>
        /// Gets the dictionary type.
        /// </summary>
        /// <value>The type of the dictionary.</value>
        public PdfDictionaryType DictionaryType
        {
            get
            {
                return _dictionaryType;
            }
        }

        /// <summary>
        /// Gets a collection of dictionary name key/dictionary value objects.
        /// </summary>
        /// <value>The hashtable of objects.</value>
        public Hashtable ObjectList
        {
            get
            {
                return _dictionaryList;
            }
        }

        /// <summary>
        /// Creates a directory dictionary.
        /// </summary>
        /// <param name="cData">The raw data to use to populate the dictionary.</param>
        /// <param name="beginIndex">The starting index within the buffer for read operations.</param>
        /// <param name="charLength">The number of characters read.</param>
        /// <returns>An instance of a <see cref="PdfDictionary"/> class.</returns>
        public static PdfDictionary CreateDirectory(char[] cData, int beginIndex, out int charLength)
        {
            
            int charRead;
            // beginIndex points just past "<<". Names and values alternate, and a name that
            // arrives while the current entry has a key but no value becomes that value, as in
            // /Type /Page.
            PdfDictionary dict = new PdfDictionary(PdfDictionaryType.Generic);
            int j = beginIndex;
            PdfDictionaryNode cde = null;
            // true, false and null give no object, but still stand as the value of the key.
            bool valueSkipped = false;

            
            for (; j < cData.Length; j++)
                {
                    char c = cData[j];

                    if (c == ' ')
                        continue;


                    

                    // The first '>' at this level ends the dictionary; a nested dictionary
                    // consumes its own '>>' inside CreateObject.
                    if (c == '>')
                        break;

                    PdfObject obj = PdfObject.CreateObject(cData, j, out charRead);

                    if (obj != null)
                    {
                        j += charRead;
                        if (obj.TypeOfPdfObject == PdfObjectType.Name)
                        {
                            if (cde != null)
                            {
                                // An entry is stored once it has a key and a value, given or
                                // skipped; the next name then starts a fresh entry.
                                if (cde.Name != null && (cde.Object != null || valueSkipped))
                                {
                                    
                                    // Hashtable.Add throws ArgumentException on a duplicate key,
                                    // so a key repeated in the data stops the parse.
                                    dict._dictionaryList.Add(cde.Name.ToString(), cde);
                                    cde = new PdfDictionaryNode();
                                    valueSkipped = false;
                                }
                            }
                            else
                            {
                                cde = new PdfDictionaryNode();
                            }

                            if (cde.Name == null)
                                cde.Name = (PdfName)obj;
                            else
                                cde.Object = obj;
                        }
                        else
                        {
                            // A value needs an open entry, so the data must begin with a key.
                            cde.Object = obj;
                        }
                    }
                    else if (cde != null)
                    {
                        valueSkipped = true;
                    }
                }

            // The last entry has no following name to trigger storing it, so it is added here,
            // with or without a value.
            if (cde != null)
            {
                dict._dictionaryList.Add(cde.Name.ToString(), cde);
            }
            // For "<<>>" at index 0 this gives 1, and CreateObject adds 2 to make 3; the caller's
            // extra step then moves to index 4, past the second '>'.
            charLength = j + 1 - beginIndex;

            return dict;
        }
    }
}
