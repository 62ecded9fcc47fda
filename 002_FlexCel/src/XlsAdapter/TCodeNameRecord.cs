using FlexCel.Core;
#if (WPF)
using Brush = System.Windows.Media.Brush;
#else
using Brush = System.Drawing.Brush;
#endif

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// CodeName Record. Contains an internal name for the worksheet 
	/// </summary>
	internal class TCodeNameRecord : TxBaseRecord
	{
		internal TCodeNameRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}

		internal TCodeNameRecord(string aName)
			:base((int)Biff8RecordId.CodeNameRecord, new byte[0])
		{
			TExcelString es = new TExcelString(TStrLenLength.is16bits, aName, (TRTFRun[])null, false);
			Data = new byte[es.TotalSize()];
			es.CopyToPtr(Data, 0);
		}

		internal string SheetName
		{
			get
			{
				int Ptr = 0;
				TxBaseRecord TempRecord = this;
				TExcelString es = new TExcelString(TStrLenLength.is16bits, ref TempRecord, ref Ptr);
				return es.Data;
			}
			set
			{
				TExcelString es = new TExcelString(TStrLenLength.is16bits, value, (TRTFRun[])null, false);
				Data = new byte[es.TotalSize()];
				es.CopyToPtr(Data, 0);
			}
		}

		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			ws.CodeNameRecord = this;
		}
	}
}
