/*
 * Loads a CHM table of contents into a ContentNode tree, optionally narrows it to the subtree
 * found at a title path, and points nodes back at this view model so that a chosen node can open
 * its page. ShowHelpPage reuses one editor: it creates and registers that editor on first use and
 * forgets it when the editor reports that it is closing.
 */
using System;
using System.Collections.Generic;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace HelpViewer.ViewModel
{
    internal class HelpContentViewModel : IView
    {
        /// <summary>
        /// Holds either the whole top-level list or the children of the node found at
        /// contentRootPath, as chosen by the constructor.
        /// </summary>
        public IList<ContentNode> NodeCollection => nodeCollection;

        private IList<ContentNode> nodeCollection;
        private HelpViewProjectTypeManager helpViewProjectTypeManager;
        /// <summary>
        /// Null before the first page is shown and again after the editor closes, so the next page
        /// then opens a new editor.
        /// </summary>
        private HelpViewEditorControlVM helpViewEditorControlVM;

        /// <summary>
        /// Matches one title per level with a case-sensitive ordinal compare and descends into the
        /// first match's children. For example, path ["A","B"] returns child "B" under top-level
        /// "A", and any level without a match gives null. An empty path throws at index 0.
        /// </summary>
        private ContentNode FindChildNode(IList<ContentNode> nodeCollection, string[] contentRootPath, int index)
        {
            var nodeTitle = contentRootPath[index];

            foreach (var contentNode in nodeCollection)
            {
                if (String.Compare(contentNode.Title, nodeTitle, StringComparison.Ordinal) == 0)
                {
                    if (index == contentRootPath.Length - 1)
                    {
                        return contentNode;
                    }

                    return FindChildNode(contentNode.Children, contentRootPath, index + 1);
                }
            }

            return null;
        }

        public HelpContentViewModel(HelpViewProjectTypeManager helpViewProjectTypeManager, string chmFilePath, string[] contentRootPath)
        {
            this.helpViewProjectTypeManager = helpViewProjectTypeManager;
            nodeCollection = ChmContentReader.Read(chmFilePath);

            ContentNode contentNode = FindChildNode(nodeCollection, contentRootPath, 0);
            if (contentNode != null)
            {
                // Only the descendants of the found node get the back reference, because the node
                // itself is replaced by its children and never shown.
                SetUpContentNodeProperties(contentNode);
                nodeCollection = contentNode.Children;
            }
            else
            {
                SetUpContentNodeProperties(nodeCollection);
            }
        }

        /// <summary>
        /// Sets the back reference on every node in the list and on all of their descendants.
        /// </summary>
        private void SetUpContentNodeProperties(IList<ContentNode> nodes)
        {
            foreach (var node in nodes)
            {
                foreach (var contentNode in node.Children)
                {
                    if (contentNode.Children.Count > 0)
                    {
                        SetUpContentNodeProperties(contentNode);
                    }
                    contentNode.HelpContentViewModel = this;
                }
                node.HelpContentViewModel = this;
            }
        }

        /// <summary>
        /// Covers every descendant of rootNode but leaves rootNode itself unset.
        /// </summary>
        private void SetUpContentNodeProperties(ContentNode rootNode)
        {
            foreach (var contentNode in rootNode.Children)
            {
                if (contentNode.Children.Count > 0)
                {
                    SetUpContentNodeProperties(contentNode);
                }
                contentNode.HelpContentViewModel = this;
            }
        }

        public void ShowHelpPage(ContentNode contentNode)
        {
            // A node with a null or empty Link does nothing. Otherwise the one editor's Link and
            // title are updated and it is made the active editor.
            if(!String.IsNullOrEmpty(contentNode.Link))
            {
                if(helpViewEditorControlVM == null)
                {
                    helpViewEditorControlVM = new HelpViewEditorControlVM(helpViewProjectTypeManager, this);
                    helpViewEditorControlVM.EditorClosing += helpViewEditorControlVM_EditorClosing;
                    helpViewProjectTypeManager.ApplicationService.ProjectEditorManager.AddNewProjectEditor(helpViewEditorControlVM);
                }
                helpViewEditorControlVM.Link = contentNode.Link;
                helpViewEditorControlVM.ProjectName = contentNode.Title;
                helpViewProjectTypeManager.ApplicationService.ProjectEditorManager.ActiveProjectEditor = helpViewEditorControlVM;
            }
        }

        private void helpViewEditorControlVM_EditorClosing(object sender, EventArgs e)
        {
            helpViewEditorControlVM = null;
        }

        #region IView Members

        public System.Windows.DataTemplate Template
        {
            get
            {
                // Each read creates a new template whose visual tree is a HelpContentTreeView.
                var template = new System.Windows.DataTemplate();
                var factory = new System.Windows.FrameworkElementFactory(typeof(HelpViewer.View.HelpContentTreeView));
                template.VisualTree = factory;

                return template;
            }
        }

        public object ViewModel
        {
            get
            {
                return this;
            }
        }        

        #endregion
    }
}
