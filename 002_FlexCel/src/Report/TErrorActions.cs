using System;

namespace FlexCel.Report
{
	/// <summary>
	/// Actions to take if a non fatal error is found, causing the report Run to stop the process.
	/// </summary>
	[Flags]
	public enum TErrorActions
	{
		/// <summary>Does not perform any custom action when the report process fails.</summary>
		None = 0,

		/// <summary>Shows an error message if too many page breaks are added to the report and
		/// FlexCel cannot add more.</summary>
		ErrorOnTooManyPageBreaks = 1,
	}
}
