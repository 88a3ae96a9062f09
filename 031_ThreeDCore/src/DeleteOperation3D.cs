namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class DeleteOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Removes the shapes named in the holder through the native engine.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnDelete( DataModel, DataHolder );
        }
        #endregion Method
    }
}
