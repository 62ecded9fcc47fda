using System.Runtime.InteropServices;

namespace CyvaNo
{
	// The result blocks of FormPortfolioLevelRiskAnalysis, written as consecutive doubles at the
	// offsets the form uses: absolute, relative, then the continuous (within the horizon) pair.
	[StructLayout(LayoutKind.Sequential)]
	public struct VaRResults
	{
		public double abs_var;
		public double rel_var;
		public double abs_cvar;
		public double rel_cvar;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct POLResults
	{
		public double abs_pol;
		public double rel_pol;
		public double abs_cpol;
		public double rel_cpol;
	}

	// Absolute POL at 0, relative POL at 8, the joint probability at 16.
	[StructLayout(LayoutKind.Sequential)]
	public struct JPOLResults
	{
		public double abs_pol;
		public double rel_pol;
		public double jpol;
	}
}
