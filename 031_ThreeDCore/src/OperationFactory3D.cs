namespace ThreeDCore
{
    /// <summary>
    /// Generates operation of specified kind
    /// </summary>
    public sealed class OperationFactory3D
    {
        #region Methods
        private OperationFactory3D( )
        {
        }

        /// <summary>
        /// To get specific instance of Operation3D
        /// </summary>
        /// <param name="operation">One of Operation3DType members</param>
        /// <returns>Operation3D</returns>
        public static Operation3D CreateOperation( Operation3DType operation )
        {
            // Each case must match a subclass; types not listed here fall through.
            switch ( operation )
            {
                case Operation3DType.Scale:
                    return (Operation3D)( new ScaleOperation3D() );

                case Operation3DType.Move:
                    return (Operation3D)( new MoveOperation3D() );

                case Operation3DType.Rotate:
                    return (Operation3D)( new RotateOperation3D() );

                case Operation3DType.Mirror:
                    return (Operation3D)( new MirrorOperation3D() );

                case Operation3DType.Fillet:
                    return (Operation3D)( new FilletOperation3D() );

                case Operation3DType.Delete:
                    return (Operation3D)( new DeleteOperation3D() );

                case Operation3DType.Fuse:
                    return (Operation3D)( new FuseOperation3D() );

                case Operation3DType.Cut:
                    return (Operation3D)( new CutOperation3D() );

                // Added for Align Creation
                case Operation3DType.Align:
                    return (Operation3D)( new AlignOperation3D() );

                // Added for Modify Shape
                case Operation3DType.Modify:
                    return (Operation3D)( new ModifyOperation3D() );


                // Added for Common Operation
                case Operation3DType.Common:
                    return (Operation3D)( new CommonOperation3D() );


                // Added for Extrude, Revolve, FaceOrientation
                case Operation3DType.Extrude:
                    return (Operation3D)( new ExtrudeOperation3D() );

                case Operation3DType.Revolve:
                    return (Operation3D)( new RevolveOperation3D() );

                case Operation3DType.FaceOrientation:
                    return (Operation3D)( new FaceOrientOperation3D() );

                // Unlisted types return null rather than throwing, so callers must check the
                // result.
                default:
                    { }
                    break;

            }

            return null;
        }
        #endregion Methods
    }
}
