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
