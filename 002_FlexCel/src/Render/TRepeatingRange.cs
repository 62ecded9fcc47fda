using System;
using FlexCel.Core;
using System.Drawing;

#if (WPF)
using FlexCel.Render;
using TPoint = System.Windows.Point;
using TRectangle = System.Windows.Rect; 
#endif


namespace FlexCel.Render
{
	//Cotains non-public stuff that normal users don't need, and is used across libraries.
	internal class TRepeatingRange
	{
		internal int FirstRow;
		internal int LastRow;
		internal int FirstCol;
		internal int LastCol;

		internal TRepeatingRange(int aFirstRow, int aLastRow, int aFirstCol, int aLastCol)
		{
			FirstRow = aFirstRow;
			LastRow = aLastRow;
			FirstCol = aFirstCol;
			LastCol = aLastCol;
		}

		internal int MaxRow(int StartRow)
		{
			return Math.Min(LastRow, StartRow - 1);
		}

		internal int MaxCol(int StartCol)
		{
			return Math.Min(LastCol, StartCol - 1);
		}

		internal int RowCount(int TopRow)
		{
			int mr = MaxRow(TopRow);
			if (mr >= FirstRow) return mr - FirstRow + 1;
			return 0;
		}

		internal int ColCount(int TopCol)
		{
			int mc = MaxCol(TopCol);
			if (mc >= FirstCol) return mc - FirstCol + 1;
			return 0;
		}
	}
}
