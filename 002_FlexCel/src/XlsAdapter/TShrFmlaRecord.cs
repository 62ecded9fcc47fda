/*
 * Wraps a SHRFMLA record, exposes its first and last row and column, and packs the first row and
 * column into one sortable Key. On load the record is keyed by the cell of the formula read just
 * before it, then added to the loader's shared-formula list.
 */
using System;

namespace FlexCel.XlsAdapter
{

	/// <summary>
	/// A SHRFMLA record it corresponds to a shared formula that spans several rows.
	/// </summary>
	internal class TShrFmlaRecord: TxBaseRecord, IComparable
	{
		internal TShrFmlaRecord(int aId, byte[] aData): base(aId, aData)
		{
		}

		#region Housekeeping
		internal int FirstRow
		{
			get {return GetWord(0);}
            set {SetWord(0, value);}
		}

		internal int LastRow
		{
			get {return GetWord(2);}
		}

		internal int FirstCol
		{
			get {return GetByte(4);}
            set {Data[4] = (byte)value;}
		}

		internal int LastCol
		{
			get {return GetByte(5);}
		}

        /// <summary>
        /// The first row goes in the low 16 bits and the first column in bits 16 to 23, so row 10,
        /// column 3 gives 10 + (3 &lt;&lt; 16) = 196618. The setter splits the key and writes both
        /// fields back.
        /// </summary>
        internal long Key
        {
            get
            {
                return FirstRow + (((long)FirstCol) << 16);
            }
            set
            {
                FirstRow = (int)(value & 0xffff);
                FirstCol = (int)((value >> 16) & 0xff);
            }
        }
		#endregion Housekeeping

        internal override void  LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
        {
            if (Loader.LastFormula == null) XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
            Key = Loader.LastFormulaRow + (((long)Loader.LastFormula.Col) << 16);
            Loader.ShrFmlas.Add(this);
        }
        #region IComparable Members

        /// <summary>
        /// Orders by Key, so by column first and then by row; an argument of any other type fails
        /// the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            TShrFmlaRecord aObj = (TShrFmlaRecord)obj;
            if (Key < aObj.Key) return -1;
            if (Key > aObj.Key) return 1;
            return 0;
        }

        #endregion
    }
}
