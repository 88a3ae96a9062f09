namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class FuseOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Delegates the boolean fuse to the native engine.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnFuse( DataModel, DataHolder );
        }
        #endregion Method
    }
}
