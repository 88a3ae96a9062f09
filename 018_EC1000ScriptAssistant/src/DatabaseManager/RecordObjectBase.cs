/*
 * Contract for one result row, read by column index, by column name, or whole.
 */
namespace DatabaseManager
{
    internal abstract class RecordObjectBase
    {
        public abstract int ObjectID { get; set; }

        public abstract object ReadColumn(object index);

        public abstract object[] ReadAll();
    }
}
