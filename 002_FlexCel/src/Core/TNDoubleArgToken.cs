/*
 * Base for functions that take FArgCount numeric operands. Each operand is read with
 * GetDoubleArgument, and the first error is returned. With no array operand, Calc runs once on the
 * scalars. Otherwise the operands are broadcast to the largest shape and Calc runs per cell.
 * Exceptions from Calc become cell errors: FlexCelException becomes #N/A, overflow and
 * out-of-range become #NUM!, and format and other arithmetic errors become #VALUE!.
 */
using System;

namespace FlexCel.Core
{
	/// <summary>
	///  Base class for functions that an receive one or more double arguments. See TBaseParsedToken
	/// </summary>
	internal abstract class TNDoubleArgToken: TBaseParsedToken
	{
		protected TNDoubleArgToken(int aArgCount): base(aArgCount)
		{
		}
		
		protected abstract object Calc(double[] x);

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			double[] Values = new double[FArgCount];
			object[][,] ArrValues = new object[FArgCount][,];

			//arguments are stored in the stack in reverse order.
			//The last argument goes first!
			
			bool AreAllNulls = true;
			for (int i = 0; i < FArgCount; i++)
			{
				// A missing argument leaves Values[i] at 0, because the array starts zeroed and
				// GetDoubleArgument does not touch it.
				object err = GetDoubleArgument(FTokenList, wi, ref Values[i], out ArrValues[i]);
				if (err != null) return err;
				if (ArrValues[i] != null) AreAllNulls = false;
			}

			if (!AreAllNulls)
			{
				//Some sort of array functions...

				int MaxRow = 1;
				int MaxCol = 1;

				int v;
				for (v = 0; v < FArgCount - 1; v++)
				{
					SetupArray(ref ArrValues[v], ref ArrValues[v + 1], Values[v], Values[v+1], ref MaxRow, ref MaxCol);
				}
			
				object[,] ArrResult = new object[MaxRow, MaxCol];

				for (int i = 0; i < ArrResult.GetLength(0); i++)
				{
					for (int j = 0; j < ArrResult.GetLength(1); j++)
					{
						bool Good = true;

						for (v = 0; v < FArgCount; v++)
						{
							if (!GetDoubleItem(ref ArrResult, ref ArrValues[v], i, j, out Values[v])) {Good = false;break;}
						}

						if (Good)
						{
							try
							{
								// OverflowException is caught before its base ArithmeticException,
								// so overflow maps to #NUM! rather than #VALUE!.
								ArrResult[i,j] = Calc(Values);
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
			else
				return Calc(Values);
		}

	}
}
