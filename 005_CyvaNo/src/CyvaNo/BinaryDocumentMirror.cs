using System.Runtime.InteropServices;

namespace CyvaNo
{
	/// <summary>
	/// The in-memory mirror of the case. So far only the row structs that Module.cs names, laid
	/// out at the byte offsets Module.cs reads and writes (sizes rounded up to 8 bytes).
	/// </summary>
	public unsafe partial class BinaryDocumentMirror
	{
		/// <summary>
		/// Doubles, ints and flag bytes up to the int at 0xB4 (Module.InitializeRow).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 0xB8)]
		public struct CashFlowAnalysisRowStruct { }

		/// <summary>
		/// The weights at 0, doubles 0x8-0x20, ints 0x28-0x38, doubles 0x40-0x78 and a flag byte at
		/// 0x80 (Module.InitializeRow, Module.AssignRow).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 0x88)]
		public struct OptimalPortfolioRowStruct { }

		/// <summary>
		/// Matrices at 0, 8, 0x38, 0x40 and 0x48, doubles 0x10-0x30 and 0x50, a flag byte at 0x58
		/// (Module.AssignRow).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 0x60)]
		public struct ReturnEstimationRowStruct { }

		/// <summary>
		/// The risk matrix at 0 and the correlation matrix at 8, then a flag byte at 0x10, doubles
		/// 0x18-0x28 and 0x38, ints 0x30, 0x34 and 0x40 and a flag byte at 0x44 (Module.AssignRow).
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 0x48)]
		public struct RiskEstimationRowStruct
		{
			[FieldOffset(0)] public mwArray m_risk;
			[FieldOffset(8)] public mwArray m_corr;
		}

		/// <summary>
		/// Four tax rates and the effective tax method (Module.InitializeRow gives 0.35, 0.05, 0.15,
		/// 0.2 and 0).
		/// </summary>
		public struct TaxAnalysisRowStruct
		{
			public double m_federal_tax_rate;
			public double m_state_tax_rate;
			public double m_qualified_dividend_federal_tax_rate;
			public double m_capital_gains_tax_rate;
			public int m_effective_tax_method;
		}
	}
}
