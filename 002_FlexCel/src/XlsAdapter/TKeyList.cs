/*
 * Orders entries by several key values. Each TKeyItem keeps an entry's position and its keys, and
 * compares with another item key by key, flipping the sign of keys marked Descending. TKeyList
 * finds the first item not yet flagged Sorted. TCellComparer places empty values after all others
 * and error values after non-errors, then leaves the rest to CompareValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FlexCel.Core;


namespace FlexCel.XlsAdapter
{
	#region TKeyItem
	internal class TKeyItem: IComparable
	{
		internal int Position;
		internal Object[] Values;
		TSortOrder[] SortOrder;
        internal IComparer Comparer;
		
		internal bool Sorted;
	
		internal TKeyItem(int aPosition, Object[] aValues, TSortOrder[] aSortOrder, IComparer aComparer)
		{
			Position = aPosition;
			Values = aValues;
			SortOrder = aSortOrder;
            // A null comparer falls back to the shared TCellComparer instance.
            if (aComparer == null)
            {
                Comparer = TCellComparer.Instance;
            }
            else
            {
                Comparer = aComparer;
            }
		}

		public int CompareTo(Object obj)
		{
			TKeyItem MyObj = obj as TKeyItem;
			if (MyObj == null) return -1;

			// An item with more keys sorts after one with fewer, whatever the key values.
			if (Values.Length > MyObj.Values.Length) return 1;
			if (Values.Length < MyObj.Values.Length) return -1;

			for (int i = 0; i < Values.Length; i++)
			{
                int Result = Comparer.Compare(Values[i], MyObj.Values[i]); 

				// Only non-null pairs are flipped, so empty values stay last in both directions.
				if (Values[i] != null && MyObj.Values[i] != null && SortOrder != null && i < SortOrder.Length && SortOrder[i] == TSortOrder.Descending) Result = -Result;

				if (Result != 0) return Result;
			}
			return 0;
		}
	}
	#endregion

	#region TKeyList
	internal class TKeyList: ArrayList
	{
		public new TKeyItem this[int index]
		{
			get
			{
				return (TKeyItem)base[index];
			}
		}

		internal int FindFirstNotSorted()
		{
			for (int i = 0; i < Count; i++)
				if (!this[i].Sorted) return i;
			return -1;
		}
	}
	#endregion

    #region TCellComparer
    internal class TCellComparer : IComparer
    {
        internal static readonly TCellComparer Instance = new TCellComparer();
            
        #region IComparer Members

        public int Compare(object x, object y)
        {
            // Both values are first normalized under the 1904 date setting.
            x = TExcelTypes.ConvertToAllowedObject(x, TBaseParsedToken.Dates1904);
            y = TExcelTypes.ConvertToAllowedObject(y, TBaseParsedToken.Dates1904);

            if (x == null)
            {
                if (y == null) return 0;
                return 1;
            }
            if (y == null) return -1;               

            if (x is TFlxFormulaErrorValue)
            {
                // Two error values compare by their integer codes.
                if (y is TFlxFormulaErrorValue) return ((int)x).CompareTo((int)y);
                return 1;
            }
            if (y is TFlxFormulaErrorValue) return -1;
            Object cr = TBaseParsedToken.CompareValues(x, y);

            if (cr is int) return (int)cr;
            // Any result from CompareValues that is not an int counts as equal.
            return 0;
        }

        #endregion
    }
    #endregion
}
