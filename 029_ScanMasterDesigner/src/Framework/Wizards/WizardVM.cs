using System;
using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.Wizards
{
    /// <summary>
    /// A wizard over its pages: it starts on the first page, Next goes to the current page's
    /// NextPage (on a last page it raises Completed), Back to the page before it, and Finish raises
    /// Completed.
    /// </summary>
    public class WizardVM : PropertyStoreViewModelBase
    {
        private readonly Stack<WizardPageVM> previousPages = new Stack<WizardPageVM>();

        public WizardVM(WizardPageVM firstPage)
        {
            CurrentPage = firstPage;
            NextCommand = new DelegateCommand(Next, () => CurrentPage.CanExecuteNext);
            BackCommand = new DelegateCommand(Back, () => previousPages.Count > 0 && CurrentPage.CanExecuteBack);
            FinishCommand = new DelegateCommand(Finish, () => CurrentPage.CanExecuteFinish);
        }

        public event EventHandler Completed;

        public WizardPageVM CurrentPage
        {
            get => GetFromStore(() => this.CurrentPage);
            private set => SetToStore(() => this.CurrentPage, value);
        }

        public DelegateCommand NextCommand { get; }

        public DelegateCommand BackCommand { get; }

        public DelegateCommand FinishCommand { get; }

        private void Next()
        {
            if (CurrentPage.OnPageNavigating(WizardButtonTypes.Next))
            {
                WizardPageVM nextPage = CurrentPage.NextPage;
                // A page with no page after it (one that does its work on Next) ends the wizard.
                if (nextPage == null)
                {
                    Completed?.Invoke(this, EventArgs.Empty);
                    return;
                }
                previousPages.Push(CurrentPage);
                CurrentPage = nextPage;
                CurrentPage.OnActivated();
            }
        }

        private void Back()
        {
            if (CurrentPage.OnPageNavigating(WizardButtonTypes.Back))
            {
                CurrentPage = previousPages.Pop();
                CurrentPage.OnActivated();
            }
        }

        private void Finish()
        {
            if (CurrentPage.OnPageNavigating(WizardButtonTypes.Finish))
            {
                Completed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
