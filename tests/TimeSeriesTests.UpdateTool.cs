using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlnoBex;
using Xunit;

namespace Tests
{
	// The custom series saved as the time-series update tool saves them (DataAccess), and the vendor
	// series replaced from a zip (FormManualTSUpdate1).
	public partial class TimeSeriesTests
	{
		// Answers the dialogs titled title with result, from a timer, while a modal loop runs.
		static Timer Answer(string title, DialogResult result)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && form.Text == title)
					{
						form.DialogResult = result;
						break;
					}
				}
			};
			timer.Start();
			return timer;
		}

		static string TempDir(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		// Finish (and Back, and a frequency change) with Yes to save: the worker saves the source and
		// its -cache.xml and closes the status dialog once.
		[Fact]
		public void SavingEditedCustomSeriesWritesTheSourceAndItsCache()
		{
			string source = Path.Combine(TempDir("TimeSeriesTests-save"), "custom.xml");
			// A file that does not read is refused with its error, and the tool goes on.
			File.WriteAllText(source, "<TSDocument>");
			using (Answer("TimeSeriesUT", DialogResult.OK))
				Assert.False(DataAccess.LoadFromCommandFile(source, Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument.xsd")));
			File.Copy(Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument-prop.xml"), source, true);
			Assert.True(DataAccess.LoadFromCommandFile(source, Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument.xsd")));
			DataTable table = DataAccess.GetData(DataAccess.FreqType.Monthly);
			table.Rows[table.Rows.Count - 1][1] = "5%";

			using (Answer("Question", DialogResult.Yes))
				Assert.Equal(DialogResult.Yes, DataAccess.UpdateDataSet(table, DataAccess.FreqType.Monthly));

			// The worker clears the change mark last, after the status dialog is closed.
			for (int i = 0; i < 100 && DataAccess.IsModified(); i++)
				System.Threading.Thread.Sleep(100);
			Assert.False(DataAccess.IsModified());
			Assert.Contains("<Observation Time=\"12/2009\" Value=\"0.0500000\" />", File.ReadAllText(source));
			Assert.Contains("Value=\"0.0500000\" Name=\"Client Hedge Fund\"", File.ReadAllText(Path.Combine(Path.GetDirectoryName(source), "custom-cache.xml")));
		}

		// Values typed into the data-entry page's new-record row, one after the other, add the months
		// after the last one, dated by the page as the row is entered.
		[Fact]
		public void ValuesTypedIntoTheNewRowAddTheNextMonths()
		{
			string source = Path.Combine(TempDir("TimeSeriesTests-newrow"), "custom.xml");
			File.Copy(Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument-prop.xml"), source, true);
			Assert.True(DataAccess.LoadFromCommandFile(source, Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument.xsd")));
			DlgEnterTimeData page = new DlgEnterTimeData(new Form(), "Monthly");
			page.Show();
			Janus.Windows.GridEX.GridEX grid = (Janus.Windows.GridEX.GridEX)typeof(DlgEnterTimeData).GetField("m_data_grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			DataTable table = (DataTable)grid.DataSource;
			int months = table.Rows.Count;

			foreach (string value in new[] { "0.011", "0.022" })
			{
				grid.CurrentCell = grid.Rows[grid.RowCount].Cells[1];
				grid.BeginEdit(true);
				grid.EditingControl.Text = value;
				grid.CurrentCell = grid.Rows[0].Cells[1];
			}
			page.Dispose();

			Assert.Equal(months + 2, table.Rows.Count);
			Assert.Equal(new object[] { "01/2010", "0.0110000" }, new[] { table.Rows[months][0], table.Rows[months][1] });
			Assert.Equal(new object[] { "02/2010", "0.0220000" }, new[] { table.Rows[months + 1][0], table.Rows[months + 1][1] });
		}

		// Update, with a valid zip picked, copies its series file over the vendor file before the
		// dialog deletes the extracted copy.
		[Fact]
		public void ZipUpdateReplacesTheVendorSeriesFile()
		{
			CyvaNo.TSDocumentManager manager = LoadShippedSeries();
			string zip = Path.Combine(TempDir("TimeSeriesTests-zip"), "update.zip");
			new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(zip, Path.Combine(s_base_dir, "Document/TimeSeries"), false, "tsdocument-cache.xml");
			string vendor = Path.Combine(TempDir("TimeSeriesTests-base/Document/TimeSeries"), "tsdocument-cache.xml");
			File.Delete(vendor);
			manager.SetBaseDirectory(Path.Combine(Path.GetTempPath(), "TimeSeriesTests-base"));

			FormManualTSUpdate1 dialog = new FormManualTSUpdate1();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				timer.Stop();
				// what the file dialog's pick does, then a click on Update
				typeof(FormManualTSUpdate1).GetMethod("DoOnSelectZipFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { zip });
				((Button)typeof(FormManualTSUpdate1).GetField("m_btn_upgrade", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
			};
			timer.Start();
			DialogResult result = dialog.ShowDialog();
			manager.SetBaseDirectory(s_base_dir);

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(File.ReadAllText(Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument-cache.xml")), File.ReadAllText(vendor));
		}
	}
}
