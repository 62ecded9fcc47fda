using System;
using System.Windows.Forms;

namespace AlnoBex
{
	/// <summary>
	/// The start of the Time Series Update Tool (TimeSeriesUT.exe), which edits the custom time
	/// series source Document/TimeSeries/tsdocument-prop.xml next to the exe.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		public static void Main()
		{
			// The first use of DataAccess hooks its Application_ThreadException (its static
			// constructor does). GetData loads the source with its schema tsdocument.xsd, whose
			// version saving stamps, or asks for a file when the source is missing.
			if (DataAccess.GetData() == null)
				return;
			Application.Run(new DlgSelectFrequency());
		}
	}
}
