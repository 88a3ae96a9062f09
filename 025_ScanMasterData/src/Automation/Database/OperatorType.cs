/*
 * Saved as its integer value in Column data, so member order matters.
 */
namespace ScanMaster.Data.Automation.Database
{
    public enum OperatorType
    {
        None,
        EqualTo,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual,
        NotEqual,
        Between,
        Like,
        In
    }
}
