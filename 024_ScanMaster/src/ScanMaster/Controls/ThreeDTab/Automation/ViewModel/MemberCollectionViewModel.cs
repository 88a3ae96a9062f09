/*
 * Pairs a display name with a list of class member view models, the shape held by
 * ClassViewModel.MemberCollections.
 */
using System;
using System.Collections.ObjectModel;

using ScanMasterDesigner.Framework.Wpf;

using ScanMaster.Data.Automation.DllAutomation;

namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    internal class MemberCollectionViewModel
    {
        public String Name { get; set; }
        public ObservableCollection<ClassMemberViewModel> MemberCollection { get; set; }
    }
}
