//System

namespace ThreeDCore
{
    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class ScaleOperation3D : Operation3D
    {
        #region Method
        public override OperationResult DoOperation( )
        {
            return NativeMethods.OnScale( DataModel, DataHolder );
        }
        #endregion Method
    }
}
