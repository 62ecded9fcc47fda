using System.Diagnostics;

namespace AlnoBex
{
	public partial class FormDlgAbout
	{
		/// <summary>
		/// The title, version and company are those the program's file carries.
		/// </summary>
		public FormDlgAbout()
		{
			InitializeComponent();
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(typeof(FormDlgAbout).Assembly.Location);
			lblAppTitle.Text = info.ProductName;
			lblVersion.Text = info.ProductVersion;
			lblComanyName.Text = info.CompanyName;
		}
	}
}
