namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// Bindable data for a ribbon radio button; the buttons of one GroupName exclude each other.
    /// </summary>
    public class RibbonRadioButtonData : RibbonToggleButtonData
    {
        public RibbonRadioButtonData()
        {
        }

        [PropertyStore("GroupName")]
        public string GroupName { get { return GetFromStore(() => this.GroupName); } set { SetToStore(() => this.GroupName, value); } }
    }
}
