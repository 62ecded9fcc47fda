/*
 * Typed accessors over the raw Data bytes of worksheet and workbook records, reading and writing
 * fixed offsets through GetWord/SetWord and BitConverter. Header and footer records keep their
 * text as a 16-bit-length string, and AsHtml turns its ampersand codes into HTML. A
 * TPageHeaderFooterState tracks the formatting, and a new span is opened only when the computed
 * style string changes. Several setup-record getters return defaults while bit 4 of word 10 is
 * set, and the matching setters clear that bit first. Multiple-value records are expanded one
 * column at a time by calling ExtractOneRecord until Eof, with CurrentCol as the shared cursor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FlexCel.XlsAdapter;
using System.IO;
using FlexCel.Core;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace FlexCel.XlsAdapter
{
	#region Classes

	#region TPageHeaderFooterRecord
	internal class TPageHeaderFooterRecord: TxBaseRecord
	{
		internal TPageHeaderFooterRecord(int aId, byte[] aData)
			: base(aId, aData)
		{
		}

		internal string Text
		{
			get
			{
				// Null or empty data gives an empty string instead of reading a length prefix that
				// is not there.
				if (Data == null || Data.Length == 0) return string.Empty;
				TxBaseRecord Record = this;
				int Pos = 0;

				// The string is read from offset 0 with a 16-bit length prefix; Record and Pos are
				// passed by ref because the reader takes them that way.
				TExcelString Res = new TExcelString(TStrLenLength.is16bits, ref Record, ref Pos);
				return Res.Data;
			}
			set
			{
				TExcelString s = new TExcelString(TStrLenLength.is16bits, value, null, false);
				// Data is replaced with a new array sized exactly to the encoded string, so
				// earlier contents are dropped.
				Data = new byte[s.TotalSize()];
				s.CopyToPtr(Data, 0);
			}
		}

		/// <summary>
		/// Builds a CSS style string from State, for example bold at 12pt gives
		/// "font-weight:bold;font-size:12pt;", and compares it with LastAtt to decide whether span
		/// tags must change.
		/// </summary>
		static private void AddAttributes(StringBuilder Text, TPageHeaderFooterState State, ref string LastAtt) 
		{
			StringBuilder Att = new StringBuilder();
			string Deco = string.Empty;
			// Single and double underline both become the same CSS underline; strike is appended
			// with a leading space so both can share one text-decoration value.
			if (State.U || State.dU) Deco += "underline";
			if (State.Striked) Deco += " line-through";

			if (Deco.Length > 0) Att.Append("text-decoration:" + Deco + ";");
			if (State.Bold) Att.Append("font-weight:bold;");
			if (State.It) Att.Append("font-style: italic;");
			if (State.SubScript) Att.Append("vertical-align:sub;");
			if (State.SuperScript) Att.Append("vertical-align:super;");
			// The size is written only when it differs from DefaultFontSize, so text at 10pt with
			// no other formatting opens no span at all.
			if (State.FontSize != TPageHeaderFooterState.DefaultFontSize)
			{
				Att.Append("font-size:");
				Att.Append(State.FontSize.ToString());
				Att.Append("pt;");
			}
			if (State.FontName.Length > 0) 
			{
				Att.Append("font-family:");
				Att.Append(State.FontName);
				Att.Append(";");
			}

			string d = Att.ToString();
			// When the style is unchanged, no tags are written, so consecutive runs with the same
			// formatting stay inside one span.
			if (d != LastAtt)
			{
				if (LastAtt.Length > 0) Text.Append("</span>");
				if (d.Length > 0) 
				{
					Text.Append("<span style = '");
					Text.Append(EncodeAttributeValue(d));
					Text.Append("'>");
				}
			}

			// LastAtt is stored even when empty, so once all formatting is off, later text stays
			// outside any span.
			LastAtt = d;
		}

		static private string EncodeAttributeValue(string s)
		{
			// The ampersand is replaced first so the entities added by the later replacements are
			// not escaped a second time; this matters because the style sits inside a
			// single-quoted attribute.
			return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
		}

		static private void AddText(StringBuilder Res, string s, THtmlVersion htmlVersion, Encoding encoding, TPageHeaderFooterState State, ref string LastAtt)
		{
			// Empty runs skip AddAttributes, so codes that sit next to each other, such as "&B&I",
			// emit no empty spans.
			if (s.Length != 0) AddAttributes(Res, State, ref LastAtt);
			Res.Append(THtmlEntities.EncodeAsHtml(s, htmlVersion, encoding));
		}

		static private string FinishText(StringBuilder Res, string LastAtt)
		{	
			// Closes the span left open by the last AddAttributes call, if any.
			if (LastAtt.Length > 0) Res.Append("</span>");
			return Res.ToString();
		}

		internal static string AsHtml(ExcelFile Workbook, string Text, string ImageTag, int CurrentPage, int TotalPages, THtmlVersion htmlVersion, Encoding encoding, IHtmlFontEvent onFont)
		{
			StringBuilder Res = new StringBuilder();
			// The appended ampersand acts as a sentinel, so IndexOfAny always finds an end for the
			// final text run and flushes it; once that run is consumed, i equals tx.Length and no
			// code is read.
			string tx = Text + "&";
			TPageHeaderFooterState State = TPageHeaderFooterState.Init();
			string LastAtt = string.Empty;
			int i = 0;
			// Skip makes the next search start one character later, so the second ampersand of
			// "&&" is kept as text. Trace for "a&&b": tx is "a&&b&", "a" is added, the code at
			// index 2 sets Skip, the next search finds index 4 and adds "&b".
			int Skip =0;
			do
			{
				
                int j = tx.IndexOfAny(new Char[] { '&', '\n' }, i + Skip);
				if (j < 0) return FinishText(Res, LastAtt);
				Skip = 0;
				AddText(Res, tx.Substring(i, j - i), htmlVersion, encoding, State, ref LastAtt);
				i = j + 1;
				// A newline becomes a br tag whose closing form depends on htmlVersion.
				if (tx[i - 1] == '\n') 
				{
					Res.Append("<br");
					Res.Append(THtmlEntities.EndOfTag(htmlVersion));
				}
				else if (i < tx.Length)
				{
					if (tx[i] == 'U') 
					{
						// Single (U) and double (E) underline exclude each other: toggling one
						// clears the other.
						State.dU = false;
						State.U = !State.U;
						i++;
					}
					else if (tx[i] == 'E')
					{
						State.U = false;
						State.dU = !State.dU;
						i++;
					}
					else if (tx[i] == 'S')
					{
						State.Striked = !State.Striked;
						i++;
					}
					else if (tx[i] == 'B' || tx[i] == 'b')
					{
						State.Bold = !State.Bold;
						i++;
					}
					else if (tx[i] == 'I' || tx[i] == 'i')
					{
						State.It = !State.It;
						i++;
					}
					else if (tx[i] == 'Y')
					{
						State.SubScript = !State.SubScript;
						// Subscript and superscript exclude each other in the same way.
						State.SuperScript = false;
						i++;
					}
					else if (tx[i] == 'X')
					{
						State.SuperScript = !State.SuperScript;
						State.SubScript = false;
						i++;
					}
					else if (tx[i] == 'G') 
					{
						// &G inserts the caller's image markup; when ImageTag is null the code is
						// consumed and nothing is written.
						if (ImageTag != null) Res.Append(ImageTag);
						i++;
					}
					else if (tx[i] == '\"')
					{
						// Font spec in the form &"Name,Style". For &"Arial,Bold Italic", FontNm is
						// "Arial" and FontSt is "Bold Italic". If no closing quote is found, only
						// the quote is consumed and the rest is read as text.
						i++;
						j = tx.IndexOf('"', i);
						if (j >= 0)
						{
							string FontNm = string.Empty;
							string FontSt = string.Empty;
							// The comma is searched only between the quotes, so a comma later in
							// the text is not taken as the separator.
							int k = tx.IndexOf(',', i, j- i);
							if (k >= 0) 
							{
								FontNm = tx.Substring(i, k-i);
								FontSt = tx.Substring(k+1, j-k-1);
							}
							else
							{
								FontNm = tx.Substring(i, j-i);
							}

							// A fresh TFlxFont is passed with the name, and the font family taken
							// from h may be changed by onFont before it is stored.
							HtmlFontEventArgs h = new HtmlFontEventArgs(Workbook, new TFlxFont(), FontNm);
                           
							// Family names containing spaces are quoted before the font event sees
							// them. The attribute encoding later turns those quotes into &quot;.
							if (h.FontFamily != null && h.FontFamily.IndexOf(" ") >= 0) h.FontFamily = "\"" + h.FontFamily + "\"";
							

							if (onFont != null)onFont.DoHtmlFont(h);
							
							State.FontName = h.FontFamily;
							// Bold and italic are set from the style part and are not toggled, so
							// a spec without a style, such as &"Arial", turns both off.
							if (FontSt.IndexOf("Bold") >= 0) State.Bold = true; else State.Bold =false;
							if (FontSt.IndexOf("Italic") >= 0) State.It = true; else State.It =false;
							i = j + 1;
						}

					}
					else if (tx[i] >= '0' && tx[i] <= '9')
					{
						// Digits are read greedily as the point size, so "&14Title" gives size 14
						// followed by the text "Title"; digits that directly follow the code
						// become part of the size.
						int d = 0;
						do 
						{
							d = d*10 + tx[i] - '0';
							i++;
						}
						while (i < tx.Length && tx[i] >= '0' && tx[i] <= '9');

						State.FontSize = d;
					}
					else if (tx[i] == '&')
					{
						// i is not advanced; the following search uses Skip to step over this
						// second ampersand.
						Skip = 1;
					}
					else if (tx[i] == 'A') 
					{
						i++;
						// Sheet name, date, time, page numbers and file names all pass through
						// AddText, so they get the formatting active at that point.
						AddText(Res, Workbook.SheetName, htmlVersion, encoding, State, ref LastAtt);
					}
					else if (tx[i] == 'D') 
					{
						i++;
						// Date and time come from the local clock when the HTML is produced.
						AddText(Res, DateTime.Now.Date.ToShortDateString(), htmlVersion, encoding, State, ref LastAtt);
					}
					else if (tx[i] == 'T') 
					{
						i++;
						AddText(Res, DateTime.Now.ToShortTimeString(), htmlVersion, encoding, State, ref LastAtt);
					}
					else if (tx[i] == 'P') 
					{
						i++;
						AddText(Res, CurrentPage.ToString(), htmlVersion, encoding, State, ref LastAtt);
					}
					else if (tx[i] == 'N') 
					{
						i++;
						AddText(Res, TotalPages.ToString(), htmlVersion, encoding, State, ref LastAtt);
					}
					else if (tx[i] == 'F') 
					{
						i++;
						AddText(Res, Path.GetFileName(Workbook.ActiveFileName), htmlVersion, encoding, State, ref LastAtt);
					}
					else if (tx[i] == 'Z') 
					{
						i++;
						// With no active file name the folder is empty; otherwise the full
						// directory path gets a trailing separator, for example "C:\a\" for
						// "C:\a\b.xls" on Windows.
						string FolderName = string.IsNullOrEmpty(Workbook.ActiveFileName) ? null : Path.GetDirectoryName(Path.GetFullPath(Workbook.ActiveFileName));
						if (FolderName == null) FolderName = string.Empty;
						else if (!FolderName.EndsWith(Path.DirectorySeparatorChar.ToString())) FolderName += Path.DirectorySeparatorChar;
						AddText(Res, FolderName, htmlVersion, encoding, State, ref LastAtt);
					}
					else 
                    {
                        // An unknown code letter is consumed and produces no output.
                        i++; 
                    }
				}
			}
			while (i < tx.Length);
			
			return FinishText(Res, LastAtt);
		}
	}






	#endregion

	/// <summary>
	/// Formatting state carried through one AsHtml pass; it is a struct, so each call works on its
	/// own copy.
	/// </summary>
	struct TPageHeaderFooterState 
	{
		/// <summary>
		/// AddAttributes compares against this value to decide whether a font-size entry is needed.
		/// </summary>
		internal const int DefaultFontSize = 10;

		internal bool U;
		internal bool dU;
		internal bool SubScript;
		internal bool SuperScript;
		internal bool It;
		internal bool Bold;
		internal bool Striked;
		internal int FontSize;
		internal string FontName;
		
		internal static TPageHeaderFooterState Init()
		{
			TPageHeaderFooterState Res;
			Res.U = false;
			Res.dU = false;
			Res.SubScript = false;
			Res.SuperScript = false;
			Res.It = false;
			Res.Bold = false;
			Res.Striked = false;
			Res.FontSize = DefaultFontSize;
			Res.FontName= string.Empty;
			return Res;
		}
	}

	#region TPageHeaderRecord
	internal class TPageHeaderRecord: TPageHeaderFooterRecord
	{
		internal TPageHeaderRecord(int aId, byte[] aData): base(aId, aData)
		{}
	}
		#endregion

	#region TPageFooterRecord
	internal class TPageFooterRecord: TPageHeaderFooterRecord
	{
		internal TPageFooterRecord(int aId, byte[] aData): base(aId, aData)
		{}
	}
		#endregion

	#region TPrintGridLinesRecord
	internal class TPrintGridLinesRecord: TxBaseRecord
	{
		internal TPrintGridLinesRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool Value
		{
			get
			{
				// Only the value 1 reads as true; any other stored word reads as false.
				return GetWord(0)==1;
			}
			set
			{
				if (value) SetWord(0, 1);
				else SetWord(0,0);
			}
		}
	}
		#endregion

	#region TMarginRecord
	internal class TMarginRecord: TxBaseRecord
	{
		internal TMarginRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal double Value
		{
			get
			{
				// Data holds a single 8-byte double at offset 0; the setter replaces Data with
				// exactly those 8 bytes.
				return BitConverter.ToDouble(Data, 0);
			}
			set
			{
				Data = BitConverter.GetBytes(value);
			}
		}
	}
		#endregion

	#region TSetupRecord
	internal class TSetupRecord: TxBaseRecord
	{
		internal TSetupRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal int PaperSize
		{
			get
			{
				// While the not-initialized bit is set, stored words are ignored and defaults are
				// returned: paper 0, scale 100, resolution 100, copies 1.
				if (PrintOptionsNotInit) return 0;
				return GetWord(0);
			}
			set
			{
				InitPrintOptions();
				SetWord(0, value);
			}
		}

		internal int Scale
		{
			get
			{
				if (PrintOptionsNotInit) return 100;
				return GetWord(2);
			}
			set
			{
				InitPrintOptions();
				SetWord(2, value);
			}
		}

		/// <summary>
		/// Page start and the fit values do not check or clear the not-initialized bit.
		/// </summary>
		internal int PageStart
		{
			get
			{
				return GetWord(4);
			}
			set
			{
				SetWord(4, value);
			}
		}

		internal int FitWidth
		{
			get
			{
				return GetWord(6);
			}
			set
			{
				SetWord(6, value);
			}
		}

		internal int FitHeight
		{
			get
			{
				return GetWord(8);
			}
			set
			{
				SetWord(8, value);
			}
		}

		private bool PrintOptionsNotInit
		{
			get
			{
				// Bit 4 of word 10 marks the print options as not initialized.
				return ((GetWord(10) & 4) == 4);
			}
		}

		private void InitPrintOptions()
		{
			// Moving out of the uninitialized state resets only Scale to 100. Paper size,
			// resolution and copies keep whatever words were already stored.
			if (PrintOptionsNotInit) SetWord(2, 100);
			SetWord(10,GetWord(10) & ~4);
		}

		/// <summary>
		/// While bit 4 is set, bit 2 is forced from DefaultPortrait: a word of 4 returns 6 for true
		/// and 4 for false.
		/// </summary>
		internal int GetPrintOptions(bool DefaultPortrait)
		{
			int Res = GetWord(10);

			if (DefaultPortrait)
			{
				if ((Res & 4) == 4) Res |= 2;
			}
			else
			{
				if ((Res & 4) == 4) Res &= 0xFFFD;
			}
			return Res;
		}

		internal void SetPrintOptions(int value)
		{
			// Only the low 8 bits are stored.
			SetWord(10, value & 0xFF);
		}

		internal int HPrintRes
		{
			get
			{
				if (PrintOptionsNotInit) return 100;
				return GetWord(12);
			}
			set
			{
				InitPrintOptions();
				SetWord(12, value);
			}
		}

		internal int VPrintRes
		{
			get
			{
				if (PrintOptionsNotInit) return 100;
				return GetWord(14);
			}
			set
			{
				InitPrintOptions();
				SetWord(14, value);
			}
		}

		internal double HeaderMargin
		{
			get
			{
				return BitConverter.ToDouble(Data, 16);
			}
			set
			{
				// The margins are written in place at offsets 16 and 24, so Data must already be
				// at least 32 bytes long.
				BitConverter.GetBytes(value).CopyTo(Data, 16);
			}
		}

		internal double FooterMargin
		{
			get
			{
				return BitConverter.ToDouble(Data, 24);
			}
			set
			{
				BitConverter.GetBytes(value).CopyTo(Data, 24);
			}
		}

		internal int Copies
		{
			get 
			{
				if (PrintOptionsNotInit) return 1;
				return GetWord(32);
			}
			set
			{
				InitPrintOptions();
				SetWord(32, value);
			}
		}
	}
		#endregion

	#region TPlsRecord
	internal class TPlsRecord: TxBaseRecord
	{
		internal TPlsRecord(int aId, byte[] aData): base(aId, aData)
		{}
	}
		#endregion

	#region TPrintHeadersRecord
	internal class TPrintHeadersRecord: TxBaseRecord
	{
		internal TPrintHeadersRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool Print
		{
			get
			{
				return GetWord(0)==1;
			}
			set
			{
				int Value = value ? 1: 0;
				SetWord(0, Value);
			}
		}
	}
		#endregion

	#region TPrintCenteredRecord
	internal class TPrintCenteredRecord: TxBaseRecord
	{
		internal TPrintCenteredRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool Centered
		{
			get
			{
				return GetWord(0)==1;
			}
			set
			{
				int Value = value ? 1: 0;
				SetWord(0, Value);
			}
		}
	}
		#endregion

	#region TWsBoolRecord
	internal class TWsBoolRecord: TxBaseRecord
	{
		internal TWsBoolRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal int Value
		{
			get
			{
				return GetWord(0);
			}
			set
			{
				SetWord(0, value);
			}
		}

		internal bool FitToPage
		{
			get
			{
				// This is bit 0 of the second byte, which is 0x100 in the Value word.
				return (Data[1] & 0x00000001)== 1;
			}
			set
			{
				if (value) Data[1] |= 1;
				else Data[1] &= unchecked((byte)~1);
			}
		}

		internal bool OutlineSummaryRowsBelowDetail
		{
			get
			{
				// The outline flags are bits 0x40, 0x80 and 0x20 of the first byte.
				return ((Data[0] & 0x0040) != 0);
			}
			set
			{
				if (value) Data[0] |= 0x40;
				else Data[0] &= unchecked((byte)~0x40);
			}
		}

		internal bool OutlineSummaryColsRightToDetail
		{
			get
			{
				return ((Data[0] & 0x0080) != 0);
			}
			set
			{
				if (value) Data[0] |= 0x80;
				else Data[0] &= unchecked((byte)~0x80);
			}
		}

		internal bool OutlineAutomaticStyles
		{
			get
			{
				return ((Data[0] & 0x0020) != 0);
			}
			set
			{
				if (value) Data[0] |= 0x20;
				else Data[0] &= unchecked((byte)~0x20);
			}
		}

	}
		#endregion

	#region TAutoFilterInfoRecord

	internal class TAutoFilterInfoRecord: TxBaseRecord
	{
		internal TAutoFilterInfoRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal int DropDownCount
		{
			get
			{
				return GetWord(0);
			}
			set
			{
				SetWord(0, value);
			}
		}

	}
		#endregion

	#region TCountryRecord

	internal class TCountryRecord: TxBaseRecord
	{
		internal TCountryRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal override void SaveToStream(TOle2File Workbook, int Row)
		{
			base.SaveToStream (Workbook, Row);
		}
	}

		#endregion

	#region TCodePageRecord

	internal class TCodePageRecord: TxBaseRecord
	{
		internal TCodePageRecord(int aId, byte[] aData): base(aId, aData)
		{}
	}
	#endregion

	#region T1904Record

	internal class T1904Record: TxBaseRecord
	{
		internal T1904Record(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool Is1904
		{
			get
			{
				return GetWord(0)==1;
			}
			set
			{
				if (value) SetWord(0, 1);
				else SetWord(0,0);
			}
		}
	}
	#endregion

	#region TPrecisionRecord

	internal class TPrecisionRecord: TxBaseRecord
	{
		internal TPrecisionRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool PrecisionAsDisplayed
		{
			get
			{
				// The logic is inverted here: a stored 0 means true. SaveExternalLinkValues and
				// R1C1 below follow the same rule.
				return GetWord(0)==0;
			}
			set
			{
				if (value) SetWord(0, 0);
				else SetWord(0,1);
			}
		}
	}
		#endregion

	#region TBookBoolRecord

	internal class TBookBoolRecord: TxBaseRecord
	{
		internal TBookBoolRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool SaveExternalLinkValues
		{
			get
			{
				return GetWord(0)==0;
			}
			set
			{
				if (value) SetWord(0, 0);
				else SetWord(0,1);
			}
		}

	}
		#endregion

	#region TRefModeRecord
	internal class TRefModeRecord: TxBaseRecord
	{
		internal TRefModeRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal bool R1C1
		{
			get
			{
				return GetWord(0)==0;
			}
			set
			{
				if (value) SetWord(0, 0);
				else SetWord(0,1);
			}
		}
	}
		#endregion
	#endregion

	#region TMultipleValueRecord

	internal abstract class TMultipleValueRecord: TxBaseRecord
	{
		/// <summary>
		/// Column cursor that starts at 0 and is never reset, so a record can be expanded only
		/// once.
		/// </summary>
		protected int CurrentCol;
		internal abstract bool Eof();
		internal abstract TCellRecord ExtractOneRecord();

		internal TMultipleValueRecord(int aId, byte[] aData): base(aId, aData){}

        internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
        {
            // The whole record is handed to the cell list with its row, and the list expands it.
            ws.Cells.AddMultipleCells(this, rRow);
        }

	}


	#region TMulBlankRecord
	internal class TMulBlankRecord: TMultipleValueRecord
	{
		internal TMulBlankRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal override bool Eof()
		{
			// Layout is a 4-byte header followed by 2-byte entries, and the final 2 bytes are
			// never read as an entry. A 10-byte record yields two entries, because Eof becomes
			// true when CurrentCol is 2 (4+3*2 = 10).
			return 4+(CurrentCol+1)*2 >= Data.Length;
		}

		internal override TCellRecord ExtractOneRecord()
		{
			// The column is the first column word plus CurrentCol, and the second argument is that
			// column's 2-byte entry.
			TCellRecord Result = new TBlankRecord(GetWord(2) + CurrentCol, GetWord(4+CurrentCol*2));
			CurrentCol++;
			return Result;
		}
	}
		#endregion

	#region TMulRKRecord
	internal class TMulRKRecord: TMultipleValueRecord
	{
		const int SizeOfRK = 6;
		internal TMulRKRecord(int aId, byte[] aData): base(aId, aData)
		{}

		internal override bool Eof()
		{
			// With 6-byte entries an 18-byte record gives two cells: at CurrentCol 2, 4+3*6 = 22
			// is at least 18.
			return 4+(CurrentCol+1)*SizeOfRK >= Data.Length;
		}

		/// <summary>
		/// Builds a standalone 10-byte record from the header words, the entry's 2-byte word and
		/// its 4-byte value, then advances the cursor.
		/// </summary>
		internal override TCellRecord ExtractOneRecord()
		{
			const int Size = 10;
			byte[] d = new byte[Size];
			BitOps.SetWord(d, 0, 	 GetWord(0));
			BitOps.SetWord(d, 2, 	 GetWord(2) + CurrentCol);
			BitOps.SetWord(d, 4, 	 GetWord(4 +CurrentCol*SizeOfRK));
			BitOps.SetCardinal(d, 6, GetCardinal(6 + CurrentCol*SizeOfRK));
			
			TCellRecord Result= new TRKRecord(638, d);
			CurrentCol++;
			return Result;
		}
	}
		#endregion
	#endregion
}
