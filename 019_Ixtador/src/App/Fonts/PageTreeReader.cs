/*
 * Locates page dictionaries in a PDF page tree by 1-based page number. The constructor resolves
 * the catalog's page tree root, loads it as the first entry of _pageNodeList and takes the
 * document's page count from the root's Count. GetPage calls FindPage, which trims _pageNodeList
 * back to the root. It then descends, pushing a PageTreeNode for each node it resolves, until the
 * last pushed node is a leaf page. Node dictionaries are resolved only through the IObjectResolver
 * passed in, and a set of visited references ends the lookup with null when a reference repeats.
 */
using System.Collections.Generic;
using System.Linq;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;
using System.Collections;

namespace App.Fonts
{
    internal class PageTreeReader
    {
        private int _docPageCount;
        private IObjectResolver _formatEngine;
        public PageTreeReader(PdfDictionary catalog, IObjectResolver engine)
        {
            _pageNodeList = new List<PageTreeNode>();
            _formatEngine = engine;
            PdfObject obj;

            // Catalog --> Page Tree Root -->root Node
            PdfDictionary rootPageNode = this.FindPdfPageNode(catalog, PdfConstant.PDF_DIRECTORY_KEY_PAGES);
            // This call and the Count lookup below both dereference rootPageNode. The catalog's
            // pages entry must therefore be an indirect reference that resolves to a dictionary,
            // or construction throws.
            _pageNodeList.Add(this.LoadPdfPageNode(rootPageNode, null));
            // A missing or non-numeric Count leaves PageCount at 0; a value such as 12.0 is
            // truncated to 12.
            object countEntry = rootPageNode.ObjectList[PdfConstant.PDF_DIRECTORY_KEY_COUNT];
            if (countEntry != null)
            {
                obj = ((PdfDictionaryEntry)countEntry).CurrentPdfObject;
                if (obj.TypeOfPdfObject == PdfObjectType.Number)
                {
                    this._docPageCount = (int)((PdfNumber)obj).Value;
                }
            }
        }

        public int PageCount
        {
            get
            {
                return this._docPageCount;
            }
        }

        /// <summary>
        /// Returns the pdf dictionary representing the page specified.
        /// </summary>
        public PdfDictionary GetPage(int pageIndex)
        {
            PdfObject obj;
            PdfDictionary page;

            // pageIndex is 1-based and is passed to FindPage unchanged. A null result from
            // FindPage stays null after the cast.
            obj = this.FindPage(pageIndex);
            page = (PdfDictionary)obj;

            return page;
        }

        /// <summary>
        /// Walks the page tree down to the specified page.
        /// </summary>
        private PdfObject FindPage(int page)
        {
            PdfObject obj = null;
            PdfObject pgObj=null;
            PageTreeNode node;
            PageTreeNode parentNode;
            PdfDictionaryType type;
            bool pageCountReached = false;
            bool kidContainsPage = false;
            int kidIndex;
            // Relies on PdfIndirectReference.Equals and GetHashCode, so two references with the
            // same object and generation numbers count as one node. A repeat ends the lookup with
            // null instead of looping on a cyclic tree.
            HashSet<PdfIndirectReference> visitedNodes = new HashSet<PdfIndirectReference>();

            node = this._pageNodeList[0];
            parentNode = null;

            if (node != null)
            {
                // _pageNodeList persists between calls. Dropping everything above the root and
                // resetting the root's cursor makes each lookup start again from the root's first
                // kid.
                while (this._pageNodeList.Count > 1)
                {
                    this._pageNodeList.RemoveAt(this._pageNodeList.Count - 1);
                }
                node.CurrentIndex = 0;

                // Example: the root has Count 5, with kids A (Count 2, two pages) and B (Count 3,
                // three pages), and page 4 is requested. The root's kid count differs from 5, so A
                // is pushed as kid 0. Since 4 exceeds A's Count, page becomes 2 and the scan
                // returns to the root and pushes B as kid 1. B has 3 kids for Count 3, so its kid
                // at index 1 is resolved and the loop ends on that leaf.
                do
                {
                    // When the remaining page number fits in this node's Count and the node has
                    // exactly as many kids as pages, every kid is taken to be a page and the
                    // target is indexed directly.
                    if (page <= node.Count)
                    {
                        parentNode = node;
                        if (parentNode.Kids.Count == parentNode.Count)
                        {
                            pageCountReached = true;
                        }
                    }
                    else
                    {
                        // The target lies beyond this subtree. Its Count is subtracted so that
                        // page becomes relative to the following siblings, and kidContainsPage
                        // tells the scan below to resume from the parent.
                        parentNode = node;
                        if (parentNode.Kids.Count == parentNode.Count)
                        {
                            page -= parentNode.Count;
                            if (parentNode.Parent != null && parentNode.Count == parentNode.Parent.CurrentIndex)
                            {
                                parentNode = parentNode.Parent;
                            }
                            kidContainsPage = true;
                        }
                        else if (page > parentNode.Count)
                        {
                            page -= parentNode.Count;
                            kidContainsPage = true;
                        }

                    }

                    if (pageCountReached)
                    {
                        // Page numbers outside the kid list, including 0 and negatives, give a
                        // null result.
                        if (page < 1 || page > parentNode.Kids.Count)
                        {
                            obj = null;
                            break;
                        }

                        pgObj=parentNode.Kids[page - 1];
                        // Direct objects, null kids and references already visited all end the
                        // lookup with null.
                        if (pgObj == null
                            || pgObj.TypeOfPdfObject != PdfObjectType.IndirectReference
                            || !visitedNodes.Add((PdfIndirectReference)pgObj))
                        {
                            obj = null;
                            break;
                        }

                        if(pgObj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                        {
                            obj = this._formatEngine.GetPageNodeDictionary((PdfIndirectReference)pgObj);

                            // A resolved object that is not a dictionary pushes nothing. The next
                            // pass then sees the same node, retries the same reference and leaves
                            // through the visited check.
                            if (obj != null)
                            {
                                if (obj.TypeOfPdfObject == PdfObjectType.Dictionary)
                                {
                                    this._pageNodeList.Add(
                                        this.LoadPdfPageNode(
                                        (PdfDictionary)obj, 
                                        parentNode));
                                }
                            }
                            else
                            {
                                obj = null;
                                break;
                            }
                        }
                        
                    }
                    else
                    {
                        // Climbs to the parent before taking the next sibling, because the subtree
                        // just pushed did not contain the target.
                        if (kidContainsPage)
                        {
                            if (parentNode.Parent != null)
                                parentNode = parentNode.Parent;
                            kidContainsPage = false;
                        }

                        // The post-increment leaves the parent's cursor pointing at the following
                        // kid in case this one has to be skipped later. Running past the last kid
                        // returns null.
                        kidIndex = parentNode.CurrentIndex++;
                        if (kidIndex < 0 || kidIndex >= parentNode.Kids.Count)
                        {
                            obj = null;
                            break;
                        }

                        pgObj = parentNode.Kids[kidIndex];
                        // A direct kid, or one that does not resolve to a dictionary, pushes no
                        // node, so the next pass works on the previous last node.
                        if (pgObj != null && pgObj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                        {
                            if (!visitedNodes.Add((PdfIndirectReference)pgObj))
                            {
                                obj = null;
                                break;
                            }

                            pgObj = this._formatEngine.GetPageNodeDictionary((PdfIndirectReference)pgObj);
                            if (pgObj != null && pgObj.TypeOfPdfObject == PdfObjectType.Dictionary)
                            {
                                this._pageNodeList.Add(
                                    this.LoadPdfPageNode(
                                    (PdfDictionary)pgObj,
                                    parentNode));
                            }
                        }

                       // obj is only set once a leaf has been pushed, which is also the condition
                       // that ends the loop.
                       if (this._pageNodeList[this._pageNodeList.Count - 1].Type == PdfDictionaryType.Page)
                       {
                            obj = pgObj;
                       }
                    }

                    node = this._pageNodeList[this._pageNodeList.Count - 1];

                    type = this._pageNodeList[this._pageNodeList.Count - 1].Type;
                } while (type != PdfDictionaryType.Page);
            }

            // Null when the number is out of range or when a kid is missing, unresolvable or
            // revisited.
            return obj;
        }

        /// <summary>
        /// Returns the specified child dictionary of the page directory entry
        /// </summary>
        private PdfDictionary FindPdfPageNode(PdfDictionary pageNodeRootDirectory, string key)
        {
            object obj;
            PdfObject directoryEntry;
            PdfDictionary rootPageNode = null;

            // Hashtable returns null for a missing key, so a directory without the entry yields
            // null. A direct dictionary value is not followed either, only an indirect reference.
            obj = pageNodeRootDirectory.ObjectList[key];
            if (obj != null)
            {
                directoryEntry = ((PdfDictionaryEntry)obj).CurrentPdfObject;
                if (directoryEntry.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    rootPageNode = this._formatEngine.GetPageNodeDictionary((PdfIndirectReference)directoryEntry);
                }
            }

            return rootPageNode;
        }

        /// <summary>
        /// Creates a page tree node from the specified page node dictionary.
        /// </summary>
        private PageTreeNode LoadPdfPageNode(PdfDictionary pageNodeDict, PageTreeNode parent)
        {
            PageTreeNode pageNode=new PageTreeNode(this._formatEngine);
            object obj = null;
            PdfObject pdfObj = null;

            obj = pageNodeDict.ObjectList[PdfConstant.PDF_DIRECTORY_KEY_COUNT];

            pageNode.Parent = parent;
            // The child's Parent entry is stored as the parent node's Reference; the cast requires
            // that entry to be an indirect reference.
            PdfDictionaryEntry pdfDictEntry = (PdfDictionaryEntry)pageNodeDict.ObjectList[PdfConstant.PDF_DICTIONARY_KEY_PARENT];
            if (pdfDictEntry != null)
            {
                pdfObj = pdfDictEntry.CurrentPdfObject;
            }

            if (pageNode.Parent != null && pdfObj != null)
            {
                pageNode.Parent.Reference = (PdfIndirectReference)pdfObj;
            }

            if (obj != null)
            {
                pdfObj = ((PdfDictionaryEntry)obj).CurrentPdfObject;
                if (pdfObj.TypeOfPdfObject == PdfObjectType.Number)
                {
                    // Truncated to int; for example, 3.0 becomes 3.
                    pageNode.Count = (int)((PdfNumber)pdfObj).Value;
                }
            }

            // A missing, non-numeric or zero Count marks the node as a leaf page; the dictionary's
            // Type entry is not consulted.
            if (pageNode.Count == 0)
            {
                pageNode.Type = PdfDictionaryType.Page;
            }
            else
            {
                // A node with a non-zero Count must have a Kids entry, because the entry is cast
                // and dereferenced without a null check. Kids then refers to the array's own item
                // list rather than a copy.
                obj = pageNodeDict.ObjectList[PdfConstant.PDF_DIRECTORY_KEY_KIDS];
                pdfObj = ((PdfDictionaryEntry)obj).CurrentPdfObject;

                if (pdfObj.TypeOfPdfObject == PdfObjectType.Array)
                {
                    pageNode.Kids = ((PdfArray)pdfObj).Items;
                }
            }

            return pageNode;
        }

        /// <summary>
        /// Path of nodes from the root to the node last reached. Index 0 is always the root loaded
        /// by the constructor, since FindPage only removes entries above it.
        /// </summary>
        private IList<PageTreeNode> _pageNodeList;
    }
}
