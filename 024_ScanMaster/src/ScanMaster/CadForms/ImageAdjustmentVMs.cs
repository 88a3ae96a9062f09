using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The contrast the image contrast dialog gives the selected images, starting at the value the
    /// canvas host passes.
    /// </summary>
    internal class ImageContrastVM : PropertyStoreViewModelBase
    {
        public ImageContrastVM(int contrastValue)
        {
            ContrastValue = contrastValue;
        }

        public int ContrastValue
        {
            get { return GetFromStore(() => ContrastValue); }
            set { SetToStore(() => ContrastValue, value); }
        }
    }

    /// <summary>
    /// The brightness the image brightness dialog gives the selected images, starting at the
    /// value the canvas host passes.
    /// </summary>
    internal class ImageBrightnessVM : PropertyStoreViewModelBase
    {
        public ImageBrightnessVM(int brightnessValue)
        {
            BrightnessValue = brightnessValue;
        }

        public int BrightnessValue
        {
            get { return GetFromStore(() => BrightnessValue); }
            set { SetToStore(() => BrightnessValue, value); }
        }
    }
}
