using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace AlnoBex
{
	//=======================================================================
	// This class stores the license key descriptor.
	//=======================================================================
	partial class WPALicenseInstance
	{		
		/// <summary>
		/// The order fixes each feature's position, and WPALicenseManager casts its mapping enum
		/// straight to this type, so members must not be reordered or removed. Count is the number
		/// of features, not a feature itself.
		/// </summary>
		public enum WPA_LICENSE_FEATURES { 
			Feature1, 
			Feature2, 
			Feature3, 
			Feature4, 
			Feature5, 
			Feature6,
			Feature7,
			Feature8,
			Feature9,
			Feature10,
			Feature11,
			Feature12,
			Count 
		};

		byte   m_key_version;
		byte[] m_user_name;
		byte[] m_company_name;
		byte[] m_computer_id;
		DateTime m_wpa_expiry_date;
		DateTime m_features_expiry_date;
		byte   m_check_sum;
		bool   m_lock_to_user;
		bool   m_lock_to_company;
		bool   m_lock_to_computer;
		bool   m_is_demo;
		bool   m_lock_to_mac_address;
		string m_mac_address;

		BitArray m_feature_list;

		const int NUMBER_OF_ENCRYPTED_BYTES = 13;
		/// <summary>
		/// A key is 15 bytes: the 13 encrypted bytes plus two more, the last of which is compared
		/// as the checksum.
		/// </summary>
		const int TOTAL_BYTES_WITH_CHECKSUM = NUMBER_OF_ENCRYPTED_BYTES + 2;

		//--------------------------------------------------------------
		// This is the description of the features in version 1 keys.
		//--------------------------------------------------------------
		static Hashtable m_version1_features = null;
		/// <summary>
		/// m_sha and m_utf8 are used without a null check by every hashing method, static or
		/// instance, so they must be set before any of them runs.
		/// </summary>
		static SHA256 m_sha = null;
		static UTF8Encoding m_utf8 = null;

		//--------------------------------------------------------------
		// Calculate the checksum.
		// If the calculated checksum is the same as the last byte in 
		// the output, this returns true.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool 
		VerifyByteArray(byte[] output)
		{
			bool retval;

			// Any length other than 15 fails here, before the array is indexed.
			if(output.Length != TOTAL_BYTES_WITH_CHECKSUM)
			{
				retval = false;
			}
			else
			{
				// Only bytes 0 to 12 are hashed. Byte 13 is not covered, and byte 14 must equal
				// the first byte of the SHA-256 digest.
				byte[] check_array = m_sha.ComputeHash(output, 0, 13);
				retval = (check_array[0] == output[14])?true:false;
			}
			return retval;
		}
		//--------------------------------------------------------------
		// Convert string to license call and initialize.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool
		InitFromString(string str)
		{
			// Hyphens must already be stripped. 15 bytes is 120 bits, which is 24 Base32
			// characters.
			byte[] encoded_bytes = RENDALIN.Base32Encoder.Decode(str);
			return InitFromByteArray(encoded_bytes);
		}
		//--------------------------------------------------------------
		// Initializes the license object from a byte array.
		// This also validates the license.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		InitFromByteArray(
			byte[] output)
		{
			byte	version;
			bool	retval = false;

			if(output.Length == TOTAL_BYTES_WITH_CHECKSUM)
			{
				//- Get the first four bits.
				version = (byte)(output[0] >> 4);
				// The version is the high nibble of byte 0, so 0x31 >> 4 gives 3. The low nibble
				// is ignored here, and every version other than 2 or 3 is rejected.
				if(version == 2 || version == 3)
				{
					//- Verify integrity of structure.
					if(VerifyByteArray(output))
					{
						//- Determine if lock is to computer ID or mac address.
						m_lock_to_mac_address = (version == 3);
						// The lock flag changes only once the checksum has passed. A key rejected
						// earlier leaves the previous value in place.
						retval = ProcessVersion1Key(output);
					}
				}
			}
			return retval;

		}
		//--------------------------------------------------------------------
		// This returns a descriptor of the features.
		//--------------------------------------------------------------------
		public static Hashtable 
		GetFeatureDescriptionTable()
		{
			if(m_version1_features == null)
			{
				// The new instance is discarded. It is created only so the constructor can fill
				// the static table before it is returned.
				new WPALicenseInstance();
			}
			return m_version1_features;
		}
		//--------------------------------------------------------------
		// Set the user name.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetUserNameInfo(string user_name)
		{
			// Only the first two bytes of the SHA-256 digest of the UTF-8 text are kept, so
			// m_user_name must already hold at least two bytes.
			byte[] ua = m_utf8.GetBytes(user_name);
			byte[] output = m_sha.ComputeHash(ua);
			Array.Copy(output, m_user_name, 2);
			return true;
		}
		//- Same as above.
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetUserNameInfo(byte[] user_name)
		{
			// Takes the stored form, the two hash bytes returned by GetUserNameInfo, not the name
			// itself. A source shorter than two bytes makes Array.Copy throw.
			Array.Copy(user_name, m_user_name, 2);
			return true;
		}
		//--------------------------------------------------------------
		// Verify that the user name stored in the license matches the 
		// user name of the person running the program.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		VerifyUserNameInfo(string user_name)
		{
			int retval;
			byte[] ua = m_utf8.GetBytes(user_name);
			byte[] output = m_sha.ComputeHash(ua);
			// The name is hashed the same way as in SetUserNameInfo(string), and only the two
			// stored bytes are compared.
			retval = (m_user_name[0] == output[0] && m_user_name[1] == output[1])?1:0;
			return (retval!=0);
		}
		//- Retrieve the user name hash.
		public System.Array
		GetUserNameInfo()
		{
			return m_user_name;
		}
		//--------------------------------------------------------------
		// Set the company name
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetCompanyName(string company_name)
		{
			byte[] ua = m_utf8.GetBytes(company_name);
			byte[] output = m_sha.ComputeHash(ua);
			Array.Copy(output, m_company_name, 2);

			return true;
		}
		//- Same as above.
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetCompanyName(byte[] company_name)
		{
			Array.Copy(company_name, m_company_name, 2);
			return true;
		}
		//--------------------------------------------------------------
		// Verify the company name.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		VerifyCompanyName(string company_name)
		{
			int retval;
			byte[] ua = m_utf8.GetBytes(company_name);
			byte[] output = m_sha.ComputeHash(ua);
			retval = (m_company_name[0] == output[0] && m_company_name[1] == output[1])?1:0;
			return (retval!=0);
		}
		//- Retrieve the company name hash.
		public System.Array
		GetCompanyName()
		{
			return m_company_name;
		}
		//--------------------------------------------------------------
		// Set the computer ID.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetComputerID(string computer_id)
		{
			byte[] ua = m_utf8.GetBytes(computer_id);
			byte[] output = m_sha.ComputeHash(ua);
			Array.Copy(output, m_computer_id, 2);
			return true;
		}
		//- Same as above but passed byte[].
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetComputerID(byte[] computer_id)
		{
			Array.Copy(computer_id, m_computer_id, 2);
			return true;
		}
		//--------------------------------------------------------------
		// Compute a string that can be used with SetComputerID(string)
		// that represents this computer's HD ID.
		//--------------------------------------------------------------
		static public string
		ComputeComputerHDID()
		{
			string retval = null;
			// The first three characters of the executable path give the drive root, for example
			// "C:\".
			uint rid = RENDALIN.FileUtils.GetDriveSerialNumber(Application.ExecutablePath.Substring(0, 3));
			// A zero serial means no ID is available. This returns null, and VerifyComputerHDID
			// then fails.
			if(rid != 0)
			{
				// The cast to int does not change the hex digits: 0x8000ABCD still prints as
				// "8000ABCD". Leading zeros are dropped, so 0x00ABCDEF gives "ABCDEF". Changing
				// this format changes every issued computer ID.
				string thestring = Convert.ToString((int)rid, 16).ToUpper();
				byte[] ua = m_utf8.GetBytes(thestring);
				byte[] output = m_sha.ComputeHash(ua);
				// The 32-byte digest is 52 Base32 characters, and only the first 8 (40 bits) are
				// kept.
				retval = RENDALIN.Base32Encoder.Encode(output, output.Length).Substring(0, 8);
			}
			return retval;
		}
		//--------------------------------------------------------------
		// Compute a string that can be used with SetComputerID(string)
		// that represents this computer's MAC ID.
		//--------------------------------------------------------------
		static public string
		ComputeComputerMACID(string mac_address)
		{
			string retval = null;
			// Null or empty input gives null rather than an ID.
			if(mac_address != null && mac_address.Length != 0)
			{
				byte[] ua = m_utf8.GetBytes(mac_address);
				byte[] output = m_sha.ComputeHash(ua);
				retval = RENDALIN.Base32Encoder.Encode(output, output.Length).Substring(0, 8);
			}
			return retval;
		}
		//--------------------------------------------------------------
		// Verify that the computer ID here is the same as the computer
		// one is running on.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		VerifyComputerID()
			//- Note this may call VerifyComputerHDID or ..MACID depending on which lock is 
			//- in use.
		{
			bool rb;
			// The flag comes from the key version (3 means MAC) or from SetLockToMACAddress.
			if(m_lock_to_mac_address)
			{
				rb = VerifyComputerMACID();
			}else{
				rb = VerifyComputerHDID();
			}
			return rb;
		}
		//--------------------------------------------------------------
		// Verify that the computer ID here is the same as the computer
		// one is running on.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		VerifyComputerHDID()
			//- The hard drive ID string is sha encoded and the first 2 bytes
			//- of that are compared with m_computer_id.
		{
			int retval;
			byte[] output = null;
			bool bretval = false;
			string thestring;

			thestring = ComputeComputerHDID();
			if(thestring != null)
			{
				byte[] ua = m_utf8.GetBytes(thestring);
				// The ID string is already a hash and is hashed again here, matching what
				// SetComputerID(string) stores when given ComputeComputerHDID output.
				output = m_sha.ComputeHash(ua);
				retval = (m_computer_id[0] == output[0] && m_computer_id[1] == output[1])?1:0;
				bretval = (retval!=0);
			}
			return bretval;
		}
		//- verify
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		VerifyComputerMACID()
			//- The MAC address ID string is sha encoded and the first 2 bytes
			//- of that are compared with m_computer_id.
		{
			int retval;
			byte[] output;
			bool bretval = false;
			string thestring;

			// With no MAC address set, the check always fails.
			if(m_mac_address != null)
			{
				thestring = ComputeComputerMACID(m_mac_address);
				byte[] ua = m_utf8.GetBytes(thestring);
				output = m_sha.ComputeHash(ua);
				retval = (m_computer_id[0] == output[0] && m_computer_id[1] == output[1])?1:0;

				bretval = (retval!=0);
			}
			return bretval;
		}
		//- Get the HDID hash.
		public System.Array
		GetComputerID()
		{
			return m_computer_id;
		}
		//--------------------------------------------------------------
		// Mac Address setting 
		//--------------------------------------------------------------
		public void SetMACAddress(string mac_address)
		{
			m_mac_address = mac_address;
		}
		//--------------------
		// Get mac address
		//--------------------
		public string GetMACAddress()
		{
			return m_mac_address;
		}
		//-------------------------
		// Set/Get lock to MAC
		//-------------------------
		public void SetLockToMACAddress([MarshalAs(UnmanagedType.U1)]bool m)
		{
			m_lock_to_mac_address = m;
		}
		//- Get
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetLockToMACAddress()
		{
			return m_lock_to_mac_address;
		}
		//--------------------------------------------------------------
		// Set/Get the key version
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetKeyVersion(byte b)
		{
			m_key_version = b;
			return true;
		}
		//- GET
		public byte GetKeyVersion()
		{
			return m_key_version;
		}
		//-----------------------------------
		// set/get WPA expiration
		//-----------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetWPAExpiryDate(DateTime d)
		{
			m_wpa_expiry_date = d;
			return true;
		}
		//- Get the Date.
		public System.DateTime GetWPAExpiryDate()
		{
			return m_wpa_expiry_date;
		}
		//- Return true/false expired
		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasWPAExpired()
		{
			DateTime t = DateTime.Now.Date;
			// On the expiry day itself, Now.Date (midnight) is not later than the expiry, so the
			// license counts as expired only from the next day.
			return DateTime.Compare(t, m_wpa_expiry_date) > 0;
		}
		//-----------------------------------
		// set/get FEATURE expiration
		//-----------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetFeaturesExpiryDate(DateTime d)
		{
			m_features_expiry_date = d;
			return true;
		}
		//- Get the Date.
		public System.DateTime GetFeaturesExpiryDate()
		{
			return m_features_expiry_date;
		}
		//- Return true/false expired
		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasFeaturesExpired()
		{
			DateTime t = DateTime.Now.Date;
			// Feature expiry is separate from the WPA expiry and uses the same day rule.
			return DateTime.Compare(t, m_features_expiry_date) > 0;
		}
	    //-----------------------------------------------------------------
	    // features     
	    //-----------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsFeatureDefaultTrue(WPA_LICENSE_FEATURES feature)
		{ 
			// Matches the two mapping values marked as enabled by default in WPALicenseManager.
			return (feature == WPA_LICENSE_FEATURES.Feature1 || feature == WPA_LICENSE_FEATURES.Feature2); 
		}

		//-----------------------------------------------------------------
		// This function computes the checksum of the whole license key.
		// This insures that a key is not reverse engineered using the 
		// native encryption scheme.
		//-----------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool
		ComputeCheckSum()
		{
			byte[] output;
			byte[] output_byte_array = ExportToByteArray();
			// Covers the same 13-byte range that VerifyByteArray checks, so it must run after
			// every field that feeds ExportToByteArray has been set.
			output = m_sha.ComputeHash(output_byte_array, 0, 13);
			m_check_sum = output[0];
			return true;
		}
		//- GET.
		public byte GetCheckSum()
		{
			return m_check_sum;
		}
		//-----------------------------------------------------------------
		// Setting and retrieving flags that determine the information that
		// the key is locking to.
		//-----------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool
		SetLockToUser([MarshalAs(UnmanagedType.U1)] bool b)
		{
			m_lock_to_user = b;
			return true;
		}
		//- GET
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		GetLockToUser()
		{
			return m_lock_to_user;
		}
		//- SET
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetLockToCompany([MarshalAs(UnmanagedType.U1)] bool b)
		{
			m_lock_to_company = b;
			return true;
		}
		//- GET
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		GetLockToCompany()
		{
			return m_lock_to_company;
		}
		//- SET
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetLockToComputer([MarshalAs(UnmanagedType.U1)] bool b)
		{
			m_lock_to_computer = b;
			return true;
		}
		//- GET
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		GetLockToComputer()
		{
			return m_lock_to_computer;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool 
		SetIsDemo([MarshalAs(UnmanagedType.U1)] bool b)
		{
			m_is_demo = b;
			return true;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool
		GetIsDemo()
		{
			return m_is_demo;
		}
	}
}
