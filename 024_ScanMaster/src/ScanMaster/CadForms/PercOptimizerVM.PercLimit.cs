namespace ScanMaster.CadForms
{
    public partial class PercOptimizerVM
    {
        /// <summary>
        /// Divides the percussion default resolution into the resolution the dialog starts with.
        /// </summary>
        private float PERCLIMIT
        {
            get { return 1.0f; }
        }
    }
}
