// The program's native input, calculator and director structs that the decompiled Module.cs
// works on. Module.cs reaches their fields by byte offset only, so they are plain declarations.

namespace CyvaNo
{
	/// <summary>
	/// Every struct from here to MatlabManager declares no fields. C# therefore gives each a size
	/// of one byte and no members to read, so code can use one only by its type name, for example
	/// as a pointer target. Adding a field would change that size.
	/// </summary>
	public struct AbsRelTradeoffOptimizerCalculator { }
	public struct BetaViewsReturnsCalculator { }
	public struct BivariateNormalMeshCalculator { }
	public struct BootstrapReturnsSimulationCalculator { }
	public struct CashFlowsCalculator { }
	public struct CashFlowsDirector { }
	public struct CashFlowsInput { }
	public struct CorrToCovCalculator { }
	public struct CorrToCovDirector { }
	public struct CorrToCovInput { }
	public struct EfficientFrontierCalculator { }
	public struct HigherMomentsCalculator { }
	public struct HigherMomentsDirector { }
	public struct HigherMomentsInput { }
	public struct IncrementalVaRSampleCalculator { }
	public struct InvestmentPerformanceMetricsCalculator { }
	public struct InvestmentPerformanceMetricsDirector { }
	public struct InvestmentPerformanceMetricsInput { }
	public struct JointProbabilityOfLossCalculator { }
	public struct JointProbabilityOfLossDirector { }
	public struct JointProbabilityOfLossInput { }
	public struct JointProbabilityOfLossSampleCalculator { }
	public struct JointProbabilityOfLossSampleInput { }
	public struct MCContinuousRiskBudgetCalculator { }
	public struct MCRiskBudgetCalculator { }
	public struct MLEHistoricalReturnsCalculator { }
	public struct MLEHistoricalRiskCalculator { }
	public struct MLMatrixPSDCalculator { }
	public struct MLMatrixPSDFixCalculator { }
	public struct MTOptimizerCalculator { }
	public struct MTTOptimizerCalculator { }
	public struct MVOptimizerCalculator { }
	public struct MVTOptimizerCalculator { }
	public struct MatrixPSDCalculator { }
	public struct MatrixPSDDirector { }
	public struct MatrixPSDInput { }
	public struct MonteCarloReturnsSimulationCalculator { }
	public struct OptimizerCalculator { }
	public struct OptimizerDirector { }
	public struct OptimizerFSOCalculator { }
	public struct OptimizerFSOInput { }
	public struct OptimizerInput { }
	public struct ProbabilityOfLossCalculator { }
	public struct ProbabilityOfLossDirector { }
	public struct ProbabilityOfLossInput { }
	public struct ProbabilityOfLossSampleCalculator { }
	public struct ProbabilityOfLossSampleInput { }
	public struct ReturnsCalculator { }
	public struct ReturnsDirector { }
	public struct ReturnsInput { }
	public struct RiskBudgetCalculator { }
	public struct RiskBudgetDirector { }
	public struct RiskBudgetInput { }
	public struct RiskBudgetSampleCalculator { }
	public struct RiskBudgetSampleInput { }
	public struct RiskCalculator { }
	public struct RiskDirector { }
	public struct RiskInput { }
	public struct SampleBivariateMeshCalculator { }
	public struct SampleCPOLCalculator { }
	public struct SampleContinuousVaRCalculator { }
	public struct SamplePOLCalculator { }
	public struct SampleVaRCalculator { }
	public struct SampleValueAtRiskCalculator { }
	public struct SimulationCalculator { }
	public struct SimulationDirector { }
	public struct SimulationInput { }
	public struct TaxCalculator { }
	public struct TaxDirector { }
	public struct TaxInput { }
	public struct VaRToolsCalculator { }
	public struct VaRToolsDirector { }
	public struct VaRToolsInput { }
	public struct VaRToolsSampleCalculator { }
	public struct VaRToolsSampleInput { }
	public struct ValueAtRiskCalculator { }
	public struct ValueAtRiskDirector { }
	public struct ValueAtRiskInput { }
	public struct ValueAtRiskSampleInput { }
	/// <summary>
	/// MatlabManager follows the same empty pattern. It is the only name here that does not end in
	/// Calculator, Director or Input.
	/// </summary>
	public struct MatlabManager { }

	public partial class HelperPortfolioAnalysis
	{
		/// <summary>
		/// Six doubles and a flag byte at 0x30, as Module.CopyConstruct copies them.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 0x38)]
		public struct PortfolioAnalytics
		{
			/// <summary>
			/// Sequential layout fixes the offsets in declaration order: m_return at 0x00, m_risk
			/// at 0x08, m_relative_return at 0x10, m_relative_risk at 0x18, m_relative_return2 at
			/// 0x20 and m_relative_risk2 at 0x28. Moving, adding or retyping a field shifts every
			/// later offset and breaks the byte-wise copy.
			/// </summary>
			public double m_return;
			public double m_risk;
			public double m_relative_return;
			public double m_relative_risk;
			/// <summary>
			/// The second relative pair follows the first 16 bytes later and has the same
			/// two-double layout.
			/// </summary>
			public double m_relative_return2;
			public double m_relative_risk2;
			/// <summary>
			/// As a byte, the flag is exactly one byte wide at 0x30 and ends at 0x31. The seven
			/// bytes up to the declared Size of 0x38 are padding, so the struct totals 56 bytes.
			/// </summary>
			public byte m_calculated;
		}
	}
}
