using Ixtador.Framework.Algorithms;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// ShapeOperations.
    /// </summary>
    public class EmptyShapeOperator : ShapeOperations
    {
        #region Constructors.
        /// <summary>
        /// Placeholder implementation with no state.
        /// </summary>
        public EmptyShapeOperator()
        { }
        #endregion Constructors.

        #region Methods.

        /// <summary>
        /// Reverse the vertices of a custom shape.
        /// </summary>
        /// <param name="shape">The shape to be reversed.</param>
        public override ReverseCustomShapeDetails ReverseCustomShape(IxtadorShape shape)
        {
            // Reports that no reversal was done and returns no shape.
            return new ReverseCustomShapeDetails(false, null);
        }

        #endregion Methods.
    }
}
