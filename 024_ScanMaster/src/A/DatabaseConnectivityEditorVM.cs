namespace A
{
    using System.Windows.Forms;
    using ScanMaster.Data.Automation.Database;
    using ScanMaster.View;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

    /// <summary>
    /// The editor of a database connectivity object of the project: its connection is edited in
    /// the database connection dialog (the ODBC connection editor), the marking reads its
    /// object (the database step writes its script), and deleting it removes the object from the
    /// project.
    /// </summary>
    [DataTemplateView(typeof(DatabaseConnectivityEditorView))]
    internal sealed class DatabaseConnectivityEditorVM : AutomationObjectVM, IDatabaseConnectivityEditor
    {
        public DatabaseConnectivityEditorVM(DatabaseConnectionAutomationObject databaseConnectionAutomationObject, TwoDScanProjectEditorVM scanProjectVM)
            : base(databaseConnectionAutomationObject, scanProjectVM)
        {
            Name = databaseConnectionAutomationObject.VariableName;
        }

        public DatabaseConnectionAutomationObject DatabaseConnectionAutomationObject
        {
            get { return (DatabaseConnectionAutomationObject)AutomationBase; }
        }

        public string ConnectionString
        {
            get { return DatabaseConnectionAutomationObject.ConnectionString; }
        }

        public DelegateCommand EditConnectionCommand
        {
            get { return new DelegateCommand(EditConnection); }
        }

        /// <summary>
        /// The provider of the connections the dialog's editor (the ODBC editor OdbcConnectionEditor) builds.
        /// </summary>
        internal const string OdbcProviderName = "System.Data.Odbc";

        /// <summary>
        /// The dialog shows the ODBC connection editor; the connection it gives on OK becomes the
        /// object's.
        /// </summary>
        private void EditConnection()
        {
            using (DatabaseConnectionDialog dialog = new DatabaseConnectionDialog())
            {
                dialog.InvariantProviderName = OdbcProviderName;
                dialog.InvariantProviderText = OdbcProviderName;
                dialog.LoadEditor();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SetConnection(dialog.ConnectionString);
                    ScanProjectVM.ProjectEditorDirty = true;
                    RefreshValues();
                }
            }
        }

        /// <summary>
        /// The object reads the database through the ODBC connection given: its type is the
        /// database connection (not a file) and its provider ODBC's, which the marking's script
        /// hands to the script assistant with the connection.
        /// </summary>
        internal void SetConnection(string connectionString)
        {
            DatabaseConnectionAutomationObject.ConnectionString = connectionString;
            DatabaseConnectionAutomationObject.SelectedDatabaseType = DatabaseType.DatabaseFromOleDBConnection;
            DatabaseConnectionAutomationObject.InvariantProviderName = OdbcProviderName;
        }

        /// <summary>
        /// The object's values changed (an edit, an undo or a redo): the view reads them again.
        /// </summary>
        public void RefreshValues()
        {
            RaisePropertyChanged(() => ConnectionString);
        }

        public override EditorKind EditorType
        {
            get { return EditorKind.G; }
        }

        public override bool CodeViewSelected
        {
            get { return false; }
            set { }
        }

        public override void OnActivated()
        {
        }

        /// <summary>
        /// Asked first (unless the deletion is not to be shown), the object leaves the project and
        /// the editor closes.
        /// </summary>
        public override void DeleteEditor()
        {
            if (SuppressDeleteMessageShowToUser || MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DoYouWantToDelete, MessageBoxButtons.YesNo, new object[] { Name }) == DialogResult.Yes)
            {
                ScanProjectVM.ScanProject.AutomationObjects.Remove(DatabaseConnectionAutomationObject);
                ScanProjectVM.ProjectEditorDirty = true;
                CloseEditor();
            }
        }

        /// <summary>
        /// The connection takes no canvas command.
        /// </summary>
        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            return false;
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
        }
    }
}
