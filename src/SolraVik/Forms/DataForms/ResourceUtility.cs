/*
 * Looks up a string by name in DataForms.dll's "DataForms.ResourceStrings" resources, loading the
 * assembly and building a new manager on every call; any failure shows a message box and yields an
 * empty string.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

namespace SolraVik.Forms.DataForms
{
	public class ResourceUtility
	{
		public ResourceUtility()
		{
		}

		public static string GetResourceString(string paramResourceName)
		{
			try
			{
				// GetString without a culture uses CurrentUICulture; this change persists on the
				// calling thread.
				Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
				Assembly myAssembly = Assembly.LoadFrom("DataForms.dll");
				
				string stringAppResourceString = "DataForms.ResourceStrings";
				
				ResourceManager myRm = new ResourceManager(stringAppResourceString, myAssembly);
				
				return myRm.GetString(paramResourceName);				
			
			}
			catch(Exception exception)
			{
				MessageBox.Show(exception.Message.ToString());
				return "";
			}
		}
		
	}
}
