/*
 * Wraps an ExternSheet record's raw bytes with no parsing of its own.
 */
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal class TExternSheetRecord: TxBaseRecord
	{
		internal TExternSheetRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
	}
}
