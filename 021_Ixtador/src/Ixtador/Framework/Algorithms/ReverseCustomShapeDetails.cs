using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Contains a pair of information about the reverse feature support and its corresponding reversed shape.
    /// </summary>
    public struct ReverseCustomShapeDetails
    {
        /// <summary>
        /// A struct, so copies are independent; setting a property on a copy does not change the
        /// original.
        /// </summary>
        private bool _handledByCustomShapeReverseProcess;
        private IxtadorShape _reversedShape;

        /// <summary>
        /// Initializes an instance of the <see cref="ReverseCustomShapeDetails"/> object using specified parameters.
        /// </summary>
        /// <param name="handleByCustomShapeReverseProcess">A boolean value that indicates the reverse operation can support the reverse operation.</param>
        /// <param name="reversedShape">A reversed shape of the object.</param>
        public ReverseCustomShapeDetails(
            bool handleByCustomShapeReverseProcess,
            IxtadorShape reversedShape)
        {
            _handledByCustomShapeReverseProcess = handleByCustomShapeReverseProcess;
            _reversedShape = reversedShape;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ReverseCustomShapeDetails"/> object using specified parameters.
        /// </summary>
        /// <param name="handleByCustomShapeReverseProcess">A boolean value that indicates the reverse operation can support the reverse operation.</param>
        public ReverseCustomShapeDetails(bool handleByCustomShapeReverseProcess)
        {
            _handledByCustomShapeReverseProcess = handleByCustomShapeReverseProcess;
            // With this constructor the reversed shape is always null, whichever flag value is
            // passed.
            _reversedShape = null;
        }

        /// <summary>
        /// Returns a reversed shape of the source shape.
        /// </summary>
        public IxtadorShape ReversedShape
        {
            get => _reversedShape;
            set => _reversedShape = value;
        }

        /// <summary>
        /// Returns a boolean value that indicates the reverse operation can handle the shape.
        /// </summary>
        public bool HandleByCustomShapeReverseProcess
        {
            get => _handledByCustomShapeReverseProcess;
            set => _handledByCustomShapeReverseProcess = value;
        }
    }
}
