using ScanMaster.Data.Automation.Database;
using WelveVex.ScanDevice.Automation.Database;
using Xunit;

namespace Tests.ScanMasterPart
{
    public class QueryGeneratorTests
    {
        private static SqlQueryTableData Query(StatementType type, Column column)
        {
            var table = new TableData { TableName = "Parts", Selected = true };
            table.Columns.Add(new Column { ColumnName = "Serial", Selected = true });
            table.Columns.Add(column);
            var data = new SqlQueryTableData { StatementType = type };
            data.SelectQueryTableData.Add(table);
            data.DeleteQueryTableData.Add(table);
            return data;
        }

        [Fact]
        public void AutomationQueryIsGeneratedFromTheStoredStatementKind()
        {
            var qty = new Column { ColumnName = "Qty", Operation = OperatorType.EqualTo, ConditionArgument = "5" };

            Assert.True(SqlQueryGenerator.GenerateStatement(Query(StatementType.SelectStatement, qty), out string select));
            Assert.Equal("SELECT [Parts].Serial FROM Parts WHERE Parts.Qty=5", select);
            Assert.True(SqlQueryGenerator.GenerateStatement(Query(StatementType.DeleteStatement, qty), out string delete));
            Assert.Equal("DELETE FROM [Parts]WHERE Parts.Qty=5", delete);
        }

        [Fact]
        public void ConditionWithoutArgumentGivesNoStatement()
        {
            var qty = new Column { ColumnName = "Qty", Operation = OperatorType.GreaterThan };

            Assert.False(SqlQueryGenerator.GenerateStatement(Query(StatementType.SelectStatement, qty), out string statement));
            Assert.Equal(string.Empty, statement);
        }
    }
}
