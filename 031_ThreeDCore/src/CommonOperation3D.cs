namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class CommonOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Hands the model and holder to the native common (intersection) routine; the holder must
        /// be filled before this call.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnCommon( DataModel, DataHolder );
        }
        #endregion Method
    }
}
