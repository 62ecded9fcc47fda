using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Text;
namespace RENDALIN
{
	internal partial class FileUtils
	{
		/// <summary>
		/// The MAC addresses of this computer's network adapters as "00:1A:2B:3C:4D:5E" keys, each
		/// with its adapter's description; null when no adapter has one.
		/// </summary>
		public static Hashtable GetMACAddresses()
		{
			Hashtable mac_addresses = new Hashtable();
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				byte[] bytes = adapter.GetPhysicalAddress().GetAddressBytes();
				if (bytes.Length == 0 || Array.TrueForAll(bytes, b => b == 0))
					continue;
				string mac_address = BitConverter.ToString(bytes).Replace('-', ':');
				if (!mac_addresses.ContainsKey(mac_address))
					mac_addresses.Add(mac_address, adapter.Description);
			}
			return (mac_addresses.Count == 0) ? null : mac_addresses;
		}

		/// <summary>
		/// The lowest of GetMACAddresses' keys, so the same adapter is chosen each time; null when there is none.
		/// </summary>
		public static String GetLowestMACAddress()
		{
			String lowest = null;
			Hashtable mac_addresses = GetMACAddresses();
			if (mac_addresses != null)
			{
				foreach (String mac_address in mac_addresses.Keys)
				{
					if (lowest == null || String.CompareOrdinal(mac_address, lowest) < 0)
						lowest = mac_address;
				}
			}
			return lowest;
		}

		/// <summary>
		/// The volume serial number of the drive whose root is given ("C:\"), or 0 when it cannot be read
		/// (as on a system without kernel32's GetVolumeInformation).
		/// </summary>
		public static unsafe uint GetDriveSerialNumber(String drive_root)
		{
			uint serial_number = 0, max_component_length = 0, file_system_flags = 0;
			try
			{
				if (!Module.GetVolumeInformation(drive_root, new StringBuilder(256), 256, &serial_number,
						&max_component_length, &file_system_flags, new StringBuilder(256), 256))
					serial_number = 0;
			}
			catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
			{
				serial_number = 0;
			}
			return serial_number;
		}
	}
}
