/*
 * Base for single-text functions. The operand is read with GetStringArgument, which turns any
 * non-array value into text and leaves string.Empty when the operand is missing, and Calc receives
 * it directly. For an array operand each cell is converted to text and error cells are copied into
 * the result. Exceptions from Calc become #N/A, #NUM! or #VALUE! per cell, and a 1x1 result is
 * unpacked.
 */
using System;

namespace FlexCel.Core
{
	/// <summary>
	/// Base class for functions that an receive a single string argument. See TBaseParsedToken
	/// </summary>
	internal abstract class TOneStringArgToken: TBaseParsedToken
	{
		protected TOneStringArgToken(): base(1)
		{
		}

		protected abstract object Calc(string s);
		
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			string s = string.Empty;
			object[,] ArrValues;
			object err = GetStringArgument(FTokenList, wi, ref s, out ArrValues);
			if (err != null) return err;

			if (ArrValues != null)
			{
				object[,] ArrResult = new object[ArrValues.GetLength(0), ArrValues.GetLength(1)];

				for (int i = 0; i < ArrResult.GetLength(0); i++)
				{
					for (int j = 0; j < ArrResult.GetLength(1); j++)
					{
						// Only error cells are skipped here, since every other value converts to
						// text.
						if (GetStringItem(ref ArrResult, ref ArrValues, i, j, out s))
						{
							try
							{
								ArrResult[i,j] = Calc(s);
							}
							catch (FlexCelException) 
							{
								ArrResult[i,j] = TFlxFormulaErrorValue.ErrNA;
							}
							catch (FormatException)
							{
								ArrResult[i,j] = TFlxFormulaErrorValue.ErrValue;
							}
							catch (OverflowException)
							{
								ArrResult[i,j] = TFlxFormulaErrorValue.ErrNum;
							}
							catch (ArithmeticException)
							{
								ArrResult[i,j] = TFlxFormulaErrorValue.ErrValue;
							}
							catch (ArgumentOutOfRangeException)
							{
								ArrResult[i,j] = TFlxFormulaErrorValue.ErrNum;
							}
						}
					}
				}
				return UnPack(ArrResult);
			}
			return Calc(s);
		}
	}
}
