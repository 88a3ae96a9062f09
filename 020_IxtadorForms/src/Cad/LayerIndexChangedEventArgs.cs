/*
 * Event data describing a layer that moved from one index to another. All three values can be
 * given at construction or set afterward.
 */
namespace Ixtador.Forms.Cad
{
    using System;
    using Ixtador.Framework.Shapes;

    public class LayerIndexChangedEventArgs : EventArgs
    {
        private int beforeIndex;
        private int afterIndex;
        private IxtadorLayer layer;

        /// <summary>
        /// Leaves Layer null and both indexes at 0, which is also a real index, so the indexes
        /// alone cannot show whether they were ever set.
        /// </summary>
        public LayerIndexChangedEventArgs() { }

        public LayerIndexChangedEventArgs(
            IxtadorLayer layer, int beforeIndex, int afterIndex)
        {
            this.layer = layer;
            this.beforeIndex = beforeIndex;
            this.afterIndex = afterIndex;
        }

        public int BeforeIndex
        {
            get { return beforeIndex; }
            set { beforeIndex = value; }
        }
        public int AfterIndex
        {
            get { return afterIndex; }
            set { afterIndex = value; }
        }
        public IxtadorLayer Layer
        {
            get { return layer; }
            set { layer = value; }
        }
    }
}
