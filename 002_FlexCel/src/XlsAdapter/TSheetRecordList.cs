/*
 * A sheet record list that adds nothing to its base list.
 */
namespace FlexCel.XlsAdapter
{
	internal class TSheetRecordList: TBaseRecordList
	{
		internal TSheetRecordList(): base()
		{
		}

	}
}
