using FlexCel.Core;

#if (MONOTOUCH)
using MonoTouch.Foundation;
using MonoTouch.UIKit;
#else
#endif

namespace FlexCel.XlsAdapter
{
	internal class TEscherSpContainerRecord : TEscherContainerRecord
	{
		internal TEscherSpRecord SP;
		internal TEscherOPTRecord Opt;
		internal TEscherBaseClientAnchorRecord ClientAnchor;
		internal TEscherChildAnchorRecord ChildAnchor;

		internal TEscherSpContainerRecord(TEscherRecordHeader aEscherHeader,
			TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)

			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent)
		{
		}


		internal int Row
		{
			get
			{ 
				if (ClientAnchor != null) return ClientAnchor.Row1;
				return 0;
			}	
		}

		internal int Col
		{
			get 
			{
				if (ClientAnchor != null) return ClientAnchor.Col1;
				return 0;				
			}
		}

		internal int Rotation
		{
			get
			{
				TEscherOPTRecord Opt = (TEscherOPTRecord)FindRec(typeof(TEscherOPTRecord));
				if (Opt != null) return Opt.Rotation;
				return 0;
			}
		}
	}
}
