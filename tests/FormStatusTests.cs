using System.Threading;
using VelroRia;
using Xunit;

namespace Tests
{
	// The progress dialog: ShowStatus blocks until the worker it was given, started once the
	// dialog shows, closes it through CloseStatus; the next Instance() is a fresh dialog.
	public class FormStatusTests
	{
		[Fact]
		public void ShowStatusStartsTheWorkerAndClosesWhenItEnds()
		{
			FormStatus status = FormStatus.Instance();
			bool visible_while_working = false;
			int progress_read_back = -1;
			Thread worker = new Thread(() =>
			{
				visible_while_working = status.GetStatusVisible();
				status.UpdateStatus("Working", 40);
				progress_read_back = status.GetStatus();
				status.CloseStatus();
			});

			// Closes the dialog if the worker never does, so a broken job fails instead of hanging.
			using (new Timer(_ => status.BeginInvoke(new ThreadStart(status.Close)), null, 10000, Timeout.Infinite))
			{
				status.ShowStatus(worker, "Calculating");
			}

			Assert.True(worker.Join(10000));
			Assert.True(visible_while_working);
			Assert.Equal(40, progress_read_back);
			Assert.False(status.Visible);
			Assert.NotSame(status, FormStatus.Instance());
		}
	}
}
