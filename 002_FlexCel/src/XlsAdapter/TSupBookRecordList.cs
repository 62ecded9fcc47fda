namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Holds a list of SupBook records in an excel file
	/// </summary>
	internal class TSupBookRecordList: TBaseRecordList
	{
		internal TSupBookRecordList()
			: base()
		{
			ItemType=typeof(TSupBookRecord);
		}

		internal TSupBookRecord this[int index]
		{
			get
			{
				return (TSupBookRecord)FList[index];
			}
			set
			{
				SetThis(value, index);
			}
		}

		/// <summary>
		/// Sum of each record's own TotalSize; an empty list gives 0.
		/// </summary>
		internal long TotalSize()
		{
			long Result=0;
			for(int i=0;i<Count;i++)
			{
				Result+=this[i].TotalSize();
			}

			return Result;
		}
	}
}
