/*
 * Carries per-column settings as plain get/set properties with no validation or side effects: a
 * column name, an arbitrary value, Visible and Enabled flags, and four ValueFunction fields.
 * Visible and Enabled start true, and every other member starts null until assigned.
 */
using System.Collections;
using System.Windows.Forms;
using SolraVik.DBUtilities;

namespace SolraVik.Forms.DataForms
{
	public class DataColumnExtraData
	{
		private string stringColumnName;
		public string ColumnName
		{
			get
			{
				return stringColumnName;
			}
			set
			{
				stringColumnName=value;
			}
		}
		/// <summary>
		/// Typed as object, so any value may be stored and readers must cast it.
		/// </summary>
		private object objectValue;
		public object Value
		{
			get
			{
				return objectValue;
			}
			set
			{
				objectValue=value;
			}
		}
		/// <summary>
		/// Defaults to true, so a new instance counts as visible unless a caller turns it off.
		/// </summary>
		private bool boolVisible=true;
		public bool Visible
		{
			get
			{
				return boolVisible;
			}
			set
			{
				boolVisible=value;
			}
		}

		private bool boolEnabled=true;
		public bool Enabled
		{
			get
			{
				return boolEnabled;
			}
			set
			{
				boolEnabled=value;
			}
		}

		private string stringValueFunctionPath;
		public string ValueFunctionPath
		{
			get
			{
				return stringValueFunctionPath;
			}
			set
			{
				stringValueFunctionPath=value;
			}
		}
		private string stringValueFunctionType;
		public string ValueFunctionType
		{
			get
			{
				return stringValueFunctionType;
			}
			set
			{
				stringValueFunctionType=value;
			}
		}
		private string stringValueFunctionFunction;
		public string ValueFunctionFunction
		{
			get
			{
				return stringValueFunctionFunction;
			}
			set
			{
				stringValueFunctionFunction=value;
			}
		}
		/// <summary>
		/// Stored by reference as given, so later changes the caller makes to the list show through
		/// here.
		/// </summary>
		private ArrayList arrayListValueFunctionParameters;
		public ArrayList ValueFunctionParameters
		{
			get
			{
				return arrayListValueFunctionParameters;
			}
			set
			{
				arrayListValueFunctionParameters=value;
			}
		}

	}
}
