using System;
using System.Data.OleDb;


namespace SolraVik.DBUtilities
{
	/// <summary>
	/// This class is meant to facilitate opearting on strings and connections
	/// </summary>
	public class ConnectionUtilities
	{
		public ConnectionUtilities()
		{
		}
	


		public static string GetUserIdFromConnectionString(string paramConnectionString)
		{
			// The key is matched in any letter case; a string without it has no user id.
			int iSubstringStart=paramConnectionString.IndexOf("user id", StringComparison.OrdinalIgnoreCase);
			if (iSubstringStart<0)
			{
				return "";
			}
			iSubstringStart=iSubstringStart+8;
			int iSubstringEnd=paramConnectionString.IndexOf(";", iSubstringStart);
			if (iSubstringEnd<0)
			{
				iSubstringEnd=paramConnectionString.Length;
			}
			int iSubstringLength=iSubstringEnd-iSubstringStart;
			string UserID=paramConnectionString.Substring(iSubstringStart,iSubstringLength);
			return UserID;
		}

		
		public static string GetPasswordFromConnectionString(string paramConnectionString)
		{
			// The key is matched in any letter case; a string without it has no password.
			int iSubstringStart=paramConnectionString.IndexOf("password", StringComparison.OrdinalIgnoreCase);
			if (iSubstringStart<0)
			{
				return "";
			}
			iSubstringStart=iSubstringStart+9;
			int iSubstringEnd=paramConnectionString.IndexOf(";", iSubstringStart);
			if (iSubstringEnd<0)
			{
				iSubstringEnd=paramConnectionString.Length;
			}
			int iSubstringLength=iSubstringEnd-iSubstringStart;
			string Password=paramConnectionString.Substring(iSubstringStart,iSubstringLength);
			return Password;
		}
	}
}
