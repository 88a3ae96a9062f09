namespace ThreeDCore
{
    /// <summary>
    /// Encapsulates Fillet operation/command
    /// </summary>
    internal class FilletOperation3D : Operation3D
    {
        #region Method

        /// <summary>
        /// To execute Fillet operation
        /// </summary>
        public override OperationResult DoOperation()
        {
            // Fillet data such as edges and radius must already be in the holder.
            return NativeMethods.OnFillet( DataModel, DataHolder );
        }

        #endregion Method
    }
}
