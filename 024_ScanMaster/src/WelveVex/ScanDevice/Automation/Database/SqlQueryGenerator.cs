using System;
using System.Collections.Generic;
using System.Globalization;
using ScanMaster.Data.Automation.Database;

namespace WelveVex.ScanDevice.Automation.Database
{
    /// <summary>
    ///  Classed used to generate an sql statement from Table Columns
    /// </summary>
    internal static class SqlQueryGenerator
    {
        /// <summary>
        ///  method used to generate the full string for the sql statement we wish to execute.
        /// </summary>
        /// <param name="sqlQueryTableData"> class containing the table & columns we wish to generate a statement for.</param>
        /// <param name="sqlStatement">out param . object that will store the generated sql statement</param>
        /// <returns> retun true if successful in generating, false otherwise</returns>
        public static bool GenerateStatement(SqlQueryTableData sqlQueryTableData,
            out string sqlStatement)
        {
            // Declared outside the try so the catch can log it; it is still the default value if
            // reading StatementType throws, for example on a null argument.
            StatementType sqlStatementType = default(StatementType);

            //Initialise the Output value
            sqlStatement = string.Empty;

            try
            {
                //Get the type of sql statement we need to generate
                sqlStatementType = sqlQueryTableData.StatementType;

                switch (sqlStatementType)
                {
                    case StatementType.Select:
                        {
                            return GenerateSelectStatement(sqlQueryTableData, out sqlStatement);
                        }

                    case StatementType.Insert:
                        {
                            return GenerateInsertStatement(sqlQueryTableData, out sqlStatement);
                        }

                    case StatementType.Update:
                        {
                            return GenerateUpdateStatement(sqlQueryTableData, out sqlStatement);
                        }

                    case StatementType.Delete:
                        {
                            return GenerateDeleteStatement(sqlQueryTableData, out sqlStatement);
                        }
                    default:
                        {
                            // An unrecognised statement type gives false with an empty statement
                            // and nothing logged.
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                // The out parameter aliases this variable, so when a generator fails its partial
                // text is visible here. The exception is logged once inside that generator and
                // again here before rethrowing.
                Log.Error(ex, sqlQueryTableData, sqlStatement, sqlStatementType);
                throw;
            }
        }

        /// <summary>
        ///  Method used to generate a delete sql statements .
        /// </summary>
        /// <param name="sqlQueryTableData"> The table data that we wish to generate a delete statement for</param>
        /// <param name="sqlStatement"> The sql statement we generated</param>
        /// <returns> returns true if sucecssful, false otherwise</returns>
        private static bool GenerateDeleteStatement(SqlQueryTableData sqlQueryTableData,
            out string sqlStatement)
        {
            //Intialise the out param
            sqlStatement = string.Empty;

            // Only the first selected table produces a statement. The method returns inside the
            // loop, so later tables are never visited. It returns false when no table is selected.
            try
            {
                //Iterate through the tables in the query table data, and generate statements 
                foreach (var tableData in sqlQueryTableData.DeleteQueryTableData)
                {
                    //Only generate delete for a selected table
                    if (!tableData.Selected)
                    {
                        continue;
                    }

                    //Append the Delete statement onto the result string
                    sqlStatement = string.Format(CultureInfo.InvariantCulture, @"DELETE FROM [{0}]", tableData.TableName);

                    //Initalise Where Clause List
                    List<string[]> whereClausesSqlStatementList = new List<string[]>();

                    //Iterate the table columns
                    foreach (var column in tableData.Columns)
                    {
                        //Check the Column is Valid
                        if (!column.ColumnIsValid())
                        {
                            // The table's DELETE text is already assigned at this point, so
                            // callers must go by the return value, not by whether the statement is
                            // empty.
                            return false;
                        }

                        //Generate the where clause for the table
                        string[] where = column.GenerateWhereClause(tableData.TableName);

                        //Log the Where Clause info String
                        if (where != null)
                        {
                            // A null result means the column is not used as a filter. If no column
                            // adds an entry, the statement gets no WHERE clause and so applies to
                            // every row of the table.
                            whereClausesSqlStatementList.Add(where);
                        }
                    }

                    //Validate all the where clause columns have a value assignment
                    for (int i = 0; i < whereClausesSqlStatementList.Count; i++)
                    {
                        string[] whereColumn = whereClausesSqlStatementList[i];

                        //The last where clause is not checked, as its trailing part is cleared
                        if (i != whereClausesSqlStatementList.Count - 1)
                        {
                            // Index 3 joins an entry to the next one, so every entry except the
                            // last must have it. With three entries, entries 0 and 1 need a
                            // non-empty index 3; entry 2's is blanked below.
                            if (string.IsNullOrEmpty(whereColumn[3]))
                            {
                                return false;
                            }
                        }
                    }

                    //Iterate Column Selections and generate the where clause 
                    if (whereClausesSqlStatementList.Count > 0)
                    {
                        //Append the Value on 
                        sqlStatement += @"WHERE ";

                        //Iterate whereclasuse list and append onto the result string
                        for (int i = 0; i < whereClausesSqlStatementList.Count; i++)
                        {
                            //Get the where clause
                            string[] whereColumn = whereClausesSqlStatementList[i];

                            //The last where clause has no trailing part, so clear it
                            if (i == whereClausesSqlStatementList.Count - 1)
                            {
                                // This overwrites index 3 in the array returned by
                                // GenerateWhereClause, so the array leaves this method changed.
                                whereColumn[3] = string.Empty;
                            }

                            //Append the result to the sql result
                            sqlStatement += string.Format(CultureInfo.InvariantCulture, @"{0}{1}{2}{3}", whereColumn[0],
                                whereColumn[1], whereColumn[2], whereColumn[3]);
                        }
                    }

                    //Return true if we have generated a delete statement
                    return true;
                }

                //Return false if we haven't generated a delete statement
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, sqlQueryTableData, sqlStatement);
                throw;
            }
        }

        /// <summary>
        ///  Method used to generate an update sql statement.
        /// </summary>
        /// <param name="sqlQueryTableData"> The table data we wish to generate the sql statement for</param>
        /// <param name="sqlStatement"> The resulting sql statement</param>
        /// <returns> Returns true if we are able to generate an update statement, false otherwise</returns>
        private static bool GenerateUpdateStatement(SqlQueryTableData sqlQueryTableData,
            out string sqlStatement)
        {
            //Intialise the out param
            sqlStatement = string.Empty;

            // As with delete, only the first selected table produces a statement. It returns false
            // when no table is selected.
            try
            {
                //Iterate through the tables in the query table data, and generate statements 
                foreach (var tableData in sqlQueryTableData.UpdateQueryTableData)
                {
                    //Make sure we have a table selected
                    if (!tableData.Selected)
                    {
                        continue;
                    }

                    //Build Update statement
                    sqlStatement = string.Format(CultureInfo.InvariantCulture, @"UPDATE [{0}]", tableData.TableName);

                    //Initalise Where Clause list for columsn that will be filtered against, and the Columns that will be updated in the table
                    var whereClausesSqlStatementList = new List<string[]>();
                    // Holds one "[Column]=Argument" entry per selected column. NewArgument is used
                    // as-is, so any quoting it needs must already be in it.
                    var updateColumsSqlStatementList = new List<string>();

                    //Iterate the table columns, extract the column filters for the where clause and the columsn that will be updated in the table
                    foreach (var column in tableData.Columns)
                    {
                        //Check the Column is Valid
                        if (!column.ColumnIsValid())
                        {
                            // The UPDATE text is already assigned, so a false result can leave a
                            // partial statement in the out value.
                            return false;
                        }

                        //Generate the where clause for the table
                        string[] whereClauseInfoString = column.GenerateWhereClause(tableData.TableName);

                        //Log the Where Clause info String
                        if (whereClauseInfoString != null)
                        {
                            // A column can add a filter entry here and also a SET entry below,
                            // whether or not it is selected.
                            whereClausesSqlStatementList.Add(whereClauseInfoString);
                        }

                        //Index one will hold the updated colums, so log them
                        if (column.Selected)
                        {
                            //An Update statement should have a column selection saying which colums to update
                            if (!string.IsNullOrEmpty(column.NewArgument))
                            {
                                //Create the Update SetQuery for this column 
                                updateColumsSqlStatementList.Add(string.Format(CultureInfo.InvariantCulture, @"[{0}]={1}",
                                    column.ColumnName, column.NewArgument));
                            }
                            else
                            {
                                //This column hasn't populated the new column data that will replace whats in the database field
                                return false;
                            }
                        }
                    }

                    //Validate all the where clause columns have a value assignment
                    for (int i = 0; i < whereClausesSqlStatementList.Count; i++)
                    {
                        string[] whereColumn = whereClausesSqlStatementList[i];

                        //The last where clause is not checked, as its trailing part is cleared
                        if (i != whereClausesSqlStatementList.Count - 1)
                        {
                            if (string.IsNullOrEmpty(whereColumn[3]))
                            {
                                // Same rule as the other generators: only the last entry may have
                                // an empty index 3.
                                return false;
                            }
                        }
                    }

                    //Iterate Updated Column Selections and generate the SetQuery
                    if (updateColumsSqlStatementList.Count > 0)
                    {
                        //Append the sets 
                        sqlStatement += @" SET ";

                        //Iterate through the set column list and append the elements to the string 
                        for (int i = 0; i < updateColumsSqlStatementList.Count; i++)
                        {
                            // For columns A and B with arguments 1 and 2, this produces " SET
                            // [A]=1,[B]=2 ", and the trailing space separates it from WHERE.
                            sqlStatement = sqlStatement + updateColumsSqlStatementList[i];

                            //Append a comma onto the value unless its the last element
                            if (i != updateColumsSqlStatementList.Count - 1)
                            {
                                sqlStatement = sqlStatement + @",";
                            }
                            else
                            {
                                //Append whitespace to indicate the column chagne instruction has ended
                                sqlStatement = sqlStatement + @" ";
                            }
                        }
                    }
                    else
                    {
                        // An update needs at least one selected column with a new argument.
                        // Filters alone give false, even though the UPDATE text is already
                        // assigned.
                        return false;
                    }


                    //Iterate Column Selections and generate the where clause - Generated last because there will be user update column data
                    if (whereClausesSqlStatementList.Count > 0)
                    {
                        //Append the Value on 
                        sqlStatement += @"WHERE ";

                        //Iterate whereclasuse list and append onto the result string
                        for (int i = 0; i < whereClausesSqlStatementList.Count; i++)
                        {
                            //Get the where clause
                            string[] whereColumn = whereClausesSqlStatementList[i];

                            //The last where clause has no trailing part, so clear it
                            if (i == whereClausesSqlStatementList.Count - 1)
                            {
                                // Overwrites the trailing part in the returned array itself.
                                whereColumn[3] = string.Empty;
                            }

                            //Append the result to the sql result
                            sqlStatement += string.Format(CultureInfo.InvariantCulture, @"{0}{1}{2}{3}", whereColumn[0],
                                whereColumn[1], whereColumn[2], whereColumn[3]);
                        }
                    }

                    //Return true if we have generated a statement
                    return true;
                }

                //Return false if we didn't generate a statement
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, sqlQueryTableData, sqlStatement);
                throw;
            }
        }

        /// <summary>
        ///  Method used to generate an sql insert statement
        /// </summary>
        /// <param name="sqlQueryTableData"> The columns selections used to generate the statement</param>
        /// <param name="sqlStatement"> The sql statement generated</param>
        /// <returns> Returns true/false when statement is generated depending on result</returns>
        private static bool GenerateInsertStatement(SqlQueryTableData sqlQueryTableData,
            out string sqlStatement)
        {
            // These lists are filled from every table in InsertQueryTableData, not only from the
            // selected one.
            List<string> tableNames = new List<string>();
            List<string> columnNames = new List<string>();
            List<string> columnArguments = new List<string>();

            //Initalise the sql statement output value
            sqlStatement = string.Empty;

            try
            {
                //Iterate all the possible columns in all the tables
                foreach (TableData tableData in sqlQueryTableData.InsertQueryTableData)
                {
                    //Log the table name for the select operation only once as this will be part of the insert statement
                    if (tableData.Selected)
                    {
                        // The table name is not bracketed here, unlike in the delete and update
                        // statements.
                        tableNames.Add(string.Format(CultureInfo.InvariantCulture, @"{0}", tableData.TableName));
                    }

                    // Columns are read from every table, selected or not. A selected column under
                    // an unselected table is still added, and an invalid column anywhere makes the
                    // whole insert return false.
                    foreach (Column column in tableData.Columns)
                    {
                        //Verify all the information is valid
                        if (!column.ColumnIsValid())
                        {
                            //Pass the message to the user
                            return false;
                        }

                        //Cycle though column, and build significance columns
                        if (column.Selected)
                        {
                            //Columns selected to be part of the select operation must provide a new argument for it
                            if (!string.IsNullOrEmpty(column.NewArgument))
                            {
                                //A column name holding a space has to be wrapped in brackets, where other columns don't need them
                                if (column.ColumnName.Contains(@" "))
                                {
                                    //Append the bracketed column name
                                    columnNames.Add(string.Format(CultureInfo.InvariantCulture, @"[{0}]", column.ColumnName));
                                }
                                else
                                {
                                    //Append the plain column name
                                    columnNames.Add(string.Format(CultureInfo.InvariantCulture, @"{0}", column.ColumnName));
                                }

                                //Append the Argument to the argument list
                                columnArguments.Add(column.NewArgument);
                            }
                            else
                            {
                                //Pass the message to the user
                                return false;
                            }
                        }
                    }
                }

                //Validate all Fields are populated properly
                if ((tableNames.Count == 1) && (columnNames.Count > 0))
                {
                    //Insert into [tableName]
                    if (columnNames.Count > 0)
                    {
                        // Reached only when exactly one table is selected. Two or more selected
                        // tables give false even if the columns are valid.
                        sqlStatement = string.Format(CultureInfo.InvariantCulture, @"INSERT INTO {0}", tableNames[0]);

                        //Generate Colum names string
                        string columnStatement = @"(";

                        // For columns A and "B C" with arguments 1 and 2, the result is "INSERT
                        // INTO T(A,[B C] )VALUES(1,2 )".
                        for (int i = 0; i < columnNames.Count; i++)
                        {
                            columnStatement += columnNames[i];

                            //Append comma if not last element
                            if (i != columnNames.Count - 1)
                            {
                                columnStatement += @",";
                            }
                            else
                            {
                                //Append whitespace after the last element
                                columnStatement += @" ";
                            }
                        }

                        //final brackets
                        columnStatement += @")";

                        //Generate the Columnns argument list
                        string valuesStatement = @"(";

                        // Has the same count as columnNames, because a name and its argument are
                        // always added together.
                        for (int i = 0; i < columnArguments.Count; i++)
                        {
                            valuesStatement += columnArguments[i];

                            //Append comma if not last element
                            if (i != columnArguments.Count - 1)
                            {
                                valuesStatement += @",";
                            }
                            else
                            {
                                //Append whitespace after the last element
                                valuesStatement += @" ";
                            }
                        }

                        //final brackets
                        valuesStatement += @")";

                        //Append the Columns and the values statements
                        sqlStatement += string.Format(CultureInfo.InvariantCulture, @"{0}VALUES{1}", columnStatement, valuesStatement);

                        //Return true as we succeeded in Generating the insert statement
                        return true;
                    }
                }

                // Reached when no table or more than one table is selected, or when no column is
                // selected with an argument.
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, sqlQueryTableData, sqlStatement, tableNames, columnNames, columnArguments);
                throw;
            }
        }

        /// <summary>
        ///  Method used to geenrate an sql SELECT statement
        /// </summary>
        /// <param name="sqlQueryTableData"> The column selections used to generate the statement</param>
        /// <param name="sqlStatement"> the sql statement generated</param>
        /// <returns> returns true/false when statement is generated depending on result .</returns>
        private static bool GenerateSelectStatement(SqlQueryTableData sqlQueryTableData,
            out string sqlStatement)
        {
            // Table names are kept in the order first seen, with no duplicates, and drive the FROM
            // list.
            List<string> tableNames = new List<string>();
            List<string> columnNames = new List<string>();
            List<string[]> whereClausesSqlStatementList = new List<string[]>();

            //Initalise the sql statement output value
            sqlStatement = string.Empty;

            try
            {
                //Iterate all the possible columns in all the tables
                foreach (TableData tableData in sqlQueryTableData.SelectQueryTableData)
                {
                    // Every table is scanned, and a table appears in FROM only if it supplies a
                    // filter entry or a selected column.
                    foreach (Column column in tableData.Columns)
                    {
                        //Verify all the information is valid
                        if (!column.ColumnIsValid())
                        {
                            //Pass the message to the user
                            return false;
                        }

                        //Log the ColumnInfo if its not null
                        string[] whereColumn = column.GenerateWhereClause(tableData.TableName);
                        // A filter entry also brings its table into FROM, even when none of that
                        // table's columns are selected.
                        if (whereColumn != null)
                        {
                            //Add the Where Clause to the Where Clause List
                            whereClausesSqlStatementList.Add(whereColumn);

                            //Log the table name for the select operation
                            string tableName = string.Format(CultureInfo.InvariantCulture, @"{0}", tableData.TableName);
                          
                            // Names are compared as exact strings, so names that differ only in
                            // case are both added.
                            if (!tableNames.Contains(tableName))
                            {
                                tableNames.Add(tableName);
                            }
                        }

                        //Cycle though column, and build Select columns
                        if (column.Selected)
                        {
                            //A column name holding a space has to be wrapped in brackets, where other columns don't need them
                            if (column.ColumnName.Contains(@" "))
                            {
                                //Append the bracketed column name
                                columnNames.Add(string.Format(CultureInfo.InvariantCulture, @"[{0}].[{1}]", tableData.TableName,
                                    column.ColumnName));
                            }
                            else
                            {
                                //Append the plain column name
                                columnNames.Add(string.Format(CultureInfo.InvariantCulture, @"[{0}].{1}", tableData.TableName,
                                    column.ColumnName));
                            }

                            //Log The Table name as well
                            string tableName = string.Format(CultureInfo.InvariantCulture, @"{0}", tableData.TableName);
                            // Same de-duplication as for filter tables, so a table used both ways
                            // appears only once.
                            if (!tableNames.Contains(tableName))
                            {
                                tableNames.Add(tableName);
                            }
                        }
                    }
                }

                //Validate all the where clause columns have a value assignment
                for (int i = 0; i < whereClausesSqlStatementList.Count; i++)
                {
                    string[] whereColumn = whereClausesSqlStatementList[i];

                    //The last where clause is not checked, as its trailing part is cleared
                    if (i != whereClausesSqlStatementList.Count - 1)
                    {
                        // The entries from all tables share one list, so the trailing part of one
                        // table's entry also joins it to the next table's first entry.
                        if (string.IsNullOrEmpty(whereColumn[3]))
                        {
                            return false;
                        }
                    }
                }

                //Validate all Fields are populated properly
                if ((tableNames.Count > 0) && (columnNames.Count > 0))
                {
                    // At least one selected column is needed. Filters without selected columns
                    // give false and an empty statement.
                    sqlStatement = @"SELECT ";

                    //Iterate Column names and append into result string
                    for (int i = 0; i < columnNames.Count; i++)
                    {
                        sqlStatement += columnNames[i];

                        //Append comma if not last element
                        if (i != columnNames.Count - 1)
                        {
                            sqlStatement += @",";
                        }
                        else
                        {
                            //Append Whitespace key word from
                            sqlStatement += @" ";
                        }
                    }

                    //Append from keyword
                    sqlStatement += @"FROM ";

                    //Iterate table names and append onto the last
                    for (int i = 0; i < tableNames.Count; i++)
                    {
                        // Several tables are joined only by commas, so any relation between them
                        // has to come from the WHERE entries. The names are written unbracketed,
                        // while the column prefixes above are bracketed.
                        sqlStatement += tableNames[i];

                        //Append next table if not last element
                        if (i != tableNames.Count - 1)
                        {
                            //Append next table on the last in comma seperated string list
                            sqlStatement += @",";
                        }
                        else
                        {
                            //Append Whitespace 
                            sqlStatement = sqlStatement + @" ";
                        }
                    }

                    //Iterate Column Selections and generate the where clause
                    if (whereClausesSqlStatementList.Count > 0)
                    {
                        //Append the Value on 
                        sqlStatement += @"WHERE ";

                        //Iterate whereclasuse list and append onto the result string
                        for (int i = 0; i < whereClausesSqlStatementList.Count; i++)
                        {
                            //Get the where clause
                            string[] whereColumn = whereClausesSqlStatementList[i];

                            //The last where clause has no trailing part, so clear it
                            if (i == whereClausesSqlStatementList.Count - 1)
                            {
                                // Overwrites index 3 in the returned array itself, as in the other
                                // generators.
                                whereColumn[3] = string.Empty;
                            }

                            //Append the result to the sql result
                            sqlStatement += string.Format(CultureInfo.InvariantCulture, @"{0}{1}{2}{3}", whereColumn[0],
                                whereColumn[1], whereColumn[2], whereColumn[3]);
                        }
                    }

                    //Returns true as we have succesfully generate the SelectStatement
                    return true;
                }

                // Reached when no column is selected, which also covers an empty table list.
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, sqlQueryTableData, sqlStatement, tableNames, columnNames);
                throw;
            }
        }
    }
}
