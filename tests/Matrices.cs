using CyvaNo;
using Xunit;

namespace Tests
{
	// Matrices as the program passes them (the mwArray stand-in), for the tests' inputs and outputs.
	internal static unsafe class Matrices
	{
		// A column of values.
		internal static mwArray* Matrix(params double[] values)
		{
			mwArray* matrix = mwCommon.CreatePointer();
			fixed (double* p = values)
				Library.NativeMethods.array_ref_set_numeric_mxDouble(matrix->m_pr, p, values.Length);
			return matrix;
		}

		// A rows by cols matrix of the values in column order.
		internal static mwArray* Matrix(int rows, int cols, params double[] column_major)
		{
			mwArray* matrix = mwCommon.CreatePointer();
			Library.NativeMethods.ref_count_obj_release(matrix->m_pr);
			matrix->m_pr = Library.NativeMethods.mclGetMatrix(rows, cols);
			fixed (double* p = column_major)
				Library.NativeMethods.array_ref_set_numeric_mxDouble(matrix->m_pr, p, column_major.Length);
			return matrix;
		}

		internal static double[] Values(mwArray* matrix, int count)
		{
			double[] values = new double[count];
			fixed (double* p = values)
				Assert.Equal(0, Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, count));
			return values;
		}
	}
}
