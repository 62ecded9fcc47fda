/*
 * Builds the licence dialog's controls and shows the features and state that the licence manager
 * reports for the current key. SaveChanges gives the typed code to the licence manager and writes
 * it to the registry only after the manager accepts it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AlnoBex;
using RENDALIN;

namespace CyvaNo
{
	public partial class FormWPALicensing
	{
		/// <summary>
		/// Lays out the licence dialog: user and company, the five code boxes, the computer and
		/// network IDs, the features of the key and its details, and Change/Save, OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			m_tip_licensing = new ToolTip(components);
			m_dts_features = new DataSet("Licensing");
			m_tbl_features = new DataTable("Features");
			dataColumn1 = new DataColumn("Feature");
			dataColumn2 = new DataColumn("Enabled", typeof(bool));
			dataColumn3 = new DataColumn("Demo", typeof(bool));
			dataColumn4 = new DataColumn("OKToUse", typeof(bool));
			m_tbl_features.Columns.AddRange(new DataColumn[] { dataColumn1, dataColumn2, dataColumn3, dataColumn4 });
			m_tbl_license_details = new DataTable("Details");
			dataColumn5 = new DataColumn("Item");
			dataColumn6 = new DataColumn("Value");
			m_tbl_license_details.Columns.AddRange(new DataColumn[] { dataColumn5, dataColumn6 });
			m_dts_features.Tables.AddRange(new DataTable[] { m_tbl_features, m_tbl_license_details });

			m_grp_license = new Janus.Windows.EditControls.UIGroupBox();
			m_grp_license.Text = "License Code";
			m_grp_license.SetBounds(8, 8, 560, 200);
			label2 = NewLabel("User name", 12, 24);
			m_txt_username = NewTextBox(120, 20, 420);
			label3 = NewLabel("Company", 12, 52);
			m_txt_company = NewTextBox(120, 48, 420);
			label4 = NewLabel("License code", 12, 80);
			m_txt_lic_pt1 = NewTextBox(120, 76, 40);
			m_txt_lic_pt2 = NewTextBox(166, 76, 70);
			m_txt_lic_pt3 = NewTextBox(242, 76, 70);
			m_txt_lic_pt4 = NewTextBox(318, 76, 70);
			m_txt_lic_pt5 = NewTextBox(394, 76, 70);
			m_txt_lic_pt1.TextChanged += new EventHandler(OnLicensePart1TextChange);
			m_btn_paste = new PictureBox();
			m_btn_paste.SetBounds(472, 76, 20, 20);
			m_btn_paste.BorderStyle = BorderStyle.FixedSingle;
			m_btn_paste.Click += new EventHandler(OnPasteClick);
			m_tip_licensing.SetToolTip(m_btn_paste, "Paste the license code");
			m_mnu_paste = new MenuItem("Paste", new EventHandler(m_mnu_paste_Click));
			m_ctx_license = new ContextMenu(new MenuItem[] { m_mnu_paste });
			label5 = NewLabel("Computer ID", 12, 112);
			m_lbl_computer_serial = NewTextBox(120, 108, 160);
			label6 = NewLabel("Network ID", 12, 140);
			m_lbl_network_id = NewTextBox(120, 136, 160);
			m_lbl_computer_serial.ReadOnly = m_lbl_network_id.ReadOnly = true;
			m_mnu_computer_id_copy = new MenuItem("Copy", new EventHandler(m_mnu_computer_id_copy_Click));
			m_ctx_computerid = new ContextMenu(new MenuItem[] { m_mnu_computer_id_copy });
			m_lbl_computer_serial.ContextMenu = m_ctx_computerid;
			m_mnu_copy_network_id = new MenuItem("Copy", new EventHandler(m_mnu_copy_network_id_Click));
			m_ctx_networkid = new ContextMenu(new MenuItem[] { m_mnu_copy_network_id });
			m_lbl_network_id.ContextMenu = m_ctx_networkid;
			m_lbl_message = NewLabel("", 12, 168);
			m_lbl_message.Size = new Size(536, 28);
			m_btn_update_save = new Janus.Windows.EditControls.UIButton();
			m_btn_update_save.Text = "Change";
			m_btn_update_save.SetBounds(466, 132, 80, 26);
			m_btn_update_save.Click += new EventHandler(OnChangeClick);
			foreach (TextBox box in new TextBox[] { m_txt_username, m_txt_company, m_txt_lic_pt1, m_txt_lic_pt2, m_txt_lic_pt3, m_txt_lic_pt4, m_txt_lic_pt5 })
			{
				box.Enabled = false;
				box.ContextMenu = m_ctx_license;
			}
			m_grp_license.Controls.AddRange(new Control[] { label2, m_txt_username, label3, m_txt_company, label4, m_txt_lic_pt1,
				m_txt_lic_pt2, m_txt_lic_pt3, m_txt_lic_pt4, m_txt_lic_pt5, m_btn_paste, label5, m_lbl_computer_serial, label6,
				m_lbl_network_id, m_lbl_message, m_btn_update_save });

			m_grp_license_details = new Janus.Windows.EditControls.UIGroupBox();
			m_grp_license_details.Text = "License Code Details";
			m_grp_license_details.SetBounds(8, 214, 560, 200);
			m_grd_features = NewGrid(m_tbl_features.TableName, 12, 20, 330);
			gridEX1 = NewGrid(m_tbl_license_details.TableName, 350, 20, 198);
			m_grp_license_details.Controls.AddRange(new Control[] { m_grd_features, gridEX1 });

			m_btn_ok = new Janus.Windows.EditControls.UIButton();
			m_btn_ok.Text = "OK";
			m_btn_ok.SetBounds(396, 422, 80, 26);
			m_btn_ok.DialogResult = DialogResult.OK;
			m_btn_ok.Click += new EventHandler(OnBtnOk);
			m_btn_cancel = new Janus.Windows.EditControls.UIButton();
			m_btn_cancel.Text = "Cancel";
			m_btn_cancel.SetBounds(486, 422, 80, 26);
			m_btn_cancel.DialogResult = DialogResult.Cancel;
			m_btn_cancel.Click += new EventHandler(OnCancelClick);

			Text = "AlnoBex Licensing";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(576, 456);
			AcceptButton = m_btn_ok;
			CancelButton = m_btn_cancel;
			Controls.AddRange(new Control[] { m_grp_license, m_grp_license_details, m_btn_ok, m_btn_cancel });
		}

		/// <summary>
		/// The label is moved 3 pixels down so its text lines up with a text box on the same row.
		/// </summary>
		static Label NewLabel(string text, int x, int y)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(x, y + 3, 104, 18);
			return label;
		}

		static TextBox NewTextBox(int x, int y, int width)
		{
			TextBox box = new TextBox();
			box.SetBounds(x, y, width, 22);
			return box;
		}

		/// <summary>
		/// Both grids share one DataSet and pick their table by DataMember, so they show whatever
		/// UpdateFormForNewKey puts into those tables.
		/// </summary>
		Janus.Windows.GridEX.GridEX NewGrid(string member, int x, int y, int width)
		{
			Janus.Windows.GridEX.GridEX grid = new Janus.Windows.GridEX.GridEX();
			grid.SetBounds(x, y, width, 168);
			grid.EditMode = Janus.Windows.GridEX.EditMode.EditOff;
			grid.ColumnAutoResize = true;
			grid.DataSource = m_dts_features;
			grid.DataMember = member;
			return grid;
		}

		/// <summary>
		/// Shows what the licence manager's current key grants: each feature with its enabled,
		/// demo and usable state, and whether the key is a demo and has expired.
		/// </summary>
		private void UpdateFormForNewKey()
		{
			m_tbl_features.Rows.Clear();
			foreach (WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING feature in Enum.GetValues(typeof(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING)))
			{
				// Enum members whose names start with UNUSED get no row.
				if (!feature.ToString().StartsWith("UNUSED"))
					m_tbl_features.Rows.Add(feature.ToString(), WPALicenseManager.QueryFeatureEnabled(feature),
						WPALicenseManager.QueryFeatureIsDemo(feature), WPALicenseManager.QueryFeatureOKToUse(feature));
			}
			m_tbl_license_details.Rows.Clear();
			m_tbl_license_details.Rows.Add("Status", WPALicenseManager.CheckAll().ToString());
			m_tbl_license_details.Rows.Add("Demo", WPALicenseManager.IsWPADemo().ToString());
			m_tbl_license_details.Rows.Add("Expired", WPALicenseManager.HasWPAExpired().ToString());
			m_tbl_license_details.Rows.Add("Demo features expired", WPALicenseManager.QueryFeaturesDemoExpired().ToString());
		}

		/// <summary>
		/// Loads the code typed into the licence manager and, when it is a licence code, stores it
		/// with the user and company. A code that does not decode is refused and nothing is stored.
		/// </summary>
		private bool SaveChanges()
		{
			string key = GetKeyFromForm();
			// The registry is written only after this check passes, so a code that fails it never
			// replaces the stored one.
			if (!WPALicenseManager.InitFromString(key, m_txt_username.Text, m_txt_company.Text))
			{
				MessageBox.Show(this, "The license code is not valid. Please check the code you entered.", Text,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			RegistryHelper.SetValueAsString("UnlockCode", key, null);
			RegistryHelper.SetValueAsString("User", m_txt_username.Text, null);
			RegistryHelper.SetValueAsString("Company", m_txt_company.Text, null);
			return true;
		}
	}
}
