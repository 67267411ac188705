// Part of the System.Data.OleDb stand-in (see OleDbConnection.cs): the OLE DB schema rowsets read
// from SQLite's catalog (sqlite_master and the table_info, index_list, index_info and
// foreign_key_list pragmas).
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class OleDbSchema
	{
		private static readonly object[,] providerTypes = {
			{ 2, "smallint" }, { 3, "int" }, { 4, "real" }, { 5, "float" }, { 6, "money" }, { 7, "date" },
			{ 11, "bit" }, { 17, "tinyint" }, { 20, "bigint" }, { 72, "uniqueidentifier" }, { 128, "binary" },
			{ 130, "nvarchar" }, { 131, "decimal" }, { 135, "datetime" } };

		private readonly SqliteConnection connection;

		internal OleDbSchema(SqliteConnection connection)
		{
			this.connection = connection;
		}

		private static DataTable NewTable(string name, params string[] columns)
		{
			DataTable table = new DataTable(name);
			foreach (string column in columns)
			{
				string[] parts = column.Split(':');
				Type type = parts.Length == 1 ? typeof(string) : parts[1] == "bool" ? typeof(bool) : typeof(int);
				table.Columns.Add(parts[0], type);
			}
			return table;
		}

		/// <summary>True when the restriction at <paramref name="index"/> is absent or matches.</summary>
		private static bool Matches(object[] restrictions, int index, object value)
		{
			return restrictions == null || restrictions.Length <= index || restrictions[index] == null
				|| string.Equals(restrictions[index].ToString(), Convert.ToString(value), StringComparison.OrdinalIgnoreCase);
		}

		private List<object[]> Query(string sql)
		{
			List<object[]> rows = new List<object[]>();
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					rows.Add(row);
				}
			}
			return rows;
		}

		private static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		private List<string> TableNames()
		{
			List<string> names = new List<string>();
			foreach (object[] row in Query("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%' ORDER BY name"))
			{
				names.Add(row[0].ToString());
			}
			return names;
		}

		/// <summary>Restrictions: catalog, schema, table name, table type.</summary>
		internal DataTable Tables(object[] restrictions)
		{
			DataTable table = NewTable("Tables", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE");
			foreach (object[] row in Query("SELECT name, type FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' ORDER BY name"))
			{
				string type = row[1].ToString() == "view" ? "VIEW" : "TABLE";
				if (Matches(restrictions, 2, row[0]) && Matches(restrictions, 3, type))
				{
					table.Rows.Add(null, null, row[0], type);
				}
			}
			return table;
		}

		/// <summary>Restrictions: catalog, schema, table name, column name.</summary>
		internal DataTable Columns(object[] restrictions)
		{
			DataTable table = NewTable("Columns", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME",
				"ORDINAL_POSITION:int", "COLUMN_HASDEFAULT:bool", "COLUMN_DEFAULT", "IS_NULLABLE:bool", "DATA_TYPE:int",
				"CHARACTER_MAXIMUM_LENGTH:int");
			foreach (string tableName in TableNames())
			{
				if (!Matches(restrictions, 2, tableName))
				{
					continue;
				}
				// table_info: cid, name, type, notnull, dflt_value, pk
				foreach (object[] column in Query("PRAGMA table_info(" + Quote(tableName) + ")"))
				{
					if (!Matches(restrictions, 3, column[1]))
					{
						continue;
					}
					string declared = column[2].ToString();
					bool hasDefault = column[4] != DBNull.Value;
					bool nullable = Convert.ToInt64(column[3]) == 0 && Convert.ToInt64(column[5]) == 0;
					table.Rows.Add(null, null, tableName, column[1], Convert.ToInt32(column[0]) + 1, hasDefault,
						hasDefault ? column[4] : DBNull.Value, nullable, TypeCode(declared), MaxLength(declared));
				}
			}
			return table;
		}

		/// <summary>Restrictions: catalog, schema, index name, type, table name. One row per index column.</summary>
		internal DataTable Indexes(object[] restrictions)
		{
			DataTable table = NewTable("Indexes", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "INDEX_NAME",
				"PRIMARY_KEY:bool", "UNIQUE:bool", "ORDINAL_POSITION:int", "COLUMN_NAME");
			foreach (string tableName in TableNames())
			{
				if (!Matches(restrictions, 4, tableName))
				{
					continue;
				}
				// index_list: seq, name, unique, origin, partial
				foreach (object[] index in Query("PRAGMA index_list(" + Quote(tableName) + ")"))
				{
					string indexName = index[1].ToString();
					if (!Matches(restrictions, 2, indexName))
					{
						continue;
					}
					bool primaryKey = index.Length > 3 && index[3].ToString() == "pk";
					// index_info: seqno, cid, name
					foreach (object[] column in Query("PRAGMA index_info(" + Quote(indexName) + ")"))
					{
						table.Rows.Add(null, null, tableName, indexName, primaryKey, Convert.ToInt64(index[2]) != 0,
							Convert.ToInt32(column[0]) + 1, column[2]);
					}
				}
			}
			return table;
		}

		/// <summary>
		/// Rows of one key share FK_NAME and come in column order. SQLite keeps no key names, so a key
		/// is named after its parent and child tables, with the key's number between them when the
		/// child has more keys to that parent; the name ends with the child's, as the callers expect.
		/// </summary>
		internal DataTable ForeignKeys(object[] restrictions)
		{
			DataTable table = NewTable("Foreign_Keys", "PK_TABLE_CATALOG", "PK_TABLE_SCHEMA", "PK_TABLE_NAME", "PK_COLUMN_NAME",
				"FK_TABLE_CATALOG", "FK_TABLE_SCHEMA", "FK_TABLE_NAME", "FK_COLUMN_NAME", "ORDINAL:int", "FK_NAME");
			foreach (string tableName in TableNames())
			{
				Dictionary<long, string> names = new Dictionary<long, string>();
				// foreign_key_list: id, seq, table, from, to, on_update, on_delete, match
				foreach (object[] key in Query("PRAGMA foreign_key_list(" + Quote(tableName) + ")"))
				{
					string parent = key[2].ToString();
					if (!Matches(restrictions, 2, parent) || !Matches(restrictions, 5, tableName))
					{
						continue;
					}
					long id = Convert.ToInt64(key[0]);
					// A key naming no parent column refers to the parent's primary key.
					object parentColumn = key[4] == DBNull.Value ? PrimaryKeyColumn(parent, Convert.ToInt32(key[1])) : key[4];
					string name;
					if (!names.TryGetValue(id, out name))
					{
						name = parent + tableName;
						if (names.ContainsValue(name))
						{
							name = parent + id + tableName;
						}
						names[id] = name;
					}
					table.Rows.Add(null, null, parent, parentColumn, null, null, tableName, key[3],
						Convert.ToInt32(key[1]) + 1, name);
				}
			}
			return table;
		}

		private object PrimaryKeyColumn(string tableName, int position)
		{
			foreach (object[] column in Query("PRAGMA table_info(" + Quote(tableName) + ")"))
			{
				if (Convert.ToInt32(column[5]) == position + 1)
				{
					return column[1];
				}
			}
			return DBNull.Value;
		}

		internal static DataTable ProviderTypes()
		{
			DataTable table = NewTable("Provider_Types", "TYPE_NAME", "DATA_TYPE:int");
			for (int i = 0; i < providerTypes.GetLength(0); i++)
			{
				table.Rows.Add(providerTypes[i, 1], providerTypes[i, 0]);
			}
			return table;
		}

		/// <summary>The OLE DB type code of a declared SQLite column type.</summary>
		internal static int TypeCode(string declared)
		{
			string type = declared.ToUpperInvariant();
			if (type.Contains("BIGINT")) return 20;
			if (type.Contains("SMALLINT")) return 2;
			if (type.Contains("TINYINT")) return 17;
			if (type.Contains("BIT") || type.Contains("BOOL")) return 11;
			if (type.Contains("INT")) return 3;
			if (type.Contains("MONEY") || type.Contains("CURRENCY")) return 6;
			if (type.Contains("DEC") || type.Contains("NUMERIC")) return 131;
			if (type.Contains("REAL") || type.Contains("SINGLE")) return 4;
			if (type.Contains("FLOA") || type.Contains("DOUB")) return 5;
			if (type.Contains("DATETIME") || type.Contains("TIMESTAMP")) return 135;
			if (type.Contains("DATE") || type.Contains("TIME")) return 7;
			if (type.Contains("GUID") || type.Contains("UNIQUEIDENTIFIER")) return 72;
			if (type.Contains("BLOB") || type.Contains("BINARY") || type.Contains("IMAGE")) return 128;
			return 130;
		}

		/// <summary>The length in a declared type such as VARCHAR(50), or DBNull.</summary>
		internal static object MaxLength(string declared)
		{
			int open = declared.IndexOf('('), close = declared.IndexOf(')');
			int length;
			if (open > 0 && close > open && TypeCode(declared) == 130
				&& int.TryParse(declared.Substring(open + 1, close - open - 1), out length))
			{
				return length;
			}
			return DBNull.Value;
		}
	}
}
