using FlexCel.Core;
#if (WPF)
using Brush = System.Windows.Media.Brush;
#else
using Brush = System.Drawing.Brush;
#endif

namespace FlexCel.XlsAdapter
{
	#region TCellMergingRecord
	/// <summary>
	/// Describes a merged cell.
	/// </summary>
	internal class TCellMergingRecord : TRangeRecord
	{
		internal TCellMergingRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}

		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			ws.MergedCells[ws.MergedCells.Add(new TMergedCells())].LoadFromStream(RecordLoader, this);
		}
	}
	#endregion

} //namespace
