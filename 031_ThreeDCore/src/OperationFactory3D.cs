/*
 * Turns an Operation3DType value into a new instance of the matching Operation3D subclass. The
 * caller then sets DataModel and DataHolder and calls DoOperation. Each matched type gives a fresh
 * object, and nothing is cached or shared between calls. Any type without a case falls to the
 * default branch and yields null, so callers have to check the result. Fillet, Extrude, Revolve
 * and FaceOrientation map to internal classes, so code outside the assembly obtains them through
 * this method.
 */
namespace ThreeDCore
{
    /// <summary>
    /// Generates operation of specified kind
    /// </summary>
    public sealed class OperationFactory3D
    {
        #region Methods
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so only the static
        /// method is used.
        /// </summary>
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
            // Each case constructs a new object and returns it at once, so the branches never fall
            // through to one another.
            switch ( operation )
            {
                case Operation3DType.Scale:
                    return new ScaleOperation3D();

                case Operation3DType.Move:
                    return new MoveOperation3D();

                case Operation3DType.Rotate:
                    return new RotateOperation3D();

                case Operation3DType.Mirror:
                    return new MirrorOperation3D();

                case Operation3DType.Fillet:
                    return new FilletOperation3D();

                case Operation3DType.Delete:
                    return new DeleteOperation3D();

                case Operation3DType.Fuse:
                    return new FuseOperation3D();

                case Operation3DType.Cut:
                    return new CutOperation3D();

                // Added for Align Creation
                case Operation3DType.Align:
                    return new AlignOperation3D();

                // Added for Modify Shape
                case Operation3DType.Modify:
                    return new ModifyOperation3D();


                // Added for Common Operation
                case Operation3DType.Common:
                    return new CommonOperation3D();


                // Added for Extrude, Revolve, FaceOrientation
                case Operation3DType.Extrude:
                    return new ExtrudeOperation3D();

                case Operation3DType.Revolve:
                    return new RevolveOperation3D();

                case Operation3DType.FaceOrientation:
                    return new FaceOrientOperation3D();

                // Unlisted values end here and the method returns null rather than throwing,
                // unlike ProcessFactory3D, which throws NotImplementedException.
                default:
                    { }
                    break;

            }

            return null;
        }
        #endregion Methods
    }
}
