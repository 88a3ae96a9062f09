using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Shape explode result
    /// </summary>
    public class ShapeExplodeResult
    {
        private List<IxtadorShape> resultShapes;
        private List<IxtadorShape> resultShapesNotMatchingDestinationTypes;

        private List<IxtadorShape> explodedShapes;
        private List<IxtadorShape> nonExplodedShapes;

        /// <summary>
        /// Only code in the same assembly can create this class. All four lists start empty and are
        /// never null.
        /// </summary>
        internal ShapeExplodeResult()        
        {
            this.resultShapes = new List<IxtadorShape>();
            this.resultShapesNotMatchingDestinationTypes = new List<IxtadorShape>();

            this.explodedShapes = new List<IxtadorShape>();
            this.nonExplodedShapes = new List<IxtadorShape>();
        }

        /// <summary>
        /// gets result shapes.
        /// </summary>
        public IList<IxtadorShape> ResultShapes
        {
            get { return this.resultShapes; }
        }

        /// <summary>
        /// gets result shapes that doesnt match destination type.
        /// </summary>
        public IList<IxtadorShape> ResultShapesNotMatchingDestinationTypes
        {
            get { return this.resultShapesNotMatchingDestinationTypes; }
        }

        /// <summary>
        /// gets exploded shapes
        /// </summary>
        public IList<IxtadorShape> ExplodedShapes
        {
            get { return this.explodedShapes; }
        }

        /// <summary>
        /// gets non exploded shapes
        /// </summary>
        public IList<IxtadorShape> NonExplodedShapes
        {
            get { return this.nonExplodedShapes; }
        }

        /// <summary>
        /// The names the explode methods give these lists: the pieces go to the result shapes,
        /// shapes kept whole to the non-exploded shapes, and unexploded shapes that still count
        /// as results to the result shapes that do not match the destination types.
        /// </summary>
        internal IList<IxtadorShape> Explosions { get { return this.resultShapes; } }
        internal IList<IxtadorShape> Shapes { get { return this.resultShapes; } }
        internal IList<IxtadorShape> Swath { get { return this.resultShapes; } }
        internal IList<IxtadorShape> Boxes { get { return this.nonExplodedShapes; } }
        internal IList<IxtadorShape> MovingOnly { get { return this.nonExplodedShapes; } }
        internal IList<IxtadorShape> AllShapes { get { return this.nonExplodedShapes; } }
        internal IList<IxtadorShape> Centrelines { get { return this.resultShapesNotMatchingDestinationTypes; } }
    }
}
