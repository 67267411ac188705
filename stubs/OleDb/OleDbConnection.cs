// Stand-in for System.Data.OleDb, whose Mono classes throw NotImplementedException. The OLE DB
// providers the code names (Jet for .mdb files, SQLOLEDB) cannot be had here, so these classes hand
// the work on to SQLite through Mono.Data.Sqlite, with only the members the code calls:
//   Provider=Microsoft.Jet.OLEDB.4.0;Data Source=<file>         -> that file, an SQLite database
//   Provider=SQLOLEDB;Data Source=<server>;Initial Catalog=<db> -> the SQLite file <server>/<db>.db
// User id and password are carried, not checked.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Indexes = new Guid("c8b5221e-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Foreign_Keys = new Guid("c8b522c4-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Provider_Types = new Guid("c8b5222c-5cf3-11ce-ade5-00aa0044773d");
	}

	public sealed class OleDbConnection : DbConnection
	{
		private string connectionString = "";
		private SqliteConnection sqlite;

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value ?? ""; }
		}

		private string Part(string key)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			object value;
			return builder.TryGetValue(key, out value) ? value.ToString() : "";
		}

		public string Provider
		{
			get { return Part("Provider"); }
		}

		public override string DataSource
		{
			get { return Part("Data Source"); }
		}

		public override string Database
		{
			get { return Part("Initial Catalog"); }
		}

		/// <summary>The SQLite file standing in for the database the connection string names.</summary>
		internal string FileName
		{
			get
			{
				if (Provider.ToUpperInvariant().StartsWith("SQLOLEDB"))
				{
					return Path.Combine(DataSource, Database + ".db");
				}
				return DataSource;
			}
		}

		public override string ServerVersion
		{
			get { return Sqlite.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return sqlite == null ? ConnectionState.Closed : sqlite.State; }
		}

		internal SqliteConnection Sqlite
		{
			get
			{
				if (sqlite == null)
				{
					throw new InvalidOperationException("The connection is not open.");
				}
				return sqlite;
			}
		}

		public override void Open()
		{
			if (State == ConnectionState.Open)
			{
				throw new InvalidOperationException("The connection is already open.");
			}
			string provider = Provider.ToUpperInvariant();
			if (!provider.StartsWith("MICROSOFT.JET.OLEDB") && !provider.StartsWith("SQLOLEDB"))
			{
				throw new InvalidOperationException("The '" + Provider + "' provider is not registered on the local machine.");
			}
			if (!File.Exists(FileName))
			{
				throw new OleDbException("Could not find file '" + FileName + "'.");
			}
			sqlite = new SqliteConnection("Data Source=" + FileName + ";FailIfMissing=True");
			sqlite.Open();
			// Jet and SQL Server enforce declared foreign keys; SQLite does so only when asked.
			using (SqliteCommand pragma = new SqliteCommand("PRAGMA foreign_keys=ON", sqlite))
			{
				pragma.ExecuteNonQuery();
			}
		}

		public override void Close()
		{
			if (sqlite != null)
			{
				sqlite.Dispose();
				sqlite = null;
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		public new OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			return new OleDbTransaction(this, Sqlite.BeginTransaction(isolationLevel));
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return BeginTransaction(isolationLevel);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OleDbCommand("", this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The OLE DB schema rowsets the code reads, with their column names and restriction order,
		/// built from SQLite's catalog.
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			OleDbSchema reader = new OleDbSchema(Sqlite);
			if (schema == OleDbSchemaGuid.Tables) return reader.Tables(restrictions);
			if (schema == OleDbSchemaGuid.Columns) return reader.Columns(restrictions);
			if (schema == OleDbSchemaGuid.Indexes) return reader.Indexes(restrictions);
			if (schema == OleDbSchemaGuid.Foreign_Keys) return reader.ForeignKeys(restrictions);
			if (schema == OleDbSchemaGuid.Provider_Types) return OleDbSchema.ProviderTypes();
			throw new ArgumentException("The schema rowset is not supported.", "schema");
		}
	}

	public sealed class OleDbTransaction : DbTransaction
	{
		private readonly OleDbConnection connection;
		internal readonly SqliteTransaction Sqlite;

		internal OleDbTransaction(OleDbConnection connection, SqliteTransaction sqlite)
		{
			this.connection = connection;
			Sqlite = sqlite;
		}

		public new OleDbConnection Connection
		{
			get { return connection; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return Sqlite.IsolationLevel; }
		}

		public override void Commit()
		{
			Sqlite.Commit();
		}

		public override void Rollback()
		{
			Sqlite.Rollback();
		}
	}

	public sealed class OleDbException : DbException
	{
		public OleDbException(string message) : base(message)
		{
		}
	}
}
