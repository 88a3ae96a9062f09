using Ixtador.Framework.Algorithms;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// ShapeResourcesImplementation.
    /// </summary>
    public class EmptyShapeResource : ShapeResources
    {
        #region Constructors.

        /// <summary>
        /// Construct an emtpy ShapeResources implementation class instance.
        /// </summary>
        public EmptyShapeResource()
        {
        }

        #endregion Constructors.

        #region Methods.

        /// <summary>
        /// Returns a custom shape's assigned name.
        /// </summary>
        /// <param name="shape">The source Custom shape to be queried for their assigned name.</param>
        /// <returns>The assigned name of the source custom shape.</returns>
        public override string GetCustomShapeName(IxtadorShape shape)
        {
            // Every shape gets an empty name.
            return string.Empty;
        }

        #endregion Methods.
    }
}
