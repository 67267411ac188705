/*
 * Checks that a layout arranged in the add form's config mode is saved to FormConfig_Narudzbe.xml
 * in the startup folder and comes back in a later add form. The first window opens an add form
 * with a Config button, where clicking a field frames it with a RectTracker; the test then moves
 * one field, widens another and saves. A second window's add form must show the saved location and
 * width, with no Config button and no tracker.
 */
extern alias sysdata;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolraVik.Forms.DataForms;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>Config mode of the add/edit form: the layout saved by its Config button comes back.</summary>
	public class ConfigModeTests
	{
		[Fact]
		public void LayoutSavedInConfigModeIsLoadedByTheNextAddForm()
		{
			// The file is removed first, so the second window can only load the layout this test
			// saves.
			string file = Path.Combine(Application.StartupPath, "FormConfig_Narudzbe.xml");
			File.Delete(file);
			try
			{
				using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
				{
					Point moved = Point.Empty;
					using (DataTableForm form = new DataTableForm("DataForms.Net Demo", db.ConnectionString, "Narudzbe", true, true, true,
						null, null, null, null, true, true, 8, true))
					{
						form.Show();
						Dialogs.Run(() => Dialogs.Button(form, "Add").PerformClick(), add =>
						{
							Control remark = DataTableFormTests.Field(add, "Napomena");
							// OnMouseDown is protected, so reflection raises it as a left click at
							// (5, 5) inside the field, which should make the add form frame that
							// field.
							typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
								.Invoke(remark, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
							Control tracker = DataTableFormTests.Field(add, "RectTracker");
							// The tracker's margin is 7 on each side, e.g. a field at (10, 10)
							// sized 100x20 gives a frame at (3, 3) sized 114x34.
							Assert.Equal(Rectangle.Inflate(remark.Bounds, 7, 7), tracker.Bounds);

							// moved keeps the new location for the check in the second window.
							remark.Location = moved = new Point(remark.Left + 20, remark.Top + 30);
							DataTableFormTests.Field(add, "Sifra").Width = 150;
							((Button)DataTableFormTests.Field(add, "buttonConfig")).PerformClick();
							add.Close();
						});
					}
					Assert.True(File.Exists(file));

					using (DataTableForm form = DataTableFormTests.TableWindow(db, "Narudzbe"))
					{
						Dialogs.Run(() => Dialogs.Button(form, "Add").PerformClick(), add =>
						{
							Assert.Equal(moved, DataTableFormTests.Field(add, "Napomena").Location);
							Assert.Equal(150, DataTableFormTests.Field(add, "Sifra").Width);
							Assert.False(DataTableFormTests.Field(add, "buttonConfig").Visible);
							Assert.DoesNotContain(add.Controls.Cast<Control>(), c => c.Name == "RectTracker");
							add.Close();
						});
					}
				}
			}
			finally
			{
				// The file is deleted even when an assertion fails, so a later run never starts
				// with a saved layout.
				File.Delete(file);
			}
		}
	}
}
