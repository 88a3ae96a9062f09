namespace A
{
    using ScanMaster.Data.Automation.TrayMarking;
    using ScanMasterDesigner.Framework.Extensions;

    /// <summary>
    /// The editor of a tray marking object of the project: the project tree selects it, the
    /// marking reads its object (the tray step writes the tray script), and deleting it removes the
    /// object from the project.
    /// </summary>
    internal sealed class TrayMarkingEditorVM : AutomationObjectVM
    {
        public TrayMarkingEditorVM(TrayMarkingAutomationObject trayMarkingObject, QPJ scanProjectVM)
            : base(trayMarkingObject, scanProjectVM)
        {
            Name = trayMarkingObject.VariableName;
        }

        public TrayMarkingAutomationObject TrayMarkingObject
        {
            get { return (TrayMarkingAutomationObject)AutomationBase; }
        }

        public override YNJ EditorType
        {
            get { return YNJ.E; }
        }

        public override bool CodeViewSelected
        {
            get { return false; }
            set { }
        }

        public override void KC()
        {
        }

        /// <summary>
        /// Asked first (unless the deletion is not to be shown), the object leaves the project and
        /// the editor closes.
        /// </summary>
        public override void LC()
        {
            if (SuppressDeleteMessageShowToUser || MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DoYouWantToDelete, System.Windows.Forms.MessageBoxButtons.YesNo, new object[] { Name }) == System.Windows.Forms.DialogResult.Yes)
            {
                ScanProjectVM.ScanProject.AutomationObjects.Remove(TrayMarkingObject);
                ScanProjectVM.ProjectEditorDirty = true;
                PC();
            }
        }

        /// <summary>
        /// The tray takes no canvas command.
        /// </summary>
        public override bool IC(OWJ command, object parameter)
        {
            return false;
        }

        public override void JC(OWJ command, object parameter)
        {
        }
    }
}
