// Stands in for Janus.Windows.GridEX.EditControls, the text boxes of the Janus WinForms controls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	public enum EditButtonStyle { NoButton, Ellipsis }

	/// <summary>A text box; with an ellipsis button, a click on the button raises ButtonClick.</summary>
	public class EditBox : TextBox
	{
		private Button m_button;
		private EditButtonStyle m_button_style;

		public event EventHandler ButtonClick;

		public Size AutoScrollMargin { get; set; }
		public Size AutoScrollMinSize { get; set; }
		/// <summary>
		/// VisualStyle is only stored; the box keeps the standard WinForms look whatever style is
		/// set.
		/// </summary>
		public Janus.Windows.GridEX.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.GridEX.TextAlignment TextAlignment
		{
			get { return TextAlign == HorizontalAlignment.Center ? Janus.Windows.GridEX.TextAlignment.Center : Janus.Windows.GridEX.TextAlignment.Near; }
			set { TextAlign = value == Janus.Windows.GridEX.TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
		}

		public EditButtonStyle ButtonStyle
		{
			get { return m_button_style; }
			set
			{
				m_button_style = value;
				if (value == EditButtonStyle.Ellipsis && m_button == null)
				{
					m_button = new Button();
					m_button.Text = "...";
					m_button.Dock = DockStyle.Right;
					m_button.Width = 22;
					m_button.Cursor = Cursors.Default;
					m_button.Click += OnButtonClick;
					Controls.Add(m_button);
				}
				if (m_button != null)
				{
					m_button.Visible = value == EditButtonStyle.Ellipsis;
				}
			}
		}

		private void OnButtonClick(object sender, EventArgs e)
		{
			if (ButtonClick != null)
			{
				ButtonClick(this, e);
			}
		}
	}

	public class MaskedEditBox : TextBox
	{
		public Size AutoScrollMargin { get; set; }
		public Size AutoScrollMinSize { get; set; }
		/// <summary>
		/// Numeric and PromptChar are only stored: the box accepts any text and shows no mask or
		/// prompt characters.
		/// </summary>
		public bool Numeric { get; set; }
		public char PromptChar { get; set; }

		public Janus.Windows.GridEX.TextAlignment TextAlignment
		{
			get { return TextAlign == HorizontalAlignment.Center ? Janus.Windows.GridEX.TextAlignment.Center : Janus.Windows.GridEX.TextAlignment.Near; }
			set { TextAlign = value == Janus.Windows.GridEX.TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
		}
	}
}
