/*
 * Represents one node of a page-tree walk: its parent, its Kids array, the Count it declares, and
 * whether it is a page or a Pages node. CurrentKidIndex counts how many kids PageTree has already
 * taken from this node in order. NodeValue is filled with the reference that a child gives as its
 * Parent.
 */
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal class PageTreeNode
    {
        private PdfDictionaryType pageType;
        private PageTreeNode parent;
        private IList<PdfObject> kids;
        private int childrenCount;
        private PdfIndirectReference nodeValue;
        private int currentKidIndex;
        private XRefTable xrefTable;

        public int ChildrenCount
        {
            get { return childrenCount; }
            set { childrenCount = value; }
        }
        public PdfIndirectReference NodeValue
        {
            get { return nodeValue; }
            set { nodeValue = value; }
        }

        internal PdfDictionaryType PageType
        {
            get { return pageType; }
            set { pageType = value; }
        }

        internal IList<PdfObject> Kids
        {
            get { return kids; }
            set { kids = value; }
        }

        internal PageTreeNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public int CurrentKidIndex
        {
            get { return currentKidIndex; }
            set { currentKidIndex = value; }
        }

        /// <summary>
        /// Nodes start as Pages with an empty kid list, and PageTree switches leaves to Page.
        /// </summary>
        public PageTreeNode(XRefTable xrefTable)
        {
            kids = new List<PdfObject>();
            PageType = PdfDictionaryType.Pages;
            this.xrefTable = xrefTable;
        }
    }
}
