using AlnoBex;
using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using RENDALIN;
using System.Windows.Forms;


namespace AlnoBex
{
	/// <summary>
	/// Summary of WPALicenseManager
	/// </summary>
	public class WPALicenseManager
	{
		public enum SHOW_FORM_REASON {
			NO_LICENSE_AT_ALL = 0,
			WPA_EXPIRATION = 1,
			WPA_DEMO_EXPIRATION = 2,
			INVALID_LICENSE = 3,
			INVALID_LICENSE_DETAILS = 4,
			INVALID_COMPANY_NAME = 5,
			INVALID_USER_NAME = 6,
			INVALID_HD_ADDRESS = 7,
			INVALID_MAC_ADDRESS = 8,
			MENU_CLICK = 9
		};

		/// <summary>
		/// Values are cast directly to WPALicenseInstance.WPA_LICENSE_FEATURES, so each number must
		/// equal the index of the matching FeatureN member (FeatureN is index N-1).
		/// </summary>
		public enum WPA_LICENSE_FEATURES_MAPPING {
			PARAMETRIC_OPTIMIZATION = 0,//enabled true
			FULL_SCALE_OPTIMIZATION,	//enabled true
			RPT_PORTFOLIO_ANALYSIS,
			WEALTH_AND_INCOME_ANALYSIS,	
			ZENRIFEN_FINANCIAL_PLANNER,	
			CUSTOM_REPORTS,
			/// <summary>
			/// These placeholders keep IXDETIX and ADMINISTRATOR at 10 and 11.
			/// </summary>
			UNUSED_6 = 6,
			UNUSED_7 = 7,
			UNUSED_8 = 8,
			UNUSED_9 = 9,
			IXDETIX = 10,				// Feature11
			ADMINISTRATOR  = 11//Feature12
		};

		//=================================================================
		static WPALicenseInstance m_license_instance;
		/// <summary>
		/// Records whether the last parse succeeded. CheckAll reads this instead of parsing again,
		/// so it is only current after InitFromRegistry or InitFromString.
		/// </summary>
		static bool m_result_code;
		static string m_user_name;
		static string m_company;
		static string m_mac_address;
		static bool m_save_clicked = false;

		static SHOW_FORM_REASON m_license_details_failure_code;

		// Disable the default constructor
		private WPALicenseManager()
		{
			InitFromRegistry();
		}
		//===============================================================
		// Initialize the license manager from the registry.
		//===============================================================
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		InitFromRegistry()
		{
			m_user_name = RegistryHelper.GetValueAsString( "User", null );
			m_company = RegistryHelper.GetValueAsString( "Company", null );
			m_license_instance = new WPALicenseInstance();
			string unlock_code = RegistryHelper.GetValueAsString("UnlockCode", null);
			if(unlock_code == null)
			{
				// On first run an empty value is written so the entry exists. DoesLicenseExist
				// treats empty as no license, and this run skips parsing because unlock_code is
				// still null.
				RegistryHelper.SetValueAsString("UnlockCode", "", null);
			}
			m_result_code = false;
			if(unlock_code != null)
			{
				//- Only passed Base32 encoded strings with no hyphen in them.
				unlock_code = unlock_code.Replace("-", "");
				m_result_code = m_license_instance.InitFromEncryptedString(unlock_code);
			}
			m_mac_address = RegistryHelper.GetValueAsString("MACAddress", null);
			// A stored address that is no longer on this machine is replaced by the lowest MAC
			// address found.
			if(m_mac_address == null || FileUtils.MACAddressExists(m_mac_address) == false)
			{
				m_mac_address = FileUtils.GetLowestMACAddress();
			}
			m_license_instance.SetMACAddress(m_mac_address);
			return m_result_code;
		}
		//--------------------------------------------------------------
		// Load license info from a string.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		InitFromString(string str, string user ,string company)
		{
			m_user_name = user;
			m_company = company;
			m_license_instance = new WPALicenseInstance();
			// Reuses the address from the last InitFromRegistry. Before that has run it is null,
			// and any MAC-locked check fails.
			m_license_instance.SetMACAddress(m_mac_address);
			m_result_code = false;
			if(str != null)
			{
				//- Only turn Base32 encoded strings with no hyphen in them.
				str = str.Replace("-", "");
				m_result_code = m_license_instance.InitFromEncryptedString(str);
			}
			return m_result_code;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		DoesLicenseExist()
		{
			string str = RegistryHelper.GetValueAsString("UnlockCode", null);
			bool retval = false;
			if(str != null)
			{
   			    retval = (str.Length != 0)?true:false;
			}
			return retval;
		}
		//-------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		IsLicenseDetailsValid()
		{
			bool retval = true;
			if(m_license_instance.GetLockToUser() == true)
			{
				retval = m_license_instance.VerifyUserNameInfo(m_user_name);
				// The failure code is set before the result is known, so it is only meaningful
				// when false is returned.
				m_license_details_failure_code = SHOW_FORM_REASON.INVALID_USER_NAME;
				if(retval == false)
				{
					return retval;
				}
			}
			if(m_license_instance.GetLockToCompany() == true)
			{
				retval = m_license_instance.VerifyCompanyName(m_company);
				m_license_details_failure_code = SHOW_FORM_REASON.INVALID_COMPANY_NAME;
			}
			// A company mismatch skips the computer check, so the failure code stays
			// INVALID_COMPANY_NAME.
			if(retval == true && m_license_instance.GetLockToComputer() == true)
			{
				retval = m_license_instance.VerifyComputerID();
				m_license_details_failure_code = m_license_instance.GetLockToMACAddress()?SHOW_FORM_REASON.INVALID_MAC_ADDRESS:SHOW_FORM_REASON.INVALID_HD_ADDRESS;
			}
			return retval;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		HasWPAExpired()
		{
			return m_license_instance.HasWPAExpired();
		}
		//--------------------------------------------------------------
		// This returns true if the license manager is in DEMO MODE or not.
		// This overrides everything else when it comes to figuring if the 
		// program is in DEMO mode.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		IsWPADemo()
		{
			return m_license_instance.GetIsDemo();
		}
		//--------------------------------------------------------------
		// Wrapper around a feature test function.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		QueryFeatureEnabled(WPA_LICENSE_FEATURES_MAPPING feature)
		{
			return m_license_instance.GetFeatureEnabled((WPALicenseInstance.WPA_LICENSE_FEATURES)feature);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		QueryFeatureIsDemo(WPA_LICENSE_FEATURES_MAPPING feature)
		{
			return m_license_instance.GetFeatureIsDemo((WPALicenseInstance.WPA_LICENSE_FEATURES)feature);
		}
		//--------------------------------------------------------------
		// For displaying teaser boxes
		// This returns true if the user should see the "demo" message
		// and false if they are allowed to use the actual program.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		QueryFeatureIsTeaser(WPA_LICENSE_FEATURES_MAPPING feature)
		{
			bool retval = false;
			bool enabled = m_license_instance.GetFeatureEnabled((WPALicenseInstance.WPA_LICENSE_FEATURES)feature);
			bool isdemo = m_license_instance.GetFeatureIsDemo((WPALicenseInstance.WPA_LICENSE_FEATURES)feature);
			// The teaser applies only when the feature is disabled but still flagged as demo.
			if(enabled == false && isdemo == true)
			{
				retval = true;
			}
			return retval;
		}

		//--------------------------------------------------------------
		// For running a feature
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		QueryFeatureOKToUse(WPA_LICENSE_FEATURES_MAPPING feature)
		{
			// A feature must be enabled, and either not a demo or a demo whose feature period has
			// not expired. A disabled feature is never OK.
			if(
			   (QueryFeatureEnabled(feature) == true  && QueryFeatureIsDemo(feature) == false) || 
			   (QueryFeatureEnabled(feature) == true  && QueryFeatureIsDemo(feature) == true && QueryFeaturesDemoExpired() == false)
			 )
			{
				return true;
			}
			return false;	
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		QueryFeaturesDemoExpired()
		{
			return m_license_instance.HasFeaturesExpired();
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		ShowLicenseManagerForm(SHOW_FORM_REASON reason)
		{
			CyvaNo.FormWPALicensing form = new CyvaNo.FormWPALicensing(reason);
			// Let the license manager have a chance to ask the user for the license.
			if(form.ShowDialog() == DialogResult.OK)
			{
				// Reloaded so the in-memory license matches what the form saved. m_save_clicked
				// changes only on OK.
				InitFromRegistry();
				m_save_clicked = form.SaveClicked();
			}else{
				//- Revert to old license manager settings.
				InitFromRegistry(); // Causes license manager to reread registry
			}
			// Always true, so the caller always rechecks after the form closes.
			return true;
		}
		//--------------------------------------------------------------
		// This is called by WPA on the main form shown event to 
		// determine if it should stick around or die.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		IsWPALicensedToRun()
		{
			bool retval = true;
			SHOW_FORM_REASON reason;
			reason = CheckAll();
			// MENU_CLICK is what CheckAll returns when every check passes.
			if(reason != SHOW_FORM_REASON.MENU_CLICK)
			{
				retval = false;
				// The splash is closed before the modal license form opens.
				CyvaNo.FormSplash.CloseSplash();
				if(ShowLicenseManagerForm(reason))
				{
					// After the form, the result depends only on the fresh check.
					retval = (CheckAll() == SHOW_FORM_REASON.MENU_CLICK)?true:false;
				}
			}
			return retval;
		}
		//--------------------------------------------------------------
		// For WPA to see if the user saved the license information by
		// clicking the SAVE button.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool
		LicenseSavedClicked()
		{
			return m_save_clicked;
		}
		public static SHOW_FORM_REASON 
		CheckAll()
		{
			// Checks run in order and the first failure wins, so a later problem shows only once
			// the earlier ones pass.
			SHOW_FORM_REASON reason = SHOW_FORM_REASON.MENU_CLICK;
			
			//- Does the license exist
			if(DoesLicenseExist() == false)
			{
				reason = SHOW_FORM_REASON.NO_LICENSE_AT_ALL;
			}
			//- Is the license valid
			else if(m_result_code == false)
			{
				reason = SHOW_FORM_REASON.INVALID_LICENSE;
			}
			//- Is the license corrosponding to current user, machine, company.
			else if(IsLicenseDetailsValid() == false)
			{
				reason = m_license_details_failure_code;
			}
			//- Is the license still unexpired
			else if(HasWPAExpired())
			{
				// Demo and full licenses are told apart only once the license has expired.
				reason = IsWPADemo()?SHOW_FORM_REASON.WPA_DEMO_EXPIRATION:SHOW_FORM_REASON.WPA_EXPIRATION;
			}
			return reason;
		}
	}
}
