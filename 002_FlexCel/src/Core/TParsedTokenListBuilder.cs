/*
 * Collects parsed tokens in an ArrayList, in the order they are added, and freezes them into a
 * TParsedTokenList, whose evaluation pops from the end. The static helpers map a parsed operator
 * or a function index to the token that evaluates it. Operator and fixed-arity function tokens are
 * shared singletons. Variable-argument functions get a new token carrying the argument count. The
 * builder can be cleared and reused after a list has been produced.
 */
using System;
using System.Collections;

namespace FlexCel.Core
{
	/// <summary>
	/// This class is used as a small buffer that will be used to build the TParsedTokenList with all the TBaseParsedTokens
	/// </summary>
	internal class TParsedTokenListBuilder
	{

		/// <summary>
		/// Creates a new TParsedTokenListBuilder with default args.
		/// </summary>
		internal TParsedTokenListBuilder()
		{
			FList = new ArrayList();
		}
		
		/// <summary>
		/// Untyped growable buffer; only Add and AddFrom fill it, so every element is a
		/// TBaseParsedToken, which keeps the typed ToArray call in ToParsedTokenList valid.
		/// </summary>
		ArrayList FList;
		/// <summary>
		/// Adds a new element to the TokenList
		/// </summary>
		/// <param name="Data">A Token.</param>
		internal void Add(TBaseParsedToken Data)
		{
			FList.Add(Data);
		}

		/// <summary>
		/// Adds another list to this one.
		/// </summary>
		internal void AddFrom(TParsedTokenList Source)
		{
			// Enumerates the source's underlying array from its first token to its last, ignoring
			// its Position, so the whole source formula is appended in its original order after
			// the tokens already here.
			foreach(TBaseParsedToken p in Source)
			{
				FList.Add(p);
			}
		}

		/// <summary>
		/// Cleans the builder.
		/// </summary>
		internal void Clear()
		{
			FList.Clear(); 
		}
		/// <summary>
		/// Creates a TParsedTokenList from this builder.
		/// </summary>
		internal TParsedTokenList ToParsedTokenList()
		{
			// ToArray copies the elements into a new array, so a later Clear or Add on this
			// builder does not change a list that was already produced.
			return new TParsedTokenList((TBaseParsedToken[])FList.ToArray(typeof(TBaseParsedToken)));
		}

		/// <summary>
		/// Gets a parsed representation of an operator.
		/// </summary>
		/// <param name="op">Operator to get in parsed form.</param>
		/// <returns>A parsed representation for the excel operator.</returns>
		public static TBaseParsedToken GetParsedOp(TOperator op)
		{
			// Each operator maps to one shared singleton, so every formula that uses an operator
			// refers to the same token object.
			switch (op)
			{
				case TOperator.Neg: return TNegToken.Instance;
				case TOperator.UPlus: return TUPlusToken.Instance;
				case TOperator.Percent: return TPercentToken.Instance;
				case TOperator.Power: return TPowerToken.Instance;
				case TOperator.Mul: return TMulToken.Instance;
				case TOperator.Div: return TDivToken.Instance;
				case TOperator.Add: return TAddToken.Instance;
				case TOperator.Sub: return TSubToken.Instance;
				case TOperator.Concat: return TConcatToken.Instance;
				case TOperator.GE: return TGEToken.Instance;
				case TOperator.LE: return TLEToken.Instance;
				case TOperator.NE: return TNEToken.Instance;
				case TOperator.EQ: return TEQToken.Instance;
				case TOperator.LT: return TLTToken.Instance;
				case TOperator.GT: return TGTToken.Instance;
				// Any operator not listed gets a placeholder token built with 2, the same count as
				// the binary operators above.
				default: return new TUnsupportedToken(2);
			}
			
		}

		/// <summary>
		/// Gets the parsed version of an Excel formula. If the formula is not supported, 
		/// Returns a TUnsupportedToken with ArgCount arguments. Warning: Funcion takes args in reverse order.
		/// </summary>
		/// <param name="ArgCount">Args already removed from the stack.</param>
		public static TBaseParsedToken GetParsedFormula(TCellFunctionData Func, byte ArgCount)
		{
			// Func.Index selects the token type. Tokens whose class keeps ArgCount are created
			// fresh for each call. Single-instance functions return a shared object. Types that
			// expose Instance(ArgCount) as a method leave the choice for each argument count to
			// that type.
			switch (Func.Index)
			{
				// Counting and summing tokens are created with new because they hold ArgCount,
				// which can be any value a byte allows, up to 255.
				case 0: return new TCountToken(ArgCount);
				case 169: return new TCountAToken(ArgCount);
				case 347: return new TCountBlankToken(ArgCount);
				// Called as a method with ArgCount, so the token type itself decides which
				// instance matches the number of arguments.
				case 1: return TIFToken.Instance(ArgCount);
				case 31: return TMidToken.Instance;
				case 32: return TLengthToken.Instance;
				case 115: return TLeftToken.Instance(ArgCount);
				case 116: return TRightToken.Instance(ArgCount);
				case 112: return TLowerToken.Instance;
				case 113: return TUpperToken.Instance;
				case 118: return TTrimToken.Instance;
				case 111: return TCharToken.Instance;
				case 214: return TAscToken.Instance;
				case 119: return TReplaceToken.Instance;
				case 124: return TFindToken.Instance(ArgCount);
				case 336: return new TConcatenateToken(ArgCount);
				case 117: return TExactToken.Instance;
				case 114: return TProperToken.Instance;
				case 30: return TReptToken.Instance;
				case 82: return TSearchToken.Instance(ArgCount);
				case 162: return TCleanToken.Instance;
				case 120: return TSubstituteToken.Instance(ArgCount);
				case 48: return TTextToken.Instance;
				case 33: return TValueToken.Instance();
				case 121: return TCodeToken.Instance;
				case 130: return TTToken.Instance;
				case 131: return TNToken.Instance;
				// Only an ArgCount of exactly 1 selects Instance1; any other count, including 0 or
				// 3, gets Instance2.
				case 13: return ArgCount == 1? TDollarToken.Instance1: TDollarToken.Instance2;
				// Checked from 3 down to 2; every other count, e.g. ArgCount 0 or 1, falls through
				// to Instance1.
				case 14: if (ArgCount == 3) return TFixedToken.Instance3;
					if (ArgCount == 2) return TFixedToken.Instance2;
					else return TFixedToken.Instance1;
				case 359: return ArgCount == 1? THyperlinkToken.Instance1 : THyperlinkToken.Instance2;
				case 34: return TTrueToken.Instance;
				case 35: return TFalseToken.Instance;
				// The common two-argument case reuses a cached instance; any other count builds a
				// new token that holds ArgCount.
				case 36: if (ArgCount == 2)  return TAndToken.Instance2; return new TAndToken(ArgCount);
				case 37: if (ArgCount == 2)  return TOrToken.Instance2; return new TOrToken(ArgCount);
				case 38: return TNotToken.Instance;
				case 4: return new TSumToken(ArgCount);
				case 5: return new TAverageToken(ArgCount);
				case 361: return new TAverageAToken(ArgCount);
				case 6: return new TMinToken(ArgCount);
				case 363: return new TMinAToken(ArgCount);
				case 7: return new TMaxToken(ArgCount);
				case 362: return new TMaxAToken(ArgCount);
				case 183: return new TProductToken(ArgCount);
				case 321: return new TSumSqToken(ArgCount);				
				case 8: return TRowToken.Instance(ArgCount);
				case 9: return TColToken.Instance(ArgCount);
				case 75: return TAreasToken.Instance;
				case 76: return TRowsToken.Instance;
				case 77: return TColumnsToken.Instance;
				case 83: return TTransposeToken.Instance;
				case 39: return TModToken.Instance;
				case 27: return TRoundToken.Instance;
				case 24: return TAbsToken.Instance;
				case 288: return TCeilingToken.Instance;
				case 212: return TRoundUpToken.Instance;
				case 213: return TRoundDownToken.Instance;
				case 279: return TEvenToken.Instance;
				case 298: return TOddToken.Instance;
				case 285: return TFloorToken.Instance;
				case 21: return TExpToken.Instance; 
				case 25: return TIntToken.Instance;
				case 22: return TLnToken.Instance;
				case 109: return new TLogToken(ArgCount);
				case 23: return TLog10Token.Instance;
				// Index 337 reuses the same singleton as the Power operator, so both spellings
				// evaluate through one token.
				case 337: return TPowerToken.Instance;
				case 63: return TRandToken.Instance;
				case 26: return TSignToken.Instance;
				case 20: return TSqrtToken.Instance;
				case 197: return new TTruncToken(ArgCount);
				case 184: return TFactToken.Instance;
				case 276: return TCombinToken.Instance;
				case 299: return TPermutToken.Instance;
				case 344: return new TSubTotalToken(ArgCount);
				case 148: return new TIndirectToken(ArgCount);
				case 342: return TRadiansToken.Instance;
				case 343: return TDegreesToken.Instance;
				case 15: return TSinToken.Instance;
				case 16: return TCosToken.Instance;
				case 17: return TTanToken.Instance;
				case 18: return TAtanToken.Instance;
				case 19: return TPiToken.Instance;
				case 97: return TAtan2Token.Instance;
				case 98: return TAsinToken.Instance;
				case 99: return TAcosToken.Instance;
				case 229: return TSinhToken.Instance;
				case 230: return TCoshToken.Instance;
				case 231: return TTanhToken.Instance;
				case 232: return TAsinhToken.Instance;
				case 233: return TAcoshToken.Instance;
				case 234: return TAtanhToken.Instance;

				case 345: return new TSumIfToken(ArgCount);
				case 346: return TCountIfToken.Instance;

				case 65: return TDateToken.Instance;
				case 140: return TDateValueToken.Instance;
				case 67: return TDayToken.Instance;
				case 68: return TMonthToken.Instance;
				case 69: return TYearToken.Instance;
				case 220: return new TDays360Token(ArgCount);
				case 66: return TTimeToken.Instance;
				case 141: return TTimeValueToken.Instance;
				case 71: return THourToken.Instance;
				case 72: return TMinuteToken.Instance;
				case 73: return TSecondToken.Instance;
				// Like DOLLAR and HYPERLINK, only ArgCount 1 picks Instance1; every other count
				// gets Instance2.
				case 70: return ArgCount == 1? TWeekDayToken.Instance1 : TWeekDayToken.Instance2;
				case 74: return TNowToken.Instance;
				case 221: return TTodayToken.Instance;

				case 261: return TErrorTypeToken.Instance;
				case 2: return TIsNAToken.Instance;
				case 3: return TIsErrorToken.Instance;
				case 126: return TIsErrToken.Instance;
				case 127: return TIsTextToken.Instance;
				case 128: return TIsNumberToken.Instance;
				case 129: return TIsBlankToken.Instance;
				case 190: return TIsNonTextToken.Instance;
				case 198: return TIsLogicalToken.Instance;
				case 105: return TIsRefToken.Instance;
				case 86: return TTypeToken.Instance;

				case 10: return TNaToken.Instance;
				case 78: return new TOffsetToken(ArgCount);
				case 100: return new TChooseToken(ArgCount);
				case 101: return new THLookupToken(ArgCount);
				case 102: return new TVLookupToken(ArgCount);
				case 28: return new TLookupToken(ArgCount);
				case 29: return new TIndexToken(ArgCount);
				case 64: return new TMatchToken(ArgCount);
				case 219: return new TAddressToken(ArgCount);

				case 228: return new TSumProductToken(ArgCount);

				
				// Four indexes share TVarToken and differ only in the two flags passed to it, the
				// number and IsText; the StDev variants below use separate classes instead.
				case 46: return new TVarToken(ArgCount, 1, false /*IsText*/);
				case 194: return new TVarToken(ArgCount, 0, false /*IsText*/);
				case 367: return new TVarToken(ArgCount, 1, true /*IsText*/);
				case 365: return new TVarToken(ArgCount, 0, true /*IsText*/);
				case 12: return new TStDevToken(ArgCount);
				case 193: return new TStDevPToken(ArgCount);
				case 366: return new TStDevAToken(ArgCount);
				case 364: return new TStDevPAToken(ArgCount);
				case 307: return TCorrelToken.Instance;
				case 308: return TCoVarToken.Instance;
				case 322: return new TKurtToken(ArgCount);
				case 323: return new TSkewToken(ArgCount);

				case 125: return new TCellToken(ArgCount);

				case 325: return TLargeToken.Instance;
				case 326: return TSmallToken.Instance;
				
				case 40: return TDCountToken.Instance;
				case 41: return TDSumToken.Instance;
				case 42: return TDAverageToken.Instance;
				case 43: return TDMinToken.Instance;
				case 44: return TDMaxToken.Instance;
				case 189: return TDProductToken.Instance;
				case 199: return TDCountAToken.Instance;
				case 235: return TDGetToken.Instance;
				// The two database-variance indexes, and the two StDev indexes after them, map to
				// the Instance1 and Instance0 pair of one class.
				case 47: return TDVarToken.Instance1;
				case 196: return TDVarToken.Instance0;
				case 45: return TDStDevToken.Instance1;
				case 195: return TDStDevToken.Instance0;

				case 354: return new TRomanToken(ArgCount);
    			// Only an ArgCount of exactly 4 selects Instance4; any other count, e.g. 3, gets
    			// Instance5. DDB below uses the same rule.
    			case 247: return ArgCount == 4? TDBToken.Instance4: TDBToken.Instance5;
				case 142: return TSlnToken.Instance;
				case 143: return TSydToken.Instance;
				case 144: return ArgCount == 4? TDDBToken.Instance4: TDDBToken.Instance5;
				case 11: return new TNPVToken(ArgCount);
				// These tokens come from Instance(ArgCount), so trailing optional arguments are
				// resolved by the token type and not here.
				case 56: return TPVToken.Instance(ArgCount);
				case 57: return TFVToken.Instance(ArgCount);
				case 58: return TNPerToken.Instance(ArgCount);
				case 59: return TPMTToken.Instance(ArgCount);
				case 60: return TRateToken.Instance(ArgCount);
				case 61: return new TMIRRToken(ArgCount);
				case 62: return new TIRRToken(ArgCount);
				case 167: return TIPMTToken.Instance(ArgCount);
				case 168: return TPPMTToken.Instance(ArgCount);
				
				case 271: return TGammaLnToken.Instance;
				case 273: return TBinomDistToken.Instance;
				case 274: return TChiDistToken.Instance;
				case 275: return TChiInvToken.Instance;
				case 277: return TConfidenceToken.Instance;
				case 280: return TExponDistToken.Instance;
				case 286: return TGammaDistToken.Instance;
				case 287: return TGammaInvToken.Instance;
				case 289: return THypGeomDistToken.Instance;
				case 290: return TLogNormDistToken.Instance;
				case 291: return TLogInvToken.Instance;
				case 292: return TNegBinomDistToken.Instance;
				case 293: return TNormDistToken.Instance;
				case 294: return TNormsDistToken.Instance;
				case 295: return TNormInvToken.Instance;
				case 296: return TNormsInvToken.Instance;
				case 297: return TStandardizeToken.Instance;
				case 300: return TPoissonToken.Instance;
				case 302: return TWeibullToken.Instance;
				case 306: return TChiTestToken.Instance;
				case 324: return TZTestToken.Instance(ArgCount);
				case 319: return new TGeoMeanToken(ArgCount);
				case 320: return new THarMeanToken(ArgCount);
				case 216: return new TRankToken(ArgCount);
				case 303: return TSumXmY2Token.Instance;
				case 304: return TSumX2mY2Token.Instance;
				case 305: return TSumX2pY2Token.Instance;
				case 165: return TMMultToken.Instance;
				case 269: return new TAveDevToken(ArgCount);
				case 318: return new TDevSqToken(ArgCount);
				case 311: return TInterceptToken.Instance;
				case 312: return TPearsonToken.Instance;
				case 313: return TRsqToken.Instance;
				case 314: return TSteyxToken.Instance;
				case 315: return TSlopeToken.Instance;
				case 283: return TFisherToken.Instance;
				case 284: return TFisherInvToken.Instance;
				case 227: return new TMedianToken(ArgCount);
				// Indexes 327 and 328 share TPercentileToken through two preset instances, one for
				// quartile and one for percentile.
				case 327: return TPercentileToken.InstanceQuartile;
				case 328: return TPercentileToken.InstancePercentile;
				case 330: return new TModeToken(ArgCount);

				// Index 255 produces a user-defined function token that carries ArgCount like the
				// other variable-argument tokens.
				case 255: return new TUserDefinedToken(ArgCount);

				// Unknown indexes still get a token that carries ArgCount, so the count of
				// arguments already taken from the stack stays recorded with the placeholder.
				default: return new TUnsupportedToken(ArgCount);
			}
		}
	}
}
