/*
 * Checks three library basics without opening a database: the table form's licence state with no
 * licence file present, a lookup of a resource string by key, and that the filter form fills its
 * button texts.
 */
extern alias sysdata;
using System.Collections;
using System.ComponentModel;
using sysdata::System.Data;
using SolraVik.Forms.DataForms;
using Xunit;

namespace DataForms.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void TableFormIsUnlicensedWithoutLicenceFile()
		{
			Assert.False(LicenseManager.IsValid(typeof(DataTableForm)));
		}

		[Fact]
		public void ResourceStringComesFromDataFormsDll()
		{
			Assert.Equal("&Accept", ResourceUtility.GetResourceString("strAccept"));
		}

		[Fact]
		public void FilterFormButtonsGetTheirText()
		{
			DataTable table = new DataTable("T");
			table.Columns.Add("A", typeof(int));
			using (DataTableFilterForm form = new DataTableFilterForm(null, new ArrayList(), table))
			{
				// The button text is already set once the constructor returns, although the form
				// is never shown.
				Assert.Equal("&Add", form.Controls["buttonAdd"].Text);
			}
		}
	}
}
