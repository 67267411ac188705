// Part of the System.Data.OleDb stand-in (see OleDbConnection.cs): commands and their parameters.
// OLE DB binds parameters by position to the ? markers whatever their names, so each command is
// run as an SQLite command with unnamed parameters in the same order.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// This stub's enum holds only VarWChar, unlike System.Data.OleDb.OleDbType, which lists many
	/// types.
	/// </summary>
	public enum OleDbType
	{
		VarWChar = 202
	}

	public sealed class OleDbCommand : DbCommand
	{
		private string commandText = "";
		private OleDbConnection connection;
		private OleDbTransaction transaction;
		private int commandTimeout = 30;
		private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText)
		{
			this.commandText = commandText;
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? ""; }
		}

		/// <summary>
		/// The stub accepts a negative timeout, whereas OleDbCommand throws ArgumentException for
		/// one.
		/// </summary>
		public override int CommandTimeout
		{
			get { return commandTimeout; }
			set { commandTimeout = value; }
		}

		/// <summary>
		/// The stub always reads Text and discards any value set, unlike OleDbCommand, which also
		/// runs stored procedures and table-direct commands.
		/// </summary>
		public override CommandType CommandType
		{
			get { return CommandType.Text; }
			set { }
		}

		public new OleDbConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OleDbConnection)value; }
		}

		public new OleDbTransaction Transaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set { transaction = (OleDbTransaction)value; }
		}

		public new OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		/// <summary>
		/// Prepare and Cancel do nothing in this stub, whereas OleDbCommand prepares the command on
		/// the provider and tries to stop a running one.
		/// </summary>
		public override void Prepare()
		{
		}

		public override void Cancel()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OleDbParameter();
		}

		private SqliteCommand ToSqlite()
		{
			// The stub checks only for an open connection; OleDbCommand also throws when the
			// connection has a pending transaction that the command's Transaction does not name.
			if (connection == null || connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException("The command requires an open and available Connection.");
			}
			SqliteCommand command = new SqliteCommand(commandText, connection.Sqlite);
			if (transaction != null)
			{
				command.Transaction = transaction.Sqlite;
			}
			command.CommandTimeout = commandTimeout;
			foreach (OleDbParameter parameter in parameters)
			{
				object value = parameter.Value ?? DBNull.Value;
				// Dates are kept as ISO 8601 text, the form the code's own SQL literals use, so a
				// stored date compares equal to the same date sent as a parameter.
				if (value is DateTime)
				{
					value = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFF", Globalization.CultureInfo.InvariantCulture);
				}
				command.Parameters.Add(new SqliteParameter { Value = value });
			}
			return command;
		}

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand command = ToSqlite())
			{
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// SQLite gives every integer as Int64; OLE DB gives COUNT and MAX over int columns as Int32,
		/// which the callers unbox, so a value that fits comes back as Int32.
		/// </summary>
		public override object ExecuteScalar()
		{
			using (SqliteCommand command = ToSqlite())
			{
				object value = command.ExecuteScalar();
				if (value == null)
				{
					return null;
				}
				if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
				{
					return (int)(long)value;
				}
				return value;
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			SqliteCommand command = ToSqlite();
			return command.ExecuteReader(behavior);
		}
	}

	public sealed class OleDbParameter : DbParameter
	{
		private string parameterName = "";
		private string sourceColumn = "";
		private object value;

		public OleDbParameter()
		{
			SourceVersion = DataRowVersion.Current;
			Direction = ParameterDirection.Input;
		}

		public OleDbParameter(string name, object value) : this()
		{
			parameterName = name;
			this.value = value;
		}

		/// <summary>
		/// In the stub, DbType and OleDbType are separate values, whereas in OleDbParameter setting
		/// one changes the other.
		/// </summary>
		public override DbType DbType { get; set; }

		public OleDbType OleDbType { get; set; }

		public override ParameterDirection Direction { get; set; }

		public override bool IsNullable { get; set; }

		public override string ParameterName
		{
			get { return parameterName; }
			set { parameterName = value ?? ""; }
		}

		public override int Size { get; set; }

		public override string SourceColumn
		{
			get { return sourceColumn; }
			set { sourceColumn = value ?? ""; }
		}

		public override bool SourceColumnNullMapping { get; set; }

		public override DataRowVersion SourceVersion { get; set; }

		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override void ResetDbType()
		{
			DbType = DbType.String;
		}
	}

	public sealed class OleDbParameterCollection : DbParameterCollection
	{
		private readonly List<OleDbParameter> items = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter value)
		{
			items.Add(value);
			return value;
		}

		public OleDbParameter Add(string parameterName, OleDbType oleDbType)
		{
			OleDbParameter parameter = new OleDbParameter(parameterName, null);
			parameter.OleDbType = oleDbType;
			return Add(parameter);
		}

		public OleDbParameter AddWithValue(string parameterName, object value)
		{
			return Add(new OleDbParameter(parameterName, value));
		}

		public override int Add(object value)
		{
			items.Add((OleDbParameter)value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
			{
				Add(value);
			}
		}

		public override void Clear()
		{
			items.Clear();
		}

		public override bool Contains(object value)
		{
			return items.Contains((OleDbParameter)value);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		protected override DbParameter GetParameter(int index)
		{
			return items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			return items[IndexOf(parameterName)];
		}

		public override int IndexOf(object value)
		{
			return items.IndexOf((OleDbParameter)value);
		}

		public override int IndexOf(string parameterName)
		{
			return items.FindIndex(p => p.ParameterName == parameterName);
		}

		public override void Insert(int index, object value)
		{
			items.Insert(index, (OleDbParameter)value);
		}

		public override bool IsFixedSize
		{
			get { return false; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override bool IsSynchronized
		{
			get { return false; }
		}

		public override void Remove(object value)
		{
			items.Remove((OleDbParameter)value);
		}

		public override void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			items.RemoveAt(IndexOf(parameterName));
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			items[index] = (OleDbParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			items[IndexOf(parameterName)] = (OleDbParameter)value;
		}

		public override object SyncRoot
		{
			get { return items; }
		}
	}
}
