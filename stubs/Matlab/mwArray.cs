// Stands in for the MATLAB runtime's matrix: the C++ class mwArray and the runtime calls the
// program makes on it (Library.NativeMethods), for the compiled MATLAB library that is not part
// of the source. Matrices of doubles live in a managed store; an mwArray holds an int handle into
// it, so mwArray* and mwArray struct fields in unmanaged memory work on 64-bit.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// The runtime's matrix as the program lays it out: 8 bytes, the handle at +4. A zeroed mwArray
/// (handle 0) reads as empty and cannot be set; a usable one gets its handle from
/// mclGetEmptyArray or mclGetMatrix.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct mwArray
{
	[FieldOffset(4)] public int m_pr;
}

/// <summary>
/// Creates an mwArray in unmanaged memory, holding an empty matrix.
/// </summary>
public static class mwCommon
{
	public static unsafe mwArray* CreatePointer()
	{
		mwArray* array = (mwArray*)Marshal.AllocHGlobal(sizeof(mwArray));
		*array = new mwArray();
		array->m_pr = Library.NativeMethods.mclGetEmptyArray();
		return array;
	}
}

namespace Library
{
	/// <summary>
	/// The runtime calls on matrix handles. Calls that can fail return -1 and keep the reason for
	/// ben(), which raises it. Data goes in and out column by column, as the runtime stores it.
	/// </summary>
	public static class NativeMethods
	{
		private class Matrix
		{
			public int m_rows;
			public int m_cols;
			public double[] m_data;

			public Matrix(int rows, int cols)
			{
				m_rows = rows;
				m_cols = cols;
				m_data = new double[rows * cols];
			}
		}

		// Handle n refers to m_store[n]; handle 0 is never given out.
		private static List<Matrix> m_store = new List<Matrix>() { null };
		private static string m_last_error = "";

		private static Matrix Find(int handle)
		{
			lock (m_store)
			{
				if (handle > 0 && handle < m_store.Count && m_store[handle] != null)
					return m_store[handle];
			}
			m_last_error = "invalid array handle " + handle;
			return null;
		}

		private static int Add(Matrix m)
		{
			lock (m_store)
			{
				m_store.Add(m);
				return m_store.Count - 1;
			}
		}

		public static int mclGetEmptyArray()
		{
			return Add(new Matrix(0, 0));
		}

		/// <summary>
		/// A new rows by cols matrix of zeros.
		/// </summary>
		public static int mclGetMatrix(int rows, int cols)
		{
			return Add(new Matrix(rows, cols));
		}

		public static double mclGetNaN()
		{
			return double.NaN;
		}

		/// <summary>
		/// Gives the handle up; the matrix is dropped from the store.
		/// </summary>
		public static void ref_count_obj_release(int handle)
		{
			if (Find(handle) != null)
				lock (m_store)
					m_store[handle] = null;
		}

		/// <summary>
		/// Makes target a copy of source, dimensions and values.
		/// </summary>
		public static int array_ref_set(int target, int source)
		{
			Matrix t = Find(target);
			Matrix s = Find(source);
			if (t == null || s == null)
				return -1;
			t.m_rows = s.m_rows;
			t.m_cols = s.m_cols;
			t.m_data = (double[])s.m_data.Clone();
			return 0;
		}

		/// <summary>
		/// A new handle to a copy of the matrix, or -1.
		/// </summary>
		public static int array_ref_deep_copy(int source)
		{
			Matrix s = Find(source);
			if (s == null)
				return -1;
			Matrix copy = new Matrix(s.m_rows, s.m_cols);
			copy.m_data = (double[])s.m_data.Clone();
			return Add(copy);
		}

		public static bool array_ref_is_empty(int handle)
		{
			Matrix m = Find(handle);
			return m == null || m.m_data.Length == 0;
		}

		/// <summary>
		/// A new handle to the 1 by 2 matrix [rows cols], or -1.
		/// </summary>
		public static int array_ref_get_dimensions(int handle)
		{
			Matrix m = Find(handle);
			if (m == null)
				return -1;
			Matrix dims = new Matrix(1, 2);
			dims.m_data[0] = m.m_rows;
			dims.m_data[1] = m.m_cols;
			return Add(dims);
		}

		/// <summary>
		/// Writes count values. A matrix of count elements keeps its dimensions; any other becomes
		/// a count by 1 column.
		/// </summary>
		public static unsafe int array_ref_set_numeric_mxDouble(int handle, double* data, int count)
		{
			Matrix m = Find(handle);
			if (m == null || count < 0 || (data == null && count > 0))
			{
				m_last_error = "set failed on array handle " + handle;
				return -1;
			}
			if (m.m_data.Length != count)
			{
				m.m_rows = count;
				m.m_cols = 1;
				m.m_data = new double[count];
			}
			for (int i = 0; i < count; i++)
				m.m_data[i] = data[i];
			return 0;
		}

		public static unsafe int array_ref_set_numeric_mxInt32(int handle, int* data, int count)
		{
			double[] values = new double[count < 0 ? 0 : count];
			for (int i = 0; i < values.Length; i++)
				values[i] = data[i];
			fixed (double* p = values)
				return array_ref_set_numeric_mxDouble(handle, p, count);
		}

		/// <summary>
		/// Reads the first count values; asking for more than the matrix holds fails.
		/// </summary>
		public static unsafe int array_ref_get_numeric_mxDouble(int handle, double* data, int count)
		{
			Matrix m = Find(handle);
			if (m == null || count < 0 || count > m.m_data.Length)
			{
				m_last_error = "get failed on array handle " + handle;
				return -1;
			}
			for (int i = 0; i < count; i++)
				data[i] = m.m_data[i];
			return 0;
		}

		/// <summary>
		/// As array_ref_get_numeric_mxDouble, each value rounded half away from zero, NaN as 0.
		/// </summary>
		public static unsafe int array_ref_get_numeric_mxInt32(int handle, int* data, int count)
		{
			double[] values = new double[count < 0 ? 0 : count];
			fixed (double* p = values)
			{
				if (array_ref_get_numeric_mxDouble(handle, p, count) == -1)
					return -1;
			}
			for (int i = 0; i < values.Length; i++)
				data[i] = double.IsNaN(values[i]) ? 0 : (int)Math.Round(values[i], MidpointRounding.AwayFromZero);
			return 0;
		}

		/// <summary>
		/// Raises the runtime's error from the last call that failed.
		/// </summary>
		public static void ben()
		{
			throw new ApplicationException(m_last_error);
		}

		/// <summary>
		/// Allocates size bytes of unmanaged memory; cpr frees it.
		/// </summary>
		public static unsafe void* cpt(uint size)
		{
			return (void*)Marshal.AllocHGlobal((IntPtr)size);
		}

		public static unsafe void cpr(void* memory)
		{
			Marshal.FreeHGlobal((IntPtr)memory);
		}
	}
}
