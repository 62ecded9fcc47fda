/*
 * Zoom choices for PDF output; None is zero, so it is the default.
 */
namespace FlexCel.Pdf
{
	#region Zoom Options
	public enum TZoomOptions
	{
		None = 0,
		Fit = 1,
		FitH = 2,
		FitV = 3
	}
	#endregion
}
