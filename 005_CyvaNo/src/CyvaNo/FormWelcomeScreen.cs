/*
 * Shows the start page, whose two links call the main form's new-case and open-case handlers.
 */
using System.Windows.Forms;

namespace CyvaNo
{
	/// <summary>
	/// The first step: a start page from which a new case is created or an existing one opened,
	/// through the main form's own handlers.
	/// </summary>
	public class FormWelcomeScreen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by the constructor, so it refers to the most recently built welcome screen.
		/// </summary>
		public static BaseModuleFormWelcomeScreen m_bm_form_welcome_screen = null;

		private System.Windows.Forms.Label m_lbl_title;
		private System.Windows.Forms.Label m_lbl_text;
		private System.Windows.Forms.LinkLabel m_lnk_create_new;
		private System.Windows.Forms.LinkLabel m_lnk_open_existing;

		public FormWelcomeScreen()
		{
			InitializeComponent();
			m_bm_form_welcome_screen = new BaseModuleFormWelcomeScreen(this);
		}

		private void InitializeComponent()
		{
			m_lbl_title = new System.Windows.Forms.Label();
			m_lbl_text = new System.Windows.Forms.Label();
			m_lnk_create_new = new System.Windows.Forms.LinkLabel();
			m_lnk_open_existing = new System.Windows.Forms.LinkLabel();
			SuspendLayout();
			m_lbl_title.Font = new System.Drawing.Font("Georgia", 16F, System.Drawing.FontStyle.Bold);
			m_lbl_title.Location = new System.Drawing.Point(24, 24);
			m_lbl_title.Size = new System.Drawing.Size(560, 32);
			m_lbl_title.Text = "Welcome to AlnoBex";
			m_lbl_text.Location = new System.Drawing.Point(24, 64);
			m_lbl_text.Size = new System.Drawing.Size(560, 48);
			m_lbl_text.Text = "Create a new case or open an existing one, then follow the steps of the navigation bar with Next and Back.";
			m_lnk_create_new.Location = new System.Drawing.Point(24, 120);
			m_lnk_create_new.Size = new System.Drawing.Size(300, 20);
			m_lnk_create_new.Text = "Create a new case";
			m_lnk_create_new.LinkClicked += new LinkLabelLinkClickedEventHandler(OnCreateNewClick);
			m_lnk_open_existing.Location = new System.Drawing.Point(24, 144);
			m_lnk_open_existing.Size = new System.Drawing.Size(300, 20);
			m_lnk_open_existing.Text = "Open an existing case";
			m_lnk_open_existing.LinkClicked += new LinkLabelLinkClickedEventHandler(OnOpenExistingClick);
			BackColor = System.Drawing.Color.White;
			Controls.Add(m_lbl_title);
			Controls.Add(m_lbl_text);
			Controls.Add(m_lnk_create_new);
			Controls.Add(m_lnk_open_existing);
			Name = "FormWelcomeScreen";
			Text = "Welcome";
			ResumeLayout(false);
		}

		private void OnCreateNewClick(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link's sender and event arguments are passed straight to the main form's
			// handler.
			FormMain.Instance().OnNewFileClick(sender, e);
		}

		private void OnOpenExistingClick(object sender, LinkLabelLinkClickedEventArgs e)
		{
			FormMain.Instance().OnFileOpenClick(sender, e);
		}

		// this class is provided to scope the events
		public class BaseModuleFormWelcomeScreen : BaseModuleControl
		{
			/// <summary>
			/// Kept from the constructor; this module overrides none of the base events.
			/// </summary>
			public FormWelcomeScreen m_form_welcome_screen;

			public BaseModuleFormWelcomeScreen(FormWelcomeScreen form) : base(form)
			{
				m_form_welcome_screen = form;
			}
		}
	}
}
