using System;

#if (MONOTOUCH)
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.CoreGraphics;
#endif

#if (WPF)
namespace FlexCel.Render
#else
#if (MONOTOUCH)
namespace FlexCel.TouchCoreRender
#else
namespace FlexCel.Core
#endif
#endif
{
    /// <summary>
    /// Copy to and paste from FlexCel formats. Used to communicate with FlexCel .NET and FlexCel for the Web.
    /// </summary>
    public sealed class FlexCelDataFormats
    {
        private FlexCelDataFormats()
        { }

        /// <summary>
        /// Returns an Excel97/2000/2002/2003 the copy or paste to clipboard format (Biff8).
        /// </summary>
        public static String Excel97
        {
            get
            {
                return "Biff8";
            }
        }
    }
}
