/*
 * Describes one table column for the query builder: whether it is selected or ordered by, and an
 * optional condition made of an operator, an argument and a combiner. ColumnIsValid decides
 * whether those condition fields fit together. GenerateWhereClause produces output only for a
 * valid column with an operator set, and uses the two private mappers to turn the enums into SQL
 * text. Serialize and Deserialize write and read the eight properties in one fixed order, and
 * Clone and Copy duplicate all eight.
 */
using System.IO;
using ScanMaster.Data;
using System.Globalization;
using System.Reflection;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.Database
{
    [Obfuscation(ApplyToMembers = true, Feature = "renaming")]
    public class Column
    {
        #region Public Properties

        public string ColumnName
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        /// <summary>
        /// Serialize stores this as an int, so saved data holds the numeric value of each
        /// OperatorType member.
        /// </summary>
        public OperatorType Operation
        {
            get;
            set;
        }

        public string ConditionArgument
        {
            get;
            set; 
        }

        public CombinerType Combiner
        {
            get;
            set;
        }

        public string NewArgument
        {
            get;
            set;
        }

        public bool OrderBy
        {
            get;
            set;
        }

        public bool IsNumeric
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Constructors

        public Column()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clone the column.
        /// </summary>
        /// <returns></returns>
        public Column Clone()
        {
            return new Column()
            {
                NewArgument = this.NewArgument,
                ConditionArgument = this.ConditionArgument,
                ColumnName = this.ColumnName,
                Combiner = this.Combiner,
                Operation = this.Operation,
                OrderBy = this.OrderBy,
                Selected = this.Selected,
                IsNumeric=this.IsNumeric
            };
        }

        /// <summary>
        /// Returns false when an operator is set without an argument, or when no operator is set
        /// but an argument or a combiner is. Example: Operation EqualTo with ConditionArgument "5"
        /// is valid; Operation None with Combiner And is invalid; all three unset is valid.
        /// NewArgument, Selected and OrderBy play no part in the check.
        /// </summary>
        public bool ColumnIsValid()
        {
            bool conditionSpecified = (this.Operation != OperatorType.None);
            bool combinerSpecified = (this.Combiner != CombinerType.None);
            bool conditionArgumentPresent = !string.IsNullOrEmpty(this.ConditionArgument);

            if ((conditionSpecified && !conditionArgumentPresent) || (!conditionSpecified && (conditionArgumentPresent || combinerSpecified)))
            {
                return false;
            }
            return true;
        }

        //For Column Combine Clause
        public string[] GenerateWhereClause(string tableName)
        {
            // Returns null for an invalid column and also for a valid one with no operator, so
            // callers must treat null as "no condition".
            if (ColumnIsValid())
            {
                bool conditionSpecified = (this.Operation != OperatorType.None);
                bool combinerSpecified = (this.Combiner != CombinerType.None);
                if (conditionSpecified)
                {
                    // The slots hold, in order, the qualified column, the operator text, the
                    // argument and the combiner text. Slot 3 stays null when no combiner is set.
                    // ColumnName must be non-null here because Contains is called on it.
                    string[] whereClauses = new string[4];
                    // A name with a space is wrapped in brackets. For example, table "Parts" with
                    // column "Part No" gives "Parts.[Part No]", while column "Qty" gives
                    // "Parts.Qty".
                    if (this.ColumnName.Contains(" "))
                    {
                        whereClauses[0] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.[{1}]", tableName, this.ColumnName);
                    }
                    else
                    {
                        whereClauses[0] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", tableName, this.ColumnName);
                    }

                    whereClauses[1] = GenerateExpression(this.Operation);
                    // The argument is passed through exactly as stored, with no quoting or
                    // formatting added.
                    whereClauses[2] = this.ConditionArgument;

                    if (combinerSpecified)
                    {
                        whereClauses[3] = GenerateCombinerType(this.Combiner);
                    }
                    return whereClauses;
                }
            }
            return null;
        }

        #endregion Public Methods

        #region Serialize and Deserialize

        /// <summary>
        /// The field order here must match Deserialize exactly. NewArgument is written before
        /// ConditionArgument, which is not the order the properties are declared in.
        /// </summary>
        internal void Serialize(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, this.ColumnName);
            writer.Write(this.Selected);
            writer.Write((int)this.Operation);
            writer.Write((int)this.Combiner);
            SerializeHelper.SerializeStringAsBytes(writer, this.NewArgument);
            SerializeHelper.SerializeStringAsBytes(writer, this.ConditionArgument);
            writer.Write(this.OrderBy);
            writer.Write(this.IsNumeric);
        }

        /// <summary>
        /// Reads the eight values in the order Serialize wrote them. The enum ints are cast without
        /// range checks, so an out-of-range value is kept and later maps to null in the private
        /// mappers.
        /// </summary>
        internal void Deserialize(BinaryReader reader)
        {
            this.ColumnName = SerializeHelper.DeserializeStringAsBytes(reader);
            this.Selected = reader.ReadBoolean();
            this.Operation = (OperatorType)reader.ReadInt32();
            this.Combiner = (CombinerType)reader.ReadInt32();
            this.NewArgument = SerializeHelper.DeserializeStringAsBytes(reader);
            this.ConditionArgument = SerializeHelper.DeserializeStringAsBytes(reader);
            this.OrderBy = reader.ReadBoolean();
            this.IsNumeric = reader.ReadBoolean();
        }

        #endregion

        /// <summary>
        /// Copy all data from Column 1 to Column 2 object.
        /// </summary>
        /// <param name="column1"></param>
        /// <param name="column2"></param>
        public static void Copy(Column column1, Column column2)
        {
             // Overwrites every property of column2 with the value from column1, so both must be
             // non-null. It copies the same fields as Clone, but into an existing object.
             column2.NewArgument=column1.NewArgument;
             column2.ConditionArgument=column1.ConditionArgument;
             column2.ColumnName=column1.ColumnName;
             column2.Combiner=column1.Combiner;
             column2.Operation=column1.Operation;
             column2.OrderBy=column1.OrderBy;
             column2.Selected=column1.Selected;
             column2.IsNumeric=column1.IsNumeric;
        }

        #region Private Methods

        //Generate where clause string from OperatorType enum.
        private static string GenerateExpression(OperatorType type)
        {
            // None yields an empty string, and any value outside the enum yields null.
            switch (type)
            {
                case OperatorType.None:
                    return string.Empty;

                case OperatorType.EqualTo:
                    return "=";

                case OperatorType.GreaterThan:
                    return ">";

                case OperatorType.GreaterThanOrEqual:
                    return ">=";

                case OperatorType.LessThan:
                    return "<";

                case OperatorType.LessThanOrEqual:
                    return "<=";

                case OperatorType.NotEqual:
                    return "<>";

                case OperatorType.Like:
                    return "LIKE";

                case OperatorType.Between:
                    return "BETWEEN";

                case OperatorType.In:
                    return "IN";

                default:
                    return null;
            }
        }

        //Generate where clause string from CombinerType enum.
        private static string GenerateCombinerType(CombinerType type)
        {
            // None is listed here, but GenerateWhereClause calls this only when a combiner is set,
            // so in that path the result is "AND" or "OR". Values outside the enum yield null.
            switch (type)
            {
                case CombinerType.And:
                    return "AND";

                case CombinerType.None:
                    return string.Empty;

                case CombinerType.Or:
                    return "OR";

                default:
                    return null;
            }
        }

        #endregion Private Methods
    }
}
