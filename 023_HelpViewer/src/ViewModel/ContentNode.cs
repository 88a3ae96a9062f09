using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;

namespace HelpViewer.ViewModel
{
    /// <summary>
    /// One entry of a help file's table of contents: its title, the page it links to (none for a
    /// folder) and its child entries. Selecting it in the tree shows its page.
    /// </summary>
    internal class ContentNode : PropertyStoreViewModelBase
    {
        private readonly IList<ContentNode> children = new List<ContentNode>();

        public string Title { get; set; }

        public string Link { get; set; }

        public IList<ContentNode> Children
        {
            get { return children; }
        }

        public HelpContentViewModel HelpContentViewModel { get; set; }

        /// <summary>
        /// Bound to the tree item's selection: selecting the node asks the content view model to
        /// show its page.
        /// </summary>
        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set
            {
                SetToStore(() => IsSelected, value);
                if (value)
                {
                    HelpContentViewModel.ShowHelpPage(this);
                }
            }
        }
    }
}
