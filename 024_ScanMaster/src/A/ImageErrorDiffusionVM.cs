using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    /// <summary>
    /// The number of gray levels the image error diffusion dialog dithers the selected images to.
    /// </summary>
    internal class ImageErrorDiffusionVM : PropertyStoreViewModelBase
    {
        public int DiffusionValue
        {
            get { return GetFromStore(() => DiffusionValue); }
            set { SetToStore(() => DiffusionValue, value); }
        }
    }
}
