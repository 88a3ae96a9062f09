/*
 * Face orientation operation: hands the model and data holder to native FaceOrient.
 */
namespace ThreeDCore
{
    internal class FaceOrientOperation3D : Operation3D
    {
        public override OperationResult DoOperation()
        {
            return NativeMethods.FaceOrient(DataModel,DataHolder);
        }
    }
}
