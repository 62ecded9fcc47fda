/*
 * Keeps one writable registry key, opened from another key's path under the local machine hive, so
 * that key can later be exported as a string.
 */
using System;
using Microsoft.Win32;

namespace RENDALIN
{
    internal partial class RegistryHelper
    {
        protected static RegistryKey m_reg_key;

        private RegistryHelper()
        {
        }

        public static void Init(Microsoft.Win32.RegistryKey reg_key)
        {
            if(reg_key != null)
            {
                //  Remove the hive name from the start of the key path.
                int i = reg_key.Name.IndexOf("\\");
                if(i != -1)
                    m_reg_key = Registry.LocalMachine.OpenSubKey(reg_key.Name.Substring(i+1),true);
            }
        }

        public static string ExportToString()
        {
            string s = null;
            if(m_reg_key != null)
                s = ExportKeyToString(m_reg_key);
            return s;
        }
    }
}
