using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace AlnoBex
{
	//=======================================================================
	// The version 1 key: 13 bytes, then a reserved byte and the checksum.
	//   byte 0      high nibble: key version (2 = lock to hard disk, 3 = lock to MAC address);
	//               low nibble: lock to user (1), company (2), computer (4), demo (8)
	//   bytes 1-2   user name hash, 3-4 company name hash, 5-6 computer ID hash
	//   bytes 7-9   WPA expiry and features expiry, 12 bits each: months since January 2000;
	//               a date expires after the last day of its month
	//   bytes 10-12 bits 0-11: Feature1..Feature12 enabled; bits 12-23: the same features as demo
	//   byte 13     reserved (0), byte 14: first byte of SHA-256 over bytes 0-12
	//=======================================================================
	partial class WPALicenseInstance
	{
		static readonly DateTime m_month_zero = new DateTime(2000, 1, 1);

		public WPALicenseInstance()
		{
			if(m_sha == null)
			{
				m_sha = new SHA256Managed();
				m_utf8 = new UTF8Encoding();
				m_version1_features = new Hashtable();
				for(int i = 0; i < (int)WPA_LICENSE_FEATURES.Count; ++i)
					m_version1_features[(WPA_LICENSE_FEATURES)i] = ((WPA_LICENSE_FEATURES)i).ToString();
			}
			m_user_name = new byte[2];
			m_company_name = new byte[2];
			m_computer_id = new byte[2];
			m_feature_list = new BitArray(2 * (int)WPA_LICENSE_FEATURES.Count);
		}
		//--------------------------------------------------------------
		// The unlock code as typed: Base32 of the 3DES-encrypted key.
		// A code that does not decode or decrypt is not a licence.
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		public bool
		InitFromEncryptedString(string str)
		{
			byte[] output;
			try
			{
				output = new RENDALIN.TripleDESEncryption().Decrypt(RENDALIN.Base32Encoder.Decode(str));
			}
			catch(CryptographicException)
			{
				return false;
			}
			return InitFromByteArray(output);
		}
		//--------------------------------------------------------------
		// Reads the fields of a verified key (see the layout above).
		//--------------------------------------------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		bool
		ProcessVersion1Key(byte[] output)
		{
			m_key_version = (byte)(output[0] >> 4);
			m_lock_to_user = (output[0] & 1) != 0;
			m_lock_to_company = (output[0] & 2) != 0;
			m_lock_to_computer = (output[0] & 4) != 0;
			m_is_demo = (output[0] & 8) != 0;
			SetUserNameInfo(new byte[] { output[1], output[2] });
			SetCompanyName(new byte[] { output[3], output[4] });
			SetComputerID(new byte[] { output[5], output[6] });
			m_wpa_expiry_date = MonthToExpiryDate((output[7] << 4) | (output[8] >> 4));
			m_features_expiry_date = MonthToExpiryDate(((output[8] & 0x0F) << 8) | output[9]);
			int bits = output[10] | (output[11] << 8) | (output[12] << 16);
			for(int i = 0; i < m_feature_list.Length; ++i)
				m_feature_list[i] = ((bits >> i) & 1) != 0;
			m_check_sum = output[14];
			return true;
		}
		static DateTime MonthToExpiryDate(int months)
		{
			return m_month_zero.AddMonths(months + 1).AddDays(-1);
		}
		//--------------------------------------------------------------
		// The key's 15 bytes, the inverse of ProcessVersion1Key.
		//--------------------------------------------------------------
		public byte[]
		ExportToByteArray()
		{
			byte[] output = new byte[TOTAL_BYTES_WITH_CHECKSUM];
			output[0] = (byte)((m_key_version << 4) | (m_lock_to_user ? 1 : 0) | (m_lock_to_company ? 2 : 0)
				| (m_lock_to_computer ? 4 : 0) | (m_is_demo ? 8 : 0));
			Array.Copy(m_user_name, 0, output, 1, 2);
			Array.Copy(m_company_name, 0, output, 3, 2);
			Array.Copy(m_computer_id, 0, output, 5, 2);
			int wpa = ((m_wpa_expiry_date.Year - 2000) * 12 + m_wpa_expiry_date.Month - 1) & 0xFFF;
			int features = ((m_features_expiry_date.Year - 2000) * 12 + m_features_expiry_date.Month - 1) & 0xFFF;
			output[7] = (byte)(wpa >> 4);
			output[8] = (byte)(((wpa & 0x0F) << 4) | (features >> 8));
			output[9] = (byte)features;
			int bits = 0;
			for(int i = 0; i < m_feature_list.Length; ++i)
				bits |= (m_feature_list[i] ? 1 : 0) << i;
			output[10] = (byte)bits;
			output[11] = (byte)(bits >> 8);
			output[12] = (byte)(bits >> 16);
			output[14] = m_check_sum;
			return output;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetFeatureEnabled(WPA_LICENSE_FEATURES feature)
		{
			return m_feature_list[(int)feature];
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetFeatureIsDemo(WPA_LICENSE_FEATURES feature)
		{
			return m_feature_list[(int)WPA_LICENSE_FEATURES.Count + (int)feature];
		}
	}
}
