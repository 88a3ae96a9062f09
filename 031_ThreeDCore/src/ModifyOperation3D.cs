namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class ModifyOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Applies the changes stored in the holder to the shape through the native engine.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnModifyShape( DataModel, DataHolder );
        }
        #endregion Method
    }
}
