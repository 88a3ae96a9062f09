using A;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.DatabaseConnectivity;
using ScanMaster.Data.Automation.Database;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Undo and redo: a change of a database connectivity object, recorded on 021's undo stack
    // against its editor's id, is undone and redone in place (the 2D editor's own undo command
    // cannot run here: its view models need WPF, and it asks the licence, which refuses).
    public class AutomationUndoTests
    {
        private sealed class Editor : IDatabaseConnectivityEditor
        {
            public DatabaseConnectionAutomationObject DatabaseConnectionAutomationObject { get; } = new DatabaseConnectionAutomationObject { ConnectionString = "before" };

            public int Refreshed { get; private set; }

            public void RefreshValues() { Refreshed++; }
        }

        [Fact]
        public void AConnectionChangeIsUndoneAndRedone()
        {
            var editor = new Editor();
            var connection = editor.DatabaseConnectionAutomationObject;
            using (var stack = new UndoRedoStack())
            {
                int id = stack.RegisterTarget(editor);
                var before = (DatabaseConnectionAutomationObject)connection.Clone();
                ActionToken token = stack.IssueNewToken(id, "Connection");
                connection.ConnectionString = "after";
                connection.AddQuery(new QueryObject { QueryName = "q1" });
                token.AddCommand(new DatabaseConnectivityObjectPropertyChangedCommand(id, connection, before));
                stack.ReturnToken(token);

                stack.Undo();
                Assert.Equal("before", connection.ConnectionString);
                Assert.Empty(connection.Queries);

                stack.Redo();
                Assert.Equal("after", connection.ConnectionString);
                Assert.Equal("q1", Assert.Single(connection.Queries).QueryName);
                Assert.Equal(2, editor.Refreshed);
            }
        }
    }
}
