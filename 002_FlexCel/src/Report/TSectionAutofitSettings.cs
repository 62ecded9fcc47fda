/*
 * Carries one set of report-wide autofit parameters, given as text, to a target during report
 * evaluation. The constructor parses the texts once: the autofit mode, the keep flag, a percentage
 * adjustment and a fixed adjustment. Any unknown or non-numeric text throws at construction. Each
 * evaluation copies the parsed values into the target's autofit info, if it has one.
 */
using System;
using FlexCel.Core;
using System.Globalization;

#pragma warning disable 1591

namespace FlexCel.Report
{

#region TSectionAutofitSettings
	/// <summary>
	/// Specifies the next run must use the autofit params in the autofit property.
	/// </summary>
	internal class TSectionAutofitSettings: TOneSectionValue
	{
		#region Private
		TAutofitType FAutofitType;
		bool FKeepAutofit;
		float FAdjustment;
		int FAdjustmentFixed;
		#endregion

		#region Ctor
		internal TSectionAutofitSettings(string aTagText, TOneCellValue aParent, string GlobalAutofit, string GlobalKeepAutofit, string GlobalAdjustment, string GlobalAdjustmentFixed):
			base(aTagText, aParent, TValueType.AutofitSettings, -1)
		{
			// Only the "on" text sets a mode. The "off" text leaves FAutofitType at its field
			// default. Any other text throws, and the message lists both accepted words.
			if (string.Compare(GlobalAutofit, ReportTag.StrAutofitOn, true, CultureInfo.InvariantCulture) == 0) FAutofitType = TAutofitType.Sheet;
			else if (string.Compare(GlobalAutofit, ReportTag.StrAutofitOff, true, CultureInfo.InvariantCulture) != 0) FlxMessages.ThrowException(FlxErr.ErrUnknownAutofitParameter, GlobalAutofit, ReportTag.StrAutofitOn, ReportTag.StrAutofitOff);

			if (string.Compare(GlobalKeepAutofit, ReportTag.StrKeepAutofit, true, CultureInfo.InvariantCulture) == 0) FKeepAutofit = true;
			else if (string.Compare(GlobalKeepAutofit, ReportTag.StrDontKeepAutofit, true, CultureInfo.InvariantCulture) == 0) FKeepAutofit = false;
			else FlxMessages.ThrowException(FlxErr.ErrUnknownAutofitParameter, GlobalKeepAutofit, ReportTag.StrKeepAutofit, ReportTag.StrDontKeepAutofit);

		
			// The adjustment is written as a percentage and stored as a factor. An empty value
			// means 1, no change. For example "90" becomes 90/100 = 0.9.
			if (GlobalAdjustment == null || GlobalAdjustment.Length == 0)  FAdjustment = 1f;
			else 
			{			
				double a = 0;
				if (TCompactFramework.ConvertToNumber(GlobalAdjustment, ref a, CultureInfo.InvariantCulture))
				{
					FAdjustment = (float)a/100;
				}
				else FlxMessages.ThrowException(FlxErr.ErrInvalidAutofitParameter, GlobalAdjustment);
			}

			if (GlobalAdjustmentFixed == null || GlobalAdjustmentFixed.Length == 0)  FAdjustmentFixed = 0;
			else
			{
				double a = 0;
				if (TCompactFramework.ConvertToNumber(GlobalAdjustmentFixed, ref a, CultureInfo.InvariantCulture))
				{
					// Convert.ToInt32 rounds to the nearest integer, sending halves to the even
					// neighbour, so "2.5" gives 2 and "3.5" gives 4.
					FAdjustmentFixed = System.Convert.ToInt32(a);
				}
				else FlxMessages.ThrowException(FlxErr.ErrInvalidAutofitAdjustmentFixed, GlobalAdjustmentFixed);
			}

		}

		#endregion

		#region Methods
		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			base.EvaluateInternal (RowAbs, ColAbs, RowOfs, ColOfs, val);
			// Evaluations whose target has no autofit info still run the base evaluation, but no
			// settings are copied.
			if (val.AutofitInfo != null) 
			{
				val.AutofitInfo.AutofitType = FAutofitType;
				val.AutofitInfo.GlobalAdjustment = FAdjustment;
				val.AutofitInfo.GlobalAdjustmentFixed = FAdjustmentFixed;
				val.AutofitInfo.KeepAutofit = FKeepAutofit;
			}
		}
		#endregion
		#endregion
	}
	#endregion


}
