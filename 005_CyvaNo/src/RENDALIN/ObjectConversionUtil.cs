using System;

namespace RENDALIN
{

	/// <summary>
	/// This class is designed to remove a dependancy on VelroRia to convert System.Object to either
	/// a double or a decimal.  The resulting code is a duplicate of
	/// VelroRia.RENDALINUtilities.ConvertObjectToDecimal and .. ) 
	/// </summary>
	internal class ObjectConversionUtil
	{
		/// <summary>
		/// private constructor... we don't need to create one of these
		/// </summary>
		private ObjectConversionUtil()
		{
		}

		public static decimal ConvertObjectToDecimal(object obj)
		{
			decimal returnValue = new decimal(0.0);

			try 
			{
				if (!Convert.IsDBNull(obj)) 
				{
					// A null reference gives zero here. Strings that are not numbers and values
					// out of decimal range throw, and the catch leaves the result at zero.
					decimal converted = Convert.ToDecimal(obj);
					returnValue = converted;
				}
			}
			catch (System.Exception) 
			{
			}

			return returnValue;
		}

		public static double ConvertObjectToDouble(object obj) 
		{
			// NaN marks a missing value so ConvertToObjectWithDBNull can turn it back into DBNull.
			// A null reference still converts to 0.0, not NaN.
			double returnValue = double.NaN;
			try 
			{
				if (!Convert.IsDBNull(obj)) 
				{
					returnValue = Convert.ToDouble(obj);
				}
			}
			catch (System.Exception) 
			{
			}

			return returnValue;
		}

		/// <summary>
		/// converts doubles to DBNull values, just in case you need them for 
		/// saving to a database
		/// </summary>
		public static object ConvertToObjectWithDBNull(double input)
		{
			object returnValue = DBNull.Value;

			try 
			{
				// Only NaN maps to DBNull. Infinities are kept as numbers.
				if(!double.IsNaN(input))
				{
					returnValue = input;
				}
			}
			catch (System.Exception) 
			{
			}

			return returnValue;
		}
	}
}
