/*
 * Looks up indirect objects by reference. A Hashtable maps each object number to a list of nodes
 * that may differ in generation. FindKey picks the list by number, then returns the object of the
 * first node with the same generation, or null.
 */
using System;
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfObjectList
    {
        private Object objectList;

        public PdfObjectList()
        {
            objectList = new System.Collections.Hashtable();
        }

        /// <summary>
        /// A repeated number and generation is appended rather than replaced, so FindKey keeps
        /// returning the first one added.
        /// </summary>
        public void Add(PdfObjectListNode node)
        {
            int hashKey = node.IndirectReference.Number;
            object ht = ((System.Collections.Hashtable)objectList)[hashKey];

            List<PdfObjectListNode> al;
            if (ht == null)
            {
                al = new List<PdfObjectListNode>();
                ((System.Collections.Hashtable)objectList).Add(hashKey, al);
            }
            else
                al = (List<PdfObjectListNode>)ht;
            al.Add(node);
        }
		
        public PdfObject FindKey(PdfIndirectReference keyRef)
        {
            PdfObject ret = null;
            int hashKey = keyRef.Number;
            object al = ((System.Collections.Hashtable)objectList)[hashKey];
            if (al != null)
            {
                List<PdfObjectListNode> node = (List<PdfObjectListNode>)al;
                for (int i = 0; i < node.Count; i++)
                {
                    if (keyRef.Generation == node[i].IndirectReference.Generation)
                    {
                        ret = node[i].Object;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// A node stored with a null object counts as missing.
        /// </summary>
        public Boolean IsKeyExist(PdfIndirectReference keyRef)
        {
            Boolean returnValue = false;
            if (FindKey(keyRef) != null)
                returnValue = true;
            return returnValue;
        }
    }
}
