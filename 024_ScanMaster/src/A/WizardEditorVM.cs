/*
 * Hosts a wizard as an editor tab of a scan project. The constructor wraps the start page in a
 * WizardVM and listens for its completion, activation and unit changes go to the wizard's current
 * page, and closing removes the editor from the project's WizardEditorVMCollection. Delete, rename
 * and command execution do nothing.
 */
using System;
using System.Linq.Expressions;
using Ixtador.Framework;
using Xceed.Wpf.AvalonDock;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wizards;

namespace A
{
    [DataTemplateView(typeof(ScanMaster.View.RealMeasurementDocument))]
    internal sealed class WizardEditorVM : EditorVMBase
    {
        public WizardVM Wizard
        {
            get
            {
                return base.GetFromStore<WizardVM>(() => this.Wizard);
            }
            set
            {
                base.SetToStore<WizardVM>(() => this.Wizard, value);
            }
        }
        public override EditorKind EditorType
        {
            get
            {
                return EditorKind.QUJ;
            }
        }

        /// <summary>
        /// Completion of the wizard closes this editor through CloseEditor, so a finished wizard tab removes
        /// itself.
        /// </summary>
        public WizardEditorVM(string name, WizardPageVM page, IScanProjectContext owner)
            : base(owner)
        {
            base.Name = name;
            WizardVM wizard = new WizardVM(page);
            wizard.Completed += new EventHandler(this.OnWizardCompleted);
            this.Wizard = wizard;
        }
        private void OnWizardCompleted(object sender, EventArgs e)
        {
            this.CloseEditor();
        }
        public override void OnActivated()
        {
            // Needs a current page on the wizard; a null one throws.
            this.Wizard.CurrentPage.OnActivated();
        }
        public override void DeleteEditor()
        {
        }
        protected override void RenameEditor()
        {
        }
        /// <summary>
        /// Every command type is reported as available. ExecuteEditorCommand does nothing with it.
        /// </summary>
        public override bool CanExecuteEditorCommand(EditorCommandType type, object arg)
        {
            return true;
        }
        public override void ExecuteEditorCommand(EditorCommandType type, object arg)
        {
        }
        /// <summary>
        /// Always false, and the setter discards assigned values.
        /// </summary>
        public override bool CodeViewSelected
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public override void OnUnitChanged(Unit unit)
        {
            // Passes the unit straight to the current page, which therefore must not be null.
            this.Wizard.CurrentPage.OnUnitChange(unit);
        }
        public override void CloseEditor()
        {
            // The base close runs first, then the editor removes itself. If it is not in the
            // collection, IndexOf gives -1 and RemoveAt throws ArgumentOutOfRangeException; if it
            // appears twice, only the first entry is removed.
            base.CloseEditor();
            int num = base.ScanProjectVM.WizardEditorVMCollection.IndexOf(this);
            base.ScanProjectVM.WizardEditorVMCollection.RemoveAt(num);
        }
    }
}
