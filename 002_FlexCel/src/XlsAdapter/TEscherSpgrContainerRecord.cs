using FlexCel.Core;
#if (MONOTOUCH )
using MonoTouch.Foundation;
using MonoTouch.UIKit;
#else
#endif

namespace FlexCel.XlsAdapter
{
	internal class TEscherSpgrContainerRecord : TEscherContainerRecord
	{
		internal TEscherSpgrContainerRecord(TEscherRecordHeader aEscherHeader, 
			TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent)
		{
			Init();
		}

		private void Init()
		{
			if (DwgCache.Patriarch == null) DwgCache.Patriarch = this;
		}

		internal override void Destroy ()
		{
			base.Destroy ();
			if (DwgCache.Patriarch == this) DwgCache.Patriarch = null;
		}

		protected override TEscherRecord DoCopyTo(int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache,
			TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
			TEscherSpgrContainerRecord rec = (TEscherSpgrContainerRecord)base.DoCopyTo(RowOfs, ColOfs, NewDwgCache, 
				NewDwgGroupCache, SheetInfo);
			if (DwgCache.Patriarch == this) rec.Init();
			return rec;
		}
	}
}
