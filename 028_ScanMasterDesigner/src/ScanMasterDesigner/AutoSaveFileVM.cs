/*
 * Represents one auto-save file for binding, with four string properties held in the base class's
 * property store and three commands that each raise an event carrying FullName. The view model
 * does not open or save anything itself; a subscriber to FileOpenRequested, FileSaveAsRequested or
 * FileDiscardRequested does that work. Discarding is the only action that touches the disk, and it
 * deletes the file before notifying.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using WelveVex.ScanDevice;
using ScanMaster.Data;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner
{
    public class AutoSaveFileVM : PropertyStoreViewModelBase
    {
        public event EventHandler<AutoSaveFileEventArgs> FileOpenRequested;
        public event EventHandler<AutoSaveFileEventArgs> FileSaveAsRequested;
        public event EventHandler<AutoSaveFileEventArgs> FileDiscardRequested;

        public string FullName
        {
            get { return GetFromStore(() => FullName); }
            set { SetToStore(() => FullName, value); }
        }
        public string FileName
        {
            get { return GetFromStore(() => FileName); }
            set { SetToStore(() => FileName, value); }
        }
        public string LastSaved
        {
            get { return GetFromStore(() => LastSaved); }
            set { SetToStore(() => LastSaved, value); }
        }
        public string Size
        {
            get { return GetFromStore(() => Size); }
            set { SetToStore(() => Size, value); }
        }
        /// <summary>
        /// Each get builds a fresh DelegateCommand, so a binding receives a new instance every time
        /// it reads the property.
        /// </summary>
        public DelegateCommand SaveAsCommand
        {
            get { return new DelegateCommand(DoSaveAs); }
        }
        public DelegateCommand DiscardCommand
        {
            get { return new DelegateCommand(DoDiscardCommand); }
        }
        public DelegateCommand OpenCommand
        {
            get { return new DelegateCommand(DoOpenCommand); }
        }

        private void SaveAs()
        {
            // Without a subscriber nothing happens; the Open and Save As events are raised with a
            // null sender.
            if (FileSaveAsRequested != null)
                FileSaveAsRequested(null, new AutoSaveFileEventArgs(FullName));
        }
        private void Discard()
        {
            // The file is deleted only when a discard handler is attached, and the handler runs
            // afterwards, so it receives a path that is already gone; if File.Delete throws, the
            // event is not raised.
            if (FileDiscardRequested != null)
            {
                File.Delete(FullName);
                FileDiscardRequested(this, new AutoSaveFileEventArgs(FullName));
            }
        }
        private void Open()
        {
            if (FileOpenRequested != null)
                FileOpenRequested(null, new AutoSaveFileEventArgs(FullName));
        }
        private void DoSaveAs()
        {
            SaveAs();
        }
        private void DoDiscardCommand()
        {
            Discard();
        }
        private void DoOpenCommand()
        {
            Open();
        }
    }
}
