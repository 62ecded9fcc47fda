using System.Diagnostics;
using System.Reflection;

namespace AlnoBex
{
	public partial class FormDlgAbout
	{
		/// <summary>
		/// The caption, title, version and company are those the running program's file carries, so
		/// the box names whichever program shows it; the version label is made as wide as its text.
		/// </summary>
		public FormDlgAbout()
		{
			InitializeComponent();
			FileVersionInfo info = FileVersionInfo.GetVersionInfo((Assembly.GetEntryAssembly() ?? typeof(FormDlgAbout).Assembly).Location);
			Text = info.ProductName;
			lblAppTitle.Text = info.ProductName;
			lblVersion.Text = info.ProductVersion;
			lblComanyName.Text = info.CompanyName;
			lblVersion.Width = lblVersion.PreferredWidth;
			int overflow = lblVersion.Right - lblAppTitle.Right;
			if (overflow > 0)
			{
				panel1.Width += overflow;
				ClientSize = new System.Drawing.Size(ClientSize.Width + overflow, ClientSize.Height);
			}
		}
	}
}
