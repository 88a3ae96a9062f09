namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class CutOperation3D : Operation3D
    {
        /// <summary>
        /// Delegates the boolean cut to the native engine.
        /// </summary>
        public override OperationResult DoOperation()
        {
            return NativeMethods.OnCut( DataModel, DataHolder );
        }
    }
}
