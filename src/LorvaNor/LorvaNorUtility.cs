/*
 * Static helpers for a Windows Forms program that reads data through OleDb: they fetch one row by
 * its primary key, compute the next integer key for a column, build a company info line, read the
 * grid font size and show a login dialog. Each database method opens its own connection from a
 * Settings connection string, fills a DataTable and closes the connection before using the rows.
 * In the catch blocks the error text goes to a MessageBox and the cursor is reset to the default.
 * The first three methods then throw a new ApplicationException, GetGridFontSize returns 0 and
 * LogIn swallows the error.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using SolraVik.DBUtilities;

namespace LorvaNor
{
	public class LorvaNorUtility
	{
		public LorvaNorUtility()
		{
		}

		/// <summary>
		/// The method works in two passes: the schema pass learns the key columns, then a
		/// parameterized WHERE on those columns loads the matching row. Values in paramPrimaryKey
		/// must follow the order of myTable.PrimaryKey. The length check and the case of no
		/// matching row both throw inside the try, so callers see only the generic
		/// ApplicationException.
		/// </summary>
		public static DataRow GetDataRowFromTableByPrimaryKey(string paramTableName, object[] paramPrimaryKey) 
		{
			try 
			{
				string connectionString = Settings.getConnectionString();

				OleDbConnection MyConnection = new OleDbConnection(connectionString);
				OleDbCommand MyCommand = new OleDbCommand();
				OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter();
				MyCommand.Connection = MyConnection;
				MyCommand.CommandText = "SELECT * FROM " + paramTableName;
				MyDataAdapter.SelectCommand = MyCommand;

				MyConnection.Open();
				DataTable myTable = new DataTable(paramTableName);
				// FillSchema loads the column definitions and the primary key without any rows, so
				// PrimaryKey is known before the WHERE clause is built.
				MyDataAdapter.FillSchema(myTable, SchemaType.Mapped);

				// setting PrimaryKey Extended Property for every DataColumn in DataTable
				DataTableUtilities.SetPrimaryKeyExtendedPropertyForDataTable(myTable);

				if (paramPrimaryKey.Length != myTable.PrimaryKey.Length) 
				{
					throw new ApplicationException("PrimaryKey and array of values does not have the same length.");
				} 

				string myCondition = " WHERE ";
					
				int myIterator = 0;
			

				foreach (DataColumn myDataColumn in myTable.PrimaryKey) {
					
					myCondition = myCondition + myDataColumn.ColumnName.ToString() + "=? AND ";
					// OleDb binds the ? placeholders by position, so the "@p" names carry no
					// meaning and the order of adding must match the order of the columns.
					MyCommand.Parameters.AddWithValue("@p" + myIterator, paramPrimaryKey[myIterator]);
					
					myIterator ++;

				}

				// This cuts the trailing " AND ", which is 5 characters: " WHERE A=? AND B=? AND "
				// becomes " WHERE A=? AND B=?".
				myCondition = myCondition.Substring(0, myCondition.Length - 5);
				
				MyCommand.CommandText = "SELECT * FROM " + paramTableName + myCondition;
				

				MyDataAdapter.SelectCommand = MyCommand;
				MyDataAdapter.Fill(myTable);
				MyConnection.Close();

				DataRow myDataRow = myTable.Rows[0];
				
				return myDataRow;
			} 
			catch (Exception E) 
			{
				MessageBox.Show(E.Message.ToString());				
				Cursor.Current = Cursors.Default;
				throw new ApplicationException("Greška kod traženja zapisa po primarnom ključu iz tabele '" + paramTableName + "'");
			}
		}

		/// <summary>
		/// Returns the column maximum plus one, or 1 when there are no values. In that case Compute
		/// gives DBNull, whose ToString is empty. For example, a maximum of 7 returns 8. The cast
		/// needs an Int32 column, and any other type throws and is rethrown.
		/// </summary>
		public static int GetMaxValue(DataTable paramDataTable, string paramColumnName) 
		{
			try 
			{
				object myMaxValue = 1;
				int myNewValue = 1;
				myMaxValue = paramDataTable.Compute("MAX(" + paramColumnName + ")", "");
				
				if (myMaxValue.ToString() == "") 
				{
					myNewValue = 1;
				} 
				else 
				{
					myNewValue = (int) myMaxValue;
					myNewValue ++;
				}

				return myNewValue;				
			} 
			catch (Exception E) 
			{
				MessageBox.Show(E.Message.ToString());				
				Cursor.Current = Cursors.Default;
				throw new ApplicationException("Greška kod traženja MAX vrijednosti polja u tabeli.");
			}

		}

		public static string GetPodaciFirme()
		{
			string connectionString = null;
			string mPodaciFirme = null;

			try 
			{
				connectionString = Settings.getConnectionString();

				OleDbConnection MyConnection = new OleDbConnection(connectionString);
				OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter();
				DataTable myTable = new DataTable("PodaciFirme");

				MyConnection.Open();

				MyDataAdapter.SelectCommand = new OleDbCommand("SELECT * FROM PodaciFirme  WHERE Sifra=1", MyConnection);
				MyDataAdapter.Fill(myTable);

				MyConnection.Close();

				// Gives one line such as "Naziv, Adresa, Mjesto, MB: x, Tel.: y" from the row with
				// Sifra=1. If there is no such row, Rows[0] throws.
				mPodaciFirme = myTable.Rows[0]["Naziv"] + ", " + myTable.Rows[0]["Adresa"] + ", " + myTable.Rows[0]["Mjesto"] + ", MB: " + myTable.Rows[0]["MB"] + ", Tel.: " + myTable.Rows[0]["Telefon"];
				return mPodaciFirme;

			} 
			catch (Exception E) 
			{
				MessageBox.Show(E.Message.ToString());				
				Cursor.Current = Cursors.Default;
				throw new ApplicationException("Greška kod traženja podataka firme.");
			}
		}

		public static void PostProcessingDataTable(DataRow[] paramDataRowsAdded, OleDbTransaction paramTransaction) 
		{
			if (paramDataRowsAdded.Length == 0) 
			{
				return;
			}

			string myTableName = paramDataRowsAdded[0].Table.TableName;
		}


		/// <summary>
		/// Reads from the separate configuration connection, not the main one. A missing row or an
		/// unparsable value returns 0 instead of throwing.
		/// </summary>
		public static float GetGridFontSize() 
		{
			try 
			{
				string lorvaNorConfigConnectionString = Settings.getLorvaNorConfigConnectionString();

				OleDbConnection MyConnection = new OleDbConnection(lorvaNorConfigConnectionString);
				OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter();
				DataTable myTable = new DataTable("Konfiguracija");

				MyConnection.Open();

				MyDataAdapter.SelectCommand = new OleDbCommand("SELECT * FROM Konfiguracija  WHERE Sifra=1", MyConnection);
				MyDataAdapter.Fill(myTable);

				MyConnection.Close();
				return float.Parse(myTable.Rows[0]["GridFontSize"].ToString());

			} 
			catch (Exception E) 
			{
				MessageBox.Show(E.Message.ToString());				
				Cursor.Current = Cursors.Default;
				return 0;
			}
		}

		public static void LogIn() 
		{
			try 
			{
				// When both the server name and the database path are null,
				// SQLServerLogInForm(false) is shown. Otherwise LogInForm is shown. Both forms are
				// modal.
				if (Settings.getServerName() == null & Settings.getDatabasePath() == null) 
				{
					Form LogInForm = new SQLServerLogInForm(false);
					LogInForm.ShowDialog();
				} 
				else 
				{
					Form LogInForm = new LogInForm();
					LogInForm.ShowDialog();
				}

				string myDatabasePath = Settings.getDatabasePath();
			} 
			catch (Exception E) 
			{
				MessageBox.Show(E.Message.ToString());					
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
