using WPALauncher;
using Xunit;

namespace Tests
{
	// Start step "MATLAB manager created": the runtime is looked up in the registry's Uninstall keys.
	public class StartupTests
	{
		[Fact]
		public void MatlabRuntimeDetectionFindsNothingWhereNoRuntimeIsInstalled()
		{
			Assert.Null(WPALauncherUtil.DetectIfMatlabRuntime76Present());
			Assert.Null(WPALauncherUtil.DetectIfMatlabRuntime71Present());
		}
	}
}
