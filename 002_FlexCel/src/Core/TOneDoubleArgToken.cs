/*
 * Base for single-number functions: the operand is read with GetDoubleArgument, and a scalar (0
 * when missing) goes straight to Calc. An array operand gives a result of the same shape. Error
 * cells are copied, unconvertible cells become #VALUE!, and exceptions from Calc become #N/A,
 * #NUM! or #VALUE! per cell; a 1x1 result is unpacked to a scalar.
 */
using System;

namespace FlexCel.Core
{
	/// <summary>
	/// Base class for functions that an receive a single double argument. See TBaseParsedToken
	/// </summary>
	internal abstract class TOneDoubleArgToken: TBaseParsedToken
	{
		protected TOneDoubleArgToken(): base(1)
		{
		}

		protected abstract object Calc(double x);
		
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			double d = 0;
			object[,] ArrV;
			object err = GetDoubleArgument(FTokenList, wi, ref d, out ArrV);
			if (err != null) return err;

			if (ArrV != null)
			{
				object[,] ArrResult = new object[ArrV.GetLength(0), ArrV.GetLength(1)];

				for (int i = 0; i < ArrResult.GetLength(0); i++)
				{
					for (int j = 0; j < ArrResult.GetLength(1); j++)
					{
						// d is reused as the per-cell input; when conversion fails, GetDoubleItem
						// has already written that cell's error.
						if (GetDoubleItem(ref ArrResult, ref ArrV, i, j, out d))
						{
							try
							{
								ArrResult[i,j] = Calc(d);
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
			return Calc(d);
		}
	}
}
