/*
 * Finds one page of a PDF page tree by walking down from the catalog's Pages node and resolving
 * each kid through the cross-reference table. The constructor creates the root node and reads its
 * Count as the page count. GetPage adds a PageTreeNode to treeNodes for every dictionary it
 * resolves, and stops once the newest node is a page. treeNodes and each node's CurrentKidIndex
 * persist between GetPage calls, so a later walk starts from the state an earlier one left.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal class PageTree
    {
        private List<PageTreeNode> treeNodes;
        private int pageCount;
        private XRefTable xrefTable;

        public int PageCount
        {
            get { return pageCount; }
        }

        public PageTree(PdfDictionary root, XRefTable xrefTable)
        {
            treeNodes = new List<PageTreeNode>();
            this.xrefTable = xrefTable;

            PdfDictionary pagesDictionary = GetDictionary(root, "Pages");
            treeNodes.Add(CreatePageTreeNode(pagesDictionary, null));
            object obj = pagesDictionary.ObjectList["Count"];
            if (obj != null)
            {
                PdfObject count = ((PdfDictionaryNode)obj).Object;
                if (count.TypeOfPdfObject == PdfObjectType.Number)
                    pageCount = (int)((PdfNumber)count).Value;
            }
        }

        /// <summary>
        /// Page numbers are 1-based. If the result is not a dictionary, the cast throws
        /// InvalidCastException; a null result passes through as null.
        /// </summary>
        public PdfDictionary GetPage(int pageNoToLoad)
        {
            return (PdfDictionary)LoadThePage(pageNoToLoad);
        }

        /// <summary>
        /// Each pass compares the remaining page number with the working node's Count. If the
        /// number fits and the node's Kids length equals its Count, the kid at that position is
        /// resolved directly. Otherwise the Count of any subtree passed over is subtracted, and the
        /// next kid in order is taken through CurrentKidIndex.
        /// </summary>
        private PdfObject LoadThePage(int pageNoToLoad)
        {
            PdfObject kid = null;
            PdfObject returnObject = null;

            bool childrenInNode = false;
            bool isNodeToExplore = false;

            PageTreeNode workingParent = treeNodes[0];
            PageTreeNode currentNode = null;
            HashSet<long> visitedKids = new HashSet<long>();

            if (workingParent == null)
                return returnObject;

            // Example: the root has Count 5 and two kids with Count 3 and 2, and page 4 is wanted.
            // Pass 1: the root's 2 kids differ from its Count of 5, so kid 0 (Count 3) is
            // appended. Pass 2: 4 exceeds 3 and that node's 3 kids match its Count, so the number
            // drops to 1, the walk climbs back to the root and appends kid 1 (Count 2). Pass 3: 1
            // fits and 2 kids match, so Kids[0] is resolved and appended as a page because it has
            // no Count. That page is returned.
            do
            {
                if (pageNoToLoad <= workingParent.ChildrenCount)
                {
                    currentNode = workingParent;
                    if (currentNode.Kids.Count == currentNode.ChildrenCount)
                        isNodeToExplore = true;
                }
                else
                {
                    currentNode = workingParent;
                    if (currentNode.Kids.Count == currentNode.ChildrenCount)
                    {
                        pageNoToLoad -= currentNode.ChildrenCount;
                        if (currentNode.ChildrenCount == currentNode.Parent.CurrentKidIndex)
                            currentNode = currentNode.Parent;
                        childrenInNode = true;
                    }
                    else
                    {
                        if (pageNoToLoad > currentNode.ChildrenCount)
                        {
                            pageNoToLoad -= currentNode.ChildrenCount;
                            childrenInNode = true;
                        }
                    }
                }

                if (isNodeToExplore == true)
                {
                    // nodeCount lets the check below tell whether resolving the kid added a node.
                    // If nothing was added and the last node is not a page, the walk cannot
                    // continue and InvalidDataException is thrown.
                    int nodeCount = treeNodes.Count;
                    kid = currentNode.Kids[pageNoToLoad - 1];
                    if (kid.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    {
                        PdfIndirectReference kidRef = (PdfIndirectReference)kid;
                        MarkVisited(visitedKids, kidRef);
                        returnObject = xrefTable.FindAndGetPdfDictionary(kidRef);
                        if (returnObject != null)
                        {
                            if (returnObject.TypeOfPdfObject == PdfObjectType.Dictionary)
                                treeNodes.Add(CreatePageTreeNode((PdfDictionary)returnObject, currentNode));
                        }
                        else
                        {
                            returnObject = kid; // it's a direct page
                            // Marking the last node as a page ends the loop, so the kid reference
                            // itself is returned.
                            treeNodes[treeNodes.Count - 1].PageType = PdfDictionaryType.Page;
                        }
                    }
                    if ((treeNodes.Count == nodeCount) && (treeNodes[nodeCount - 1].PageType != PdfDictionaryType.Page))
                        throw new InvalidDataException("The page tree node could not be resolved.");
                }
                else
                {
                    // After a subtree has been passed over, the walk returns to its parent. The
                    // post-increment below then moves that parent's cursor past the kid it takes.
                    if (childrenInNode)
                    {
                        if (currentNode.Parent != null)
                            currentNode = currentNode.Parent;
                        childrenInNode = false;
                    }
                    kid = currentNode.Kids[currentNode.CurrentKidIndex++];
                    if (kid.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    {
                        PdfIndirectReference kidRef = (PdfIndirectReference)kid;
                        MarkVisited(visitedKids, kidRef);
                        kid = xrefTable.FindAndGetPdfDictionary(kidRef);
                        if (kid.TypeOfPdfObject == PdfObjectType.Dictionary)
                            treeNodes.Add(CreatePageTreeNode((PdfDictionary)kid, currentNode));
                    }
                    if (treeNodes[treeNodes.Count - 1].PageType == PdfDictionaryType.Page)
                        returnObject = kid;
                }
                currentNode = treeNodes[treeNodes.Count - 1];
                workingParent = currentNode;
            }
            while (treeNodes[treeNodes.Count - 1].PageType != PdfDictionaryType.Page);

            return returnObject;
        }

        private static void MarkVisited(HashSet<long> visited, PdfIndirectReference reference)
        {
            // Packs the object number into the upper 32 bits and the generation into the lower 32;
            // the uint cast stops a generation from sign-extending over the number. For example,
            // object 12 with generation 0 gives 51539607552. A key already in the set throws, so
            // kids that loop back cannot be walked forever.
            long key = ((long)reference.Number << 32) | (uint)reference.Generation;
            if (!visited.Add(key))
                throw new InvalidDataException("The page tree refers to the same object more than once.");
        }

        /// <summary>
        /// Returns null when the key is missing or when its value is not an indirect reference; a
        /// dictionary stored directly is not returned.
        /// </summary>
        private PdfDictionary GetDictionary(PdfDictionary parentDictionary, String dictionaryName)
        {
            PdfDictionary dictionary = null;
            object obj = parentDictionary.ObjectList[dictionaryName];
            if (obj != null)
            {
                PdfObject dictObject = ((PdfDictionaryNode)obj).Object;
                if (dictObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    dictionary = xrefTable.FindAndGetPdfDictionary((PdfIndirectReference)dictObject);
            }
            return dictionary;
        }

        /// <summary>
        /// Links the node to its parent. When the dictionary has a Parent entry, that reference is
        /// stored as the parent node's NodeValue. A Count that is missing, not a number or zero
        /// marks the node as a page, and Kids is then not read. Otherwise the Kids array's own list
        /// becomes the node's Kids and is shared rather than copied.
        /// </summary>
        private PageTreeNode CreatePageTreeNode(PdfDictionary dictionaryOfTreeNode, PageTreeNode parentNode)
        {
            PageTreeNode node = new PageTreeNode(xrefTable);
            object obj = null;
            PdfObject objValue = null;
            obj = dictionaryOfTreeNode.ObjectList["Count"];

            node.Parent = parentNode;
            PdfDictionaryNode parentRef = (PdfDictionaryNode)dictionaryOfTreeNode.ObjectList["Parent"];
            if (parentRef != null)
                objValue = parentRef.Object;
            if ((node.Parent != null) && (objValue != null))
                node.Parent.NodeValue = (PdfIndirectReference)objValue;
            if (obj != null)
            {
                objValue = ((PdfDictionaryNode)obj).Object;
                if (objValue.TypeOfPdfObject == PdfObjectType.Number)
                    node.ChildrenCount = (int)((PdfNumber)objValue).Value;
            }
            if (node.ChildrenCount == 0) // there is no children so this must be a page
                node.PageType = PdfDictionaryType.Page;
            else
            {
                obj = dictionaryOfTreeNode.ObjectList["Kids"];
                objValue = ((PdfDictionaryNode)obj).Object;
                if (objValue.TypeOfPdfObject == PdfObjectType.Array)
                    node.Kids = ((PdfArray)objValue).ObjectList;
            }
            return node;
        }
    }
}
