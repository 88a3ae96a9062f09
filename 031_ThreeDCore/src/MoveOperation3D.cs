//System

namespace ThreeDCore
{
    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class MoveOperation3D : Operation3D
    {
        #region Method
        /// <summary>
        /// Delegates moving to the native engine.
        /// </summary>
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnMove( DataModel, DataHolder );
        }
        #endregion Method
    }
}
