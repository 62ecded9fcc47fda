using Microsoft.Win32;
using RENDALIN;
using Xunit;

namespace Tests
{
	// The recent-files list that opening and saving a case updates (DocumentManager) and the File menu shows (FormMain).
	public class FileHistoryTests
	{
		[Fact]
		public void PushedFileComesFirstOnceAndTheOldestFallsOff()
		{
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\AlnoBexTests\History", false);
			FileHistory.Init(Registry.LocalMachine.CreateSubKey(@"Software\AlnoBexTests\History"), 3);
			foreach (string file in new[] { "a.wpa", "b.wpa", "c.wpa", "b.wpa", "d.wpa" })
				FileHistory.PushRecentFile(file);

			Assert.Equal("d.wpa", FileHistory.GetRecentFile(1, false));
			Assert.Equal("b.wpa", FileHistory.GetRecentFile(2, false));
			Assert.Equal("c.wpa", FileHistory.GetRecentFile(3, false));
			Assert.Null(FileHistory.GetRecentFile(4, false));
			// A file that no longer exists is not offered.
			Assert.Null(FileHistory.GetRecentFile(1, true));
		}
	}
}
