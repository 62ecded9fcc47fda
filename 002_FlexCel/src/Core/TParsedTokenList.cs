/*
 * Holds a formula's tokens in postfix order and evaluates them as a stack, reading from the last
 * token back toward the first. Position is the shared cursor. The EvaluateAll and EvaluateAllRef
 * methods reset it to the last index, pop the top token and pass this same list to it, so
 * evaluation continues from where the previous pop stopped. Evaluation errors become formula error
 * values.
 */
using System;
using System.Collections;

namespace FlexCel.Core
{
	/// <summary>
	/// Represents a formula as a stack.
	/// </summary>
	internal class TParsedTokenList : IEnumerable
	{
		#region Privates
		TBaseParsedToken[] FList;
		#endregion
		#region Internals
		/// <summary>
		/// Index of the next token to pop; it is -1 once every token has been consumed.
		/// </summary>
		internal int Position;
		#endregion
		#region Methods
		internal TParsedTokenList(TBaseParsedToken[] Tokens)
		{
			FList = Tokens;
		}

		internal void ResetPosition()
		{
			Position = FList.Length - 1;
		}


		/// <summary>
		/// Returns FList[Position] and then moves Position back one, with no bounds check, so
		/// callers test Position &lt; 0 first.
		/// </summary>
		internal TBaseParsedToken LightPop()
		{
			Position -= 1;
			return FList[Position + 1];
		}

		internal object EvaluateAll(TWorkbookInfo wi)
		{
			ResetPosition();
			return EvaluateToken(wi);
		}

		internal object EvaluateAll(TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			ResetPosition();
			return EvaluateToken(wi, f, STotal);
		}

		internal object EvaluateAllRef(TWorkbookInfo wi)
		{
			ResetPosition();
			return EvaluateTokenRef(wi);
		}

		internal object EvaluateToken(TWorkbookInfo wi)
		{
			TSubTotalInfo STotal =  new TSubTotalInfo();
				
			// Array formulas, and any evaluation while SumProductCount is above zero, use the
			// array aggregate; all others use TErr2Aggregate.
			if (wi.IsArrayFormula || wi.SumProductCount > 0)
				return EvaluateToken(wi, TArrayAggregate.Instance, STotal);
			else
				return EvaluateToken(wi, TErr2Aggregate.Instance, STotal);				
		}

		/// <summary>
		/// Carefull: this method must be able to run when Aggregate == null.
		/// </summary>
		internal object EvaluateToken(TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			if (f == null) return EvaluateToken(wi);

			try
			{
				if (Position < 0)
				{
					return TFlxFormulaErrorValue.ErrNA;
				}

				return LightPop().Evaluate(this, wi, f, STotal);

			}
			catch (FlexCelException) {return TFlxFormulaErrorValue.ErrNA;}
			catch (FormatException) {return TFlxFormulaErrorValue.ErrValue;}
			catch (OverflowException) {return TFlxFormulaErrorValue.ErrNum;}
			catch (ArithmeticException) {return TFlxFormulaErrorValue.ErrValue;}
			catch (ArgumentOutOfRangeException) {return TFlxFormulaErrorValue.ErrNum;}
		}

		internal object EvaluateTokenRef(TWorkbookInfo wi)
		{
			if (Position < 0) 
				return TFlxFormulaErrorValue.ErrNA;
			
			return LightPop().EvaluateRef(this, wi);
		}

		internal void Flush()
		{
			TBaseParsedToken t = LightPop();
			// Skips a whole subtree without evaluating it by popping the token and then one
			// subtree per argument; e.g. a token with ArgumentCount 2 over two leaf tokens moves
			// Position back by 3.
			for (int i = 0; i < t.ArgumentCount; i++)
			{
				this.Flush();
			}
		}
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return FList.GetEnumerator();
		}

		#endregion
	}
}
