/*
 * Holds a named group of sequence-editor shapes. The constructor copies the given shapes into a
 * list the layer owns, and ShapeList hands out that same list, so callers add or remove the
 * layer's shapes through it.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.SequenceEditor
{
    public class SequenceEditorLayer
    {
        private string layerName;
        private List<IxtadorShape> shapeList;

        public SequenceEditorLayer(string layerName, IEnumerable<IxtadorShape> shapeList)
        {
            this.layerName = layerName;
            // A fresh list is built so that later changes to the caller's collection do not reach
            // the layer; a null source makes AddRange throw.
            this.shapeList = new List<IxtadorShape>();
            this.shapeList.AddRange(shapeList);
        }

        public string LayerName
        {
            get { return this.layerName; }
        }

        public IList<IxtadorShape> ShapeList
        {
            get { return this.shapeList; }
        }
    }
}
