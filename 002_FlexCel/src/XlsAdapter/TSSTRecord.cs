using FlexCel.Core;


namespace FlexCel.XlsAdapter
{
    /// <summary>
    /// Shared string table record. Holds the strings used in the spreadsheet.
    /// </summary>
    internal class TSSTRecord : TxBaseRecord
	{
		internal TSSTRecord(int aId, byte[] aData): base(aId, aData)
		{
		}

		/// <summary>
		/// Reads the unsigned 32-bit value at byte offset 4 of the data.
		/// </summary>
		internal long Count { get {return BitOps.GetCardinal(Data, 4);}}
	}
}
