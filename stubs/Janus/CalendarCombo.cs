// Stands in for Janus.Windows.CalendarCombo, the date picker of the Janus WinForms controls.
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
	public enum DateFormat { Short, Custom }

	public class CalendarCombo : DateTimePicker
	{
		public DateFormat DateFormat
		{
			get { return Format == DateTimePickerFormat.Custom ? DateFormat.Custom : DateFormat.Short; }
			set { Format = value == DateFormat.Custom ? DateTimePickerFormat.Custom : DateTimePickerFormat.Short; }
		}
	}
}
