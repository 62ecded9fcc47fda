/*
 * Models horizontal and vertical page breaks as fixed entries of three 16-bit words: the break
 * position, then the first and last index of the span it covers. Both kinds expose their break
 * position through SearchId, so shared code can read or shift it without knowing the orientation.
 * CompareTo orders breaks by that position alone, and CopyTo builds a new break with the same
 * three values.
 */
using System;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal abstract class TPageBreak
	{
		/// <summary>
		/// Returns the serialized entry, always TPageBreak.Length bytes long.
		/// </summary>
		internal abstract byte[] Data();
		/// <summary>
		/// Every serialized break is three 16-bit words, hence 6 bytes.
		/// </summary>
		internal static int Length
		{
			get { return 6;}
		}

		internal int SearchId
		{
			get
			{
				return GetSearchId();
			}
			set
			{
				SetSearchId(value);
			}
		}

		protected abstract int GetSearchId();
		protected abstract void SetSearchId(int value);
	}

	internal class THPageBreak : TPageBreak, IComparable
	{
		#region Variables
		internal int Row; //where rows are broken
		internal int Col1; //First Column 
		internal int Col2; //last column
		#endregion Variables

		internal THPageBreak(int aRow, int aCol1, int aCol2)
		{
			Row = aRow;
			Col1 = aCol1;
			Col2 = aCol2;
		}

		internal THPageBreak CopyTo()
		{
			return new THPageBreak(Row, Col1, Col2);
		}

		#region Biff5/8
		#region Output
	
		/// <summary>
		/// Example: a break at row 10 spanning columns 0 to 255 is written as the words 10, 0 and
		/// 255 at offsets 0, 2 and 4.
		/// </summary>
		internal override byte[] Data()
		{
			byte[] Result = new byte[TPageBreak.Length];
			BitOps.SetWord(Result, 0x0, Row);
			BitOps.SetWord(Result, 2, Col1);
			BitOps.SetWord(Result, 4, Col2);

			return Result;
		}


		#region IComparable Members

		protected override int GetSearchId()
		{
			return Row;
		}

		protected override void SetSearchId(int value)
		{
			Row = value;
		}

		/// <summary>
		/// Compares rows only, so two breaks on the same row are equal whatever their column spans.
		/// </summary>
		public int CompareTo(object obj)
		{
			THPageBreak b = (THPageBreak)obj;
			if (this.Row < b.Row) return -1;
			if (this.Row > b.Row) return 1;
			return 0;
		}

		#endregion
		#endregion
		#endregion
	}



	internal class TVPageBreak : TPageBreak, IComparable
	{
		#region Variables
		internal int Col; //where Cols are broken
		internal int Row1; //First Row 
		internal int Row2; //Last Row.
		#endregion Variables

		internal TVPageBreak(int aCol, int aRow1, int aRow2)
		{
			Col = aCol;
			Row1 = aRow1;
			Row2 = aRow2;
		}

		internal TVPageBreak CopyTo()
		{
			return new TVPageBreak(Col, Row1, Row2);
		}

		#region Biff5/8
		#region Output
		
		internal override byte[] Data()
		{
			byte[] Result = new byte[TPageBreak.Length];
			BitOps.SetWord(Result, 0x00, Col);
			BitOps.SetWord(Result, 2, Row1);
			BitOps.SetWord(Result, 4, Row2);

			return Result;
		}

		#region IComparable Members

		/// <summary>
		/// Compares columns only; the row span plays no part in the ordering.
		/// </summary>
		public int CompareTo(object obj)
		{
			TVPageBreak b = (TVPageBreak)obj;
			if (this.Col < b.Col) return -1;
			if (this.Col > b.Col) return 1;
			return 0;
		}

		protected override int GetSearchId()
		{
			return Col;
		}

		protected override void SetSearchId(int value)
		{
			Col = value;
		}


		#endregion
		#endregion
		#endregion
	}
}
