namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System;

    /// <summary>
    /// Bindable data for a user control hosted in the ribbon: the type of its view, made when the
    /// item is shown, and the view model it binds to.
    /// </summary>
    public class RibbonUserControlData : RibbonItemData
    {
        public RibbonUserControlData()
        {
        }

        [PropertyStore("ViewType")]
        public Type ViewType { get { return GetFromStore(() => this.ViewType); } set { SetToStore(() => this.ViewType, value); } }

        [PropertyStore("ViewModel")]
        public object ViewModel { get { return GetFromStore(() => this.ViewModel); } set { SetToStore(() => this.ViewModel, value); } }
    }
}
