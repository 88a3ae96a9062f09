namespace ThreeDCore
{

    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class AlignOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Hands the model and holder to the native align routine.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnAlign( DataModel, DataHolder );
        }
        #endregion Method
    }
}
