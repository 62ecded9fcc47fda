namespace RENDALIN
{
	using System;
	using Microsoft.Win32;
	
	internal partial class FileHistory
	{
		/// <summary>
		/// The constructor is private because all members are static.
		/// </summary>
		private FileHistory() {}

		public static void Init(RegistryKey reg_key, int max_entries)
		{
			if(reg_key != null)
			{
				//convert to Microsoft.Win32.Registry.RegistryKey readable format by removing Registry Hive name (e.g. remove 'HKEY_USERS\')
				int index = reg_key.Name.IndexOf(@"\");
				
				if(index != -1)
				{
					// The path is reopened under the same hive that reg_key came from,
					// and opened writable so extra entries can be deleted.
					m_reg_key = GetHive(reg_key.Name.Substring(0, index)).OpenSubKey(reg_key.Name.Substring(index+1), true);
					
					if(m_reg_key != null)
					{
						// The maximum is only set when the key opens; otherwise it stays 0.
						m_max_entries = max_entries;
						
						string[] recent_file_names = m_reg_key.GetSubKeyNames();
						int num_recent_files = recent_file_names.Length;
						
						// delete all history itesm greater than the maximum
						for(int i=num_recent_files-1; num_recent_files >= 1 && m_reg_key != null; --num_recent_files,--i)
						{
							// Subkey names must be integers; any other name makes Convert throw.
							// Entries numbered above the maximum are removed, walking from the
							// last name to the first.
							if(Convert.ToInt32(recent_file_names[i]) > m_max_entries)
								m_reg_key.DeleteSubKey(recent_file_names[i]);
						}
					}
				}
			}
		}
		
		public static string GetRecentFileAbbreviated(int index, bool validate_file_location)
		{
			string n_name = FileHistory.GetRecentFile(index, validate_file_location);
			return FileHistory.AbbreviateFileName(n_name);
		}
		
		public static int GetMaxEntries()
		{
			return m_max_entries;
		}

		private static RegistryKey GetHive(string name)
		{
			switch(name)
			{
				case "HKEY_CURRENT_USER": return Registry.CurrentUser;
				case "HKEY_USERS": return Registry.Users;
				case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
				case "HKEY_CURRENT_CONFIG": return Registry.CurrentConfig;
				default: return Registry.LocalMachine;
			}
		}

		private static Microsoft.Win32.RegistryKey m_reg_key;
		private static int m_max_entries;
	}
}
