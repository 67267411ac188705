using System.Collections;

namespace SolraVik.Forms.DataForms
{
	/// <summary>
	/// Base of the table windows; DataTableFilterForm hands its filter terms back through it.
	/// </summary>
	public abstract class DataForm : System.Windows.Forms.Form
	{
		public abstract void ChangeFilter(ArrayList paramFilterStrings);
	}
}
