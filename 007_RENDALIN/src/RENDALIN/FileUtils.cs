/*
 * Static helpers that cannot be instantiated: one returns a fixed FlexCel template folder, the
 * other tests a MAC address against the keys of the table that GetMACAddresses returns.
 */
namespace RENDALIN
{
    using System.Security.Cryptography;
    using System.Management;
    using System.Collections;

    /// <summary>
    /// Summary description for FileUtils.
    /// </summary>
    internal partial class FileUtils
    {
        private FileUtils() {}

        public static string FindFlexCelTemplatePath()
        {
            // The path is a constant, and nothing here checks that the folder exists.
            string templates_path = "C:\\dev\\optimizer\\WCMBOptimizer1.0\\WPAReports\\FlxCelTemplates";

            return templates_path;
        }

        public static bool MACAddressExists(string mac_address)
        {
            Hashtable machine_macs;
            bool rv = false;

            // A null table is allowed and leaves the result false.
            machine_macs = GetMACAddresses();
            if (machine_macs != null)
            {
                // This is an exact key match, so the caller's address text must match the stored
                // key's format.
                rv = machine_macs.ContainsKey(mac_address);
            }

            return rv;
        }

    }
}
