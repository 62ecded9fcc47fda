using System;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Object Record. It contains additional information for the
	/// object it corresponds The exact structure depends on the object type
	/// </summary>
	/// <remarks>
	/// This record goes right after a drawing object.
	/// </remarks>
	internal class TObjRecord:TxBaseRecord
	{
		internal TObjRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}
		
		internal int ObjId
		{
			get
			{
				return GetWord(0);
			}
		}

		internal int CmoId
		{
			get
			{
				// CmoId is read from offset 4 only when ObjId is 21; every other object type
				// reports 0.
				if (ObjId != 21) return 0;
				return GetWord(4);
			}
		}
	}
}
