/*
 * Resolves cell and range references in a formula, either to aggregated values through the
 * aggregate's Agg (Evaluate) or to TAddress objects (EvaluateRef). Stored rows and columns are
 * zero-based. Relative parts are shifted by RowOfs and ColOfs, checked with CheckRef, and turned
 * into 1-based coordinates by WrapRow and WrapColumn. The 3D tokens add a sheet range and an
 * optional external book, fetched through GetSupportingFile on a shallow clone so that the
 * caller's workbook info keeps its own file. Reference operators take two operand ranges and
 * combine them through ManageRange.
 */
namespace FlexCel.Core
{
	#region TBaseRefToken
	internal abstract class TBaseRefToken: TBaseParsedToken
	{
		internal TBaseRefToken(int aArgCount):base(aArgCount)
		{
		}

		/// <summary>
		/// Masks a - 1 with Max_Rows and adds 1. So a = 1 stays 1, and when Max_Rows + 1 is a power
		/// of two, a = Max_Rows + 2 wraps back to 1.
		/// </summary>
		internal static int WrapRow(int a)
		{
			return ((a - 1) & FlxConsts.Max_Rows) + 1;
		}

		internal static int WrapColumn(int a)
		{
			return ((a - 1) & FlxConsts.Max_Columns) + 1;
		}

		/// <summary>
		/// Callers pass the shifted stored value, which is one less than the value they later hand
		/// to WrapRow and WrapColumn.
		/// </summary>
		internal static bool CheckRef(TWorkbookInfo wi, int SheetIndex, int r, int c)
		{
			// A sheet index outside 1..SheetCount fails even when wrapping is on. With wrapping
			// on, any row or column passes, including negatives produced by a relative offset.
			if (SheetIndex <1 || SheetIndex > wi.Xls.SheetCount) return false;
			if (wi.WrapFormula) return true; //This will be wrapped later.
			if (r<0 || r > FlxConsts.Max_Rows || c <0  || c>FlxConsts.Max_Columns) return false;
			return true;
		}
	}
	#endregion 

	#region TRefToken
	internal class TRefToken: TBaseRefToken
	{
		private int Row;
		private int Col;
		private bool RowAbs;
		private bool ColAbs;

		internal TRefToken(int aRow, int aCol, bool aRowAbs, bool aColAbs):base(0)
		{
			Row = aRow;
			Col = aCol;
			RowAbs = aRowAbs;
			ColAbs = aColAbs;
		}

		/// <summary>
		/// A single cell is passed to Agg as a one-cell range on the current sheet. For example, a
		/// relative stored Row of 4 with RowOfs 2 is checked as 6 and aggregated at row 7.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int r1 = 0;
			if (!RowAbs) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs) c1 = wi.ColOfs;
			if (!TBaseRefToken.CheckRef(wi, wi.SheetIndex, Row + r1, Col + c1)) return TFlxFormulaErrorValue.ErrRef;

			return f.Agg(wi, wi.SheetIndex, wi.SheetIndex, 
				WrapRow(Row + 1 + r1),
				WrapColumn(Col + 1 + c1),
				WrapRow(Row + 1 + r1),
				WrapColumn(Col + 1 + c1), STotal);
		}
		
		/// <summary>
		/// Returns one TAddress on the current sheet, using the same shift, check and wrap as
		/// Evaluate.
		/// </summary>
		internal override object EvaluateRef (TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			int r1 = 0;
			if (!RowAbs) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs) c1 = wi.ColOfs;
			if (!TBaseRefToken.CheckRef(wi, wi.SheetIndex, Row + r1, Col + c1)) return TFlxFormulaErrorValue.ErrRef;

			return new TAddress(wi, wi.SheetIndex, WrapRow(Row + 1 + r1), WrapColumn(Col + 1 + c1));
		}
	}
	#endregion TRefToken


	#region TAreaToken
	internal class TAreaToken: TBaseRefToken
	{
		private int Row1;
		private int Col1;
		private int Row2;
		private int Col2;
		private bool RowAbs1;
		private bool ColAbs1;
		private bool RowAbs2;
		private bool ColAbs2;
		
		internal TAreaToken(int aRow1, int aCol1, bool aRowAbs1, bool aColAbs1, int aRow2, int aCol2, bool aRowAbs2, bool aColAbs2):base(0)
		{
			Row1 = aRow1;
			Col1 = aCol1;
			RowAbs1 = aRowAbs1;
			ColAbs1 = aColAbs1;
			
			Row2 = aRow2;
			Col2 = aCol2;
			RowAbs2 = aRowAbs2;
			ColAbs2 = aColAbs2;
		}

		/// <summary>
		/// Each corner has its own absolute flags, so only a relative corner moves. Either corner
		/// failing CheckRef makes the whole area ErrRef.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int r1 = 0;
			if (!RowAbs1) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs1) c1 = wi.ColOfs;
			int r2 = 0;
			if (!RowAbs2) r2 = wi.RowOfs;
			int c2 = 0;
			if (!ColAbs2) c2 = wi.ColOfs;
			if (!TBaseRefToken.CheckRef(wi, wi.SheetIndex, Row1 + r1, Col1 + c1)) return TFlxFormulaErrorValue.ErrRef;
			if (!TBaseRefToken.CheckRef(wi, wi.SheetIndex, Row2 + r2, Col2 + c2)) return TFlxFormulaErrorValue.ErrRef;

            return f.Agg(wi, wi.SheetIndex, wi.SheetIndex, 
				WrapRow(Row1 + r1 + 1),
                WrapColumn(Col1 + c1 + 1),
				WrapRow(Row2 + r2 + 1),
				WrapColumn(Col2 + c2 + 1), STotal);
		}
		
		/// <summary>
		/// Returns the two corners as a two-element TAddress array, first corner first.
		/// </summary>
		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			int r1 = 0;
			if (!RowAbs1) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs1) c1 = wi.ColOfs;
			int r2 = 0;
			if (!RowAbs2) r2 = wi.RowOfs;
			int c2 = 0;
			if (!ColAbs2) c2 = wi.ColOfs;
			if (!TBaseRefToken.CheckRef(wi, wi.SheetIndex, Row1 + r1, Col1 + c1)) return TFlxFormulaErrorValue.ErrRef;
			if (!TBaseRefToken.CheckRef(wi, wi.SheetIndex, Row2 + r2, Col2 + c2)) return TFlxFormulaErrorValue.ErrRef;

			TAddress[] ret = new TAddress[2];
			ret[0] = new TAddress(wi, wi.SheetIndex, WrapRow(Row1 + 1 + r1), WrapColumn(Col1 + 1 + c1));
			ret[1] = new TAddress(wi, wi.SheetIndex, WrapRow(Row2 + 1 + r2), WrapColumn(Col2 + 1 + c2));
			return ret;
		}
	}
	#endregion TAreaToken

	#region TRef3dToken
	internal class TRef3dToken: TBaseRefToken
	{
		private string ExternalBook;
		private int Row;
		private int Col;
		private bool RowAbs;
		private bool ColAbs;
		private int FSheet1;
		private int FSheet2;


		/// <summary>
		/// Starts with no external book and sheets 1..1, then replaces both sheet indexes with
		/// those ParseSheet reads from the sheet text. The workbook that ParseSheet returns is not
		/// kept.
		/// </summary>
		internal TRef3dToken(ExcelFile aXls, string aExternSheet, int aRow, int aCol, bool aRowAbs, bool aColAbs):this(null, 1, 1, aRow, aCol, aRowAbs, aColAbs)
		{
			ExcelFile xls;
			TCellAddress.ParseSheet(aXls, aExternSheet, out xls, out FSheet1, out FSheet2);
		}

		internal TRef3dToken(string aExternalBook, int aSheet1, int aSheet2, int aRow, int aCol, bool aRowAbs, bool aColAbs):base(0)
		{
			ExternalBook = aExternalBook;
			FSheet1 = aSheet1;
			FSheet2 = aSheet2;
			Row = aRow;
			Col = aCol;
			RowAbs = aRowAbs;
			ColAbs = aColAbs;
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int r1 = 0;
			// The offsets apply only when the reference names exactly the current sheet in the
			// same file. On another sheet, a sheet range or an external book, relative parts are
			// used unshifted.
			if (!RowAbs && wi.SheetIndex == FSheet1 && FSheet1 == FSheet2 && ExternalBook == null) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs && wi.SheetIndex == FSheet1 && FSheet1 == FSheet2 && ExternalBook == null) c1 = wi.ColOfs;

			// An external book gets a clone so that setting its Xls leaves the caller's wi
			// untouched; a missing supporting file gives ErrRef.
			TWorkbookInfo xWi = ExternalBook == null? wi: wi.ShallowClone();
			if (ExternalBook != null)
			{
				xWi.Xls = wi.Xls.GetSupportingFile(ExternalBook);
				if (xWi.Xls == null) return TFlxFormulaErrorValue.ErrRef;
			}

			// Both ends of the sheet range are checked against the sheet count of the file
			// actually referenced, which may be the external one.
			if (!TBaseRefToken.CheckRef(xWi, FSheet1, Row + r1, Col + c1)) return TFlxFormulaErrorValue.ErrRef;
			if (!TBaseRefToken.CheckRef(xWi, FSheet2, Row + r1, Col + c1)) return TFlxFormulaErrorValue.ErrRef;


			return f.Agg(xWi, FSheet1, FSheet2, 
				WrapRow(Row + r1 + 1),
				WrapColumn(Col + c1 + 1),
				WrapRow(Row + r1 + 1),
				WrapColumn(Col + c1 + 1), STotal);
		}
		
		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			int r1 = 0;
			if (!RowAbs && wi.SheetIndex == FSheet1 && FSheet1 == FSheet2 && ExternalBook == null) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs && wi.SheetIndex == FSheet1 && FSheet1 == FSheet2 && ExternalBook == null) c1 = wi.ColOfs;

			TWorkbookInfo xWi = ExternalBook == null? wi: wi.ShallowClone();
			if (ExternalBook != null)
			{
				xWi.Xls = wi.Xls.GetSupportingFile(ExternalBook);
				if (xWi.Xls == null) return TFlxFormulaErrorValue.ErrRef;
			}
			
			if (!TBaseRefToken.CheckRef(xWi, FSheet1, Row + r1, Col + c1)) return TFlxFormulaErrorValue.ErrRef;
			if (!TBaseRefToken.CheckRef(xWi, FSheet2, Row + r1, Col + c1)) return TFlxFormulaErrorValue.ErrRef;

			// A single sheet gives one TAddress. A sheet range gives two addresses for the same
			// cell, one on the first sheet and one on the last.
			if (FSheet1 == FSheet2)
                return new TAddress(xWi, ExternalBook, FSheet1, WrapRow(Row + 1 + r1), WrapColumn(Col + 1 + c1));

            TAddress[] ret = new TAddress[2];
			ret[0] = new TAddress(xWi, ExternalBook, FSheet1, WrapRow(Row + 1 + r1), WrapColumn(Col + 1 + c1));
			ret[1] = new TAddress(xWi, ExternalBook, FSheet2, WrapRow(Row + 1 + r1), WrapColumn(Col + 1 + c1));
			return ret;
		}
	}
	#endregion //TRef3dToken

	#region T3dAreaToken
	internal class T3dAreaToken: TBaseRefToken
	{
		private string ExternalBook;
		private int FSheet1;
		private int FSheet2;

		private int Row1;
		private int Col1;
		private int Row2;
		private int Col2;
		private bool RowAbs1;
		private bool ColAbs1;
		private bool RowAbs2;
		private bool ColAbs2;
		
		internal T3dAreaToken(ExcelFile aXls, string aExternSheet, int aRow1, int aCol1, bool aRowAbs1, bool aColAbs1, int aRow2, int aCol2, bool aRowAbs2, bool aColAbs2):this(null, 1, 1, aRow1, aCol1, aRowAbs1, aColAbs1, aRow2, aCol2, aRowAbs2, aColAbs2)
		{
			ExcelFile xls;
			TCellAddress.ParseSheet(aXls, aExternSheet, out xls, out FSheet1, out FSheet2);
		}
		
		internal T3dAreaToken(string aExternalBook, int aSheet1, int aSheet2, int aRow1, int aCol1, bool aRowAbs1, bool aColAbs1, int aRow2, int aCol2, bool aRowAbs2, bool aColAbs2):base(0)
		{
			ExternalBook = aExternalBook;
			FSheet1 = aSheet1;
			FSheet2 = aSheet2;

			Row1 = aRow1;
			Col1 = aCol1;
			RowAbs1 = aRowAbs1;
			ColAbs1 = aColAbs1;
			
			Row2 = aRow2;
			Col2 = aCol2;
			RowAbs2 = aRowAbs2;
			ColAbs2 = aColAbs2;
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Unlike TRef3dToken, each corner is shifted when its own sheet is the current sheet.
			// So for sheets 2 to 4 evaluated on sheet 2, only the first corner moves.
			int r1 = 0;
			if (!RowAbs1 && wi.SheetIndex == FSheet1 && ExternalBook == null) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs1 && wi.SheetIndex == FSheet1 && ExternalBook == null) c1 = wi.ColOfs;
			int r2 = 0;
			if (!RowAbs2 && wi.SheetIndex == FSheet2 && ExternalBook == null) r2 = wi.RowOfs;
			int c2 = 0;
			if (!ColAbs2 && wi.SheetIndex == FSheet2 && ExternalBook == null) c2 = wi.ColOfs;

			TWorkbookInfo xWi = ExternalBook == null? wi: wi.ShallowClone();
			if (ExternalBook != null)
			{
				xWi.Xls = wi.Xls.GetSupportingFile(ExternalBook);
				if (xWi.Xls == null) return TFlxFormulaErrorValue.ErrRef;
			}

			if (!TBaseRefToken.CheckRef(xWi, FSheet1, Row1 + r1, Col1 + c1)) return TFlxFormulaErrorValue.ErrRef;
			if (!TBaseRefToken.CheckRef(xWi, FSheet2, Row2 + r2, Col2 + c2)) return TFlxFormulaErrorValue.ErrRef;

			return f.Agg(xWi, FSheet1, FSheet2, 
				WrapRow(Row1 + r1 + 1),
				WrapColumn(Col1 + c1 + 1),
				WrapRow(Row2 + r2 + 1),
				WrapColumn(Col2 + c2 + 1), STotal);
		}
		
		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			int r1 = 0;
			if (!RowAbs1 && wi.SheetIndex == FSheet1 && ExternalBook == null) r1 = wi.RowOfs;
			int c1 = 0;
			if (!ColAbs1 && wi.SheetIndex == FSheet1 && ExternalBook == null) c1 = wi.ColOfs;
			int r2 = 0;
			if (!RowAbs2 && wi.SheetIndex == FSheet2 && ExternalBook == null) r2 = wi.RowOfs;
			int c2 = 0;
			if (!ColAbs2 && wi.SheetIndex == FSheet2 && ExternalBook == null) c2 = wi.ColOfs;
			
			TWorkbookInfo xWi = ExternalBook == null? wi: wi.ShallowClone();
			if (ExternalBook != null)
			{
				xWi.Xls = wi.Xls.GetSupportingFile(ExternalBook);
				if (xWi.Xls == null) return TFlxFormulaErrorValue.ErrRef;
			}
			
			if (!TBaseRefToken.CheckRef(xWi, FSheet1, Row1 + r1, Col1 + c1)) return TFlxFormulaErrorValue.ErrRef;
			if (!TBaseRefToken.CheckRef(xWi, FSheet2, Row2 + r2, Col2 + c2)) return TFlxFormulaErrorValue.ErrRef;

			// Always returns two addresses, even when both sheets are the same.
			TAddress[] ret = new TAddress[2];
			ret[0] = new TAddress(xWi, ExternalBook, FSheet1, WrapRow(Row1 + 1 + r1), WrapColumn(Col1 + 1 + c1));
			ret[1] = new TAddress(xWi, ExternalBook, FSheet2, WrapRow(Row2 + 1 + r2), WrapColumn(Col2 + 1 + c2));
			return ret;
		}
	}
	#endregion //T3dAreaToken

	#region TExternalToken
	internal class TExternalNameToken: TBaseParsedToken
	{
		private string ExternalBook;
		private int ExternalNameIndex;
		private int SheetIndexInOtherFile;

		/// <summary>
		/// The name is looked up once in the external file given here. Only its index and the book
		/// name are kept, and the file is fetched again by book name at evaluation.
		/// </summary>
		internal TExternalNameToken(ExcelFile ExternalXls, string aExternalBook, string aExternalName, int aSheetIndexInOtherFile):base(0)
		{
			ExternalBook = aExternalBook;
			SheetIndexInOtherFile = aSheetIndexInOtherFile;
			ExternalNameIndex = ExternalXls.FindNamedRange(aExternalName, SheetIndexInOtherFile);
			// A name that is not found clears the book to null and the sheet to -1, which makes
			// every Evaluate return ErrRef.
			if (ExternalNameIndex < 0) 
			{
				ExternalBook = null;
				SheetIndexInOtherFile = -1;
			}	
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			if (ExternalBook == null) return TFlxFormulaErrorValue.ErrRef;
			TWorkbookInfo xWi = wi.ShallowClone();
			xWi.Xls = wi.Xls.GetSupportingFile(ExternalBook);
			if (xWi.Xls == null) return TFlxFormulaErrorValue.ErrRef;

			// The named range is evaluated inside the external file, on the clone's Xls, with the
			// caller's aggregate.
			return xWi.Xls.EvaluateNamedRange(ExternalNameIndex, SheetIndexInOtherFile, f);
		}
	}
	#endregion //TExternalToken

	#region TBaseRefOpToken
	internal abstract class TBaseRefOpToken: TBaseParsedToken
	{
		internal TBaseRefOpToken():base(2)
		{
		}

		/// <summary>
		/// Combines the two operand address lists; adr1 comes from the first operand taken from the
		/// token list.
		/// </summary>
		protected abstract object ManageRange(TAddressList adr1, TAddressList adr2);

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Evaluation goes through this token's own EvaluateRef, then aggregates whatever
			// address form ManageRange produced.
			object r = EvaluateRef(FTokenList, wi);
			if (r is TFlxFormulaErrorValue) return r;

			TAddress[] adr = r as TAddress[];
			// A TAddress array pair is aggregated on the sheet of its first address only.
			if (adr != null) return f.Agg(adr[0].wi, adr[0].Sheet, adr[0].Sheet, adr[0].Row, adr[0].Col, adr[1].Row, adr[1].Col, STotal);

			TAddressList adrl = r as TAddressList;
			if (adrl != null)
			{
				// ret starts as null and each range's result is merged into it with AggValues, so
				// an empty list returns null.
				object ret = null;
				for (int i = 0; i < adrl.Length; i++)
				{
					// An error from the previous range stops the loop before the next range is
					// aggregated; an error from the last range is returned after the loop.
					if (ret is TFlxFormulaErrorValue) return ret;
					adr = adrl[i];
					// A range whose two corners come from different files gives ErrRef.
					if (adr[0].wi.Xls != adr[1].wi.Xls) return TFlxFormulaErrorValue.ErrRef;
					ret = f.AggValues(ret, f.Agg(adr[0].wi, adr[0].Sheet, adr[1].Sheet, adr[0].Row, adr[0].Col, adr[1].Row, adr[1].Col, STotal));
				}
				return ret;
			}
			return TFlxFormulaErrorValue.ErrRef;
		}
		
		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			TAddressList adrList1 = null;
			object[,] ArrayData = null;
			// A non-null result from GetRangeOrArray, such as an error, is returned as it is, and
			// any array data it fills is not used.
			object ret = TBaseParsedToken.GetRangeOrArray(FTokenList, wi, out adrList1, out ArrayData, false);
			if (ret != null) return ret;

			TAddressList adrList2 = null;
			ArrayData = null;
			// The second operand is taken only after the first, so the order of the list decides
			// which operand is adr1 and which is adr2.
			ret = TBaseParsedToken.GetRangeOrArray(FTokenList, wi, out adrList2, out ArrayData, false);
			if (ret != null) return ret;

			return ManageRange(adrList1, adrList2);
		}
	}
		#endregion TBaseRefOpToken
	}
