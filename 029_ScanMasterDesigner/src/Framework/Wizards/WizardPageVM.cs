using Ixtador.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.Wizards
{
    /// <summary>
    /// One page of a wizard. The wizard (WizardVM) asks the page whether Next, Back and Finish
    /// may run, lets it refuse a move in OnPageNavigating and goes on to its NextPage.
    /// </summary>
    public class WizardPageVM : PropertyStoreViewModelBase
    {
        public string Title
        {
            get => GetFromStore(() => this.Title);
            set => SetToStore(() => this.Title, value);
        }

        /// <summary>
        /// The page Next goes to; null when this page is the last one.
        /// </summary>
        public virtual WizardPageVM NextPage => null;

        protected internal virtual bool CanExecuteNext => NextPage != null;

        protected internal virtual bool CanExecuteBack => true;

        protected internal virtual bool CanExecuteFinish => NextPage == null;

        /// <summary>
        /// Called before the wizard leaves the page through the given button; false keeps it on
        /// the page.
        /// </summary>
        protected internal virtual bool OnPageNavigating(WizardButtonTypes wizardButton)
        {
            return true;
        }

        public virtual void OnActivated()
        {
        }

        public virtual void OnUnitChange(Unit newUnit)
        {
        }
    }
}
