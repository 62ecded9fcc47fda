/*
 * Reads BIFF8 records from an OLE2 stream and turns each one into a typed record object.
 * RecordHeader is the shared cursor: ReadHeader fills it before the first load, and each
 * LoadRecord reads the body that header describes, decodes it when an encryption engine is active,
 * picks a record class by id, then reads the next header ahead. That look-ahead lets LoadRecord
 * attach a following Continue, Table, Array or ScreenTip record to the record just built. At end
 * of stream the header is set to EOF with size zero, so the next step sees EOF instead of reading.
 */
using System;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Buffered reader for xls files. 
	/// </summary>
	internal sealed class TXlsRecordLoader: TRecordLoader
	{
		/// <summary>
		/// Shared source for both headers and bodies; its Position after a body read gives back the
		/// body's start offset for decoding.
		/// </summary>
		internal TOle2File DataStream;

		internal TXlsRecordLoader(TOle2File aDataStream, TSST aSST, TFontRecordList aFontList, TEncryptionData aEncryption): base(aSST, aFontList, aEncryption)
		{
			DataStream = aDataStream;
		}

		/// <summary>
		/// Variant without SST, font list or encryption data; the base receives null for all three.
		/// </summary>
		internal TXlsRecordLoader(TOle2File aDataStream): base(null, null, null)
		{
			DataStream = aDataStream;
		}

		/// <summary>
		/// Reads exactly RecordHeader.Length bytes into the header buffer; LoadRecord reads the
		/// body for whatever header is current, so this must run once before its first call.
		/// </summary>
		internal override void ReadHeader()
		{
			DataStream.Read(RecordHeader.Data, RecordHeader.Length);
		}

		/// <summary>
		/// LoadRecord and LoadContinues check this before each header read; when it is true they
		/// write a synthetic EOF header instead of reading.
		/// </summary>
		internal override bool Eof
		{
			get {return DataStream.NextEof(3);}
		}

		/// <summary>
		/// Expects RecordHeader to already hold a Continue header, because the do-while consumes at
		/// least one body before it tests the id. Each piece is chained to the previous piece
		/// rather than to Master, and on return RecordHeader holds the first header that is not
		/// Continue.
		/// </summary>
		internal void LoadContinues( TxBaseRecord Master)
		{
			TxBaseRecord Current = Master;
			do
			{
				// Id is captured now because the header is overwritten at the end of this pass.
				int Id = RecordHeader.Id;
				byte[] aData = new byte[RecordHeader.Size];
				DataStream.Read(aData, aData.Length);

				// BOF and InterfaceHdr bodies are left as read. The second argument is the stream
				// position where this body began: a 20-byte body whose read ends at position 1020
				// is decoded as starting at 1000.
				if (Encryption.Engine != null && Id != (int)TBiff8RecordType.BOF && Id != (int)TBiff8RecordType.InterfaceHdr) 
				{
					aData = Encryption.Engine.Decode( aData, DataStream.Position - aData.Length, 0, aData.Length, aData.Length);
				}

				TContinueRecord aC= new TContinueRecord(Id, aData); 
				Current.AddContinue(aC);

				// Advance so the next piece hangs off this one.
				Current = aC;
				if (!Eof)
				{
					DataStream.Read(RecordHeader.Data, RecordHeader.Length);
				}
				else
				{
					// A synthetic EOF header ends the loop and leaves nothing more to read.
					RecordHeader.Id = (int)TBiff8RecordType.EOF; 
					RecordHeader.Size = 0;
				}
			} while (RecordHeader.Id == (int)TBiff8RecordType.Continue);
		}

		/// <summary>
		/// Reads the body for the current header, builds the record, then moves RecordHeader to the
		/// next header. Returns null for ids that are read and discarded here.
		/// </summary>
		internal override TBaseRecord LoadRecord(ref int rRow, bool InGlobalSection)
		{
			int Id = RecordHeader.Id;
			byte[] aData = new byte[RecordHeader.Size];
			DataStream.Read(aData, aData.Length);
			TBaseRecord Result = null;

			if (Encryption.Engine != null && Id != (int)TBiff8RecordType.BOF && Id != (int)TBiff8RecordType.InterfaceHdr) 
			{
				aData = Encryption.Engine.Decode( aData, DataStream.Position - aData.Length, 0, aData.Length, aData.Length);
			}

			// Records longer than two bytes report their first 16-bit word as rRow, whatever the
			// record type; on a little-endian host, bytes 05 00 give 5. A body of two bytes or
			// fewer leaves rRow unchanged.
			if (aData.Length > 2)
			{
				rRow = BitConverter.ToUInt16(aData, 0);
			}

			switch ((TBiff8RecordType)Id)
			{
				case TBiff8RecordType.BOF:
					Result = new TBOFRecord(Id, aData);
					break;
                case TBiff8RecordType.EOF:
					Result = new TEOFRecord(Id, aData);
					break;
                // These records are read and discarded: Result stays null.
                case TBiff8RecordType.Index:
				case TBiff8RecordType.DBCell:
				case TBiff8RecordType.MsoDrawingSelection:
				case TBiff8RecordType.ExtSST:
					break;
                case TBiff8RecordType.Blank:
					Result = new TBlankRecord(Id, aData);
					break;
                case TBiff8RecordType.Number:
					Result = new TNumberRecord(Id, aData);
					break;
                case TBiff8RecordType.Label:
					Result = new TLabelRecord(Id, aData);
					break;
                case TBiff8RecordType.BoolErr:
					Result = new TBoolErrRecord(Id, aData);
					break;                
                case TBiff8RecordType.Formula:
					Result = new TFormulaRecord(Id, aData);
					break;
				// Older-format formulas are converted through a factory that takes the body only,
				// not the id.
				case TBiff8RecordType.Biff4Formula:
					Result = TFormulaRecord.CreateFromBiff4( aData );
					break;
				case TBiff8RecordType.ShrFmla:
					Result = new TShrFmlaRecord(Id, aData);
					break;
                case TBiff8RecordType.String:
					Result = new TStringRecord(Id, aData);
					break;
                case TBiff8RecordType.Row:
					Result = new TRowRecord(Id, aData);
					break;                
                case TBiff8RecordType.XF:
					Result = new TXFRecord(Id, aData);
					break;
                case TBiff8RecordType.Font:
					Result = new TFontRecord(Id, aData);
					break;
                case TBiff8RecordType.Format:
					Result = new TFormatRecord(Id, aData);
					break;
                case TBiff8RecordType.Palette:
					Result = new TPaletteRecord(Id, aData);
					break;
				case TBiff8RecordType.Style:
					Result = new TStyleRecord(Id, aData);
					break;                
                case TBiff8RecordType.BoundSheet:
					Result = new TBoundSheetRecord(Id, aData);
					break;
                case TBiff8RecordType.Name:
					Result = new TNameRecord(Id, aData);
					break;
                case TBiff8RecordType.SST:
                    Result = new TSSTRecord(Id, aData);
					break;
				// Needs the SST and font list given to the constructor to build the cell.
				case TBiff8RecordType.LabelSST:
					Result = new TLabelSSTRecord(Id, aData, SST, FontList);
					break;
                case TBiff8RecordType.Dimensions:
					Result = new TDimensionsRecord(Id, aData);
					break;
                case TBiff8RecordType.Note:
					Result = new TNoteRecord(Id, aData);
					break;
				case TBiff8RecordType.TXO:
					Result = new TTXORecord(Id, aData);
					break;
                case TBiff8RecordType.Window1:
					Result = new TWindow1Record(Id, aData);
					break;
                case TBiff8RecordType.Window2:
					Result = new TWindow2Record(Id, aData);
					break;
                case TBiff8RecordType.Pane:
					Result = new TPaneRecord(Id, aData);
					break;
                case TBiff8RecordType.Selection:
					Result = new TSelectionRecord(Id, aData);
					break;
                case TBiff8RecordType.MergeCells:
					Result = new TCellMergingRecord(Id, aData);
					break;
				case TBiff8RecordType.CondFmt:
					Result = new TCondFmtRecord(Id, aData);
					break;
				case TBiff8RecordType.CF:
					Result = new TCFRecord(Id, aData);
					break;
				case TBiff8RecordType.DVal:
					Result = new TDValRecord(Id, aData);
					break;
				case TBiff8RecordType.DV:
					Result = new TDVRecord(Id, aData);
					break;
                case TBiff8RecordType.WriteAccess:
					Result = new TWriteAccessRecord(Id, aData);
					break;
                case TBiff8RecordType.WriteProt:
					Result = new TWriteProtRecord(Id, aData);
					break;
				case TBiff8RecordType.FileSharing:
					Result = new TFileSharingRecord(Id, aData);
					break;
                case TBiff8RecordType.ColInfo:
					Result = new TColInfoRecord(Id, aData);
					break;
                case TBiff8RecordType.Table:
					Result = new TTableRecord(Id, aData);
					break;
                case TBiff8RecordType.ObjProtect:
					Result = new TObjProtectRecord(Id, aData);
					break;
                case TBiff8RecordType.ScenProtect:
					Result = new TScenProtectRecord(Id, aData);
					break;
                case TBiff8RecordType.Password:
					Result = new TPasswordRecord(Id, aData);
					break;
                case TBiff8RecordType.Protect:
					Result = new TProtectRecord(Id, aData);
					break;
                case TBiff8RecordType.WindowProtect:
					Result = new TWindowProtectRecord(Id, aData);
					break;
                case TBiff8RecordType.Prot4Rev:
					Result = new TProt4RevRecord(Id, aData);
					break;
                case TBiff8RecordType.Country:
					Result = new TCountryRecord(Id, aData);
					break;
                case TBiff8RecordType.HorzPageBreak:
					Result = new THPageBreakRecord(Id, aData);
					break;
                case TBiff8RecordType.VertPageBreak:
					Result = new TVPageBreakRecord(Id, aData);
					break;
				case TBiff8RecordType.MulBlank:
					Result = new TMulBlankRecord(Id, aData);
					break;
				case TBiff8RecordType.MulRK:
					Result = new TMulRKRecord(Id, aData);
					break;
				case TBiff8RecordType.RK:
					Result = new TRKRecord(Id,aData);
					break;
				case TBiff8RecordType.ExternSheet:
					Result = new TExternSheetRecord(Id, aData);
					break;
				case TBiff8RecordType.PrintedGridLines:
					Result = new TPrintGridLinesRecord(Id, aData);
					break;
				case TBiff8RecordType.PrintHeaders:
					Result = new TPrintHeadersRecord(Id, aData);
					break;
				// Both centering ids share one class; the id passed in tells them apart.
				case TBiff8RecordType.HCenter:
				case TBiff8RecordType.VCenter:
					Result = new TPrintCenteredRecord(Id, aData);
					break;
				case TBiff8RecordType.WsBool:
					Result = new TWsBoolRecord(Id, aData);
					break;
				case TBiff8RecordType.Pls:
					Result = new TPlsRecord(Id, aData);
					break;
                // All four margin ids share one record class, told apart by the id passed in.
                case TBiff8RecordType.LeftMargin:
                case TBiff8RecordType.RightMargin:
                case TBiff8RecordType.TopMargin:
                case TBiff8RecordType.BottomMargin:
					Result = new TMarginRecord(Id, aData);
					break;
                case TBiff8RecordType.SCL:
					Result = new TSCLRecord(Id, aData);
					break;
                // The FilePass record itself is not returned. Its engine is stored in Encryption,
                // so every later body except BOF and InterfaceHdr is decoded. The FilePass body is
                // read before the engine exists here.
                case TBiff8RecordType.FilePass:
					TFilePassRecord FilePass = new TFilePassRecord(Id, aData, false);
					Encryption.Engine = FilePass.CreateEncryptionEngine(Encryption.ReadPassword);

					Result = null;
					// On a wrong password, the OnPassword handler, if set, is asked for a new one
					// and the engine is rebuilt from it. The check below then runs once more, and
					// a second failure, or no handler, throws ErrInvalidPassword.
					if (!Encryption.Engine.CheckHash(Encryption.ReadPassword))
					{
						if (Encryption.OnPassword != null)
						{
							OnPasswordEventArgs e = new OnPasswordEventArgs(Encryption.Xls);
							Encryption.OnPassword(e);
							Encryption.ReadPassword = e.Password;
							Encryption.Engine = FilePass.CreateEncryptionEngine(Encryption.ReadPassword);
						}
					}
					if (!Encryption.Engine.CheckHash(Encryption.ReadPassword))					
					{
						XlsMessages.ThrowException(XlsErr.ErrInvalidPassword);						
					}
					break;
                case TBiff8RecordType.Setup:
					Result = new TSetupRecord(Id, aData);
					break;
				case TBiff8RecordType.HLink:
					Result = new THLinkRecord(Id, aData);
					break;
				case TBiff8RecordType.ScreenTip:
					Result = new TScreenTipRecord(Id, aData);
					break;
				case TBiff8RecordType.Continue:
					Result = new TContinueRecord(Id, aData);
					break;
				case TBiff8RecordType.PageFooter:
					Result = new TPageFooterRecord(Id, aData);
					break;
                case TBiff8RecordType.PageHeader:
					Result = new TPageHeaderRecord(Id, aData);
					break;
				// The same id gives a group record in the global section and a per-sheet image
				// record elsewhere.
				case TBiff8RecordType.HeaderImg:
					if (InGlobalSection)
					{
						Result = new THeaderImageGroupRecord(Id, aData);
					}
					else
					{
						Result = new THeaderImageRecord(Id, aData);
					}
					break;
				case TBiff8RecordType.StandardWidth:
					Result = new TStandardWidthRecord(Id, aData);
					break;
				case TBiff8RecordType.DefaultRowHeight:
					Result = new TDefRowHeightRecord(Id, aData);
					break;
				case TBiff8RecordType.DefaultColWidth:
					Result = new TDefColWidthRecord(Id, aData);
					break;
				case TBiff8RecordType.BookBool:
					Result = new TBookBoolRecord(Id, aData);
					break;
				case TBiff8RecordType.Date1904:
					Result = new T1904Record(Id, aData);		
					break;
				case TBiff8RecordType.Precision:
					Result = new TPrecisionRecord(Id, aData);
					break;
				case TBiff8RecordType.SheetProtection:
					Result = new TSheetProtectRecord(Id, aData);
					break;
				case TBiff8RecordType.CodePage:
					Result = new TCodePageRecord(Id, aData);
					break;
				case TBiff8RecordType.SupBook:
					Result = new TSupBookRecord(Id, aData);
					break;
				// Both extern-name ids load as the same class.
				case TBiff8RecordType.ExternName:
				case TBiff8RecordType.ExternName2:
					Result = new TExternNameRecord(Id, aData);
					break;
				// Read and discarded like the index records above.
				case TBiff8RecordType.XCT:
				case TBiff8RecordType.CRN:
					Result = null;
					break;
				case TBiff8RecordType.RefMode:
					Result = new TRefModeRecord(Id, aData);
					break;
				case TBiff8RecordType.Drawing:
					Result = new TDrawingRecord(Id, aData);
					break;
				case TBiff8RecordType.ObjRecord:
					Result = new TObjRecord(Id, aData);
					break;
				case TBiff8RecordType.CodeName:
					Result = new TCodeNameRecord(Id, aData);
					break;
				case TBiff8RecordType.ObProj:
					Result = new TObProjRecord(Id, aData);
					break;
				case TBiff8RecordType.InterfaceHdr:
					Result = new TInterfaceHdrRecord(Id, aData);
					break;
				case TBiff8RecordType.InterfaceEnd:
					Result = new TInterfaceEndRecord(Id, aData);
					break;
				case TBiff8RecordType.DrawingGroup:
					Result = new TDrawingGroupRecord(Id, aData);
					break;
				case TBiff8RecordType.AutoFilterInfo:
					Result = new TAutoFilterInfoRecord(Id, aData);
					break;
				case TBiff8RecordType.SxView:
					Result = new TSxViewRecord(Id, aData);
					break;
				case TBiff8RecordType.Guts:	
					Result = new TGutsRecord(Id, aData);
					break;
				case TBiff8RecordType.Array:
					Result = new TArrayRecord(Id, aData);
					break;

				case TBiff8RecordType.ChartBegin:
					Result = new TBeginRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartEnd:
					Result = new TEndRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartChart:
					Result = new TChartChartRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartFrame:
					Result = new TChartFrameRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartSeries:
					Result = new TChartSeriesRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartDefaultText:
					Result = new TChartDefaultTextRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartText:
					Result = new TChartTextRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartSeriesText:
					Result = new TChartSeriesTextRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAxis:
					Result = new TChartAxisRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartValueRange:
					Result = new TChartValueRangeRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAxisParent:
					Result = new TChartAxisParentRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartChartFormat:
					Result = new TChartChartFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartLegend:
					Result = new TChartLegendRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartLegendXn:
					Result = new TChartLegendXnRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartDataFormat:
					Result = new TChartDataFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartShtProps:
					Result = new TChartShtPropsRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartObjectLink:
					Result = new TChartObjectLinkRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartPlotArea:
					Result = new TChartPlotAreaRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAreaFormat:
					Result = new TChartAreaFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartLineFormat:
					Result = new TChartLineFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartPieFormat:
					Result = new TChartPieFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartMarkerFormat:
					Result = new TChartMarkerFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartFontX:
					Result = new TChartFontXRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartTick:
					Result = new TChartTickRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartCatSerRange:
					Result = new TChartCatSerRangeRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartArea:
					Result = new TChartAreaRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartBar:		
					Result = new TChartBarRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartLine:
					Result = new TChartLineRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartPie:
					Result = new TChartPieRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartRadar:
					Result = new TChartRadarRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartScatter:
					Result = new TChartScatterRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartSurface:
					Result = new TChartSurfaceRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartDropBar:
					Result = new TChartDropBarRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartChartLine:
					Result = new TChartChartLineRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAttachedLabel:
					Result = new TChartAttachedLabelRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAxisLineFormat:
					Result = new TChartAxisLineFormatRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartIFmt:
					Result = new TChartIFmtRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartPos:
					Result = new TChartPosRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAlRuns:
					Result = new TChartALRunsRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartAI:
					Result = new TChartAIRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartSerFmt:
					Result = new TChartSerFmtRecord(Id, aData);
					break;
				// Also read and discarded.
				case TBiff8RecordType.ChartFbI:
					Result = null;
					break;
				case TBiff8RecordType.ChartAxcExt:
					Result = new TChartAxcExtRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartPlotGrowth:
					Result = new TChartPlotGrowthRecord(Id, aData);
					break;
				case TBiff8RecordType.ChartGelFrame:
					Result = new TChartGelFrameRecord(Id, aData);
					break;

				// Unlisted ids are kept as raw records: those above 0x1000 as chart base records,
				// the rest as generic ones. So 0x1001 becomes TChartBaseRecord, while 0x1000 stays
				// TxBaseRecord.
				default:
					if (Id > 0x1000)
					{
						Result = new TChartBaseRecord(Id, aData);
					}
					else
					{
						Result	= new TxBaseRecord(Id, aData);
					}
					break;
			}

			// Look ahead at the next header, since some ids there belong to the record just built.
			if (!Eof)
			{
				DataStream.Read(RecordHeader.Data, RecordHeader.Length);
				switch (RecordHeader.Id)
				{
					// A Continue needs a raw-data record to extend. A discarded record (null
					// Result) or a result that is not TxBaseRecord makes the file invalid.
					case (int)TBiff8RecordType.Continue:
						TxBaseRecord aM = Result as TxBaseRecord;

						if (aM == null)
							XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);

						LoadContinues(aM);
						break;
					// A Table header right after a formula is loaded at once and attached to that
					// formula; after any other record it is invalid.
					case (int)TBiff8RecordType.Table :
						TFormulaRecord  aF = Result as TFormulaRecord;
						if (aF != null)
						{
							aF.TableRecord = (TTableRecord)LoadRecord(InGlobalSection);
						}
						else
						{
							XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
						}
						break;
					// Same rule as Table, but attached as the formula's array record.
					case (int)TBiff8RecordType.Array :
						TFormulaRecord  arrF = Result as TFormulaRecord;
						if (arrF != null)
						{
							arrF.ArrayRecord = (TArrayRecord)LoadRecord(InGlobalSection);
						}
						else
						{
							XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
						}
						break;
					// A ScreenTip is only valid after a hyperlink, which takes it as its hint.
					case (int)TBiff8RecordType.ScreenTip:
						THLinkRecord aH = Result as THLinkRecord;
						if (aH != null)
						{
							aH.Hint = (TScreenTipRecord)LoadRecord(InGlobalSection);
						}
						else
						{
							XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
						}
						break;

					// A String header is only checked here, not loaded. It is allowed after the
					// four formula-like record types and stays in RecordHeader for the next
					// LoadRecord call.
					case (int)TBiff8RecordType.String:
						if (
							!(Result is TFormulaRecord) &&
							!(Result is TShrFmlaRecord) &&
							!(Result is TArrayRecord) &&
							!(Result is TTableRecord)
							)
						{
							XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
						}
						break;

				}
			}
			else
			{
				// No more data: leave a synthetic EOF header so the next step sees EOF instead of
				// reading.
				RecordHeader.Id = (int)TBiff8RecordType.EOF; 
				RecordHeader.Size = 0;
			}

			return Result;
		}

	}

	/// <summary>
	/// Pair of first and last sheet indices; the constructor stores them as given, with no order
	/// check.
	/// </summary>
	internal struct TSheetRange
	{
		internal int FirstSheet;
		internal int LastSheet;

		internal TSheetRange(int aFirstSheet, int aLastSheeet)
		{
			FirstSheet = aFirstSheet;
			LastSheet = aLastSheeet;
		}
	}
}
