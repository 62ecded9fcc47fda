/*
 * Static helpers on a class that cannot be instantiated: one builds a ReportTemplates path under
 * the startup folder, the other checks a MAC address.
 */
using System;
using System.Collections;
using System.Management;
using System.Windows.Forms;
namespace RENDALIN
{
	internal partial class FileUtils
	{
		private FileUtils()
		{
		}
		public static String FindFlexCelTemplatePath()
		{           
            return System.IO.Path.Combine(Application.StartupPath, "ReportTemplates");
        }
		
		public static bool MACAddressExists(String mac_address)
		{
			Hashtable mac_addresses = null;
			bool mac_ok = false;
			
			mac_addresses = GetMACAddresses();
			// A null table gives false; otherwise the string must match a key exactly.
			if (mac_addresses != null)
				mac_ok = mac_addresses.ContainsKey(mac_address);
			return mac_ok;
		}
	}
}
