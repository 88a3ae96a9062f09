// System
using System;

using ThreeDCore;

namespace ThreeDCore
{
    /// <summary>
    /// Generates process of specified kind
    /// </summary>
    public sealed class ProcessFactory3D
    {
        #region Methods

        private ProcessFactory3D()
        {
        }

        /// <summary>
        /// To get specific instance of Process3D
        /// </summary>
        /// <param name="process">One of Process3DType members</param>
        /// <returns>Process3D</returns>
        public static Process3D CreateProcess( Process3DType process )
        {
            // Unlike OperationFactory3D, an unknown type throws instead of returning null.
            switch ( process )
            {
                case Process3DType.Engraving:
                    return new EngravingProcess3D();

                case Process3DType.SurfaceMarking:
                    return new SurfaceMarkingProcess3D();

                case Process3DType.ToolPath:
                    return new ToolPathProcess3D();

                default:
                    {
                    }
                    break;
            }

            throw new NotImplementedException( process.ToString() );
        }

        #endregion Methods
    }
}
