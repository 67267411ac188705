using System;
using System.Globalization;

namespace SolraVik.DBUtilities
{
	/// <summary>
	/// Helpers for values written into SQL text.
	/// </summary>
	public class StoredProcedureUtilities
	{
		public StoredProcedureUtilities()
		{
		}

		/// <summary>
		/// The date as an ISO 8601 literal body (the caller adds the quotes), which SQL Server reads
		/// the same way under every language setting.
		/// </summary>
		public static string ToSQLServerDateString(DateTime paramDateTime)
		{
			return paramDateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
