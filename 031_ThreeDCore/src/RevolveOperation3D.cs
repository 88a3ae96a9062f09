/*
 * Revolve operation: hands the model and data holder to native Revolve.
 */
namespace ThreeDCore
{
    internal class RevolveOperation3D : Operation3D
    {
        public override OperationResult DoOperation()
        {
            return NativeMethods.Revolve(DataModel,DataHolder);
        }
    }
}
