using System;

#if (WPF || SILVERLIGHT)
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
#else
using System.Drawing.Imaging;
using System.Drawing.Printing;
#endif

#if (MONOTOUCH)
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.CoreGraphics;
#endif

#if (WPF)
namespace FlexCel.Render

#elif (SILVERLIGHT)
namespace FlexCel.Render

#elif (COMPACTFRAMEWORK)
namespace FlexCel.Pocket

#elif (MONOTOUCH)
namespace FlexCel.TouchCoreRender

#else
namespace FlexCel.Core
#endif
{
    /// <summary>
    /// Represents a virtual Printer or PlotterDriverData.
    /// </summary>
    public class TPrinterDriverSettings
    {
        private byte[] FData;

        /// <summary>
        /// Creates a new instance of TPrinterDriverSettings with a copy of the given data.
        /// </summary>
        /// <param name="aData">Printer driver data. It can be null.</param>
        public TPrinterDriverSettings(byte[] aData)
        {
            if (aData == null)
            {
                FData = null;
            }
            else
            {
                FData = new byte[aData.Length];
                aData.CopyTo(FData, 0);
            }
        }

        /// <summary>
        /// Collects the printer settings to a byte[] to save them.
        /// </summary>
        /// <returns>A byte[] with the printer driver information.</returns>
        public byte[] GetData()
        {
            return FData;
        }

        /// <summary>
        /// Returns true if the specified Object is equal to the current Object.
        /// This method overrides the behavior of the core Object.Equals() method.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>True if equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            TPrinterDriverSettings o = obj as TPrinterDriverSettings;
            if (o == null) return false;

            return FlxUtils.CompareMem(FData, o.FData);
        }


        /// <summary>
        /// Returns a hash number for this object.
        /// </summary>
        public override int GetHashCode()
        {

            if (FData == null) return 0;

            int Result = 0;
            for (int i = 0; i < FData.Length; i++)
                Result = unchecked(Result * 31 + FData[i]);
            return Result;
        }


        /// <summary>
        /// Overloaded equal operator.
        /// </summary>
        public static bool operator == (TPrinterDriverSettings o1, TPrinterDriverSettings o2)
        {
            if ((Object)o1 == null) return (Object)o2 == null;
            return o1.Equals(o2);
        }
        /// <summary>
        /// Overloaded not equal operator.
        /// </summary>
        public static bool operator !=(TPrinterDriverSettings s1, TPrinterDriverSettings s2)
        {
            if ((Object)s1 == null) return (Object)s2 != null;
            return !s1.Equals(s2);
        }
    }
}
