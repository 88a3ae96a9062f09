/*
 * Extrude operation: passes the model and data holder to native Extrude.
 */
namespace ThreeDCore
{
    internal class ExtrudeOperation3D : Operation3D
    {
        public override OperationResult DoOperation()
        {
            return NativeMethods.Extrude(DataModel,DataHolder);
        }
    }
}
