/*
 * Joins a column condition to the next; stored as int by Column.
 */
namespace ScanMaster.Data.Automation.Database
{
    public enum CombinerType
    {
        None,
        And,
        Or
    }
}
