/*
 * Represents one node of a PDF page tree as PageTreeReader walks it: the node's Count, the items
 * of its Kids array, a link to the parent node it was reached from, and a CurrentIndex cursor for
 * the next kid to visit. PageTreeReader.LoadPdfPageNode fills these fields and switches Type to
 * Page when the node's Count is zero.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    internal class PageTreeNode
    {
        private PdfDictionaryType _type;
        private PageTreeNode _parent;
        private System.Collections.Generic.IList<PdfObject> _kids;
        private int _kidsCount;
        private PdfIndirectReference _reference;
        private int _currentIndex;
        private IObjectResolver _formatEngine;

        public PageTreeNode(IObjectResolver engine)
        {
            // Starts with an empty kid list, so a node whose dictionary has no usable Kids array
            // still reports Kids.Count as 0.
            _kids = new List<PdfObject>();
            this.Type = PdfDictionaryType.Pages;
            this._formatEngine = engine;
        }

        /// <summary>
        /// Holds the dictionary's Count truncated to int. FindPage compares it with the requested
        /// page number and with Kids.Count.
        /// </summary>
        public int Count
        {
            get
            {
                return this._kidsCount;
            }
            set
            {
                this._kidsCount = value;
            }
        }

        /// <summary>
        /// LoadPdfPageNode fills this in on the parent from a child's Parent entry, so a node only
        /// gets it once one of its kids has been loaded.
        /// </summary>
        public PdfIndirectReference Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                this._reference = value;
            }
        }

        /// <summary>
        /// Specifies the type of objects being stored.
        /// </summary>
        internal PdfDictionaryType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Holds the list of PDF objects defining the kids of the node.
        /// </summary>
        internal System.Collections.Generic.IList<PdfObject> Kids
        {
            get
            {
                return _kids;
            }

            set
            {
                _kids = value;
            }
        }

        internal PageTreeNode Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// FindPage post-increments this each time it steps to the next kid. FindPage resets it to
        /// 0 only on the root; other nodes start at 0 because they are created anew whenever they
        /// are visited.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                _currentIndex = value;
            }
        }
    }
}
