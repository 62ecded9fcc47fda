using CyvaNo;

/// <summary>
/// The members the decompiled Module.cs calls but does not hold. They work through
/// the runtime stand-in (Library.NativeMethods), not through Module's externs.
/// </summary>
internal partial class Module
{
	/// <summary>
	/// The runtime's NaN, cached by the InitializeNaN methods.
	/// </summary>
	private static double m_nan;

	/// <summary>
	/// Raises the runtime's error; called when a runtime call returns -1.
	/// </summary>
	private static void RaiseError()
	{
		Library.NativeMethods.ben();
	}

	/// <summary>
	/// The first value of the matrix, NaN when it is empty.
	/// </summary>
	private static unsafe double FirstValue(mwArray* array)
	{
		double value = double.NaN;
		if (!Library.NativeMethods.array_ref_is_empty(array->m_pr))
			Library.NativeMethods.array_ref_get_numeric_mxDouble(array->m_pr, &value, 1);
		return value;
	}

	/// <summary>
	/// Whether the matrix is empty; the one caller passes false for the flag.
	/// </summary>
	private static unsafe bool MatrixIsEmpty(mwArray* array, bool flag)
	{
		return Library.NativeMethods.array_ref_is_empty(array->m_pr);
	}

	// Construction of a base input gives each of its embedded matrices an empty matrix;
	// destruction releases them. The offsets are those Module.cs reads the matrices at.
	private static unsafe void ConstructArrays(void* input, params int[] offsets)
	{
		foreach (int offset in offsets)
			((mwArray*)((byte*)input + offset))->m_pr = Library.NativeMethods.mclGetEmptyArray();
	}

	private static unsafe void DestructArrays(void* input, params int[] offsets)
	{
		foreach (int offset in offsets)
			Library.NativeMethods.ref_count_obj_release(((mwArray*)((byte*)input + offset))->m_pr);
	}

	private static readonly int[] OptimizerInputArrays = { 0x40, 0x48, 0x50, 0x58, 0x60, 0x68, 0x70, 0x78, 0x80, 0x88, 0x90, 0x98, 0xA0 };
	private static readonly int[] ValueAtRiskInputArrays = { 0x2C, 0x34, 0x44 };
	private static readonly int[] VaRToolsInputArrays = { 0x3C, 0x44, 0x4C, 0x54, 0x5C };
	private static readonly int[] ProbabilityOfLossInputArrays = { 0x2C, 0x34, 0x44 };
	private static readonly int[] JointProbabilityOfLossInputArrays = { 0x78 };
	private static readonly int[] RiskBudgetInputArrays = { 0x28, 0x30, 0x38 };

	private static unsafe void ConstructOptimizerInput(OptimizerInput* input) { ConstructArrays(input, OptimizerInputArrays); }
	private static unsafe void DestructOptimizerInput(OptimizerInput* input) { DestructArrays(input, OptimizerInputArrays); }
	private static unsafe void ConstructValueAtRiskInput(ValueAtRiskInput* input) { ConstructArrays(input, ValueAtRiskInputArrays); }
	private static unsafe void DestructValueAtRiskInput(ValueAtRiskInput* input) { DestructArrays(input, ValueAtRiskInputArrays); }
	private static unsafe void ConstructVaRToolsInput(VaRToolsInput* input) { ConstructArrays(input, VaRToolsInputArrays); }
	private static unsafe void DestructVaRToolsInput(VaRToolsInput* input) { DestructArrays(input, VaRToolsInputArrays); }
	private static unsafe void ConstructProbabilityOfLossInput(ProbabilityOfLossInput* input) { ConstructArrays(input, ProbabilityOfLossInputArrays); }
	private static unsafe void DestructProbabilityOfLossInput(ProbabilityOfLossInput* input) { DestructArrays(input, ProbabilityOfLossInputArrays); }
	private static unsafe void ConstructJointProbabilityOfLossInput(JointProbabilityOfLossInput* input) { ConstructArrays(input, JointProbabilityOfLossInputArrays); }
	private static unsafe void DestructJointProbabilityOfLossInput(JointProbabilityOfLossInput* input) { DestructArrays(input, JointProbabilityOfLossInputArrays); }
	private static unsafe void ConstructRiskBudgetInput(RiskBudgetInput* input) { ConstructArrays(input, RiskBudgetInputArrays); }
	private static unsafe void DestructRiskBudgetInput(RiskBudgetInput* input) { DestructArrays(input, RiskBudgetInputArrays); }

	// A calculator keeps its settings in the compiled library, which is not part of the source;
	// of the calculator Module.cs reads only the calculated flag at +4. Configuring it clears that
	// flag, and SetVaRToolsCalculated sets it to the value given.
	private static unsafe void ConfigureValueAtRiskCalculator(ValueAtRiskCalculator* calculator, double value, double horizon,
		double confidence, double frequency, double rebalancing, bool flag)
	{
		*((byte*)calculator + 4) = 0;
	}

	private static unsafe void ConfigureVaRToolsCalculator(VaRToolsCalculator* calculator, double value, mwArray* returns,
		mwArray* risks, mwArray* weights, mwArray* correlation, double horizon, double frequency,
		double rebalancing, double confidence, double delta, mwArray* indicator, bool flag)
	{
		*((byte*)calculator + 4) = 0;
	}

	private static unsafe void SetVaRToolsCalculated(VaRToolsCalculator* calculator, bool calculated)
	{
		*((byte*)calculator + 4) = (byte)(calculated ? 1 : 0);
	}

	private static unsafe void ConfigureProbabilityOfLossCalculator(ProbabilityOfLossCalculator* calculator, double horizon,
		double loss, double frequency, double rebalancing, bool flag)
	{
		*((byte*)calculator + 4) = 0;
	}

	private static unsafe void ConfigureRiskBudgetCalculator(RiskBudgetCalculator* calculator, double value, double horizon,
		double frequency, double rebalancing, double confidence)
	{
		*((byte*)calculator + 4) = 0;
	}
}
