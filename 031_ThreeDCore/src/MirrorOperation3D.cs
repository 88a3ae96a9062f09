namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class MirrorOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Delegates mirroring to the native engine.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnMirror( DataModel, DataHolder );
        }
        #endregion Method
    }
}
