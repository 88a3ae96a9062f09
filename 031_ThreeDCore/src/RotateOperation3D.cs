//System

namespace ThreeDCore
{
    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class RotateOperation3D : Operation3D
    {
        #region Method
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnRotate( DataModel, DataHolder );
        }
        #endregion Method
    }
}
