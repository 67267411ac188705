using System;
using System.Collections;
using System.Data;

namespace SolraVik.DBUtilities
{
	/// <summary>
	/// Builds the SQL of a crosstab over the tables of a DataSet.
	/// </summary>
	public class PivotTable
	{
		private PivotTable()
		{
		}

		/// <summary>
		/// One row per value of the row columns, one column per value of the pivot column (named
		/// after that value, in sort order), and the value column in each cell. The tables are
		/// joined through the DataSet's relations, starting from the table of the first row column
		/// with LEFT JOINs, so a row value with nothing booked against it still has its row. The
		/// pivot values are not written into the SQL: each pivot column picks its value by its
		/// position among the pivot column's distinct values.
		/// </summary>
		public static string GetSQLPivot(DataSet paramDataSet, DataColumn paramPivotColumn, DataColumn[] paramRowColumns, DataColumn paramValueColumn)
		{
			DataTable tableStart = paramRowColumns[0].Table;
			string stringPivotColumn = Name(paramPivotColumn.Table.TableName) + "." + Name(paramPivotColumn.ColumnName);

			// The relation through which each table is reached from the start table.
			Hashtable hashtableReachedBy = new Hashtable();
			ArrayList arrayListOrder = new ArrayList();
			arrayListOrder.Add(tableStart);
			hashtableReachedBy[tableStart] = null;
			for (int i = 0; i < arrayListOrder.Count; i++)
			{
				DataTable tableCurrent = (DataTable)arrayListOrder[i];
				foreach (DataRelation relation in paramDataSet.Relations)
				{
					DataTable tableOther = relation.ParentTable == tableCurrent ? relation.ChildTable
						: relation.ChildTable == tableCurrent ? relation.ParentTable : null;
					if (tableOther != null && !hashtableReachedBy.ContainsKey(tableOther))
					{
						hashtableReachedBy[tableOther] = relation;
						arrayListOrder.Add(tableOther);
					}
				}
			}

			// Only the tables on the way to the pivot, row and value columns are joined.
			ArrayList arrayListNeeded = new ArrayList();
			ArrayList arrayListTargets = new ArrayList();
			arrayListTargets.Add(paramPivotColumn.Table);
			arrayListTargets.Add(paramValueColumn.Table);
			foreach (DataColumn column in paramRowColumns)
			{
				arrayListTargets.Add(column.Table);
			}
			foreach (DataTable tableTarget in arrayListTargets)
			{
				if (!hashtableReachedBy.ContainsKey(tableTarget))
				{
					throw new ApplicationException("Table '" + tableTarget.TableName + "' is not related to '" + tableStart.TableName + "'.");
				}
				for (DataTable table = tableTarget; table != tableStart && !arrayListNeeded.Contains(table);)
				{
					arrayListNeeded.Add(table);
					DataRelation relation = (DataRelation)hashtableReachedBy[table];
					table = relation.ParentTable == table ? relation.ChildTable : relation.ParentTable;
				}
			}

			string stringFrom = Name(tableStart.TableName);
			string stringOpen = "";
			foreach (DataTable table in arrayListOrder)
			{
				if (!arrayListNeeded.Contains(table))
				{
					continue;
				}
				DataRelation relation = (DataRelation)hashtableReachedBy[table];
				string stringOn = "";
				for (int i = 0; i < relation.ChildColumns.Length; i++)
				{
					stringOn = stringOn + (i > 0 ? " AND " : "")
						+ Name(relation.ChildTable.TableName) + "." + Name(relation.ChildColumns[i].ColumnName) + "="
						+ Name(relation.ParentTable.TableName) + "." + Name(relation.ParentColumns[i].ColumnName);
				}
				stringOpen = stringOpen + "(";
				stringFrom = stringFrom + " LEFT JOIN " + Name(table.TableName) + " ON " + stringOn + ")";
			}

			// Position of each pivot value among the distinct values: 1 for the smallest.
			string stringDistinct = "(SELECT DISTINCT " + Name(paramPivotColumn.ColumnName) + " AS [PivotValue] FROM " + Name(paramPivotColumn.Table.TableName) + ")";
			stringFrom = "(" + stringOpen + stringFrom + " LEFT JOIN (SELECT [a].[PivotValue], COUNT(*) AS [PivotOrdinal] FROM "
				+ stringDistinct + " AS [a], " + stringDistinct + " AS [b] WHERE [b].[PivotValue] <= [a].[PivotValue] GROUP BY [a].[PivotValue]) AS [PivotOrdinals]"
				+ " ON [PivotOrdinals].[PivotValue]=" + stringPivotColumn + ")";

			string stringRows = "";
			foreach (DataColumn column in paramRowColumns)
			{
				stringRows = stringRows + (stringRows == "" ? "" : ", ") + Name(column.Table.TableName) + "." + Name(column.ColumnName);
			}

			DataView dataViewPivotValues = new DataView(paramPivotColumn.Table);
			dataViewPivotValues.Sort = paramPivotColumn.ColumnName;
			DataTable tablePivotValues = dataViewPivotValues.ToTable(true, paramPivotColumn.ColumnName);
			string stringSelect = "SELECT " + stringRows;
			int intOrdinal = 0;
			foreach (DataRow row in tablePivotValues.Rows)
			{
				if (row.IsNull(0))
				{
					continue;
				}
				intOrdinal++;
				stringSelect = stringSelect + ", MAX(CASE WHEN [PivotOrdinals].[PivotOrdinal]=" + intOrdinal + " THEN "
					+ Name(paramValueColumn.Table.TableName) + "." + Name(paramValueColumn.ColumnName) + " END) AS " + Name(row[0].ToString());
			}

			return stringSelect + " FROM " + stringFrom + " GROUP BY " + stringRows + " ORDER BY " + stringRows;
		}

		private static string Name(string paramName)
		{
			return "[" + paramName.Replace("]", "]]") + "]";
		}
	}
}
