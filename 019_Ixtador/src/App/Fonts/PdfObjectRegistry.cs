using System.Collections.Generic;
using System.Collections;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    /// <summary>
    /// Maps each object number to a list of entries, one for each registered generation. A lookup
    /// needs both numbers to match.
    /// </summary>
    internal sealed class PdfObjectRegistry
    {
        private Hashtable _tableCache;

        public PdfObjectRegistry()
            : base()
        {
            _tableCache = new Hashtable();
        }

        /// <summary>
        /// Adds the specified entry.
        /// </summary>
        /// <param name="xrefEntry">The xref entry.</param>
        public void Register(PdfObjectEntry xrefEntry)
        {
            int number;
            number = xrefEntry.Reference.Number;
            object tableEntry;

             // The Hashtable indexer returns null for a missing key, so the first entry for a
             // number creates that number's list.
             tableEntry= this._tableCache[number];

             if (tableEntry == null)
             {
                 //create new list for generation
                 tableEntry = new List<PdfObjectEntry>();
                 // Registering the same number and generation twice keeps both entries; Find
                 // returns the one added first.
                 this._tableCache.Add(number, tableEntry);
             }

             ((List<PdfObjectEntry>)tableEntry).Add(xrefEntry);
        }

        /// <summary>
        /// Gets the pdf object.
        /// </summary>
        /// <param name="pdfRef">Indirect object reference containing the generation and object numbers</param>
        /// <returns>Indirect object information</returns>
        public PdfObject Find(PdfIndirectReference pdfRef)
        {
            PdfObject pdfObj = null;
            int objectNumber=pdfRef.Number;
            object entryList = this._tableCache[objectNumber];
            if (entryList != null)
            {
                List<PdfObjectEntry> generationList = (List<PdfObjectEntry>)entryList;

                for (int i = 0; i < generationList.Count; i++)
                {
                    if (pdfRef.Generation == generationList[i].Reference.Generation)
                    {
                        // The entry's IndirectObject may be null; Find then returns null, as it
                        // does when nothing matches.
                        pdfObj = generationList[i].IndirectObject;
                            break;
                    }
                }
            }

            return pdfObj;
        }

        /// <summary>
        /// True only when a matching entry holds a non-null IndirectObject.
        /// </summary>
        public bool Contains(PdfIndirectReference pdfRef)
        {
            bool isInTable = false;
            object obj = this.Find(pdfRef);

            if (obj != null)
            {
                isInTable = true;
            }

            return isInTable;
        }

    }

    /// <summary>
    /// Holds the reference and information needed to pull an indirect object from a file
    /// </summary>
    internal sealed class PdfObjectEntry
    {
        private PdfIndirectReference _ref;
        private PdfIndirectObject _indirectObj;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfObjectEntry"/> class.
        /// </summary>
        /// <param name="objRef">The indirect object reference.</param>
        /// <param name="indirectObj">The indirect object.</param>
        public PdfObjectEntry(PdfIndirectReference objRef,
            PdfIndirectObject indirectObj)
        {
            _indirectObj = indirectObj;
            _ref = objRef;
        }

        /// <summary>
        /// Gets the specified reference.
        /// </summary>
        /// <value>The reference.</value>
        public PdfIndirectReference Reference
        {
            get
            {
                return _ref;
            }
        }

        /// <summary>
        /// Gets the raw pdf object
        /// </summary>
        /// <value>The indirect object.</value>
        public PdfIndirectObject IndirectObject
        {
            get
            {
                return _indirectObj;
            }
        }
    }
}
