/*
 * Tool path process: hands the model and data holder to native OnCreateToolPath, returning
 * nothing.
 */
namespace ThreeDCore
{
    internal class ToolPathProcess3D : Process3D
    {
        #region Method

        public override void ExecuteProcess()
        {
            NativeMethods.OnCreateToolPath(DataModel,DataHolder);
        }

        #endregion Method
    }
}
