namespace RENDALIN
{
	using System;
	using System.IO;
	
	internal partial class FileHistory
	{
		// Entries are the sub-keys "1" .. max of the history key, "1" the most recent; each holds its
		// path as the sub-key's default value.
		public static string GetRecentFile(int index, bool validate_file_location)
		{
			string file_name = null;
			if(m_reg_key != null)
			{
				using(Microsoft.Win32.RegistryKey entry = m_reg_key.OpenSubKey(index.ToString()))
				{
					if(entry != null)
						file_name = entry.GetValue("") as string;
				}
				// A file that has been moved or deleted reads as a missing entry.
				if(file_name != null && validate_file_location && !File.Exists(file_name))
					file_name = null;
			}
			return file_name;
		}
		
		// Puts the file first; the entries before it move down one place and the last falls off.
		public static void PushRecentFile(string file_name)
		{
			if(m_reg_key == null || file_name == null)
				return;
			
			int last = m_max_entries;
			for(int i = 1; i <= m_max_entries; ++i)
			{
				string entry = GetRecentFile(i, false);
				if(entry != null && String.Compare(entry, file_name, true) == 0)
				{
					last = i;
					break;
				}
			}
			for(int i = last; i > 1; --i)
			{
				string previous = GetRecentFile(i - 1, false);
				if(previous != null)
					m_reg_key.CreateSubKey(i.ToString()).SetValue("", previous);
			}
			if(m_max_entries >= 1)
				m_reg_key.CreateSubKey("1").SetValue("", file_name);
		}
		
		// Shortens a long path for a menu: the root, "...", and the file name with its folder.
		public static string AbbreviateFileName(string file_name)
		{
			const int max_length = 40;
			if(file_name == null || file_name.Length <= max_length)
				return file_name;
			
			string root = Path.GetPathRoot(file_name);
			string folder = Path.GetFileName(Path.GetDirectoryName(file_name));
			string name = Path.GetFileName(file_name);
			string tail = (folder == null || folder.Length == 0) ? name : Path.Combine(folder, name);
			return root + "..." + Path.DirectorySeparatorChar + tail;
		}
	}
}
