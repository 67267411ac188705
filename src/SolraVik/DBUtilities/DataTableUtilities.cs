/*
 * Derives column metadata from OleDb schema rowsets and from a DataSet's relations, then uses it
 * to build SQL text and OleDb commands. The Set...Property methods change the DataSet they receive
 * in place. Uniqueness, AllowDBNull and default values come from the Indexes, Columns and
 * Provider_Types rowsets, and the extended properties PrimaryKey, ForeignKey, ParentTable,
 * RelationName and LookUp are written onto each DataColumn. The join builders read ForeignKey and
 * ParentTable from the columns they visit, so SetForeignKeyExtendedProperty has to run on the
 * source DataSet before them; CreateDataSetWithViewsFromDataSet turns each table into a joined
 * view table with computed columns and lookup flags. The other members look up or generate key
 * values, fetch one row by key, and create positional-parameter INSERT, UPDATE and DELETE commands
 * from schema read inside a transaction. Values placed into SQL text as literals pass through
 * EscapeSqlValue when quoted and ConvertSqlValue when not.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Data;

namespace SolraVik.DBUtilities
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state; each method works on the
    /// DataSet, DataTable, connection, connection string or transaction passed to it.
    /// </summary>
    public class DataTableUtilities
    {
        //--------------------------------------------------------------------------------------
        // Set unique property for DataColumn where DataTable.Unique property is not supported
        //--------------------------------------------------------------------------------------
        public static DataSet SetUniqueProperty(DataSet localDataSet, OleDbConnection localOleDbConnection)
        {
            // Each table of the DataSet gets its own Indexes schema query, restricted to that
            // table's name.
            foreach (DataTable dataTable in localDataSet.Tables)
            {
                #region Mark constraint indexes unique
                DataTable indexesDataTable;
                // The restriction order follows the OLE DB Indexes rowset: catalog, schema, index
                // name, type, table name. A null entry places no restriction on that field, so
                // only TABLE_NAME filters here.
                object[] arrayOfIndexRestrictions = new object[] { 
                    null, //TABLE_CATALOG
                    null, //TABLE_SCHEMA
                    null, //INDEX_NAME
                    null, //TYPE
                    dataTable.TableName //TABLE_NAME
                };
                indexesDataTable = localOleDbConnection.GetOleDbSchemaTable(
                    System.Data.OleDb.OleDbSchemaGuid.Indexes,
                    arrayOfIndexRestrictions);
                // Each row of the Indexes rowset names one column of one index, so an index over
                // two columns shows up as two rows with the same INDEX_NAME. Every row is compared
                // with every DataTable column.
                foreach (DataRow row in indexesDataTable.Rows)
                {
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        // The Select counts the rows that share this row's INDEX_NAME, and only a
                        // count of exactly one passes, so only single-column indexes can change
                        // Unique. For an index on (A, B) both rows count two and neither A nor B
                        // is touched. The index name is escaped because it sits inside a quoted
                        // filter literal. Column names are compared with ==, so the match is
                        // case-sensitive.
                        if ((dataColumn.ColumnName.ToString() == row["COLUMN_NAME"].ToString())
                            && (indexesDataTable.Select("INDEX_NAME='" + EscapeSqlValue(row["INDEX_NAME"]) + "'").Length == 1))
                        {
                            #region Find out if column is nullable
                            // This Columns query is restricted to both the table and the column
                            // name, so its first row describes exactly the column being
                            // considered.
                            object[] arrayOfColumnRestrictions = new object[] { 
                                null, //TABLE_CATALOG
                                null, //TABLE_SCHEMA
                                dataColumn.Table.TableName.ToString(), //TABLE_NAME
                                dataColumn.ColumnName //COLUMN_NAME
                            };
                            DataTable columnDataTable;
                            columnDataTable = localOleDbConnection.GetOleDbSchemaTable(
                                System.Data.OleDb.OleDbSchemaGuid.Columns,
                                arrayOfColumnRestrictions);
                            // Rows[0] is read without a count check, so the restricted query has
                            // to return a row. IS_NULLABLE is upper-cased and compared with
                            // false.ToString() upper-cased, that is "FALSE". A nullable column
                            // skips both branches and keeps whatever Unique value it already had.
                            if (columnDataTable.Rows[0]["IS_NULLABLE"].ToString().ToUpper() == (false).ToString().ToUpper())
                            {
                                // The UNIQUE field of the index row decides: "TRUE" sets Unique
                                // and anything else clears it. When a non-nullable column has
                                // several single-column indexes, each matching row sets the flag
                                // in turn, and the last index row returned decides.
                                if (row["UNIQUE"].ToString().ToUpper() == (true).ToString().ToUpper())
                                {
                                    dataColumn.Unique = true;
                                }
                                else
                                {
                                    dataColumn.Unique = false;
                                }
                            }
                            #endregion
                        }

                    }
                }
                #endregion
            }
            // The same DataSet instance is returned after being modified in place, so the return
            // value only allows chaining.
            return localDataSet;
        }//Set Unique property


        //---------------------------------------------------------------------------------------
        //SetAllowDBNullProperty
        //---------------------------------------------------------------------------------------
        public static DataSet SetAllowDBNullProperty(DataSet localDataSet, System.Data.OleDb.OleDbConnection localOleDbConnection)
        {
            // One Columns schema query per table, restricted by table name alone, returns a row
            // for every column of that table in the database.
            foreach (DataTable dataTable in localDataSet.Tables)
            {
                #region Set AllowDBNull according to IS_NULLABLE property in SchemaTable.
                object[] arrayOfColumnRestrictions = new object[] { 
                                                                      null, //TABLE_CATALOG
                                                                      null, //TABLE_SCHEMA
                                                                      dataTable.TableName.ToString(), //TABLE_NAME
                                                                      null //COLUMN_NAME
                                                                  };
                DataTable columnDataTable;
                columnDataTable = localOleDbConnection.GetOleDbSchemaTable(
                    System.Data.OleDb.OleDbSchemaGuid.Columns,
                    arrayOfColumnRestrictions);
                // Schema rows and DataTable columns are paired by exact, case-sensitive name. A
                // database column with no DataTable counterpart is ignored. A DataTable column
                // with no schema row, such as an added expression column, keeps its current
                // AllowDBNull.
                foreach (DataRow row in columnDataTable.Rows)
                {
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        if (dataColumn.ColumnName.ToString() == row["COLUMN_NAME"].ToString())
                        {
                            // Only an IS_NULLABLE value whose text upper-cases to "TRUE" allows
                            // nulls. Any other value, including DBNull, whose text is empty, sets
                            // AllowDBNull to false.
                            if (row["IS_NULLABLE"].ToString().ToUpper() == (true).ToString().ToUpper())
                            {
                                dataColumn.AllowDBNull = true;
                            }
                            else
                            {
                                dataColumn.AllowDBNull = false;
                            }
                        }
                    }
                }
                #endregion
            }
            // Returns the same DataSet, modified in place.
            return localDataSet;
        }


        //---------------------------------------------------------------------------------------
        // SetDefaultValueProperty
        //---------------------------------------------------------------------------------------
        public static DataSet SetDefaultValueProperty(DataSet localDataSet, System.Data.OleDb.OleDbConnection localOleDbConnection)
        {
            // Two schema queries run for each table: Columns restricted to the table, and
            // Provider_Types with no restriction. The second returns the same rows for every table
            // but is fetched again on each pass.
            foreach (DataTable dataTable in localDataSet.Tables)
            {
                #region Get DefaultValues from SchemaTable.
                object[] arrayOfColumnRestrictions = new object[] { 
                                                                      null, //TABLE_CATALOG
                                                                      null, //TABLE_SCHEMA
                                                                      dataTable.TableName.ToString(), //TABLE_NAME
                                                                      null //COLUMN_NAME
                                                                  };
                DataTable columnDataTable;
                columnDataTable = localOleDbConnection.GetOleDbSchemaTable(
                    System.Data.OleDb.OleDbSchemaGuid.Columns,
                    arrayOfColumnRestrictions);
                DataTable dataTypeDataTable;
                // Provider_Types maps the numeric DATA_TYPE code found in the Columns rowset to
                // the provider's type name, and the bit test below works on that name.
                dataTypeDataTable = localOleDbConnection.GetOleDbSchemaTable(
                    System.Data.OleDb.OleDbSchemaGuid.Provider_Types,
                    null);
                foreach (DataRow row in columnDataTable.Rows)
                {
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        // Columns are matched by exact name, as in SetAllowDBNullProperty; a
                        // schema column without a DataTable counterpart is skipped.
                        if (dataColumn.ColumnName.ToString() == row["COLUMN_NAME"].ToString())
                        {
                            // Only columns whose COLUMN_HASDEFAULT text upper-cases to "TRUE" get
                            // a DefaultValue; the others keep the one they had.
                            if (row["COLUMN_HASDEFAULT"].ToString().ToUpper() == (true).ToString().ToUpper())
                            {
                                string dataTypeName;
                                // The filter picks every provider type with the column's DATA_TYPE
                                // code, and the TYPE_NAME of the first match is used, so when
                                // several types share a code the provider's listing order decides.
                                // With no match, indexing [0] throws an IndexOutOfRangeException
                                // that leaves the method.
                                dataTypeName = dataTypeDataTable.Select("DATA_TYPE=" + row["DATA_TYPE"].ToString())[0]["TYPE_NAME"].ToString();
                                // The comparison with "bit" is case-sensitive, so a type name
                                // spelled in another case takes the string branch.
                                if (dataTypeName == "bit")
                                {
                                    // Only the exact texts "0" and "1" become false and true. Any
                                    // other text, for example "((0))", matches neither case and
                                    // leaves DefaultValue unchanged.
                                    switch (row["COLUMN_DEFAULT"].ToString())
                                    {
                                        case "0":
                                            dataColumn.DefaultValue = false;
                                            break;
                                        case "1":
                                            dataColumn.DefaultValue = true;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // Every parenthesis is removed and a text literal loses its
                                    // quotes. For example, "((0))" becomes "0" and "('abc')"
                                    // becomes "abc". The result is stored as a string, which the
                                    // DataColumn converts to its own type; a default the database
                                    // computes, such as "(getdate())", is no value of that type
                                    // and leaves the column without one.
                                    try
                                    {
                                        // Trim removes quotes only at the two ends, so a doubled
                                        // quote inside a literal survives: "('it''s')" becomes
                                        // "it''s". An exception from the assignment is swallowed,
                                        // so one column's default that cannot be converted does
                                        // not stop the remaining columns.
                                        dataColumn.DefaultValue = row["COLUMN_DEFAULT"].ToString().Replace("(", "").Replace(")", "").Trim('\'');
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                        }
                    }
                }
                #endregion
            }
            // Returns the same DataSet, now carrying every default that could be converted.
            return localDataSet;
        }


        //---------------------------------------------------------------------------------------
        // SetPrimaryKeyExtendedProperty
        //---------------------------------------------------------------------------------------
        public static DataSet SetPrimaryKeyExtendedProperty(DataSet localDataSet)
        {
            // Delegates each table to SetPrimaryKeyExtendedPropertyForDataTable; the DataSet is
            // changed in place and returned for chaining.
            foreach (DataTable dataTable in localDataSet.Tables)
            {
                SetPrimaryKeyExtendedPropertyForDataTable(dataTable);
            }
            return localDataSet;
        }


        //---------------------------------------------------------------------------------------
        // SetForeignKeyExtendedProperty
        //---------------------------------------------------------------------------------------
        public static DataSet SetForeignKeyExtendedProperty(DataSet localDataSet)
        {
            // Delegates each table to SetForeignKeyExtendedPropertyForDataTable. That method reads
            // ParentRelations, so the relations have to be in the DataSet before this call for any
            // column to be marked.
            foreach (DataTable dataTable in localDataSet.Tables)
            {
                SetForeignKeyExtendedPropertyForDataTable(dataTable);
            }
            return localDataSet;
        }//SetForeignKeyExtendedProperty


        //---------------------------------------------------------------------------------------
        // SetPrimaryKeyExtendedPropertyForDataTable
        //---------------------------------------------------------------------------------------
        public static DataTable SetPrimaryKeyExtendedPropertyForDataTable(DataTable localDataTable)
        {
            // Every column first gets PrimaryKey = false, so afterwards each column carries the
            // property and readers can call ToString on it. Remove comes before Add because
            // ExtendedProperties is a Hashtable, whose Add throws on a key that is already
            // present; Remove of a missing key does nothing.
            foreach (DataColumn column in localDataTable.Columns)
            {
                column.ExtendedProperties.Remove("PrimaryKey");
                column.ExtendedProperties.Add("PrimaryKey", false);
            }
            // Key columns are then overwritten with true. A table with no PrimaryKey leaves every
            // column false.
            foreach (DataColumn column in localDataTable.PrimaryKey)
            {
                column.ExtendedProperties.Remove("PrimaryKey");
                column.ExtendedProperties.Add("PrimaryKey", true);
            }
            return localDataTable;
        }


        //---------------------------------------------------------------------------------------
        // SetForeignKeyExtendedPropertyForDataTable
        //---------------------------------------------------------------------------------------
        public static DataTable SetForeignKeyExtendedPropertyForDataTable(DataTable localDataTable)
        {
            // Each column is reset to ForeignKey = false and then compared with the child columns
            // of every relation in which this table is the child.
            foreach (DataColumn column in localDataTable.Columns)
            {
                // currentMostConstraints holds the child-column count of the relation recorded so
                // far, and a relation replaces it only if it has strictly more child columns. If a
                // column belongs to a one-column relation to A and a two-column relation to B, B
                // is recorded in either order. Between two relations of equal size, the first one
                // met stays.
                int currentMostConstraints;
                currentMostConstraints = 0;
                column.ExtendedProperties.Remove("ForeignKey");
                column.ExtendedProperties.Add("ForeignKey", false);
                foreach (DataRelation relation in localDataTable.ParentRelations)
                {
                    // Self-relations, whose parent has this table's name compared
                    // case-insensitively, are skipped, so a column that only references its own
                    // table stays ForeignKey = false.
                    if (relation.ParentTable.TableName.ToString().ToUpper() != localDataTable.TableName.ToUpper())
                    {
                        foreach (DataColumn childcolumn in relation.ChildColumns)
                        {
                            // Column and table names are compared case-insensitively. When the
                            // size check passes, the flag, ParentTable and RelationName are
                            // written together, so the three properties describe the same
                            // relation.
                            if ((column.ColumnName.ToString().ToUpper() == childcolumn.ColumnName.ToString().ToUpper())
                                & (column.Table.TableName.ToString().ToUpper() == childcolumn.Table.TableName.ToString().ToUpper())
                                && (currentMostConstraints < relation.ChildColumns.Length))
                            {
                                // The relation's size is stored before the properties are written,
                                // so a later relation of the same size cannot replace it.
                                currentMostConstraints = relation.ChildColumns.Length;
                                column.ExtendedProperties.Remove("ForeignKey");
                                column.ExtendedProperties.Add("ForeignKey", true);
                                column.ExtendedProperties.Remove("ParentTable");
                                column.ExtendedProperties.Add("ParentTable", relation.ParentTable.TableName.ToString());
                                column.ExtendedProperties.Remove("RelationName");
                                column.ExtendedProperties.Add("RelationName", relation.RelationName.ToString());
                            }
                        }
                    }
                }
            }
            // Returns the same table, changed in place.
            return localDataTable;
        }


        #region FillDataSetWithViews
        /// <summary>
        /// Builds a full SELECT for one table of the DataSet: its own columns, plus one descriptive
        /// column from each foreign-key parent, joined under an alias. paramDataTableNameNoJoin
        /// names a parent that is never joined. paramArrayHidenColumns lists column names that are
        /// left out of both the select list and the joins.
        /// </summary>
        public static string GetSQLJoinStringForTablesInDataSet(DataSet paramDataSet, string paramDataTableName, string paramDataTableNameNoJoin, object[] paramArrayHidenColumns)
        {
            bool blnHideColumn;
            string strSQL;
            string strFrom;
            string strWhere;
            DataTable parentDataTable;
            // strSQL collects the select list, with each item ending in ", "; the last separator
            // is cut off when the statement is assembled at the end.
            strSQL = "SELECT ";
            // strFrom starts with the bracketed base table and grows by one JOIN clause and one
            // closing parenthesis per joined parent.
            strFrom = "[" + paramDataTableName + "] ";
            // Despite its name, strWhere collects only opening parentheses, one per joined parent,
            // and is placed in front of strFrom at the end. With joins to two parents the result
            // reads "FROM (([T]  INNER JOIN ... ON ...) LEFT JOIN ... ON ...)", which nests each
            // join inside the next.
            strWhere = "";
            // The loop index can be moved forward inside the body, so the remaining columns of a
            // multi-column foreign key are passed over after its first.
            for (int iDataColumn = 0; iDataColumn < paramDataSet.Tables[paramDataTableName].Columns.Count; iDataColumn++)
            {
                DataColumn dataColumn = paramDataSet.Tables[paramDataTableName].Columns[iDataColumn];
                string columnName = dataColumn.ColumnName;
                blnHideColumn = false;
                #region Check if column should be hidden
                // A null list hides nothing. Entries are compared through ToString, by exact,
                // case-sensitive name.
                if (paramArrayHidenColumns != null)
                {
                    for (int iHidenColumn = 0; iHidenColumn < paramArrayHidenColumns.Length; iHidenColumn++)
                    {
                        if (dataColumn.ColumnName == paramArrayHidenColumns[iHidenColumn].ToString())
                        {
                            blnHideColumn = true;
                        }
                    }
                }
                #endregion

                // A hidden column takes no part at all: it is neither selected nor used to join
                // its parent.
                if (blnHideColumn == false)
                {
                    #region Check if column is foreign key - and do relation
                    // ForeignKey is compared with true.ToString(), that is "True", the text that
                    // SetForeignKeyExtendedPropertyForDataTable stores.
                    if (dataColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString())
                    {
                        #region Check if child has parent
                        // A foreign key whose ParentTable is empty or equals
                        // paramDataTableNameNoJoin is not joined. In that case the else further
                        // down, which pairs with this if across the region markers, selects the
                        // column itself.
                        if (dataColumn.ExtendedProperties["ParentTable"].ToString() != "" & dataColumn.ExtendedProperties["ParentTable"].ToString() != paramDataTableNameNoJoin)
                        {
                            // The parent table's ChildRelations are searched for the relation back to this table.
                            parentDataTable = paramDataSet.Tables[dataColumn.ExtendedProperties["ParentTable"].ToString()];
                            // First pass over the parent's child relations. It only adds
                            // select-list items; the JOIN text is built by a second pass over the
                            // same relations further down.
                            foreach (DataRelation dataRelation in parentDataTable.ChildRelations)
                            {
                                // Only relations whose child table is the table being queried are
                                // considered, since a parent may have relations to several tables.
                                if (dataRelation.ChildTable.TableName == dataColumn.Table.TableName)
                                {
                                    #region check if data column is part of child columns in relation
                                    bool blnDataColumnIsChildColumn;
                                    blnDataColumnIsChildColumn = false;
                                    // Records whether the current column is one of the relation's
                                    // child columns, so that relations to the same parent through
                                    // other columns are skipped.
                                    for (int iChildColumn = 0; iChildColumn < dataRelation.ChildColumns.Length; iChildColumn++)
                                    {
                                        if (dataRelation.ChildColumns[iChildColumn].ColumnName == dataColumn.ColumnName)
                                        {
                                            blnDataColumnIsChildColumn = true;
                                        }
                                    }
                                    #endregion
                                    if (blnDataColumnIsChildColumn)
                                    {
                                        #region Selected foreign keys
                                        // Every child column of the relation is selected under its
                                        // own name, so with a two-column key both appear here; the
                                        // skip further down then moves the loop past the last of
                                        // them.
                                        for (int iForeignKeyColumn = 0; iForeignKeyColumn < dataRelation.ChildColumns.Length; iForeignKeyColumn++)
                                        {
                                            strSQL = strSQL + "[" + dataColumn.Table.TableName + "].[" + dataRelation.ChildColumns[iForeignKeyColumn].ColumnName + "] AS [" + dataRelation.ChildColumns[iForeignKeyColumn].ColumnName + "], ";
                                        }
                                        #endregion
                                        #region Selected keys from parent table in relation
                                        // One column is selected from the aliased parent:
                                        // Columns[PrimaryKey.Length], which is the first column
                                        // after the key when the key columns come first. For a
                                        // one-column key on table Parent, with a second column
                                        // Name and relation Rel, the item is "[ParentRel].[Name]
                                        // AS [Name_Rel]". The relation name in the alias keeps two
                                        // joins of the same parent apart.
                                        strSQL = strSQL + "[" + parentDataTable.TableName + dataRelation.RelationName + "].[" + parentDataTable.Columns[parentDataTable.PrimaryKey.Length].ColumnName + "] AS [" + parentDataTable.Columns[parentDataTable.PrimaryKey.Length].ColumnName + "_" + dataRelation.RelationName + "], ";
                                        #endregion
                                    }
                                }
                            }
                            #region Join parent table under relation alias
                            // One opening parenthesis is added for this foreign key. The closing
                            // one is appended after the loop below whether or not any relation
                            // matched, so the two always pair up.
                            strWhere = strWhere + "(";
                            // Second pass over the same relations, with the same child-column
                            // test, appending the JOIN clause for each matching relation.
                            foreach (DataRelation dataRelationNoJoin in parentDataTable.ChildRelations)
                            {
                                if (dataRelationNoJoin.ChildTable.TableName == dataColumn.Table.TableName)
                                {
                                    #region check if data column is part of child columns in relation
                                    bool blnDataColumnIsChildColumn;
                                    blnDataColumnIsChildColumn = false;
                                    for (int iChildNoJoinColumn = 0; iChildNoJoinColumn<dataRelationNoJoin.ChildColumns.Length; iChildNoJoinColumn++)
                                    {
                                        if (dataRelationNoJoin.ChildColumns[iChildNoJoinColumn].ColumnName == dataColumn.ColumnName)
                                        {
                                            blnDataColumnIsChildColumn = true;
                                        }
                                    }
                                    #endregion
                                    if (blnDataColumnIsChildColumn)
                                    {
                                        // If any child column allows DBNull, a LEFT JOIN is used
                                        // so that rows with an empty foreign key still appear,
                                        // with nulls from the parent. When every child column is
                                        // required, INNER JOIN is used. AllowDBNull is read from
                                        // the DataSet, so SetAllowDBNullProperty determines this
                                        // choice when it has been run.
                                        bool childColumnsAreAllowDBNull;
                                        childColumnsAreAllowDBNull = false;
                                        foreach (DataColumn childColumn in dataRelationNoJoin.ChildColumns)
                                        {
                                            if (childColumn.AllowDBNull)
                                            {
                                                childColumnsAreAllowDBNull = true;
                                            }
                                        }
                                        string joinType;
                                        if (!childColumnsAreAllowDBNull)
                                        {
                                            joinType = "INNER JOIN";
                                        }
                                        else
                                        {
                                            joinType = "LEFT JOIN";
                                        }

                                        // The parent is joined under the alias TableName +
                                        // RelationName, the same alias the select list used, for
                                        // example "[Parent] AS [ParentRel]", so one parent can be
                                        // joined once per relation.
                                        strFrom = strFrom + " " + joinType + " [" + parentDataTable.TableName + "] AS [" + parentDataTable.TableName + dataRelationNoJoin.RelationName + "] ON ";
                                        #region Match child columns with aliased parent columns in relation
                                        // Each child column i is equated with parent column i of
                                        // the relation. " AND " follows a pair while i is below
                                        // the parent's key length minus one. With a two-column key
                                        // the pairs read "[T].[A]=[ParentRel].[X] AND
                                        // [T].[B]=[ParentRel].[Y]".
                                        for (int iChildColumnInRelation = 0; iChildColumnInRelation < dataRelationNoJoin.ChildColumns.Length; iChildColumnInRelation++)
                                        {
                                            if (iChildColumnInRelation < parentDataTable.PrimaryKey.Length - 1)
                                            {
                                                strFrom = strFrom + "[" + dataColumn.Table.TableName + "].[" + dataRelationNoJoin.ChildColumns[iChildColumnInRelation].ColumnName + "]=[" + parentDataTable.TableName + dataRelationNoJoin.RelationName + "].[" + dataRelationNoJoin.ParentColumns[iChildColumnInRelation].ColumnName + "] AND ";
                                            }
                                            else
                                            {
                                                strFrom = strFrom + "[" + dataColumn.Table.TableName + "].[" + dataRelationNoJoin.ChildColumns[iChildColumnInRelation].ColumnName + "]=[" + parentDataTable.TableName + dataRelationNoJoin.RelationName + "].[" + dataRelationNoJoin.ParentColumns[iChildColumnInRelation].ColumnName + "]";
                                            }
                                        }
                                        #endregion
                                        #region Find next column after one in relation and continue from there
                                        // For a multi-column relation, iDataColumn jumps to the
                                        // ordinal of the relation's last child column, and the
                                        // loop's increment continues right after it. With child
                                        // columns at ordinals 2 and 3, the next column visited is
                                        // 4. A one-column relation needs no jump.
                                        if (dataRelationNoJoin.ChildColumns.Length > 1)
                                        {
                                            iDataColumn = paramDataSet.Tables[paramDataTableName].Columns[dataRelationNoJoin.ChildColumns[dataRelationNoJoin.ChildColumns.Length - 1].ColumnName].Ordinal;
                                            // dataColumn now refers to that last child column, so
                                            // any relation still to come in this foreach is tested
                                            // against it rather than against the first child
                                            // column.
                                            dataColumn = paramDataSet.Tables[paramDataTableName].Columns[iDataColumn];
                                        }
                                        #endregion
                                    }
                                }
                            }
                            // Closes the parenthesis opened for this foreign key.
                            strFrom = strFrom + ")";
                            #endregion
                        }
                        #endregion
                        else
                        {
                            // A foreign key that is not joined is selected as a plain column, in
                            // the same form as any other column.
                            strSQL = strSQL + "[" + dataColumn.Table.TableName + "].[" + dataColumn.ColumnName + "] AS [" + dataColumn.ColumnName + "], ";
                        }
                    }
                    #endregion
                    #region Column is not foreign key
                    else
                    {
                        // Each plain column is qualified with its table and aliased to its own
                        // name, so the result columns keep the base table's names.
                        strSQL = strSQL + "[" + dataColumn.Table.TableName + "].[" + dataColumn.ColumnName + "] AS [" + dataColumn.ColumnName + "], ";
                    }
                    #endregion
                }
            }
            // The last two characters, the trailing ", ", are removed. Then FROM, the parentheses
            // and the joined tables follow, and the caller appends any WHERE or ORDER BY.
            strSQL = strSQL.Substring(0, strSQL.Length - 2) + " FROM " + strWhere + strFrom;
            return strSQL;
        }


        /// <summary>
        /// Returns only a " FROM ..." clause for the table, joining each foreign-key parent under
        /// its own table name, with no aliases, no hidden columns and no excluded parent. Like the
        /// full builder, it relies on the ForeignKey and ParentTable extended properties.
        /// </summary>
        public static string GetSQLOnlyJoinStringForTablesInDataSet(DataSet paramDataSet, string paramDataTableName)
        {
            string strFrom;
            string strWhere;
            DataTable parentDataTable;
            // strFrom and strWhere play the same roles as in GetSQLJoinStringForTablesInDataSet:
            // the base table with its joins, and the opening parentheses placed in front of it.
            strFrom = "[" + paramDataTableName + "] ";
            strWhere = "";
            for (int iDataColumn = 0; iDataColumn < paramDataSet.Tables[paramDataTableName].Columns.Count; iDataColumn++)
            {
                DataColumn dataColumn = paramDataSet.Tables[paramDataTableName].Columns[iDataColumn];
                string columnName = dataColumn.ColumnName;

                #region Check if column is foreign key - and do relation
                // && short-circuits, so ParentTable is read only for columns marked ForeignKey
                // "True". An empty ParentTable leaves the column unjoined.
                if ((dataColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString()) && 
                    (dataColumn.ExtendedProperties["ParentTable"].ToString() != ""))
                {
                    parentDataTable = paramDataSet.Tables[dataColumn.ExtendedProperties["ParentTable"].ToString()];
                    // The parenthesis is opened before the relations are searched and closed
                    // after, so the pair stays balanced even when no relation matches.
                    strWhere = strWhere + "(";
                    foreach (DataRelation dataRelation in parentDataTable.ChildRelations)
                    {
                        if (dataRelation.ChildTable.TableName == dataColumn.Table.TableName)
                        {
                            #region check if data column is part of child columns in relation
                            bool blnDataColumnIsChildColumn;
                            blnDataColumnIsChildColumn = false;
                            for (int iChildColumn = 0; iChildColumn < dataRelation.ChildColumns.Length; iChildColumn++)
                            {
                                // The test uses ChildColumns[0] on every pass, so a relation
                                // matches only when this column is its first child column. A
                                // column in second place of a composite key never starts a join.
                                if (dataRelation.ChildColumns[0].ColumnName == dataColumn.ColumnName)
                                {
                                    blnDataColumnIsChildColumn = true;
                                }
                            }
                            #endregion
                            if (blnDataColumnIsChildColumn)
                            {
                                // Same join choice as in the full builder: LEFT JOIN when any
                                // child column allows DBNull, otherwise INNER JOIN.
                                bool childColumnsAreAllowDBNull;
                                childColumnsAreAllowDBNull = false;
                                foreach (DataColumn childColumn in dataRelation.ChildColumns)
                                {
                                    if (childColumn.AllowDBNull)
                                    {
                                        childColumnsAreAllowDBNull = true;
                                    }
                                }	
                                string joinType;
                                if (!childColumnsAreAllowDBNull)
                                {
                                    joinType = "INNER JOIN";
                                }
                                else
                                {
                                    joinType = "LEFT JOIN";
                                }

                                // The parent is joined under its own name, so the ON conditions
                                // refer to [Parent].[column] directly.
                                strFrom = strFrom + " " + joinType + " [" + parentDataTable.TableName + "] ON "; 
                                #region Match child columns in master detail relation
                                for (int iParentColumn = 0; iParentColumn < dataRelation.ChildColumns.Length; iParentColumn++)
                                {
                                    // Same separator rule as in the full builder: " AND " follows
                                    // pair i while i is below the parent's key length minus one.
                                    if (iParentColumn < parentDataTable.PrimaryKey.Length - 1)
                                    {
                                        strFrom = strFrom + "[" + dataColumn.Table.TableName + "].[" + dataRelation.ChildColumns[iParentColumn].ColumnName + "]=[" + parentDataTable.TableName + "].[" + dataRelation.ParentColumns[iParentColumn].ColumnName + "] AND ";
                                    }
                                    else
                                    {
                                        strFrom = strFrom + "[" + dataColumn.Table.TableName + "].[" + dataRelation.ChildColumns[iParentColumn].ColumnName + "]=[" + parentDataTable.TableName + "].[" + dataRelation.ParentColumns[iParentColumn].ColumnName + "]";
                                    }
                                }
                                #endregion
                                #region Find next column after one in relation and continue from there
                                // Jumps to the relation's last child column. For a one-column
                                // relation that is the current column itself, so nothing is
                                // skipped.
                                iDataColumn = paramDataSet.Tables[paramDataTableName].Columns[dataRelation.ChildColumns[dataRelation.ChildColumns.Length - 1].ColumnName].Ordinal;
                                dataColumn = paramDataSet.Tables[paramDataTableName].Columns[iDataColumn];
                                #endregion
                            }
                        }
                    }
                    strFrom = strFrom + ")";
                }
                #endregion

            }
            // Returns " FROM " followed by the parentheses and the joined tables, ready to follow
            // a caller's select list.
            return " FROM " + strWhere + strFrom;
        }//GetSQLOnlyJoinStringForTablesInDataSet


        /// <summary>
        /// Builds the same " FROM ..." shape as GetSQLOnlyJoinStringForTablesInDataSet, but adds
        /// each foreign-key parent with a CROSS JOIN and no ON condition.
        /// </summary>
        public static string GetSQLOnlyCrossJoinStringForTablesInDataSet(DataSet paramDataSet, string paramDataTableName)
        {
            string strFrom;
            string strWhere;
            DataTable parentDataTable;
            strFrom = "[" + paramDataTableName + "] ";
            strWhere = "";
            for (int iDataColumn = 0; iDataColumn < paramDataSet.Tables[paramDataTableName].Columns.Count; iDataColumn++)
            {
                DataColumn dataColumn = paramDataSet.Tables[paramDataTableName].Columns[iDataColumn];
                string columnName = dataColumn.ColumnName;

                #region Check if column is foreign key - and do relation
                if (dataColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString() 
                    && dataColumn.ExtendedProperties["ParentTable"].ToString() != "")
                {
                    parentDataTable = paramDataSet.Tables[dataColumn.ExtendedProperties["ParentTable"].ToString()];
                    strWhere = strWhere + "(";
                    foreach (DataRelation dataRelation in parentDataTable.ChildRelations)
                    {
                        if (dataRelation.ChildTable.TableName == dataColumn.Table.TableName)
                        {
                            #region check if data column is part of child columns in relation
                            bool blnDataColumnIsChildColumn;
                            blnDataColumnIsChildColumn = false;
                            for (int iChildColumn = 0; iChildColumn < dataRelation.ChildColumns.Length; iChildColumn++)
                            {
                                // As in the plain join builder, only a relation whose first child
                                // column is this column matches.
                                if (dataRelation.ChildColumns[0].ColumnName == dataColumn.ColumnName)
                                {
                                    blnDataColumnIsChildColumn = true;
                                }
                            }
                            #endregion
                            if (blnDataColumnIsChildColumn)
                            {
                                string joinType;
                                joinType = "CROSS JOIN";

                                // A CROSS JOIN carries no ON clause, so every row of the table is
                                // paired with every row of the parent: a base of 10 rows and a
                                // parent of 4 rows give 40.
                                strFrom = strFrom + " " + joinType + " [" + parentDataTable.TableName + "] ";
                                #region Find next column after one in relation and continue from there
                                iDataColumn = paramDataSet.Tables[paramDataTableName].Columns[dataRelation.ChildColumns[dataRelation.ChildColumns.Length - 1].ColumnName].Ordinal;
                                dataColumn = paramDataSet.Tables[paramDataTableName].Columns[iDataColumn];
                                #endregion
                            }
                        }
                    }
                    // Closes the parenthesis opened for this foreign key.
                    strFrom = strFrom + ")";
                }
                #endregion

            }
            // Returns the FROM clause with one nested parenthesis per foreign key that named a
            // parent.
            return " FROM " + strWhere + strFrom;
        }//GetSQLOnlyCrossJoinStringForTablesInDataSet
        #endregion


        #region Create Computed Columns
        //===============================================================================
        // CreateComputedColumns
        //===============================================================================
        public static DataTable CreateComputedColumns(DataTable paramDataTable)
        {
            // Each block adds an expression column only when its input columns exist and its
            // output column does not, so a second call adds nothing new. The blocks run in order,
            // and a column added by one block can feed a later one.
            if (paramDataTable.Columns.Contains("FakturnaCijena") & paramDataTable.Columns.Contains("Kolicina") && (paramDataTable.Columns.Contains("FakturnaVrijednost") == false))
            {
                // Example: FakturnaCijena 10 and Kolicina 3 give FakturnaVrijednost 30.
                paramDataTable.Columns.Add("FakturnaVrijednost", typeof(decimal), "FakturnaCijena*Kolicina");
            }

            if (paramDataTable.Columns.Contains("FakturnaCijena") & paramDataTable.Columns.Contains("RabatPosto") && (paramDataTable.Columns.Contains("NabavnaCijena") == false))
            {
                // RabatPosto is a percentage: FakturnaCijena 10 with RabatPosto 20 gives 10 - 10 *
                // 0.2 = 8. Because this column is added here, the NabavnaCijena checks below also
                // see it when the table began with only FakturnaCijena and RabatPosto.
                paramDataTable.Columns.Add("NabavnaCijena", typeof(decimal), "FakturnaCijena-(FakturnaCijena*(RabatPosto/100))");
            }	
            if (paramDataTable.Columns.Contains("FakturnaCijena") & paramDataTable.Columns.Contains("RabatPosto") & paramDataTable.Columns.Contains("Kolicina") && (paramDataTable.Columns.Contains("NabavnaVrijednost") == false))
            {
                // The same price as NabavnaCijena, written out again, times Kolicina: 8 * 3 = 24.
                // The expression does not refer to NabavnaCijena, so it works whether or not that
                // column exists.
                paramDataTable.Columns.Add("NabavnaVrijednost", typeof(decimal), "(FakturnaCijena-(FakturnaCijena*(RabatPosto/100)))*Kolicina");
            }

            // NabavnaCijena may be the column added above. With NabavnaCijena 8 and
            // KolicinaKnjizno 5, this gives 40.
            if (paramDataTable.Columns.Contains("NabavnaCijena") & paramDataTable.Columns.Contains("KolicinaKnjizno") && (paramDataTable.Columns.Contains("NabavnaVrijednostKnjizno") == false))
            {
                paramDataTable.Columns.Add("NabavnaVrijednostKnjizno", typeof(decimal), "(NabavnaCijena*KolicinaKnjizno)");
            }	
            // The same with KolicinaStvarno: NabavnaCijena 8 and KolicinaStvarno 4 give 32.
            if (paramDataTable.Columns.Contains("NabavnaCijena") & paramDataTable.Columns.Contains("KolicinaStvarno") && (paramDataTable.Columns.Contains("NabavnaVrijednostStvarno") == false))
            {
                paramDataTable.Columns.Add("NabavnaVrijednostStvarno", typeof(decimal), "(NabavnaCijena*KolicinaStvarno)");
            }

            // Only KolicinaManjak is checked for existence; KolicinaVisak is added in the same
            // block under that one check. With KolicinaKnjizno 5 and KolicinaStvarno 4,
            // KolicinaManjak is 1 and KolicinaVisak is 0. With 5 and 7 they are 0 and 2.
            if (paramDataTable.Columns.Contains("KolicinaKnjizno") & paramDataTable.Columns.Contains("KolicinaStvarno") && (paramDataTable.Columns.Contains("KolicinaManjak") == false))
            {
                paramDataTable.Columns.Add("KolicinaManjak", typeof(decimal), "IIF((KolicinaStvarno<KolicinaKnjizno), (KolicinaKnjizno-KolicinaStvarno), 0)");
                paramDataTable.Columns.Add("KolicinaVisak", typeof(decimal), "IIF((KolicinaStvarno>KolicinaKnjizno), (KolicinaStvarno-KolicinaKnjizno), 0)");
            }
            if (paramDataTable.Columns.Contains("NabavnaCijena") & paramDataTable.Columns.Contains("KolicinaKnjizno") & paramDataTable.Columns.Contains("KolicinaStvarno") && (paramDataTable.Columns.Contains("NabavnaVrijednostManjak") == false))
            {
                // The quantity difference times NabavnaCijena: KolicinaKnjizno 5, KolicinaStvarno
                // 4 and NabavnaCijena 8 give NabavnaVrijednostManjak 8 and NabavnaVrijednostVisak
                // 0. As above, only the first of the two names is checked.
                paramDataTable.Columns.Add("NabavnaVrijednostManjak", typeof(decimal), "IIF((KolicinaStvarno<KolicinaKnjizno), ((KolicinaKnjizno-KolicinaStvarno)*NabavnaCijena), 0)");
                paramDataTable.Columns.Add("NabavnaVrijednostVisak", typeof(decimal), "IIF((KolicinaStvarno>KolicinaKnjizno), ((KolicinaStvarno-KolicinaKnjizno)*NabavnaCijena), 0)");
            }

            // Example: Cijena 2.5 and Kolicina 4 give Vrijednost 10.
            if (paramDataTable.Columns.Contains("Cijena") & paramDataTable.Columns.Contains("Kolicina") && (paramDataTable.Columns.Contains("Vrijednost") == false))
            {
                paramDataTable.Columns.Add("Vrijednost", typeof(decimal), "(Cijena*Kolicina)");
            }

            #region Create All columns with Cijena Vrijednost
            // A generic pass, run only for tables with Kolicina. Every column whose name contains
            // Cijena gets a matching Vrijednost column, and every column whose name contains Iznos
            // gets a matching Ukupno column, both multiplied by Kolicina.
            if (paramDataTable.Columns.Contains("Kolicina"))
            {
                // countDC is taken before the loop, so columns added inside it are never visited.
                // A table with 6 columns at this point visits indexes 0 to 5 only, and these
                // include the columns created by the blocks above.
                for (int countDC = paramDataTable.Columns.Count, iDC = 0; iDC < countDC; iDC++)
                {
                    DataColumn dcCol = paramDataTable.Columns[iDC];
                    #region Create columns with Cijena Vrijednost
                    if (dcCol.ColumnName.IndexOf("Cijena") >= 0)
                    {
                        // The prefix is the text before the first Cijena. FakturnaCijena gives
                        // FakturnaVrijednost, which already exists from above and is skipped.
                        // NabavnaCijena gives NabavnaVrijednost, with expression
                        // NabavnaCijena*Kolicina, if that column does not exist yet. Cijena alone
                        // gives Vrijednost.
                        string vrijednostColName = dcCol.ColumnName.Substring(0, dcCol.ColumnName.IndexOf("Cijena")) + "Vrijednost";
                        if (paramDataTable.Columns.Contains(vrijednostColName) == false)
                        {
                            paramDataTable.Columns.Add(vrijednostColName, typeof(decimal), dcCol.ColumnName + "*Kolicina");
                        }
                    }
                    #endregion
                    #region Create columns with Iznos Ukupno
                    if (dcCol.ColumnName.IndexOf("Iznos") >= 0)
                    {
                        // The same rule with Iznos: a column XIznos gives XUkupno =
                        // XIznos*Kolicina, and Iznos alone gives Ukupno.
                        string iznosUkupnoColName = dcCol.ColumnName.Substring(0, dcCol.ColumnName.IndexOf("Iznos")) + "Ukupno";
                        if (paramDataTable.Columns.Contains(iznosUkupnoColName) == false)
                        {
                            paramDataTable.Columns.Add(iznosUkupnoColName, typeof(decimal), dcCol.ColumnName + "*Kolicina");
                        }
                    }
                    #endregion
                }
            }
            #endregion

            // Returns the same table instance, now with the added expression columns.
            return paramDataTable;
        }//CreateComputedColumns
        #endregion
    

        #region Fill a new dataset from connection and sql statement
        /// <summary>
        /// Uses no where clauses and fills the data.
        /// </summary>
        public static DataSet CreateDataSetWithViewsFromDataSet(DataSet paramDataSet, OleDbConnection paramConnection)
        {
            return CreateDataSetWithViewsFromDataSet(paramDataSet, null, paramConnection, true);
        }//CreateDataSetWithViewsFromDataSet


        /// <summary>
        /// Uses no where clauses. With paramFillData false, the view tables are built with schema
        /// only.
        /// </summary>
        public static DataSet CreateDataSetWithViewsFromDataSet(DataSet paramDataSet, OleDbConnection paramConnection, bool paramFillData)
        {
            return CreateDataSetWithViewsFromDataSet(paramDataSet, null, paramConnection, paramFillData);
        }//CreateDataSetWithViewsFromDataSet


        /// <summary>
        /// Builds a new DataSet with one view table for each source table that exists in the
        /// database, each one described by the joined SELECT from
        /// GetSQLJoinStringForTablesInDataSet. The source DataSet is only read, and it must already
        /// carry the foreign key extended properties.
        /// </summary>
        public static DataSet CreateDataSetWithViewsFromDataSet(DataSet paramDataSet, string[] paramArrayTableWhereClauses, OleDbConnection paramConnection, bool paramFillData)
        {
            System.Data.OleDb.OleDbDataAdapter oleDbDataAdapter = new System.Data.OleDb.OleDbDataAdapter();
            // The result is a separate DataSet named "DataSet" + the source name, and no relations
            // are added between its tables.
            DataSet tempDataSet = new DataSet("DataSet" + paramDataSet.DataSetName);
            // Counts only tables that exist in the database, so where clauses are matched to the
            // existing tables in order, not to source positions. With source tables A (missing), B
            // and C, the clause at index 0 goes to B and the clause at index 1 goes to C.
            int intDataTableCount = 0;
            foreach (DataTable dataTable in paramDataSet.Tables)
            {
                string whereClause;
                whereClause = "";
                // A table missing from the database is skipped and has no counterpart in the
                // result.
                if (CheckIfTableExistInDatabase(dataTable.TableName, paramConnection))
                {
                    // A null array or a null entry means no extra condition. A non-null array
                    // needs at least one entry per existing table.
                    if (paramArrayTableWhereClauses != null && paramArrayTableWhereClauses[intDataTableCount] != null)
                    {
                        whereClause = paramArrayTableWhereClauses[intDataTableCount];
                    }
                    intDataTableCount++;

                    #region Create command text - with relation - and execute it
                    object[] arrayOfHidenColumns = new object[] { };
                    // No hidden columns and an empty no-join name. Since an empty ParentTable
                    // already prevents a join, "" excludes no parent.
                    string strSelectCommand = GetSQLJoinStringForTablesInDataSet(paramDataSet, dataTable.TableName, "", arrayOfHidenColumns);
                    // The ORDER BY column comes from a separate schema query on the base table:
                    // the first column after its primary key.
                    string columnNameThis = FirstColumnNameAfterPrimaryKey(dataTable.TableName, paramConnection);
                    // whereClause is inserted verbatim between the FROM text and ORDER BY, so it
                    // has to carry its own WHERE keyword, for example "WHERE [T].[Year]=7".
                    strSelectCommand = strSelectCommand + " " + whereClause + " ORDER BY [" + dataTable.TableName + "].[" + columnNameThis + "]";
                    oleDbDataAdapter = new System.Data.OleDb.OleDbDataAdapter(strSelectCommand, paramConnection);
                    // CommandTimeout is in seconds, so the SELECT is allowed ten minutes.
                    oleDbDataAdapter.SelectCommand.CommandTimeout = 600;
                    System.Data.DataTable tempDataTable = new DataTable(dataTable.TableName);
                    // FillSchema with SchemaType.Source creates the columns from the joined
                    // query's result, named by the aliases in the select list, before any rows are
                    // read.
                    oleDbDataAdapter.FillSchema(tempDataTable, System.Data.SchemaType.Source);

                    // Computed columns are added after FillSchema because their expressions refer
                    // to loaded columns, such as FakturnaCijena and Kolicina, which must already
                    // exist when an expression column is added.
                    tempDataTable = CreateComputedColumns(tempDataTable);

                    // The lookup flags are set on the new view table: its columns that the base
                    // table lacks, the joined and computed ones, are lookups.
                    SetLookUpExtendedPropertyForTableView(tempDataTable, paramConnection);

                    // With paramFillData false, the view table has columns, computed columns and a
                    // key, but no rows.
                    if (paramFillData)
                    {
                        oleDbDataAdapter.Fill(tempDataTable);
                    }
                    #region Primary Keys
                    // The key is copied from the source table by column name; the view has the
                    // base table's column names because each base column is aliased to its own
                    // name.
                    DataColumn[] arrayPrimaryKeyColumns = new DataColumn[dataTable.PrimaryKey.Length];
                    int intPrimaryKeyColumns = 0;
                    foreach (DataColumn dataColumn in dataTable.PrimaryKey)
                    {
                        arrayPrimaryKeyColumns[intPrimaryKeyColumns] = tempDataTable.Columns[dataColumn.ColumnName];
                        intPrimaryKeyColumns++;
                    }
                    #endregion
                    // Assigning PrimaryKey replaces any key that FillSchema derived from the
                    // joined query.
                    tempDataTable.PrimaryKey = arrayPrimaryKeyColumns;
                    tempDataSet.Tables.Add(tempDataTable);
                    #endregion
                }
            }
            // Tables appear in the order of the source DataSet, without the missing ones.
            return tempDataSet;
        }//CreateDataSetWithViewsFromDataSet
        #endregion


        public static string GetOrderByPrimaryKey(DataTable paramDataTable)
        {
            // A table without a key yields an empty string, so callers can append the result
            // unconditionally.
            if (paramDataTable.PrimaryKey.Length == 0)
            {
                return "";
            }

            // Example: key (A, B) on table T gives " ORDER BY [T].[A], [T].[B]" once the trailing
            // ", " is cut.
            string orderByPrimaryKeyString = " ORDER BY ";
            foreach (DataColumn dataColumn in paramDataTable.PrimaryKey)
            {
                orderByPrimaryKeyString = orderByPrimaryKeyString + "[" + dataColumn.Table.TableName + "]" + "." + "[" + dataColumn.ColumnName + "], ";
            }
            orderByPrimaryKeyString = orderByPrimaryKeyString.Substring(0, orderByPrimaryKeyString.Length - 2);
            return orderByPrimaryKeyString;
        }//GetOrderByPrimaryKey


        /// <summary>
        /// Builds a SELECT of the key columns whose WHERE compares the key columns, joined with +,
        /// against one quoted string. For key (A, B) on table T and the string x1, the result is
        /// "SELECT [A], [B] FROM [T] WHERE [A] + [B]='x1'", so the caller passes all key parts as
        /// one run-together string.
        /// </summary>
        public static string GetSQLSelectStringForPrimaryKey(DataTable paramDataTable, string paramPrimaryKeyString)
        {
            string strSelect;
            string strWhere;
            strSelect = "SELECT ";
            strWhere = " WHERE ";
            for (int i = 0; i < paramDataTable.PrimaryKey.Length; i++)
            {
                if (i == 0)
                {
                    strSelect = strSelect + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]";
                    strWhere = strWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]";
                }
                else
                {
                    strSelect = strSelect + ", [" + paramDataTable.PrimaryKey[i].ColumnName + "]";
                    strWhere = strWhere + " + [" + paramDataTable.PrimaryKey[i].ColumnName + "]";
                }
            }
            // Only the key string is escaped; the column and table names are bracketed.
            strSelect = strSelect + " FROM [" + paramDataTable.TableName + "]" + strWhere + "='" + EscapeSqlValue(paramPrimaryKeyString) + "'";
            return strSelect;
        }//GetSQLSelectStringForPrimaryKey


        //=======================================================================
        // GetMaxValue
        //=======================================================================
        public static int GetMaxIntValue(DataColumn paramDataColumn, string paramConnectionString)
        {
            // Opens its own connection from the connection string for this one query.
            System.Data.OleDb.OleDbConnection theConnection;
            theConnection = new System.Data.OleDb.OleDbConnection(paramConnectionString);
            theConnection.Open();
            System.Data.OleDb.OleDbCommand theCommand;
            // The column is bracketed but the table name is not. MAX over an empty table returns
            // DBNull.
            theCommand = new System.Data.OleDb.OleDbCommand("SELECT MAX([" + paramDataColumn.ColumnName.ToString() + "]) FROM " + paramDataColumn.Table.TableName.ToString(), theConnection);
            int maxIntValue;
            maxIntValue = 0;
            // The query runs twice: once to test for DBNull, which leaves 0, and once more to read
            // the value. The unboxing cast needs the provider to return an Int32; a maximum that
            // comes back as another numeric type throws InvalidCastException.
            if (theCommand.ExecuteScalar().GetType().Name != "DBNull")
            {
                maxIntValue = (int)theCommand.ExecuteScalar();
            }
            theConnection.Close();
            // 0 means an empty table or a column that holds only nulls.
            return maxIntValue;
        }//GetMaxValue


        //=======================================================================
        // CheckIntValueExistInColumn
        //=======================================================================
        public static bool CheckIntValueExistInColumn(int paramValue, DataColumn paramDataColumn, string paramConnectionString)
        {
            // Like GetMaxIntValue, this opens and closes a connection of its own.
            System.Data.OleDb.OleDbConnection theConnection;
            theConnection = new System.Data.OleDb.OleDbConnection(paramConnectionString);
            theConnection.Open();
            System.Data.OleDb.OleDbCommand theCommand;
            // Neither the table nor the column is bracketed, and the integer is written unquoted.
            theCommand = new System.Data.OleDb.OleDbCommand("SELECT COUNT(*) FROM " + paramDataColumn.Table.TableName.ToString() + " WHERE " + paramDataColumn.ColumnName + "=" + paramValue.ToString(), theConnection);
            bool intValueExist;
            intValueExist = false;
            // COUNT(*) is tested for DBNull, then executed again and unboxed as an Int32; any
            // count above zero means the value exists.
            if (theCommand.ExecuteScalar().GetType().Name != "DBNull")
            {
                int count;
                count = (int)theCommand.ExecuteScalar();
                if (count > 0)
                {
                    intValueExist = true;
                }
            }
            theConnection.Close();
            return intValueExist;
        }//CheckIntValueExistInColumn


        //=====================================================================
        //CheckPrimaryKeyValueExistInTable
        //=====================================================================
        public static bool CheckPrimaryKeyValueExistInTable(object[] paramPrimaryKeyValues, DataTable paramDataTable, string paramConnectionString)
        {
            // Table and column names are not bracketed here. Values are matched to key columns by
            // position, so paramPrimaryKeyValues needs at least one entry per key column.
            string commandTextSelectCountStar = "SELECT COUNT(*) FROM " + paramDataTable.TableName;
            string commandTextWhere = " WHERE ";
            for (int i = 0; i < paramDataTable.PrimaryKey.Length; i++)
            {
                string primaryKeyTypeName;
                primaryKeyTypeName = paramDataTable.PrimaryKey[i].DataType.Name.ToString();
                // Text-like types (DateTime, Boolean, Byte, Char, SByte, String, TimeSpan) are
                // escaped and quoted. Numeric types and any unlisted type are converted to the
                // column type and written unquoted. Example: key (Code String, No Int32) with
                // values {"A'1", "7"} gives " WHERE Code='A''1' AND No=7".
                switch (primaryKeyTypeName)
                {
                    case "DateTime":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "Boolean":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "Byte":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "Char":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "Decimal":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "Double":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "Int16":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "Int32":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "Int64":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "SByte":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "Single":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "String":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "TimeSpan":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "='" + EscapeSqlValue(paramPrimaryKeyValues[i]) + "' AND ";
                        break;
                    case "UInt16":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "UInt32":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    case "UInt64":
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                    default:
                        commandTextWhere = commandTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(paramPrimaryKeyValues[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                        break;
                }
            }
            // Removes the final " AND ", which is five characters long.
            commandTextWhere = commandTextWhere.Substring(0, commandTextWhere.Length - 5);
            string cmdText;
            cmdText = commandTextSelectCountStar + commandTextWhere;
            System.Data.OleDb.OleDbConnection theConnection;
            theConnection = new System.Data.OleDb.OleDbConnection(paramConnectionString);
            theConnection.Open();
            System.Data.OleDb.OleDbCommand theCommand;
            theCommand = new System.Data.OleDb.OleDbCommand(cmdText, theConnection);
            bool primaryKeyValueExist;
            primaryKeyValueExist = false;
            // The count is unboxed as an Int32 after a second execution; any count above zero
            // means a row with this key exists.
            if (theCommand.ExecuteScalar().GetType().Name != "DBNull")
            {
                int count;
                count = (int)theCommand.ExecuteScalar();
                if (count > 0)
                {
                    primaryKeyValueExist = true;
                }
            }
            theConnection.Close();
            return primaryKeyValueExist;
        }//CheckPrimaryKeyValueExistInTable


        //----------------------------------------------------------------------------------------
        // FirstColumnNameAfterPrimaryKey
        //----------------------------------------------------------------------------------------  
        public static string FirstColumnNameAfterPrimaryKey(string paramTableName, OleDbConnection paramConnection)
        {
            // Reads only the table's schema: FillSchema returns no rows but fills Columns and
            // PrimaryKey.
            DataTable localDataTable = new DataTable();
            System.Data.OleDb.OleDbDataAdapter localDataAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]", paramConnection);
            localDataAdapter.FillSchema(localDataTable, System.Data.SchemaType.Source);
            int lastPrimaryKeyColumnIndex;
            // GetLength(0) of the key array is its length, so this is the index of the last key
            // column when the key columns come first; with no key it is -1.
            lastPrimaryKeyColumnIndex = localDataTable.PrimaryKey.GetLength(0) - 1;
            // Examples: a one-column key in a three-column table returns Columns[1]. A two-column
            // key in a two-column table returns Columns[1], the last key column. A table without a
            // key returns Columns[0].
            if (localDataTable.Columns.Count > lastPrimaryKeyColumnIndex + 1)
            {
                return localDataTable.Columns[lastPrimaryKeyColumnIndex + 1].ColumnName;
            }
            else
            {
                return localDataTable.Columns[lastPrimaryKeyColumnIndex].ColumnName;
            }
        }


        //----------------------------------------------------------------------------------------
        // SetLookUpExtendedProperty
        //----------------------------------------------------------------------------------------  
        public static void SetLookUpExtendedPropertyForTableView(DataTable paramDataTable, OleDbConnection paramOleDbConnection)
        {
            string stringTableName;
            // A name ending in View is cut back to its base table, for example OrdersView to
            // Orders; other names are used unchanged.
            if (paramDataTable.TableName.EndsWith("View"))
            {
                stringTableName = paramDataTable.TableName.Remove(paramDataTable.TableName.Length - "View".Length, "View".Length);
            }
            else
            {
                stringTableName = paramDataTable.TableName;
            }
            // Only the base table's schema is read, to learn which column names it has.
            OleDbDataAdapter localOleDbAdapter = new OleDbDataAdapter("SELECT * FROM [" + stringTableName + "]", paramOleDbConnection);
            DataTable localDataTable = new DataTable(stringTableName);
            localOleDbAdapter.FillSchema(localDataTable, SchemaType.Source);
            // Every column gets LookUp = false, then true if the base table has no column of that
            // name. Joined parent columns and computed columns are therefore lookups, and base
            // columns are not.
            foreach (DataColumn dataColumn in paramDataTable.Columns)
            {
                dataColumn.ExtendedProperties.Remove("LookUp");
                dataColumn.ExtendedProperties.Add("LookUp", false);
                if (localDataTable.Columns.Contains(dataColumn.ColumnName) == false)
                {
                    dataColumn.ExtendedProperties.Remove("LookUp");
                    dataColumn.ExtendedProperties.Add("LookUp", true);
                }
            }
        }//SetLookUpExtendedPropertyForTableView

        
        //----------------------------------------------------------------------------------------
        // Check if DataTable have lookup columns
        //----------------------------------------------------------------------------------------  
        public static bool CheckIfDataTableHaveLookUpColumns(DataTable paramDataTable)
        {
            // Reads LookUp on every column, so each column must already carry it, as
            // SetLookUpExtendedPropertyForTableView leaves them. A single "True" is enough for a
            // true result.
            bool dataTableHaveLookUpColumns = false;
            foreach (DataColumn dataColumn in paramDataTable.Columns)
            {
                if (dataColumn.ExtendedProperties["LookUp"].ToString() == true.ToString())
                {
                    dataTableHaveLookUpColumns = true;
                }
            }
            return dataTableHaveLookUpColumns;
        }
        //----------------------------------------------------------------------------------------
        // SetLookUpExtendedProperty
        //----------------------------------------------------------------------------------------  
        public static void SetLookUpExtendedPropertyForDataSet(DataSet paramDataSet, OleDbConnection paramOleDbConnection)
        {
            // Runs the lookup marking on every table, with one schema query per table. Each table
            // name, without a View suffix, has to exist in the database.
            foreach (DataTable tableInSet in paramDataSet.Tables)
            {
                SetLookUpExtendedPropertyForTableView(tableInSet, paramOleDbConnection);
            }
        }


        /// <summary>
        /// Returns the next value for the last key column: the largest existing value among rows
        /// that share the other key values, plus one, or 1 when there is none. Only Int16, Int32,
        /// UInt16 and UInt32 are accepted; any other type throws an ApplicationException before the
        /// database is queried.
        /// </summary>
        public static int GetLastColumnInPrimaryKeyNewIntValue(DataTable paramDataTable, object[] arrayTablePrimaryKey, OleDbConnection paramConnection)
        {
            if (paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "Int16" 
                && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "Int32" 
                && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "UInt16" 
                && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "UInt32")
            {
                throw new ApplicationException("Type of column '" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].ColumnName + "' is not an integer.");
            }

            #region command
            #region cmdText
            string cmdTextSelectMax;
            string cmdTextParameter;
            string cmdTextWhere;
            #region Sql parameter
            // Selects MAX of the last key column, with both the column and table names bracketed.
            cmdTextSelectMax = "SELECT MAX([" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].ColumnName.ToString() + "]) FROM [" + paramDataTable.TableName.ToString() + "]";
            cmdTextWhere = "";
            // With a single-column key no WHERE is added, and the maximum spans the whole table.
            // Otherwise the last entry of arrayTablePrimaryKey is not read: for key (Year, No) and
            // values {7, anything}, the query is "SELECT MAX([No]) FROM [T] WHERE [Year]=7".
            if (paramDataTable.PrimaryKey.Length > 1)
            {
                cmdTextWhere = " WHERE ";
                for (int i = 0; i < paramDataTable.PrimaryKey.Length; i++)
                {
                    if (i != paramDataTable.PrimaryKey.Length - 1)
                    {
                        string primaryKeyTypeName;
                        primaryKeyTypeName = paramDataTable.PrimaryKey[i].DataType.Name.ToString();
                        // Same quoting rule as in CheckPrimaryKeyValueExistInTable: text-like
                        // types are escaped and quoted, while numeric and unlisted types are
                        // converted and left unquoted.
                        switch (primaryKeyTypeName)
                        {
                            case "DateTime":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Boolean":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Byte":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Char":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Decimal":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Double":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int16":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int32":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int64":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "SByte":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Single":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "String":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "TimeSpan":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "UInt16":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "UInt32":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "UInt64":
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            default:
                                cmdTextWhere = cmdTextWhere + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                        }
                    }
                }   
                // Cuts the final " AND ".
                cmdTextWhere = cmdTextWhere.Substring(0, cmdTextWhere.Length - 5);
            }
            cmdTextParameter = cmdTextSelectMax + cmdTextWhere;
            #endregion
            #endregion
            System.Data.OleDb.OleDbCommand cmdSelectWhereCount;
            // The command uses the given connection as it is, so the connection must already be
            // open; no transaction is attached.
            cmdSelectWhereCount = new System.Data.OleDb.OleDbCommand(cmdTextParameter, paramConnection);
            int intColumnMax;
            intColumnMax = 1;
            // The query runs twice. Convert.ToInt32 accepts any numeric type the provider returns.
            // With rows No 1 to 4 for Year 7, the maximum 4 becomes 5.
            if (cmdSelectWhereCount.ExecuteScalar().GetType().Name != "DBNull")
            {
                intColumnMax = Convert.ToInt32(cmdSelectWhereCount.ExecuteScalar());
                intColumnMax++;
            }
            #endregion
            return intColumnMax;
        }


        /// <summary>
        /// Same computation as the overload that takes a connection, but the command runs on the
        /// transaction's connection and inside the transaction, so it sees rows inserted earlier in
        /// it. Here the table name and the WHERE column names are not bracketed.
        /// </summary>
        public static int GetLastColumnInPrimaryKeyNewIntValue(DataTable paramDataTable, object[] arrayTablePrimaryKey, OleDbTransaction paramTransaction)
        {
            if (paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "Int16" 
                && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "Int32" 
                && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "UInt16" 
                && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "UInt32")
            {
                throw new ApplicationException("Type of column '" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].ColumnName + "' is not an integer.");
            }

            #region command
            #region cmdText
            string cmdTextSelectMax;
            string cmdTextParameter;
            string cmdTextWhere;
            #region Sql parameter
            cmdTextSelectMax = "SELECT MAX([" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].ColumnName.ToString() + "]) FROM " + paramDataTable.TableName.ToString();
            cmdTextWhere = "";
            if (paramDataTable.PrimaryKey.Length > 1)
            {
                cmdTextWhere = " WHERE ";
                for (int i = 0; i < paramDataTable.PrimaryKey.Length; i++)
                {
                    if (i != paramDataTable.PrimaryKey.Length - 1)
                    {
                        string primaryKeyTypeName;
                        primaryKeyTypeName = paramDataTable.PrimaryKey[i].DataType.Name.ToString();
                        switch (primaryKeyTypeName)
                        {
                            case "DateTime":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Boolean":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Byte":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Char":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Decimal":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Double":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int16":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int32":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int64":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "SByte":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Single":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "String":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "TimeSpan":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "UInt16":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "UInt32":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "UInt64":
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            default:
                                cmdTextWhere = cmdTextWhere + paramDataTable.PrimaryKey[i].ColumnName + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                        }
                    }
                }
                cmdTextWhere = cmdTextWhere.Substring(0, cmdTextWhere.Length - 5);
            }
            cmdTextParameter = cmdTextSelectMax + cmdTextWhere;
            #endregion
            #endregion
            System.Data.OleDb.OleDbCommand cmdSelectWhereCount;
            cmdSelectWhereCount = new System.Data.OleDb.OleDbCommand(cmdTextParameter, paramTransaction.Connection);
            // OleDb requires a command on a connection with a pending transaction to carry that
            // transaction; without it, ExecuteScalar throws an InvalidOperationException.
            cmdSelectWhereCount.Transaction = paramTransaction;
            int intColumnMax;
            intColumnMax = 1;
            // Same DBNull test, second execution and +1 as in the other overload.
            if (cmdSelectWhereCount.ExecuteScalar().GetType().Name != "DBNull")
            {
                intColumnMax = Convert.ToInt32(cmdSelectWhereCount.ExecuteScalar());
                intColumnMax++;
            }
            #endregion
            return intColumnMax;
        }



        /// <summary>
        /// Computes the next value for the last key column from the rows already loaded in
        /// paramDataTable, without querying the database. The type check and the filter built below
        /// follow the database overloads, but the filter is a DataTable expression rather than SQL.
        /// </summary>
        public static int GetLastColumnInPrimaryKeyInMemoryNewIntValue(DataTable paramDataTable, object[] arrayTablePrimaryKey, OleDbConnection paramConnection)
        {
            if (paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "Int16"
                    && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "Int32"
                    && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "UInt16"
                    && paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].DataType.Name.ToString() != "UInt32")
            {
                throw new ApplicationException("Type of column '" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1].ColumnName + "' is not an integer.");
            }

            #region command
            #region cmdText
            string cmdText;
            #region Predicate parameter
            cmdText = "";
            // For a single-column key the filter stays empty, and the maximum covers all loaded
            // rows.
            if (paramDataTable.PrimaryKey.Length > 1)
            {
                for (int i = 0; i < paramDataTable.PrimaryKey.Length; i++)
                {
                    if (i != paramDataTable.PrimaryKey.Length - 1)
                    {
                        string primaryKeyTypeName;
                        primaryKeyTypeName = paramDataTable.PrimaryKey[i].DataType.Name.ToString();
                        // Same quoting rule as the SQL builders, applied here to a DataTable
                        // filter expression.
                        switch (primaryKeyTypeName)
                        {
                            case "DateTime":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Boolean":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Byte":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Char":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Decimal":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Double":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int16":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int32":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "Int64":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "SByte":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "Single":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "String":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "TimeSpan":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + "'" + EscapeSqlValue(arrayTablePrimaryKey[i]) + "'" + " AND ";
                                break;
                            case "UInt16":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "UInt32":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            case "UInt64":
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                            default:
                                cmdText = cmdText + "[" + paramDataTable.PrimaryKey[i].ColumnName + "]" + "=" + ConvertSqlValue(arrayTablePrimaryKey[i], paramDataTable.PrimaryKey[i].DataType) + " AND ";
                                break;
                        }
                    }
                }
                // Cuts the final " AND ".
                cmdText = cmdText.Substring(0, cmdText.Length - 5);
            }
            #endregion
            #endregion
            int intColumnMax;
            intColumnMax = 0;
            // The key column enters the text through its ToString, which gives the column name for
            // a column without an expression. Compute returns DBNull, whose text is empty, when no
            // row has a value, so the maximum is read only when the table as a whole and the
            // filtered rows both have one.
            if ((paramDataTable.Compute("MAX ([" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1] + "])", "").ToString() != "") && (paramDataTable.Compute("MAX ([" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1] + "])", cmdText).ToString() != ""))
            {
                // Example: loaded rows with Year 7 hold No 2 and 5, so the filter "[Year]=7" gives
                // 5 and the result is 6. With no qualifying rows, intColumnMax stays 0 and the
                // increment below makes it 1.
                intColumnMax = int.Parse(paramDataTable.Compute("MAX ([" + paramDataTable.PrimaryKey[paramDataTable.PrimaryKey.Length - 1] + "])", cmdText).ToString());
            }
            intColumnMax++;
            #endregion
            return intColumnMax;
        }




        //---------------------------------------------------------------------------------------
        // CreateUpdateCommandWherePrimaryKey
        //---------------------------------------------------------------------------------------
        public static System.Data.OleDb.OleDbCommand CreateUpdateCommandWherePrimaryKey(string paramTableName, System.Data.OleDb.OleDbTransaction paramOleDbTransaction)
        {
            // Builds an UPDATE of every non-key column, keyed on all primary key columns, with
            // positional ? markers. The schema is read inside the transaction. The returned
            // command has neither a connection nor a transaction set, so the caller attaches them.
            DataTable theDataTable = new DataTable(paramTableName);
            System.Data.OleDb.OleDbDataAdapter theDataAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]", paramOleDbTransaction.Connection);
            theDataAdapter.SelectCommand.Transaction = paramOleDbTransaction;
            theDataAdapter.FillSchema(theDataTable,System.Data.SchemaType.Source);
            string commandText;
            commandText = "UPDATE [" + theDataTable.TableName + "] SET ";
            foreach (DataColumn column in theDataTable.Columns)
            {
                bool blnIsPrimaryKeyColumn;
                blnIsPrimaryKeyColumn = false;
                foreach (DataColumn colpk in theDataTable.PrimaryKey)
                {
                    // Columns are compared by reference, which works because PrimaryKey holds the
                    // same DataColumn objects as Columns.
                    if (column == colpk)
                    {
                        blnIsPrimaryKeyColumn = true;
                    }
                }
                if (blnIsPrimaryKeyColumn == false)
                {
                    // Example for T(Id key, A, B): once the separators are trimmed, the text is
                    // "UPDATE [T] SET [A] = ? , [B] = ?  WHERE [Id] = ?".
                    commandText = commandText + "[" + column.ColumnName + "] = ? , ";
                }
            }
            // Removes the final two characters, ", "; the space before them stays.
            commandText = commandText.Substring(0, commandText.Length - 2);
            commandText = commandText + " WHERE ";
            foreach (DataColumn column in theDataTable.PrimaryKey)
            {
                commandText = commandText + "[" + column.ColumnName + "] = ? AND ";
            }
            commandText = commandText.Substring(0, commandText.Length - 5);
            System.Data.OleDb.OleDbCommand theCommand;
            theCommand = new System.Data.OleDb.OleDbCommand(commandText);
            // OleDb binds parameters by position, not by name, so they are added in exactly the
            // order of the ? markers: non-key columns in column order, then key columns in
            // PrimaryKey order.
            foreach (DataColumn column in theDataTable.Columns)
            {
                bool blnIsPrimaryKeyColumn;
                blnIsPrimaryKeyColumn = false;
                foreach (DataColumn colpk in theDataTable.PrimaryKey)
                {
                    if (column == colpk)
                    {
                        blnIsPrimaryKeyColumn = true;
                    }
                }
                if (blnIsPrimaryKeyColumn == false)
                {
                    OleDbParameter paramUpdate = new OleDbParameter();
                    paramUpdate.ParameterName = "@" + column.ColumnName;
                    DbType theDbType = DbTypeOfColumn(column);
                    paramUpdate.DbType = theDbType;
                    // SourceColumn lets a DataAdapter fill the parameter from the row's column of
                    // that name during Update.
                    paramUpdate.SourceColumn = column.ColumnName;
                    theCommand.Parameters.Add(paramUpdate);
                }
            }
            foreach (DataColumn column in theDataTable.PrimaryKey)
            {
                // The key parameters keep the default SourceVersion, Current, so the row is
                // located by its current key values.
                OleDbParameter paramWhere = new OleDbParameter();
                paramWhere.ParameterName = "@Where_" + column.ColumnName;
                DbType theDbType = DbTypeOfColumn(column);
                paramWhere.DbType = theDbType;
                paramWhere.SourceColumn = column.ColumnName;
                theCommand.Parameters.Add(paramWhere);
            }
            return theCommand;
        }//CreateUpdateCommandWherePrimaryKey


        //---------------------------------------------------------------------------------------
        // DbTypeOfColumn: the DbType named like the column's type; a binary column has none of
        // its name and is Binary, a character column is a one-character string.
        //---------------------------------------------------------------------------------------
        private static DbType DbTypeOfColumn(DataColumn column)
        {
            if (column.DataType == typeof(byte[]))
            {
                return DbType.Binary;
            }
            if (column.DataType == typeof(char))
            {
                return DbType.StringFixedLength;
            }
            // Otherwise the text after the first dot of the full type name is parsed as a DbType
            // name: System.Int32 gives Int32, and System.String gives String. A type with no
            // DbType member of that name, such as System.TimeSpan, makes Enum.Parse throw an
            // ArgumentException.
            return (DbType)Enum.Parse(typeof(DbType), column.DataType.ToString().Substring(column.DataType.ToString().IndexOf(".") + 1));
        }


        //---------------------------------------------------------------------------------------
        // CreateDeleteCommandWherePrimaryKey
        //---------------------------------------------------------------------------------------
        public static System.Data.OleDb.OleDbCommand CreateDeleteCommandWherePrimaryKey(string paramTableName, System.Data.OleDb.OleDbTransaction paramOleDbTransaction)
        {
            // Builds "DELETE FROM [T] WHERE [Id] = ?" with one positional parameter per key
            // column, in PrimaryKey order. As with the update command, the caller attaches the
            // connection and transaction.
            DataTable theDataTable = new DataTable(paramTableName);
            System.Data.OleDb.OleDbDataAdapter theDataAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]", paramOleDbTransaction.Connection);
            theDataAdapter.SelectCommand.Transaction = paramOleDbTransaction;
            theDataAdapter.FillSchema(theDataTable,System.Data.SchemaType.Source);
            string commandText;
            commandText = "DELETE FROM [" + theDataTable.TableName + "] WHERE ";
            foreach (DataColumn column in theDataTable.PrimaryKey)
            {
                commandText = commandText + "[" + column.ColumnName + "] = ? AND ";
            }
            commandText = commandText.Substring(0, commandText.Length - 5);
            System.Data.OleDb.OleDbCommand theCommand;
            theCommand = new System.Data.OleDb.OleDbCommand(commandText);
            // Parameters follow the order of the key columns in the text, as OleDb's positional
            // binding requires.
            foreach (DataColumn column in theDataTable.PrimaryKey)
            {
                OleDbParameter paramWhere = new OleDbParameter();
                paramWhere.ParameterName = "@Where_" + column.ColumnName;
                DbType theDbType = DbTypeOfColumn(column);
                paramWhere.DbType = theDbType;
                paramWhere.SourceColumn = column.ColumnName;
                theCommand.Parameters.Add(paramWhere);
            }
            return theCommand;
        }//CreateDeleteCommandWherePrimaryKey


        //---------------------------------------------------------------------------------------
        // CreateInsertCommandWherePrimaryKey
        //---------------------------------------------------------------------------------------
        public static System.Data.OleDb.OleDbCommand CreateInsertCommandWherePrimaryKey(string paramTableName, System.Data.OleDb.OleDbTransaction paramOleDbTransaction)
        {
            // Lists every column of the table, key columns included, with one ? per column. For
            // T(Id, A) the text is "INSERT INTO [T] ([Id], [A]) VALUES (?, ?)".
            DataTable theDataTable = new DataTable(paramTableName);
            System.Data.OleDb.OleDbDataAdapter theDataAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]", paramOleDbTransaction.Connection);
            theDataAdapter.SelectCommand.Transaction = paramOleDbTransaction;
            theDataAdapter.FillSchema(theDataTable,System.Data.SchemaType.Source);
            string commandText;
            commandText = "INSERT INTO [" + theDataTable.TableName + "] (";
            foreach (DataColumn column in theDataTable.Columns)
            {
                commandText = commandText + "[" + column.ColumnName + "], ";
            }
            commandText = commandText.Substring(0, commandText.Length - 2);
            commandText = commandText + ") VALUES (";
            foreach (DataColumn column in theDataTable.Columns)
            {
                commandText = commandText + "?, ";
            }
            commandText = commandText.Substring(0, commandText.Length - 2) + ")";
            System.Data.OleDb.OleDbCommand theCommand;
            theCommand = new System.Data.OleDb.OleDbCommand(commandText);
            // Parameters are added in the same column order as the names and markers, which
            // positional binding requires.
            foreach (DataColumn column in theDataTable.Columns)
            {
                OleDbParameter paramInsert = new OleDbParameter();
                paramInsert.ParameterName = "@" + column.ColumnName;
                DbType theDbType = DbTypeOfColumn(column);
                paramInsert.DbType = theDbType;
                paramInsert.SourceColumn = column.ColumnName;
                theCommand.Parameters.Add(paramInsert);
            }
            return theCommand;
        }//CreateInsertCommandWherePrimaryKey


        //---------------------------------------------------------------------------------------
        // GetDataRowFromTableByPrimaryKey
        //---------------------------------------------------------------------------------------
        public static DataRow GetDataRowFromTableByPrimaryKey(string paramTableName, object[] paramPrimaryKey, string paramConnectionString)
        {
            // Fetches one row by key over a connection of its own. The schema gives the key
            // columns, the values are placed into a WHERE clause, and the first returned row is
            // handed back. The row belongs to a new DataTable whose columns carry the PrimaryKey
            // extended property.
            DataRow theDataRow;
            try
            {
                System.Data.OleDb.OleDbConnection theConnection;
                theConnection = new System.Data.OleDb.OleDbConnection(paramConnectionString);
                theConnection.Open();
                System.Data.OleDb.OleDbCommand theCommand;
                System.Data.OleDb.OleDbDataAdapter theDataAdapter;
                theCommand = new System.Data.OleDb.OleDbCommand();
                theDataAdapter = new System.Data.OleDb.OleDbDataAdapter();
                theCommand.Connection = theConnection;
                // This first SELECT serves only FillSchema, to learn the columns and the key.
                theCommand.CommandText = "SELECT * FROM [" + paramTableName + "]";
                theDataAdapter.SelectCommand = (System.Data.OleDb.OleDbCommand)theCommand;
                DataTable theDataTable;
                theDataTable = new DataTable(paramTableName);
                theDataAdapter.FillSchema(theDataTable,System.Data.SchemaType.Source);
                // Marks the key columns so that a caller can read PrimaryKey from the returned
                // row's Table.
                SetPrimaryKeyExtendedPropertyForDataTable(theDataTable);
                // The number of values must equal the key length; otherwise an
                // ApplicationException is thrown, which the catch below wraps again.
                if (paramPrimaryKey.Length != theDataTable.PrimaryKey.Length)
                {
                    throw new ApplicationException("PrimaryKey and array of values does not have the same length.");
                }
                string WhereString;
                WhereString = " WHERE ";
                int i;
                i = 0;
                foreach (DataColumn column in theDataTable.PrimaryKey)
                {
                    string valueToSelect;
                    string primaryKeyTypeName;
                    primaryKeyTypeName = column.DataType.Name.ToString();
                    // Same quoting rule as the other key lookups: text-like types are escaped and
                    // quoted, while numeric and unlisted types are converted and left unquoted.
                    switch (primaryKeyTypeName)
                    {
                        case "DateTime":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Boolean":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Byte":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Char":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Decimal":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Double":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int16":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int32":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int64":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "SByte":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Single":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "String":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "TimeSpan":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "UInt16":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "UInt32":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "UInt64":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        default:
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                    }
                    // Column names in the WHERE clause are not bracketed; the table name in the
                    // command is.
                    WhereString = WhereString + column.ColumnName.ToString() + "=" + valueToSelect + " AND ";
                    i++;
                }
                WhereString = WhereString.Substring(0, WhereString.Length - 5);
                // The same command object is reused, now with the full statement, for the actual
                // read.
                theCommand.CommandText = "SELECT * FROM [" + paramTableName + "]" + WhereString;
                theDataAdapter.SelectCommand = (System.Data.OleDb.OleDbCommand)theCommand;
                theDataAdapter.Fill(theDataTable);
                theConnection.Close();
                // Rows[0] is read without a count check, so a key with no matching row throws an
                // IndexOutOfRangeException, which the catch turns into an ApplicationException.
                theDataRow = theDataTable.Rows[0];
            }
            catch (Exception ex)
            {
                // Every failure becomes an ApplicationException with the original message and the
                // table name appended; the original exception is not passed on as the inner
                // exception.
                throw new ApplicationException(ex.Message + " Error finding data row by primary key from table '" + paramTableName + "'");
            }
            return theDataRow;
        }//GetDataRowFromTableByPrimaryKey


        //---------------------------------------------------------------------------------------
        // GetDataRowFromTableByPrimaryKey
        //---------------------------------------------------------------------------------------
        public static DataRow GetDataRowFromTableByPrimaryKey(string paramTableName, object[] paramPrimaryKey, System.Data.OleDb.OleDbConnection paramOleDbConnection)
        {
            // Same lookup on a caller's connection, which is neither opened nor closed here. A
            // DataAdapter opens a closed connection for each FillSchema or Fill and closes it
            // again, and leaves an open one open.
            DataRow theDataRow;
            try
            {
                System.Data.OleDb.OleDbCommand theCommand;
                System.Data.OleDb.OleDbDataAdapter theDataAdapter;
                theCommand = new System.Data.OleDb.OleDbCommand();
                theDataAdapter = new System.Data.OleDb.OleDbDataAdapter();
                theCommand.Connection = paramOleDbConnection;
                theCommand.CommandText = "SELECT * FROM [" + paramTableName + "]";
                theDataAdapter.SelectCommand = (System.Data.OleDb.OleDbCommand)theCommand;
                DataTable theDataTable;
                theDataTable = new DataTable(paramTableName);
                theDataAdapter.FillSchema(theDataTable,System.Data.SchemaType.Source);
                // As in the overload above, the key columns get the PrimaryKey extended property.
                SetPrimaryKeyExtendedPropertyForDataTable(theDataTable);
                if (paramPrimaryKey.Length != theDataTable.PrimaryKey.Length)
                {
                    throw new ApplicationException("PrimaryKey and array of values does not have the same length.");
                }
                string WhereString;
                WhereString = " WHERE ";
                int i;
                i = 0;
                foreach (DataColumn column in theDataTable.PrimaryKey)
                {
                    string valueToSelect;
                    string primaryKeyTypeName;
                    primaryKeyTypeName = column.DataType.Name.ToString();
                    // Same quoting rule as in the overload above.
                    switch (primaryKeyTypeName)
                    {
                        case "DateTime":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Boolean":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Byte":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Char":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Decimal":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Double":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int16":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int32":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int64":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "SByte":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Single":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "String":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "TimeSpan":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "UInt16":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "UInt32":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "UInt64":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        default:
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                    }
                    WhereString = WhereString + column.ColumnName.ToString() + "=" + valueToSelect + " AND ";
                    i++;
                }
                WhereString = WhereString.Substring(0, WhereString.Length - 5);
                theCommand.CommandText = "SELECT * FROM [" + paramTableName + "]" + WhereString;
                theDataAdapter.SelectCommand = (System.Data.OleDb.OleDbCommand)theCommand;
                theDataAdapter.Fill(theDataTable);
                // A missing row surfaces as the wrapped ApplicationException from the catch.
                theDataRow = theDataTable.Rows[0];
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + " Error finding data row by primary key from table '" + paramTableName + "'");
            }
            return theDataRow;
        }//GetDataRowFromTableByPrimaryKey


        //---------------------------------------------------------------------------------------
        // GetDataRowFromTableByPrimaryKey
        //---------------------------------------------------------------------------------------
        public static DataRow GetDataRowFromTableByPrimaryKey(string paramTableName, object[] paramPrimaryKey, System.Data.OleDb.OleDbConnection paramConnection, System.Data.OleDb.OleDbTransaction paramTransaction)
        {
            // Same lookup inside a transaction: the command carries the transaction, as OleDb
            // requires when the connection has one pending. Here the table name is not bracketed
            // in either SELECT.
            DataRow theDataRow;
            try
            {
                System.Data.OleDb.OleDbCommand theCommand;
                System.Data.OleDb.OleDbDataAdapter theDataAdapter;
                theCommand = new System.Data.OleDb.OleDbCommand();
                theDataAdapter = new System.Data.OleDb.OleDbDataAdapter();
                theCommand.Connection = paramConnection;
                theCommand.CommandText = "SELECT * FROM " + paramTableName;
                // Because the transaction is attached, the read also sees rows changed earlier in
                // it.
                theCommand.Transaction = paramTransaction;
                theDataAdapter.SelectCommand = (System.Data.OleDb.OleDbCommand)theCommand;
                DataTable theDataTable;
                theDataTable = new DataTable(paramTableName);
                theDataAdapter.FillSchema(theDataTable,System.Data.SchemaType.Source);
                SetPrimaryKeyExtendedPropertyForDataTable(theDataTable);
                if (paramPrimaryKey.Length != theDataTable.PrimaryKey.Length)
                {
                    throw new ApplicationException("PrimaryKey and array of values does not have the same length.");
                }
                string WhereString;
                WhereString = " WHERE ";
                int i;
                i = 0;
                foreach (DataColumn column in theDataTable.PrimaryKey)
                {
                    string valueToSelect;
                    string primaryKeyTypeName;
                    primaryKeyTypeName = column.DataType.Name.ToString();
                    // Same quoting rule as in the other overloads.
                    switch (primaryKeyTypeName)
                    {
                        case "DateTime":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Boolean":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Byte":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Char":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Decimal":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Double":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int16":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int32":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "Int64":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "SByte":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "Single":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "String":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "TimeSpan":
                            valueToSelect = "'" + EscapeSqlValue(paramPrimaryKey[i]) + "'";
                            break;
                        case "UInt16":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "UInt32":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        case "UInt64":
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                        default:
                            valueToSelect = ConvertSqlValue(paramPrimaryKey[i], column.DataType);
                            break;
                    }
                    WhereString = WhereString + column.ColumnName.ToString() + "=" + valueToSelect + " AND ";
                    i++;
                }
                WhereString = WhereString.Substring(0, WhereString.Length - 5);
                theCommand.CommandText = "SELECT * FROM " + paramTableName + WhereString;
                theDataAdapter.SelectCommand = (System.Data.OleDb.OleDbCommand)theCommand;
                theDataAdapter.Fill(theDataTable);
                // As above, an empty result throws and is wrapped by the catch.
                theDataRow = theDataTable.Rows[0];
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + " Error finding data row by primary key from table '" + paramTableName + "'");
            }
            return theDataRow;
        }//GetDataRowFromTableByPrimaryKey


        //---------------------------------------------------------------------------------------
        // GetPrimaryKeyArrayFromDataRow
        //---------------------------------------------------------------------------------------
        public static object[] GetPrimaryKeyArrayFromDataRow(DataRow paramDataRow)
        {
            // Returns the row's key values in PrimaryKey order, taken from the row's current
            // version. A table without a key gives an empty array.
            try
            {
                System.Collections.ArrayList primaryKeyValues;
                primaryKeyValues = new System.Collections.ArrayList();
                for (int i = 0; i < paramDataRow.Table.PrimaryKey.Length; i++)
                {
                    primaryKeyValues.Add(paramDataRow[paramDataRow.Table.PrimaryKey[i]]);
                }
                object[] returnValue = primaryKeyValues.ToArray();
                return returnValue;
            }
            catch (Exception ex)
            {
                // Any exception is replaced by an ApplicationException with the same message and
                // no inner exception.
                throw new ApplicationException(ex.Message.ToString());
            }
        }//GetPrimaryKeyArrayFromDataRow


        //---------------------------------------------------------------------------------------
        // CheckIfTableExistInDatabase
        //---------------------------------------------------------------------------------------
        public static bool CheckIfTableExistInDatabase(string paramTableName, System.Data.OleDb.OleDbConnection paramOleDbConnection)
        {
            // Asks the Tables schema rowset for the name. The null TABLE_TYPE restriction admits
            // views and system tables as well as ordinary tables.
            bool TableExist;
            object[] arrayOfValues = new object[] { 
                    null, //TABLE_CATALOG
                    null, //TABLE_SCHEMA
                    paramTableName, //TABLE_NAME
                    null //TABLE_TYPE
                };
            DataTable localDataTable;
            localDataTable = paramOleDbConnection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, arrayOfValues);
            // The filter checks the name again in the returned rows and demands exactly one match,
            // so a name found in two schemas counts 2 and gives false. The name is escaped because
            // it sits inside a quoted filter literal.
            if (localDataTable.Select("TABLE_NAME='" + EscapeSqlValue(paramTableName) + "'").Length == 1)
            {
                TableExist = true;
            }
            else
            {
                TableExist = false;
            }
            return TableExist;
        }//CheckIfTableExistInDatabase


        //---------------------------------------------------------------------------------------
        // GetDetailTableNameFromMasterTable
        //---------------------------------------------------------------------------------------
        public static string GetDetailTableNameFromMasterTable(DataTable paramDataTable, OleDbConnection paramConnection)
        {
            // Calls SchemaHelper.InferDataRelations on the table's DataSet and then reads the
            // table's first child relation. paramDataTable must belong to a DataSet, and with no
            // child relation ChildRelations[0] throws.
            SchemaHelper.InferDataRelations(paramConnection, paramDataTable.DataSet, paramDataTable.TableName, true, false, false, false, true, false);
            DataTable detailDataTable;
            detailDataTable = paramDataTable.ChildRelations[0].ChildTable;
            string tableName;
            tableName = detailDataTable.TableName;

            // The whole DataSet holding paramDataTable is disposed before returning, so the
            // caller's DataSet is released by this call; only the returned name string remains.
            paramDataTable.DataSet.Dispose();
            return tableName;
        }//GetDetailTableNameFromMasterTable


        //---------------------------------------------------------------------------
        // SetExpressionColumns
        //--------------------------------------------------------------------------- 
        public static System.Object[,] SetExpressionColumns(System.Data.DataTable paramDataTable)
        {
            // Produces one row per expression column with four entries: the table name, the column
            // name, the marker "Calculate_From_Expression", and an object[] of the column names
            // found in the expression, in order of first appearance. The first loop only counts
            // expression columns to size the array.
            int calculatedColumns;
            calculatedColumns = 0;
            foreach (DataColumn column in paramDataTable.Columns)
            {
                // Columns without an expression have an empty Expression string and are left out.
                if (column.Expression != "")
                {
                    calculatedColumns++;
                }
            }
            System.Object[,] expressionColumns;
            expressionColumns = new object[calculatedColumns, 4];
            int expressionColumnsRow;
            expressionColumnsRow = 0;

            foreach (DataColumn column in paramDataTable.Columns)
            {
                if (column.Expression != "")
                {
                    expressionColumns[expressionColumnsRow, 0] = paramDataTable.TableName;
                    expressionColumns[expressionColumnsRow, 1] = column.ColumnName;
                    expressionColumns[expressionColumnsRow, 2] = "Calculate_From_Expression";
                    System.Collections.ArrayList expressionColumnNames;
                    expressionColumnNames = new System.Collections.ArrayList();

                    // Each column name is searched as a plain substring, so Kolicina is also found
                    // inside KolicinaKnjizno, and a name that occurs twice counts only at its
                    // first position.
                    foreach (DataColumn columnInExpression in paramDataTable.Columns)
                    {
                        int columnIndex;
                        columnIndex = column.Expression.IndexOf(columnInExpression.ColumnName);
                        if (columnIndex != -1)
                        {
                            // The position is padded to six digits so that sorting the strings
                            // orders them by position. For FakturnaCijena*Kolicina,
                            // "000000:FakturnaCijena" sorts before "000015:Kolicina". Two names
                            // found at the same position are ordered by the text after the colon.
                            expressionColumnNames.Add(columnIndex.ToString("000000") + ":" + columnInExpression.ColumnName);
                        }
                    }
                    expressionColumnNames.Sort();
                    for (int i = 0; i < expressionColumnNames.Count; i++)
                    {
                        string columnIndexAndColumnName;
                        columnIndexAndColumnName = expressionColumnNames[i].ToString();
                        // Strips the "000000:" prefix, leaving the bare column names in order.
                        expressionColumnNames[i] = columnIndexAndColumnName.Substring(columnIndexAndColumnName.IndexOf(":") + 1);
                    }
                    expressionColumns[expressionColumnsRow, 3] = expressionColumnNames.ToArray();

                    expressionColumnsRow = expressionColumnsRow + 1;
                }
            }
            // An array with zero rows is returned when the table has no expression columns.
            return expressionColumns;
        }


        //---------------------------------------------------------------------------
        // EscapeSqlValue - doubles single quotes of a value placed in a quoted SQL literal
        //--------------------------------------------------------------------------- 
        private static string EscapeSqlValue(object paramValue)
        {
            // Convert.ToString turns null and DBNull into an empty string, and each quote is
            // doubled, so "it's" becomes "it''s".
            return Convert.ToString(paramValue).Replace("'", "''");
        }


        //---------------------------------------------------------------------------
        // ConvertSqlValue - converts a value to the column type before it is placed unquoted in SQL
        //--------------------------------------------------------------------------- 
        private static string ConvertSqlValue(object paramValue, Type paramDataType)
        {
            // Convert.ChangeType converts to the column type first, so "12" for an Int32 column
            // becomes 12, and text that does not parse, such as "12a", throws a FormatException
            // instead of reaching the SQL. A null value for a value type throws an
            // InvalidCastException.
            return Convert.ChangeType(paramValue, paramDataType).ToString();
        }
    }//DataTableUtilities
}
