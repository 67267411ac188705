using System;
using System.IO;
using System.Windows.Forms;

namespace SolraVik.DBUtilities
{
	/// <summary>
	/// The database the programs are connected to. Values are kept as given: null means never set
	/// (Open SQL clears to null so the SQL server login opens), "" means cleared (Close).
	/// </summary>
	public class Settings
	{
		private static string stringDatabasePath;
		private static string stringServerName;
		private static string stringUserId;
		private static string stringPassword;
		private static string stringConnectionString;

		private Settings()
		{
		}

		public static void setDatabasePath(string paramDatabasePath)
		{
			stringDatabasePath = paramDatabasePath;
		}

		public static string getDatabasePath()
		{
			return stringDatabasePath;
		}

		public static void setServerName(string paramServerName)
		{
			stringServerName = paramServerName;
		}

		public static string getServerName()
		{
			return stringServerName;
		}

		public static void setUserId(string paramUserId)
		{
			stringUserId = paramUserId;
		}

		public static void setPassword(string paramPassword)
		{
			stringPassword = paramPassword;
		}

		/// <summary>
		/// The file database at the stored path. User and password are passed only when a user is set.
		/// </summary>
		public static void setMDBConnectionString()
		{
			stringConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + stringDatabasePath;
			if (!String.IsNullOrEmpty(stringUserId))
			{
				stringConnectionString += ";user id=" + stringUserId + ";password=" + stringPassword;
			}
		}

		/// <summary>
		/// The SQL server database: the stored database path is the database (catalog) name.
		/// </summary>
		public static void setSQLConnectionString()
		{
			stringConnectionString = "Provider=SQLOLEDB;Data Source=" + stringServerName + ";Initial Catalog=" + stringDatabasePath
				+ ";user id=" + stringUserId + ";password=" + stringPassword;
		}

		/// <summary>The connection string built last.</summary>
		public static string getConnectionString()
		{
			return stringConnectionString;
		}

		/// <summary>
		/// The programs' own configuration database (table Konfiguracija), beside the program.
		/// </summary>
		public static string getLorvaNorConfigConnectionString()
		{
			return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(Application.StartupPath, "LorvaNorConfig.mdb");
		}
	}
}
