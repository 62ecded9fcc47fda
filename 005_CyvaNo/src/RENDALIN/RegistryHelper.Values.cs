using System;
using System.Text;
using Microsoft.Win32;

namespace RENDALIN
{
    internal partial class RegistryHelper
    {
        // The value as text, or def while no key is open or the value is absent.
        public static string GetValueAsString(string name, string def)
        {
            object value = null;
            if(m_reg_key != null)
                value = m_reg_key.GetValue(name);
            return (value == null) ? def : value.ToString();
        }

        // Writes the value under the key given to Init, or under its sub-key when one is named.
        // Nothing is written while no key is open.
        public static void SetValueAsString(string name, string value, string sub_key)
        {
            if(m_reg_key != null)
            {
                RegistryKey key = (sub_key == null) ? m_reg_key : m_reg_key.CreateSubKey(sub_key);
                key.SetValue(name, value);
            }
        }

        // The key's path, its values as name=value lines, then its sub-keys the same way.
        protected static string ExportKeyToString(RegistryKey key)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("[{0}]\r\n", key.Name);
            foreach(string name in key.GetValueNames())
                sb.AppendFormat("{0}={1}\r\n", name, key.GetValue(name));
            foreach(string sub_name in key.GetSubKeyNames())
            {
                using(RegistryKey sub_key = key.OpenSubKey(sub_name))
                    sb.Append(ExportKeyToString(sub_key));
            }
            return sb.ToString();
        }
    }
}
