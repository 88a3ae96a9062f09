namespace ThreeDCore
{
    /// <summary>
    /// Instance of this class should be acheived using OperationFactory3D
    /// </summary>
    public class EngravingProcess3D : Process3D
    {
        #region Method
        /// <summary>
        /// Runs engraving into the process holder; read the result with EngravedShape.
        /// </summary>
        public override void ExecuteProcess()
        {
            NativeMethods.OnDoEngraving( DataModel, DataHolder );
        }

        // To replace the process dataholder contents with fresh new stuff
        public  void UpdateEngraving()
        {
            NativeMethods.OnUpdateEngraving( DataModel, DataHolder );
        }
        #endregion Method
    }
}
