/*
 * Shows and edits the WPA license: user name, company, a five-part unlock code and two machine
 * identifiers derived from the network adapter address and the disk. On construction the fields
 * are read from the registry, the stored code is split into the five boxes by PushKeyToForm, and
 * the status label is set from WPALicenseManager.CheckAll(). Editing is a toggle: the Change/Save
 * button unlocks the fields, and a second click saves through SaveChanges and locks them again. OK
 * saves, then writes the code joined and normalized by GetKeyFromForm, plus user and company, back
 * to the registry. Paste and the context-menu copy items move codes and identifiers through the
 * clipboard.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using AlnoBex;
using RENDALIN;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace CyvaNo
{
	public partial class FormWPALicensing : System.Windows.Forms.Form
    {
        private System.Data.DataSet m_dts_features;
        private System.Data.DataTable m_tbl_features;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Windows.Forms.TextBox m_lbl_computer_serial;
        private System.Windows.Forms.TextBox m_lbl_network_id;
        private Janus.Windows.GridEX.GridEX m_grd_features;
        private System.Data.DataTable m_tbl_license_details;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        private Janus.Windows.GridEX.GridEX gridEX1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox m_txt_username;
        private System.Windows.Forms.TextBox m_txt_company;
        private System.Windows.Forms.TextBox m_txt_lic_pt5;
        private System.Windows.Forms.TextBox m_txt_lic_pt4;
        private System.Windows.Forms.TextBox m_txt_lic_pt3;
        private System.Windows.Forms.TextBox m_txt_lic_pt2;
        private System.Windows.Forms.TextBox m_txt_lic_pt1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label m_lbl_message;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox m_btn_paste;
        private System.Windows.Forms.ToolTip m_tip_licensing;
        private System.Windows.Forms.GroupBox m_grp_license_details2;
        private System.Windows.Forms.Button m_btn_update_save2;
        private System.Windows.Forms.Button m_btn_ok2;
        private System.Windows.Forms.Button m_btn_cancel2;
        private Janus.Windows.EditControls.UIGroupBox m_grp_license;
        private Janus.Windows.EditControls.UIButton m_btn_update_save;
        private Janus.Windows.EditControls.UIGroupBox m_grp_license_details;
        private Janus.Windows.EditControls.UIButton m_btn_ok;
        private Janus.Windows.EditControls.UIButton m_btn_cancel;
        private System.Windows.Forms.MenuItem m_mnu_paste;
        private System.Windows.Forms.ContextMenu m_ctx_license;
        private System.Windows.Forms.MenuItem m_mnu_computer_id_copy;
        private System.Windows.Forms.ContextMenu m_ctx_computerid;
        private System.Windows.Forms.ContextMenu m_ctx_networkid;
        private System.Windows.Forms.MenuItem m_mnu_copy_network_id;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Adapter address behind the network ID shown; written to the registry only when OK finds
        /// the license valid.
        /// </summary>
        private string m_mac_address;
		/// <summary>
		/// Static, so once set by the Change/Save button it stays true for later instances of the
		/// form; read through SaveClicked().
		/// </summary>
		private static bool m_save_clicked = false;
		public FormWPALicensing(
            AlnoBex.WPALicenseManager.SHOW_FORM_REASON reason)
		{
			InitializeComponent();
            PopulateFormFromSource();
            // The status text comes from a fresh CheckAll() result taken after the fields are
            // filled.
            UpdateLicenseStatusMessage(WPALicenseManager.CheckAll());
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


		private void PopulateFormFromSource()
		{
			m_txt_username.Text = RegistryHelper.GetValueAsString("User", null);
			m_txt_company.Text = RegistryHelper.GetValueAsString("Company", null);
            m_mac_address = RegistryHelper.GetValueAsString("MACAddress", null); 
            // A stored address is kept only if FileUtils still finds it on this machine; otherwise
            // GetLowestMACAddress() supplies one.
            if (m_mac_address == null || !FileUtils.MACAddressExists(m_mac_address))
            {
                m_mac_address = FileUtils.GetLowestMACAddress();
            }
            m_lbl_network_id.Text = WPALicenseInstance.ComputeComputerMACID(m_mac_address);
            string path = Application.ExecutablePath;
            // The network ID is derived from the chosen adapter address and the computer ID from
            // the disk, both by WPALicenseInstance.
            m_lbl_computer_serial.Text = WPALicenseInstance.ComputeComputerHDID();
            // The stored unlock code is spread over the five boxes before UpdateFormForNewKey
            // runs.
            PushKeyToForm( RegistryHelper.GetValueAsString("UnlockCode", null)); 
            UpdateFormForNewKey();
		}


		private void PushKeyToForm(string key)
		{
            const string LICENSE_DELIMITER = "-";  /* new license uses a "-" for separation */
            // Indexes 0 to 4 map to the five boxes; entries not filled stay null.
            string[] licenseCodeParts = new string[5];
            int startPos;
            int j, i;
            string[] licensePartsFromTextBox;

            // Spaces are removed first. A null or empty key leaves the boxes untouched, while a
            // key of one or two characters without a dash clears all five, since neither branch
            // fills a part and the null parts are still assigned below.
            if (key != null)
                key = key.Replace(" ", "");
            if (key != null && key.Length > 0)
            {
                if (key.IndexOf(LICENSE_DELIMITER) >= 0)
                {
                    licensePartsFromTextBox = key.Split(LICENSE_DELIMITER.ToCharArray(), 5); /* limit into 5 strings */
                    // Because of the count limit the fifth piece keeps any further dashes, and
                    // each piece is cut to six characters; for example "AB-123456-7890123" gives
                    // AB, 123456 and 789012, leaving parts four and five null.
                    for (i = 0; i < licensePartsFromTextBox.Length; i++)
                    {
                        if (licensePartsFromTextBox[i] != null)
                        {
                            licenseCodeParts[i] = licensePartsFromTextBox[i];
                            if (licenseCodeParts[i].Length > 6)
                                licenseCodeParts[i] = licenseCodeParts[i].Substring(0, 6); /* take the first 6 digits */
                        }
                    }                  
                }
                else if (key.Length > 2)
                {
                    // Without dashes the first two characters form part one and the rest is cut
                    // into six-character groups for parts two to five.
                    licenseCodeParts[0] = key.Substring(0, 2);
                    key = key.Substring(2);
                    j = 0;              /* j stores the substring index in license part strings array */
                    startPos = 0;
                    // The test equals startPos + 6 <= key.Length, so only complete groups are
                    // taken and a shorter tail is not placed; the break at 24 stops after four
                    // groups. For example "AB123456789012" gives AB, 123456 and 789012, and parts
                    // four and five stay null.
                    while (startPos + 5 <= key.Length - 1)
                    {
                        int i_new = j + 1;
                        licenseCodeParts[i_new] = key.Substring(startPos, 6);
                        j = i_new;
                        startPos += 6;
                        if (startPos >= 24) break;   
                    }
                }
                // Null parts show as empty boxes.
                m_txt_lic_pt1.Text = licenseCodeParts[0];
                m_txt_lic_pt2.Text = licenseCodeParts[1];
                m_txt_lic_pt3.Text = licenseCodeParts[2];
                m_txt_lic_pt4.Text = licenseCodeParts[3];
                m_txt_lic_pt5.Text = licenseCodeParts[4];

            }
		}

		//*******************************

		private string GetKeyFromForm()
		{
			string key;
			StringBuilder sb = new System.Text.StringBuilder();

			sb.Append(m_txt_lic_pt1.Text);
			sb.Append(m_txt_lic_pt2.Text);
			sb.Append(m_txt_lic_pt3.Text);
			sb.Append(m_txt_lic_pt4.Text);
			sb.Append(m_txt_lic_pt5.Text);
            // The boxes are joined with no delimiter and upper-cased, then letters easily confused
            // with digits are mapped: boxes "ab" and "lo" give "ABLO", then "ABL0" after O to 0,
            // then "AB10" after L to 1.
            key = sb.ToString().ToUpper();

            key = key.Replace("O", "0");
            key = key.Replace("I", "1");
            key = key.Replace("L", "1");
			return key;
		}

        //***********************************
		
		private void DoOnChangeClick()
		{
			// The user name box's enabled state marks edit mode; the first click unlocks all
			// fields and relabels the button Save.
			if (!m_txt_username.Enabled)
			{
				m_txt_username.Enabled = true;
				m_txt_company.Enabled = true;
				m_txt_lic_pt1.Enabled = true;
				m_txt_lic_pt2.Enabled = true;
				m_txt_lic_pt3.Enabled = true;
				m_txt_lic_pt4.Enabled = true;
				m_txt_lic_pt5.Enabled = true;
				m_btn_update_save.Text = "Save";
			}
			else
			{ 
				// If SaveChanges fails the fields stay unlocked and the button stays Save, so the
				// user can correct them and click again.
				if (SaveChanges())
				{
					UpdateFormForNewKey();
                    UpdateLicenseStatusMessage(WPALicenseManager.CheckAll());

					m_txt_username.Enabled = false;
					m_txt_company.Enabled = false;
					m_txt_lic_pt1.Enabled = false;
					m_txt_lic_pt2.Enabled = false;
					m_txt_lic_pt3.Enabled = false;
					m_txt_lic_pt4.Enabled = false;
					m_txt_lic_pt5.Enabled = false;
					m_btn_update_save.Text = "Change";
				}
			}
            // Set on every click, whether it unlocked the fields or attempted a save, and whether
            // or not the save succeeded.
            m_save_clicked = true;
		}

        private void DoOnLicensePart1TextChange()
        {
            // Only a first part longer than two characters that contains a dash is treated as a
            // whole pasted code and distributed; unlike PushKeyToForm, pieces are not cut to six
            // characters, and boxes beyond the number of pieces keep their text.
            if (m_txt_lic_pt1.Text.Length > 2)  /* the length of the first part of the license */
            {
                string[] licensePartsFromTextBox;
                const string LICENSE_DELIMITER = "-";
                if (m_txt_lic_pt1.Text.IndexOf(LICENSE_DELIMITER) >= 0)  /* set license tet boxes from clipboard */
                {
                    licensePartsFromTextBox = m_txt_lic_pt1.Text.Split(LICENSE_DELIMITER.ToCharArray(), 5); /* limit into 5 strings */
                    m_txt_lic_pt1.Text = licensePartsFromTextBox[0];
                    if (licensePartsFromTextBox.Length >= 2) m_txt_lic_pt2.Text = licensePartsFromTextBox[1];
                    if (licensePartsFromTextBox.Length >= 3) m_txt_lic_pt3.Text = licensePartsFromTextBox[2];
                    if (licensePartsFromTextBox.Length >= 4) m_txt_lic_pt4.Text = licensePartsFromTextBox[3];
                    if (licensePartsFromTextBox.Length >= 5) m_txt_lic_pt5.Text = licensePartsFromTextBox[4];
                }
            }
        }

		//***************************************

		private void DoOnBtnOk()
		{
			// Nothing is written to the registry unless SaveChanges succeeds.
			if (SaveChanges())
			{
				String key = GetKeyFromForm();

                RegistryHelper.SetValueAsString("UnlockCode", key, null);
                RegistryHelper.SetValueAsString("User", m_txt_username.Text, null);
                RegistryHelper.SetValueAsString("Company", m_txt_company.Text, null);
                // The check runs after the new values are stored, and MENU_CLICK is the result
                // that UpdateLicenseStatusMessage reports as a valid license; only then is the
                // adapter address saved, so the network ID is recorded only for a license that
                // passes.
                WPALicenseManager.SHOW_FORM_REASON from_menu_or_not = WPALicenseManager.CheckAll();
                if (from_menu_or_not == WPALicenseManager.SHOW_FORM_REASON.MENU_CLICK)
                    RegistryHelper.SetValueAsString("MACAddress", m_mac_address, null); 
			}
		}

        private void UpdateLicenseStatusMessage(WPALicenseManager.SHOW_FORM_REASON reason)
        {
            // Each reason maps to one message, and any other value leaves the label unchanged;
            // INVALID_USER_NAME shows the company-name text.
            switch (reason)
            {
                case WPALicenseManager.SHOW_FORM_REASON.NO_LICENSE_AT_ALL:
                    m_lbl_message.Text = "No license code exists.  A license code must be entered.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.WPA_EXPIRATION:
                    m_lbl_message.Text = "Your WPA license has expired.  Please contact Zenrifen to receive a new license.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.WPA_DEMO_EXPIRATION:
                    m_lbl_message.Text = "This demostration version of the WPA has expired.  Please contact Zenrifen for a fully licensed version.";
                    break;


                case WPALicenseManager.SHOW_FORM_REASON.INVALID_LICENSE:
                    m_lbl_message.Text = "The WPA license is invalid.  Please contact Zenrifen to receive a valid license.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.INVALID_LICENSE_DETAILS:
                    m_lbl_message.Text = "The WPA license is invalid for this computer.  Please contact Zenrifen to receive a valid license.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.INVALID_COMPANY_NAME:
                    m_lbl_message.Text = "The WPA license is invalid for this computer.  The company name is incorrect.  Please contact Zenrifen to receive a valid license.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.INVALID_USER_NAME:
                    m_lbl_message.Text = "The WPA license is invalid for this computer.  The company name is incorrect.  Please contact Zenrifen to receive a valid license.";  /* this condition disappered now that we only need company name to be correct */
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.INVALID_HD_ADDRESS:
                    m_lbl_message.Text = "The WPA license is invalid for this computer.  The computer ID does not match.  Please contact Zenrifen to receive a valid license.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.INVALID_MAC_ADDRESS:
                    m_lbl_message.Text = "The WPA license is invalid for this computer. The network ID does not match.  Please contact Zenrifen to receive a valid license.";
                    break;

                case WPALicenseManager.SHOW_FORM_REASON.MENU_CLICK:
                    m_lbl_message.Text = "The WPA license is valid. View details or change license code.";
                    break;
            }
        }

        private void groupBox1_Enter(object sender, System.EventArgs e)
        {        
        }

        private void gridEX1_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
        {

        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter_1(object sender, EventArgs e)
        {

        }
        // Event handlers for controls in the "License Code Details" section

        private void OnChangeClick(object sender, System.EventArgs e)
        {
            DoOnChangeClick();
        }

        private void OnLicensePart1TextChange(object sender, System.EventArgs e)
        {
            DoOnLicensePart1TextChange();
        }

        private void OnBtnOk(object sender, System.EventArgs e)
        {
            DoOnBtnOk();
        }
        private void label8_Click(object sender, System.EventArgs e)
        {

        }

        /***********/
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SaveClicked()
        {
            // Reports the static flag set by the Change/Save button.
            return m_save_clicked;
        }

        
        private void OnCancelClick(object sender, System.EventArgs e)
		{
		}

        private void OnPasteClick(object sender, EventArgs e)
        {
            // Pasting acts only in edit mode, which the user name box's enabled state stands for.
            if (m_txt_username.Enabled) /* edit mode for the License code */
            {
                try
                {
                    // Any exception from reading the clipboard or splitting the code is ignored;
                    // the boxes are written only at the end of PushKeyToForm, so they keep their
                    // earlier text if it fails before that.
                    string clipboard_contents = JanusUtils.PasteFromClipboardThreadSafe();
		            PushKeyToForm(clipboard_contents);
                }
                catch (Exception)
                {

                }
			}
        }

        private void m_mnu_paste_Click(object sender, EventArgs e)
        {
            // The context-menu Paste goes through the same edit-mode check as the button.
            OnPasteClick(sender, e);
        }

        private void m_mnu_computer_id_copy_Click(object sender, EventArgs e)
        {
            // Copies the shown computer ID to the clipboard; the network ID item below does the
            // same for its box.
            JanusUtils.CopyToClipboardThreadSafe(m_lbl_computer_serial.Text);
        }

        private void m_mnu_copy_network_id_Click(object sender, EventArgs e)
        {
            JanusUtils.CopyToClipboardThreadSafe(m_lbl_network_id.Text);
        }

        private void textBox1_DoubleClick(object sender, EventArgs e)
        {

        }
	}
}
