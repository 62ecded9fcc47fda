/*
 * Shared machinery for formula tokens. Each concrete token implements Evaluate, consumes its
 * operands from the token list, and uses the static helpers here for several jobs: turning
 * operands into bool, int or double, resolving references into corner addresses or inline arrays,
 * and comparing values. When any operand is a 2-D array, the work is broadcast cell by cell.
 * Scalars are wrapped as 1x1 arrays, and the result takes the largest row and column counts.
 * GetItem repeats single rows or columns and gives #N/A past a smaller array's edge, and a 1x1
 * result is unpacked back to a scalar. Failures travel as TFlxFormulaErrorValue return values, and
 * the thread-static Dates1904 flag picks the date system whenever a DateTime becomes a serial
 * number.
 */
using System;
using System.Globalization;
using FlexCel.Core;
using FlexCel.XlsAdapter;


namespace FlexCel.Core
{
	/// <summary>
	/// Base class. This is abstract. See TParsedToken for more info.
	/// </summary>
	/// <remarks>This is abstract. See <see cref="TParsedTokenList"/> for more info.</remarks>
	internal abstract class TBaseParsedToken
	{
		/// <summary>
		/// Does the same as Evaluate, but using only refs as the formula is in a name.
		/// </summary>
		internal virtual object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi){return TFlxFormulaErrorValue.ErrNA;}

		/// <summary>
		/// Each concrete token computes its value here, consuming its operands from FTokenList; the
		/// Get*Argument helpers and GetArgList each evaluate one operand token from it per call.
		/// </summary>
		internal abstract object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal);

		/// <summary>
		/// The count is kept in FArgCount so that subclasses such as TNDoubleArgToken know how many
		/// operands to pull from the list.
		/// </summary>
		internal TBaseParsedToken(int aArgCount)
		{
			FArgCount = aArgCount;
		}

		/// <summary>
		/// ThreadStatic gives every thread its own flag, so calculations on different threads can
		/// use different date systems; a thread that never sets it reads false.
		/// </summary>
		[ThreadStatic]
		internal static bool Dates1904 = false;

		internal int ArgumentCount
		{
			get {return FArgCount;}
		}

		protected int FArgCount;

		/// <summary>
		/// A 1x1 array collapses to its only element, e.g. {{5}} becomes 5; larger arrays,
		/// non-arrays and null come back unchanged.
		/// </summary>
		internal static object UnPack(object v)
		{	
			object[,] arr = v as object[,];
			if (arr != null)
			{
				if (arr.GetLength(0) == 1 && arr.GetLength(1) == 1)
					v = arr[0,0];
			}
			return v;
		}

		/// <summary>
		/// Typed overload of the same rule; a null array is returned as null.
		/// </summary>
		internal static object UnPack(object[,] av)
		{	
			if (av != null)
			{
				if (av.GetLength(0) == 1 && av.GetLength(1) == 1)
					return av[0,0];
			}
			return av;
		}

		/// <summary>
		/// 0 becomes false and any other number true. A string equal to the TRUE or FALSE token
		/// name (case-insensitive, current culture) converts, and a missing argument counts as
		/// false. Anything else returns false with Result false.
		/// </summary>
		internal static bool ExtToBool(object Cond, out bool Result)
		{
			Cond = UnPack(Cond);
			if (Cond is double)
			{
				if ((double)Cond == 0)
					Cond = false;
				else
					Cond = true;
			}
			
			string cond = Cond as string;
			if (cond != null)
			{
				if (string.Compare(cond, TFormulaMessages.TokenString(TFormulaToken.fmTrue), true, CultureInfo.CurrentCulture) == 0)
					Cond = true;
				else
				if (string.Compare(cond, TFormulaMessages.TokenString(TFormulaToken.fmFalse), true, CultureInfo.CurrentCulture) == 0)
					Cond = false;
			}

			if (Cond is TMissingArg) Cond = false;
			if (!(Cond is bool))
			{
				Result = false;
				return false;
			}
			Result = (bool) Cond;
			return true;
		}

		/// <summary>
		/// Like GetDouble, but it also accepts booleans (true is 1, false is 0) and DateTime
		/// values, which become serial numbers in the current Dates1904 system.
		/// </summary>
		internal static bool ExtToDouble(object o, out double Result)
		{
			o = UnPack(o);
			Result = 0;

			if (o is bool)
			{
				if ((bool)o)
				{
					Result = 1;
					return true;
				}
				Result = 0;
				return true;
			}
			if (o is DateTime)
			{
				Result = FlxDateTime.ToOADate((DateTime) o, Dates1904);
				return true;
			}

			return GetDouble(o, out Result);
		}
		
		/// <summary>
		/// The cast truncates toward zero, e.g. 3.9 gives 3. Empty strings and values that throw
		/// InvalidCastException fail.
		/// </summary>
		internal static bool GetUInt(object v, out int Result)
		{
			v = UnPack(v);

			Result = 0;
			try
			{
				string s = v as string;
				if (s != null && s.Length == 0) return false;

				Result = (int) FlxConvert.ToDouble(v);
			}
				// InvalidCastException Happens sometimes with strings. We will ignore them.
			catch (InvalidCastException)
			{
				return false;
			}

			// Negative results fail, but Result still holds the truncated value.
			if (Result < 0) return false;
			return true;
		}

		internal static bool GetDouble(object v, out double Result)
		{
			v = UnPack(v);
			Result = 0;
			if (v is TFlxFormulaErrorValue) return false;

			try
			{
				string s = v as string;
				if (s != null)
				{
					if (s.Length == 0) return false;
					if (TCompactFramework.ConvertToNumber(s, ref Result, CultureInfo.CurrentCulture)) return true;
					
					DateTime d;
					if (TCompactFramework.ConvertDateToNumber(s, out d))
					{
						// A date that parses can still fail to become a serial number, and then
						// the whole conversion fails.
						return FlxDateTime.TryToOADate(d, Dates1904, out Result);
						
					}
					return false;
				}

				Result = FlxConvert.ToDouble(v);
			}
				// InvalidCastException Happens sometimes with strings. We will ignore them.
			catch (InvalidCastException)
			{
				return false;
			}
			catch (FormatException)
			{
				return false;
			}
	
			return true;
		}

		/// <summary>
		/// Same as GetUInt, but negative results are accepted, e.g. -2.7 gives -2.
		/// </summary>
		internal static bool GetInt(object v, out int Result)
		{
			v = UnPack(v);
			Result = 0;

			try
			{
				string s = v as string;
				if (s != null && s.Length == 0) return false;

				Result = (int) FlxConvert.ToDouble(v);
			}
				// InvalidCastException Happens sometimes with strings. We will ignore them.
			catch (InvalidCastException)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Single-area form: the next operand becomes either inline values or exactly one area's
		/// two corners. A reference with more than one area returns DefaultError, and when values
		/// is set adr1 and adr2 stay null.
		/// </summary>
		internal static object GetRangeOrArray(TParsedTokenList FTokenList, TWorkbookInfo wi, out TAddress adr1, out TAddress adr2, out object[,] values, TFlxFormulaErrorValue DefaultError, bool AllowArrays)
		{
			TAddressList adrL = null;
			adr1 = null;
			adr2 = null;
			object err = GetRangeOrArray(FTokenList, wi, out adrL, out values, DefaultError, AllowArrays);
			if (err != null) return err;
			// An array result leaves adrL null, so this test must come before adrL.Length is read.
			if (values != null) return null;
			if (adrL.Length != 1) return DefaultError;
			adr1 = adrL[0][0];
			adr2 = adrL[0][1];
			return null;
		}

		/// <summary>
		/// Uses #REF! as the error for operands that are not references.
		/// </summary>
		internal static object GetRangeOrArray(TParsedTokenList FTokenList, TWorkbookInfo wi, out TAddress adr1, out TAddress adr2, out object[,] values, bool AllowArrays)
		{
			return GetRangeOrArray(FTokenList, wi, out adr1, out adr2, out values, TFlxFormulaErrorValue.ErrRef, AllowArrays);
		}


		/// <summary>
		/// Applies the same one-area reduction to a value that was already evaluated.
		/// </summary>
		internal static object GetRange(object v1, out TAddress adr1, out TAddress adr2, TFlxFormulaErrorValue DefaultError)
		{
			TAddressList adr = null;
			adr1 = null;
			adr2 = null;
			object err = GetRange(v1, out adr, DefaultError);
			if (err != null) return err;
			if (adr.Length != 1) return DefaultError;
			adr1 = adr[0][0];
			adr2 = adr[0][1];
			return null;
		}
	
		internal static object GetRangeOrArray(TParsedTokenList FTokenList, TWorkbookInfo wi, out TAddressList adr, out object[,] values, bool AllowArrays)
		{
			return GetRangeOrArray(FTokenList, wi, out adr, out values, TFlxFormulaErrorValue.ErrRef, AllowArrays);

		}

		/// <summary>
		/// The next token is evaluated as a reference first. If that gives an error and arrays are
		/// allowed, the same token is evaluated again as a value with TArrayAggregate. A 2-D result
		/// becomes values, and a scalar that ExtToDouble accepts is wrapped as 1x1, e.g. 7 becomes
		/// {{7}}. Otherwise GetRange turns the value into addresses.
		/// </summary>
		internal static object GetRangeOrArray(TParsedTokenList FTokenList, TWorkbookInfo wi, out TAddressList adr, out object[,] values, TFlxFormulaErrorValue DefaultError, bool AllowArrays)
		{
			adr = null;
			values = null;
			int oldPos = FTokenList.Position;
			object v1 = FTokenList.EvaluateTokenRef(wi);
			if (v1 is TFlxFormulaErrorValue)
			{
				if (AllowArrays)
				{
					// Restores the position saved before the reference attempt, so the second
					// evaluation reads the same operand again.
					FTokenList.Position = oldPos;
					v1 = FTokenList.EvaluateToken(wi, TArrayAggregate.Instance, default(TSubTotalInfo));
					if (v1 is TFlxFormulaErrorValue) return v1;
					values = v1 as object[,];
					double d;
					if (values == null && ExtToDouble(v1, out d))
					{
						values = new object[1,1];
						values[0,0] = d;
					}
				
					if (values != null) return null;
				}
			}
			// Without AllowArrays the reference error is returned as is. A re-evaluated value that
			// is neither an array nor a number falls through to GetRange.
			if (v1 is TFlxFormulaErrorValue) return v1;
			return GetRange(v1, out adr, DefaultError);
		}

		/// <summary>
		/// There are three accepted shapes. A TAddressList is used directly, a TAddress[] supplies
		/// the corners from its first two elements, and a lone TAddress serves as both corners. An
		/// error in either corner is returned, and any other value gives DefaultError.
		/// </summary>
		internal static object GetRange(object v1, out TAddressList adr, TFlxFormulaErrorValue DefaultError)
		{
			adr = null;
			
			TAddressList adrL = v1 as TAddressList;
			if (adrL != null)
			{
				adr = adrL;
				return null;
			}

			object v2 = v1;
			TAddress[] vAdr = v1 as TAddress[];
			if (vAdr != null)
			{
				v1 = vAdr[0];
				v2 = vAdr[1];
			}


			if (v1 is TFlxFormulaErrorValue) return v1;
			if (v2 is TFlxFormulaErrorValue) return v2;

			TAddress[] rea = new TAddress[2] { v1 as TAddress, v2 as TAddress};

			if (rea[0] == null) return DefaultError;
			if (rea[1] == null) return DefaultError;

			adr = new TAddressList(rea);
			return null;
		}

		/// <summary>
		/// An error operand is returned unchanged, and an array is handed back in ArrL for per-cell
		/// work. A missing argument leaves l at the caller's default. Otherwise l receives the
		/// converted value, or #VALUE! is returned if conversion fails.
		/// </summary>
		protected static object GetUIntArgument(TParsedTokenList FTokenList, TWorkbookInfo wi, ref int l, out object[,] ArrL)
		{
			ArrL = null;
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			if (!IsArrayArgument(o, out ArrL) && !(o is TMissingArg) && !GetUInt(o, out l)) return TFlxFormulaErrorValue.ErrValue;
			return null;
		}

		/// <summary>
		/// Signed counterpart of GetUIntArgument; negative values are accepted.
		/// </summary>
		protected static object GetIntArgument(TParsedTokenList FTokenList, TWorkbookInfo wi, ref int l, out object[,] ArrL)
		{
			ArrL = null;
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			if (!IsArrayArgument(o, out ArrL) && !(o is TMissingArg) && !GetInt(o, out l)) return TFlxFormulaErrorValue.ErrValue;
			return null;
		}

		/// <summary>
		/// Booleans follow the ExtToBool rules, so numbers and the TRUE/FALSE names are accepted.
		/// </summary>
		protected static object GetBoolArgument(TParsedTokenList FTokenList, TWorkbookInfo wi, ref bool b, out object[,] ArrL)
		{
			ArrL = null;
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			if (!IsArrayArgument(o, out ArrL) && !(o is TMissingArg) && !ExtToBool(o, out b)) return TFlxFormulaErrorValue.ErrValue;
			return null;
		}

		/// <summary>
		/// Uses GetDouble, so booleans and DateTime values are not accepted here, unlike in
		/// ExtToDouble.
		/// </summary>
		protected static object GetDoubleArgument(TParsedTokenList FTokenList, TWorkbookInfo wi, ref double d, out object[,] ArrL)
		{
			ArrL = null;
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			if (!IsArrayArgument(o, out ArrL) && !(o is TMissingArg) && !GetDouble(o, out d)) return TFlxFormulaErrorValue.ErrValue;
			return null;
		}

		/// <summary>
		/// This conversion cannot fail: any value that is not an array and not missing goes through
		/// FlxConvert.ToString.
		/// </summary>
		protected static object GetStringArgument(TParsedTokenList FTokenList, TWorkbookInfo wi, ref string s, out object[,] ArrL)
		{
			ArrL = null;
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			if (!IsArrayArgument(o, out ArrL) && !(o is TMissingArg)) s = FlxConvert.ToString(o);
			return null;
		}

		/// <summary>
		/// The value is kept as is, with no conversion.
		/// </summary>
		protected static object GetObjectArgument(TParsedTokenList FTokenList, TWorkbookInfo wi, ref object s, out object[,] ArrL)
		{
			ArrL = null;
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			if (!IsArrayArgument(o, out ArrL) && !(o is TMissingArg)) s = o;
			return null;
		}


		/// <summary>
		/// On entry Values holds each argument's default, and on exit its converted value;
		/// ArgType[i] picks the conversion. With IgnoreErrors an error is stored in Values[i] and
		/// the loop goes on; otherwise the first error is returned. The unboxing casts require each
		/// default to have the matching type, e.g. an int for UInt and Int.
		/// </summary>
		protected static object GetArgList(TParsedTokenList FTokenList, TWorkbookInfo wi, int ValueCount, ref object[] Values, ref object[][,] ArrValues, TArgType[] ArgType, bool IgnoreErrors)
		{
			//We pass the arguments in the reverse order, since doing otherwise would give the last parameter ArrType the worse value.

			for (int i = ValueCount - 1; i >= 0; i--)
			{
				switch(ArgType[i])
				{
					case TArgType.UInt:
						int uintV = (int)Values[i];
						object uIntRes = GetUIntArgument(FTokenList, wi, ref uintV, out ArrValues[i]);
						Values[i] = uintV;
						if (uIntRes !=  null)
						{
							if (IgnoreErrors)
								Values[i] = uIntRes;
							else 
								return uIntRes;
						}
						break;
					case TArgType.Int:
						int intV = (int)Values[i];
						object intres = GetIntArgument(FTokenList, wi, ref intV, out ArrValues[i]);
						Values[i] = intV;
						if (intres !=  null)
						{
							if (IgnoreErrors)
								Values[i] = intres;
							else 
								return intres;
						}
						break;
					case TArgType.Double:
						double doubleV = (double)Values[i];
						object dres = GetDoubleArgument(FTokenList, wi, ref doubleV, out ArrValues[i]);
						Values[i] = doubleV;
						if (dres !=  null)
						{
							if (IgnoreErrors)
								Values[i] = dres;
							else 
								return dres;
						}
						break;
					case TArgType.String:
						string stringV = (string)Values[i];
						object sres = GetStringArgument(FTokenList, wi, ref stringV, out ArrValues[i]);
						Values[i] = stringV;
						if (sres !=  null)
						{
							if (IgnoreErrors)
								Values[i] = sres;
							else 
								return sres;
						}
						break;
					case TArgType.Boolean:
						bool boolVal = (bool)Values[i];
						object bres = GetBoolArgument(FTokenList, wi, ref boolVal, out ArrValues[i]);
						Values[i] = boolVal;
						if (bres !=  null)
						{
							if (IgnoreErrors)
								Values[i] = bres;
							else 
								return bres;
						}
						break;
					case TArgType.Object:
						object objVal = Values[i];
						object ores = GetObjectArgument(FTokenList, wi, ref objVal, out ArrValues[i]);
						Values[i] = objVal;
						if (ores !=  null)
						{
							if (IgnoreErrors)
								Values[i] = ores;
							else 
								return ores;
						}
						break;


				}
			}

			return null;
		}

		/// <summary>
		/// Reads cell (i,j) of one argument's array and converts it according to ArgType. An error
		/// cell, or a failed conversion as #VALUE!, is written into ArrResult[i,j], and false tells
		/// the caller to skip that cell. A missing cell yields Default.
		/// </summary>
		protected static bool GetObjectItem(ref object[,] ArrResult, ref object[,] ArrL, int i, int j, object Default, out object Res, TArgType ArgType)
		{
			Res = TFlxFormulaErrorValue.ErrNA;
			object o = GetItem(ArrL, i, j);
			if (o is TFlxFormulaErrorValue) {ArrResult[i,j] = o; return false;}
			if (o is TMissingArg) {Res = Default; return true;}
			int intRes; double doubleRes; bool boolRes;

			switch(ArgType)
			{
				case TArgType.UInt:
					if (!GetUInt(o, out intRes)) 
					{
						ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
						return false;
					}
					Res = intRes;
					return true;
				case TArgType.Int:
					if (!GetInt(o, out intRes)) 
					{
						ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
						return false;
					}
					Res = intRes;
					return true;
				case TArgType.Double:
					if (!ExtToDouble(o, out doubleRes)) 
					{
						ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
						return false;
					}
					Res = doubleRes;
					return true;
				case TArgType.String:
					Res = FlxConvert.ToString(o);
					return true;
				case TArgType.Boolean:
					if (!ExtToBool(o, out boolRes)) 
					{
						ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
						return false;
					}
					Res = boolRes;
					return true;
				case TArgType.Object:
					Res = o;
					return true;
				default:
					return false;
			}
		}


		/// <summary>
		/// Per-cell counterpart of GetUIntArgument: an error cell is copied into ArrResult[i,j], a
		/// failed conversion writes #VALUE!, and false means the cell must not be computed.
		/// </summary>
		protected static bool GetUIntItem(ref object[,] ArrResult, ref object[,] ArrL, int i, int j, out int l)
		{
			l = 0;
			object o = GetItem(ArrL, i, j);
			if (o is TFlxFormulaErrorValue) {ArrResult[i,j] = o; return false;}
			if (!GetUInt(o, out l)) 
			{
				ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
				return false;
			}
			return true;
		}

		protected static bool GetIntItem(ref object[,] ArrResult, ref object[,] ArrL, int i, int j, out int l)
		{
			l = 0;
			object o = GetItem(ArrL, i, j);
			if (o is TFlxFormulaErrorValue) {ArrResult[i,j] = o; return false;}
			if (!GetInt(o, out l)) 
			{
				ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
				return false;
			}
			return true;
		}

		protected static bool GetBoolItem(ref object[,] ArrResult, ref object[,] ArrL, int i, int j, out bool b)
		{
			b = false;
			object o = GetItem(ArrL, i, j);
			if (o is TFlxFormulaErrorValue) {ArrResult[i,j] = o; return false;}
			if (!ExtToBool(o, out b)) 
			{
				ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
				return false;
			}
			return true;
		}

		protected static bool GetDoubleItem(ref object[,] ArrResult, ref object[,] ArrL, int i, int j, out double d)
		{
			d = 0;
			object o = GetItem(ArrL, i, j);
			if (o is TFlxFormulaErrorValue) {ArrResult[i,j] = o; return false;}
			if (!ExtToDouble(o, out d)) 
			{
				ArrResult[i,j]= TFlxFormulaErrorValue.ErrValue;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Text conversion cannot fail, so only error cells return false.
		/// </summary>
		protected static bool GetStringItem(ref object[,] ArrResult, ref object[,] ArrL, int i, int j, out string s)
		{
			s = null;
			object o = GetItem(ArrL, i, j);
			if (o is TFlxFormulaErrorValue) {ArrResult[i,j] = o; return false;}
			s = FlxConvert.ToString(o);
			return true;
		}

		/// <summary>
		/// ArgCount arguments are evaluated through GetArgList, and DoOneArg is called once if none
		/// is an array. Otherwise every argument is broadcast over a result sized to the largest
		/// row and column counts, e.g. a 3x1 and a 1x4 argument give 3x4. DoOneArg then runs per
		/// cell with Values refilled from that cell.
		/// </summary>
		protected object DoArguments(TParsedTokenList FTokenList, TWorkbookInfo wi, int ArgCount, ref object[] Values, TArgType[] ArgType, bool IgnoreErrors)
		{
			//We need the default vaues for the arrays, as the array functions must learn to operate when one of the arguments is an empty cell.
			object[] DefaultValues = (object[])Values.Clone();

			// Sized by Values.Length rather than ArgCount, so entries past ArgCount stay null
			// until SetupArray fills them with their defaults.
			object[][,] ArrValues = new object[Values.Length][,];

			object err = GetArgList(FTokenList, wi, ArgCount, ref Values, ref ArrValues, ArgType, IgnoreErrors);
			if (err != null) return err;

			//are all arrays null?
			bool AreAllNulls = true;
			for (int i = 0; i < ArrValues.Length; i++)
			{
				if (ArrValues[i] != null)
				{
					AreAllNulls = false;
					break;
				}
			}
			if (!AreAllNulls)
			{
				//Some sort of array functions...

				int MaxRow = 1;
				int MaxCol = 1;

				int v;
				// Pairs each argument with the next, so every one is filled (scalars as 1x1) and
				// measured. With a single argument the loop does nothing, which is why the check
				// below exists.
				for (v = 0; v < ArrValues.Length - 1; v++)
				{
					SetupArray(ref ArrValues[v], ref ArrValues[v + 1], Values[v], Values[v+1], ref MaxRow, ref MaxCol);
				}
				if (ArrValues.Length == 1) GetMaxArrayDim(ArrValues[0], ref MaxRow, ref MaxCol);
			
				object[,] ArrResult = new object[MaxRow, MaxCol];

				for (int i = 0; i < ArrResult.GetLength(0); i++)
				{
					for (int j = 0; j < ArrResult.GetLength(1); j++)
					{
						object ArrV;
						bool good = true;

						for (v = 0; v < ArrValues.Length; v++)
						{
							// Stops at the first argument whose cell is an error or fails
							// conversion; GetObjectItem has already put that error in ArrResult.
							if (!GetObjectItem(ref ArrResult, ref ArrValues[v], i, j, DefaultValues[v], out ArrV, ArgType[v])) {good = false;break;}
							Values[v] = ArrV;
						}

						if (good)
						{
							ArrResult[i,j] = DoOneArg(Values);
						}
					}
				}
				return UnPack(ArrResult);
			}
			else
				return DoOneArg(Values);
		}

		/// <summary>
		/// Subclasses that use DoArguments override this to compute one result from already
		/// converted scalar Values.
		/// </summary>
		protected virtual object DoOneArg(object[] Values)
		{
			return TFlxFormulaErrorValue.ErrNA;
		}

		/// <summary>
		/// Returns a negative, zero or positive int, or an error object. Values are normalized
		/// first, and any error takes priority. A null side takes the other side's type default,
		/// e.g. null vs 5.0 compares 0.0 with 5.0 and gives -1. Across types, numbers rank below
		/// strings and strings below booleans, and strings compare ignoring case.
		/// </summary>
		internal static object CompareValues(object v1, object v2)
		{
			v1 = ConvertToAllowedObject(v1);
			v2 = ConvertToAllowedObject(v2);

			if (v1 is TFlxFormulaErrorValue) return v1;
			if (v2 is TFlxFormulaErrorValue) return v2;

			if (v1 == null)
			{
				if (v2 == null) return 0;
				if (v2 is double) v1 = 0.0;
				if (v2 is string) v1 = string.Empty;
				if (v2 is bool) v1 = false;
			}

			if (v2 == null)
			{
				if (v1 is double) v2 = 0.0;
				if (v1 is string) v2 = String.Empty;
				if (v1 is bool) v2 = false;
			}

			if (v1 is double)
			{
				if (v2 is double) 
					return ((double)v1).CompareTo((double)v2);
				else
					return -1;
			}

			if (v1 is string)
			{
				if (v2 is string) 
					return string.Compare((string)v1, (string)v2, true);
				else if (v2 is Double) 
					return 1;
				else
					return -1;
			}

			if (v1 is bool)
			{
				if (v2 is bool) 
					return ((bool)v1).CompareTo((bool)v2);
				else if (v2 is Double || v2 is string)
					return 1;
			}

			return TFlxFormulaErrorValue.ErrNA;
		}

		/// <summary>
		/// When wildcards are on and both sides are strings, both are upper-cased and matched by
		/// TWildcardMatch, giving 0 on a match and -1 otherwise. Every other case is a plain
		/// CompareValues.
		/// </summary>
		internal static object CompareWithWildcards(object o1, object SearchPattern, bool UseWildcards)
		{
			if (!UseWildcards)
			{
				return CompareValues(o1, SearchPattern);
			}

			string s1 = o1 as string;
			if (s1 == null) return CompareValues(o1, SearchPattern);
			string s2 = SearchPattern as string;
			if (s2 == null) return CompareValues(o1, SearchPattern);

			s1 = s1.ToUpper();
			s2 = s2.ToUpper();

			if (TWildcardMatch.Matches(s2, s1)) return 0;

			return -1;
		}

		/// <summary>
		/// A null b counts as the double 0.0, so SameType(1.0, null) is true, while a null a is
		/// always false.
		/// </summary>
		protected static bool SameType(object a, object b)
		{
			if (a == null) return false;
			if (b == null) b = 0.0;
			return a.GetType() == b.GetType();
		}

		protected static object ConvertToAllowedObject(object o)
		{
			return TExcelTypes.ConvertToAllowedObject(o, Dates1904);
		}

		/// <summary>
		/// Missing arguments become null and 3-D ranges pass through. Arrays are converted element
		/// by element in place, and the same array instance is returned.
		/// </summary>
		protected static object ConvertToAllowedParam(object o)
		{
			if (o is TMissingArg) return null;

			TXls3DRange xls3DRange = o as TXls3DRange;
			if (xls3DRange != null) return xls3DRange;

			if (o is object[,])
			{
				object[,] arr = (object[,]) o;
				for (int i = 0; i < arr.GetLength(0); i++)
					for (int j = 0; j < arr.GetLength(1); j++)
						arr[i,j] = ConvertToAllowedParam(arr[i,j]);

				return arr;
			}

			return ConvertToAllowedObject(o);
		}

		/// <summary>
		/// Returns 10 to the power of d's integer part, limited to 15 in either direction. For
		/// example, 2 gives 100, -2 gives 0.01, and anything that truncates to 0 gives 0.
		/// </summary>
		internal static decimal CalcFactor(double d)
		{
			int i = (int) d;

			if (i == 0) return 0;
			if (i > 0)
			{
				if (i > 15) i = 15;

				decimal c = 10;
				for (int t = 1; t < i; t++)
					c *= 10;
				return c;
			}
			if (i < -15) i = -15;
			
			decimal f = new decimal(1, 0, 0, false, 1);
			for (int t = 1; t < -i; t++)
				f /= 10;

			return f;
		}

		/// <summary>
		/// Rounds half away from zero: the magnitude is scaled by CalcFactor, floored after adding
		/// 0.5, scaled back, and given its sign again. For example, d1=2 and d2=-1.235 give
		/// floor(123.5+0.5)/100 = 1.24, then -1.24. A zero factor rounds to a whole number.
		/// </summary>
		internal static double UpRound(double d1, double d2)
		{
			decimal d = CalcFactor(d1);
			if (d == 0) return Math.Floor(Math.Abs(d2) + 0.5) * Math.Sign(d2); 

			return (double)(decimal.Floor((decimal)Math.Abs(d2) * d + 0.5m) / d) * Math.Sign(d2); 

		}

		/// <summary>
		/// Each pair is ordered independently so its first value is not greater than its second,
		/// e.g. rows 5..2 become 2..5.
		/// </summary>
		internal static void OrderRange(ref int Sheet1, ref int Sheet2, ref int Row1, ref int Col1, ref int Row2, ref int Col2)
		{
			if (Sheet2 < Sheet1)
			{
				int tmp = Sheet2;
				Sheet2 = Sheet1;
				Sheet1 = tmp;
			}
			
			if (Row2 < Row1)
			{
				int tmp = Row2;
				Row2 = Row1;
				Row1 = tmp;
			}

			if (Col2 < Col1)
			{
				int tmp = Col2;
				Col2 = Col1;
				Col1 = tmp;
			}
		}

		/// <summary>
		/// Wraps a scalar argument into a 1x1 array holding its value, leaves existing arrays
		/// alone, and grows MaxRow and MaxCol to cover both.
		/// </summary>
		protected static void SetupArray(ref object[,] Arr1, ref object[,] Arr2, object o1, object o2, ref int MaxRow, ref int MaxCol)
		{
			FillArray(ref Arr1, o1);
			FillArray(ref Arr2, o2);
			
			GetMaxArrayDim(Arr1, ref MaxRow, ref MaxCol);
			GetMaxArrayDim(Arr2, ref MaxRow, ref MaxCol);
		}

		/// <summary>
		/// Three-argument form that also allocates the empty result at the combined size, starting
		/// from 1x1.
		/// </summary>
		protected static void SetupArray(ref object[,] ArrL, ref object[,] ArrS, ref object[,] ArrSp, object l, object s, object sp, out object[,] ArrResult)
		{
			FillArray(ref ArrL, l);
			FillArray(ref ArrS, s);
			FillArray(ref ArrSp, sp);
			
			int MaxRow = 1;
			int MaxCol = 1;
			GetMaxArrayDim(ArrL, ref MaxRow, ref MaxCol);
			GetMaxArrayDim(ArrS, ref MaxRow, ref MaxCol);
			GetMaxArrayDim(ArrSp, ref MaxRow, ref MaxCol);

			ArrResult = new object[MaxRow, MaxCol];
		}

		/// <summary>
		/// When Value is a 2-D array, this overload also allocates an empty result array of the
		/// same shape.
		/// </summary>
		internal static bool IsArrayArgument(object Value, out object[,] ArrResult, out object[,] ArrValue)
		{
			ArrValue = null;
			ArrResult = null;
			ArrValue = Value as object[,];
			if (ArrValue == null) return false;
			ArrResult = new object[ArrValue.GetLength(0), ArrValue.GetLength(1)];
			return true;
		}

		internal static bool IsArrayArgument(object Value, out object[,] ArrValue)
		{
			ArrValue = null;
			ArrValue = Value as object[,];
			if (ArrValue == null) return false;
			return true;
		}


		internal static void FillArray(ref object[,] a, object value)
		{
			if (a == null)
			{
				a = new object[1,1];
				a[0,0] = value;
			}
		}

		internal static bool SameDimensions(object[,] Arr1, object[,] Arr2)
		{
			return Arr1.GetLength(0) == Arr2.GetLength(0) && Arr1.GetLength(1) == Arr2.GetLength(1);
		}

		internal static bool IsUniDim(object[,] Arr)
		{
			return Arr.GetLength(0) == 1 && Arr.GetLength(1) == 1;
		}
		/// <summary>
		/// Two arrays can be combined if either is null, both have the same shape, or either one is
		/// 1x1.
		/// </summary>
		internal static bool CompatibleDimensions(object[,] Arr1, object[,] Arr2)
		{
			if (Arr1 == null || Arr2 == null) return true;
			if (Arr1.GetLength(0) == Arr2.GetLength(0) && Arr1.GetLength(1) == Arr2.GetLength(1)) return true;
			if (IsUniDim(Arr1) || IsUniDim(Arr2)) return true;
			return false;
		}

		/// <summary>
		/// The result is shaped like a1, unless a1 is null or at most 1x1; then a2's shape is used,
		/// or 1x1 if a2 is null too.
		/// </summary>
		internal static object[,] GetArrayObj(object[,] a1, object[,] a2)
		{
			if (a1 == null || (a1.GetLength(0)<= 1 && a1.GetLength(1) <= 1))
			{
				if (a2 == null) return new object[1,1];
				return new object[a2.GetLength(0), a2.GetLength(1)];
			}
			return new object[a1.GetLength(0), a1.GetLength(1)];
		}

		/// <summary>
		/// Keeps both counts at least 1 and raises them to a1's sizes; a null array only applies
		/// the lower bound.
		/// </summary>
		internal static void GetMaxArrayDim(object[,] a1, ref int MaxRow, ref int MaxCol)
		{
			if (MaxRow < 1) MaxRow = 1;
			if (MaxCol < 1) MaxCol = 1;
			if (a1 == null) return;
			if (a1.GetLength(0) > MaxRow) MaxRow = a1.GetLength(0);
			if (a1.GetLength(1) > MaxCol) MaxCol = a1.GetLength(1);
		}

		/// <summary>
		/// A dimension of size 1 is repeated for any index, so a 1x3 row serves every row of the
		/// result. An index past a larger dimension gives #N/A, e.g. a 2x1 array read at row 2, and
		/// a null array yields null.
		/// </summary>
		internal static object GetItem(object[,] a, int i, int j)
		{
			if (a == null) return null;
			if (a.GetLength(0) == 1) i = 0;
			if (a.GetLength(1) == 1) j = 0;

			if (i >= a.GetLength(0) || j >= a.GetLength(1)) return TFlxFormulaErrorValue.ErrNA;
			return a[i,j];
		}
	}
}
