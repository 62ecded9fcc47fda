/*
 * Holds a record's id and raw bytes with no added behavior.
 */
namespace FlexCel.XlsAdapter
{
	internal class TInterfaceEndRecord:TxBaseRecord
	{
		internal TInterfaceEndRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}
	}
}
