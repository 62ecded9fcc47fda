using FlexCel.Core;
#if (MONOTOUCH )
using MonoTouch.Foundation;
using MonoTouch.UIKit;
#else
#endif

namespace FlexCel.XlsAdapter
{
	internal class TEscherSpgrRecord : TEscherDataRecord
	{
		internal TEscherSpgrRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, 
			TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)

			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) 
		{ 
		}

		internal int[] Bounds
		{
			get 
			{
				int[] bounds = new int[4];
				bounds[0] = (int)BitOps.GetCardinal(Data, 0);
				bounds[1] = (int)BitOps.GetCardinal(Data, 4);
				bounds[2] = (int)BitOps.GetCardinal(Data, 8);
				bounds[3] = (int)BitOps.GetCardinal(Data, 12);

				return bounds;
			}
        }

		
	}
}
