extern alias sysdata;
using System.Data.OleDb;
using System.Linq;
using sysdata::System.Data;
using SolraVik.DBUtilities;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>The DB utilities' jobs, through the OLE DB stand-in on SQLite files.</summary>
	public class DBUtilitiesTests
	{
		[Fact]
		public void CreateDataSetWithTablesLoadsRowsKeysAndRelation()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				DataSet ds = DataSetUtilities.CreateDataSetWithTables(new[] { "Klijenti", "Narudzbe" }, db.ConnectionString);

				Assert.Equal(2, ds.Tables["Klijenti"].Rows.Count);
				Assert.Equal(3, ds.Tables["Narudzbe"].Rows.Count);
				// The key has two columns, and their order is checked as well: Klijent before
				// Broj.
				Assert.Equal(new[] { "Klijent", "Broj" }, System.Array.ConvertAll(ds.Tables["Narudzbe"].PrimaryKey, c => c.ColumnName));
				DataRelation relation = Assert.Single(ds.Relations.Cast<DataRelation>());
				Assert.Equal("Klijenti", relation.ParentTable.TableName);
				Assert.Equal("Klijent", relation.ChildColumns[0].ColumnName);
				// Find(1) uses Klijenti's one-column key; two of the three orders belong to client
				// 1.
				Assert.Equal(2, ds.Tables["Klijenti"].Rows.Find(1).GetChildRows(relation).Length);
			}
		}

		[Fact]
		public void ViewShowsParentColumnBesideForeignKey()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				OleDbConnection connection = new OleDbConnection(db.ConnectionString);
				connection.Open();
				DataSet tables = new DataSet();
				foreach (string name in new[] { "Klijenti", "Narudzbe" })
				{
					// Only the schema is loaded, so the steps that follow work on empty tables
					// until the views are built.
					new OleDbDataAdapter("SELECT * FROM [" + name + "]", connection).FillSchema(tables, SchemaType.Source, name);
				}
				DataSetSchemaHelper.InferDataRelationsForTablesInDataSet(connection, tables);
				DataTableUtilities.SetPrimaryKeyExtendedProperty(tables);
				DataTableUtilities.SetForeignKeyExtendedProperty(tables);

				DataSet views = DataTableUtilities.CreateDataSetWithViewsFromDataSet(tables, connection);
				DataTable orders = views.Tables["Narudzbe"];
				DataTableUtilities.SetLookUpExtendedPropertyForTableView(orders, connection);
				connection.Close();

				DataColumn lookUp = orders.Columns["PrezimeIme_KlijentiNarudzbe"];
				// The lookup column must sit right after its foreign key column.
				Assert.Equal(orders.Columns["Klijent"].Ordinal + 1, lookUp.Ordinal);
				Assert.Equal(true, lookUp.ExtendedProperties["LookUp"]);
				// The order keyed (2, 1) belongs to client 2, so its lookup shows that client's
				// name.
				Assert.Equal("Babic Ivo", orders.Rows.Find(new object[] { 2, 1 })["PrezimeIme_KlijentiNarudzbe"]);
				// The same column in the parent's own view is marked as no lookup.
				Assert.Equal(false, views.Tables["Klijenti"].Columns["PrezimeIme"].ExtendedProperties["LookUp"]);
			}
		}

		[Fact]
		public void ColumnPropertiesFollowTheDatabase()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				OleDbConnection connection = new OleDbConnection(db.ConnectionString);
				connection.Open();
				DataSet ds = new DataSet();
				new OleDbDataAdapter("SELECT * FROM [Klijenti]", connection).FillSchema(ds, SchemaType.Source, "Klijenti");
				new OleDbDataAdapter("SELECT * FROM [Narudzbe]", connection).FillSchema(ds, SchemaType.Source, "Narudzbe");
				// What FillSchema set (key, nullability, uniqueness) is cleared, so the checks
				// below can only pass if the three utilities set it again from the database.
				ds.Tables["Klijenti"].PrimaryKey = null;
				ds.Tables["Narudzbe"].PrimaryKey = null;
				foreach (DataTable table in ds.Tables)
				{
					foreach (DataColumn column in table.Columns)
					{
						column.AllowDBNull = true;
						column.Unique = false;
					}
				}

				// Biljeske has a literal default and a CURRENT_TIMESTAMP default; only the literal
				// is expected to reach DefaultValue.
				new OleDbCommand("CREATE TABLE Biljeske (Sifra INT PRIMARY KEY, Naziv VARCHAR(20) DEFAULT 'nova', Datum DATETIME DEFAULT CURRENT_TIMESTAMP)", connection).ExecuteNonQuery();
				new OleDbDataAdapter("SELECT * FROM [Biljeske]", connection).FillSchema(ds, SchemaType.Source, "Biljeske");
				DataTableUtilities.SetAllowDBNullProperty(ds, connection);
				DataTableUtilities.SetUniqueProperty(ds, connection);
				DataTableUtilities.SetDefaultValueProperty(ds, connection);
				connection.Close();

				DataTable clients = ds.Tables["Klijenti"];
				Assert.False(clients.Columns["PrezimeIme"].AllowDBNull);
				Assert.True(ds.Tables["Narudzbe"].Columns["Opis"].AllowDBNull);
				Assert.True(clients.Columns["Oib"].Unique);
				Assert.False(clients.Columns["PrezimeIme"].Unique);
				Assert.Equal(true, clients.Columns["Aktivan"].DefaultValue);
				Assert.Equal("nova", ds.Tables["Biljeske"].Columns["Naziv"].DefaultValue);
				Assert.Equal(System.DBNull.Value, ds.Tables["Biljeske"].Columns["Datum"].DefaultValue);
			}
		}

		[Fact]
		public void SaveInTransactionSkipsTheRowThatBreaksAConstraint()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				OleDbConnection connection = new OleDbConnection(db.ConnectionString);
				connection.Open();
				DataTable orders = new DataTable("Narudzbe");
				OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [Narudzbe]", connection);
				adapter.Fill(orders);
				// Fill runs before FillSchema, and FillSchema supplies the key that Find needs for
				// (Klijent, Broj).
				adapter.FillSchema(orders, SchemaType.Source);
				// Four changes go to Update: one edit, one valid insert, one insert for client 9,
				// who does not exist, and one delete.
				orders.Rows.Find(new object[] { 1, 1 })["Opis"] = "changed";
				orders.Rows.Add(2, 2, "new", null, 1m);
				DataRow orphan = orders.Rows.Add(9, 1, "no client", null, 1m);
				orders.Rows.Find(new object[] { 1, 2 }).Delete();

				OleDbTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
				// Only the select command is given the transaction; the adapter's other commands
				// come from the builder below.
				adapter.SelectCommand.Transaction = transaction;
				OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
				// Table and column names in the generated SQL are wrapped in square brackets.
				builder.QuotePrefix = "[";
				builder.QuoteSuffix = "]";
				// Instead of letting Update throw, a failed row gets the error text and is
				// skipped, so the other rows still go through and the commit below keeps them.
				adapter.RowUpdated += delegate(object sender, OleDbRowUpdatedEventArgs args)
				{
					if (args.Status == UpdateStatus.ErrorsOccurred)
					{
						args.Row.RowError = args.Errors.Message;
						args.Status = UpdateStatus.SkipCurrentRow;
					}
				};
				adapter.Update(orders);
				transaction.Commit();
				connection.Close();

				Assert.Contains("FOREIGN KEY", orphan.RowError.ToUpperInvariant());
				Assert.Equal("changed", db.Scalar("SELECT Opis FROM Narudzbe WHERE Klijent=1 AND Broj=1"));
				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Klijent=2 AND Broj=2"));
				// A count of 0 covers both the skipped client 9 row and the deleted order (1, 2).
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Klijent=9 OR (Klijent=1 AND Broj=2)"));
			}
		}

		[Fact]
		public void RelationsAreInferredForEveryTableAndAlongAKeyOfATableToItself()
		{
			// Zaposlenici refers to itself, so the one inferred relation must have Nadredjeni as
			// its child column.
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop + @"
CREATE TABLE Zaposlenici (Sifra INT PRIMARY KEY, Ime VARCHAR(30), Nadredjeni INT REFERENCES Zaposlenici(Sifra));
INSERT INTO Zaposlenici VALUES (1, 'Ana', NULL), (2, 'Ivo', 1);"))
			{
				DataSet staff = DataSetUtilities.CreateDataSetWithTables(new[] { "Zaposlenici" }, db.ConnectionString);
				DataRelation boss = Assert.Single(staff.Relations.Cast<DataRelation>());
				Assert.Equal(new[] { "Nadredjeni" }, boss.ChildColumns.Select(c => c.ColumnName));

				OleDbConnection connection = new OleDbConnection(db.ConnectionString);
				connection.Open();
				DataSet ds = new DataSet();
				new OleDbDataAdapter("SELECT * FROM [Klijenti]", connection).FillSchema(ds, SchemaType.Source, "Klijenti");
				new OleDbDataAdapter("SELECT * FROM [Narudzbe]", connection).FillSchema(ds, SchemaType.Source, "Narudzbe");
				SchemaHelper.InferDataRelations(connection, ds, null, false, false, true, false, true, false);
				Assert.Equal("Klijenti", Assert.Single(ds.Tables["Narudzbe"].ParentRelations.Cast<DataRelation>()).ParentTable.TableName);

				int relations = ds.Relations.Count;
				// Inferring again from Narudzbe after its relations exist must leave the count
				// unchanged, so no relation is added twice.
				SchemaHelper.InferDataRelationsRecursion(connection, ds, "Narudzbe", true, false, true, false, true, false);
				connection.Close();
				Assert.Equal(relations, ds.Relations.Count);
			}
		}

		[Fact]
		public void ComputedColumnsAndLastInWinsCommandsTakeEveryTable()
		{
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE Inventura (Sifra INT PRIMARY KEY, NabavnaCijena DECIMAL(10,2), KolicinaKnjizno DECIMAL(10,2), KolicinaStvarno DECIMAL(10,2));
CREATE TABLE Privitci (Sifra INT PRIMARY KEY, Sadrzaj BLOB);"))
			{
				OleDbConnection connection = new OleDbConnection(db.ConnectionString);
				DataTable stock = new DataTable("Inventura");
				new OleDbDataAdapter("SELECT * FROM [Inventura]", connection).FillSchema(stock, SchemaType.Source);
				DataTableUtilities.CreateComputedColumns(stock);
				int columns = stock.Columns.Count;
				// A second call must add no columns, so the computed columns are made only once.
				DataTableUtilities.CreateComputedColumns(stock);
				Assert.Equal(columns, stock.Columns.Count);

				connection.Open();
				DataTable files = new DataTable("Privitci");
				OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [Privitci]", connection);
				adapter.FillSchema(files, SchemaType.Source);
				files.Rows.Add(1, new byte[] { 1, 2, 3 });
				OleDbTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
				adapter.InsertCommand = DataTableUtilities.CreateInsertCommandWherePrimaryKey("Privitci", transaction);
				// Connection and transaction are set on the returned command here before Update
				// uses it.
				adapter.InsertCommand.Connection = connection;
				adapter.InsertCommand.Transaction = transaction;
				adapter.Update(files);
				transaction.Commit();
				connection.Close();
				// The BLOB bytes must come back unchanged through the generated insert.
				Assert.Equal(new byte[] { 1, 2, 3 }, db.Scalar("SELECT Sadrzaj FROM Privitci WHERE Sifra=1"));
			}
		}

		[Fact]
		public void SqlServerConnectionReadsTheDatabaseInTheServerFolder()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop, "Trgovina.db"))
			{
				// With SQLOLEDB, Data Source names the folder and Initial Catalog names the
				// database, which matches the Trgovina.db file TestDatabase writes there.
				string connectionString = "Provider=SQLOLEDB;Data Source=" + db.Folder + ";Initial Catalog=Trgovina;user id=sa;password=tajna";

				DataSet ds = DataSetUtilities.CreateDataSetWithTables(new[] { "Klijenti" }, connectionString);

				Assert.Equal(2, ds.Tables["Klijenti"].Rows.Count);
				Assert.Equal("sa", ConnectionUtilities.GetUserIdFromConnectionString(connectionString));
				// Key names match in any case: both "user id" and "User ID" give the user.
				Assert.Equal("sa", ConnectionUtilities.GetUserIdFromConnectionString("Provider=SQLOLEDB;User ID=sa;Password=tajna"));
				Assert.Equal("tajna", ConnectionUtilities.GetPasswordFromConnectionString("Provider=SQLOLEDB;User ID=sa;Password=tajna"));
				// A missing user id or password gives an empty string, not null.
				Assert.Equal("", ConnectionUtilities.GetUserIdFromConnectionString("Provider=SQLOLEDB;Data Source=server"));
				Assert.Equal("", ConnectionUtilities.GetPasswordFromConnectionString("Provider=SQLOLEDB;Data Source=server"));
				Assert.Equal("SQLOLEDB", new OleDbConnection(connectionString).Provider);
			}
		}
	}
}
