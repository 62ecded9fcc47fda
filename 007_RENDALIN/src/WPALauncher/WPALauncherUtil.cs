/*
 * Checks whether specific MATLAB Compiler Runtime versions are installed by reading their Windows
 * uninstall entries under HKLM. Each method opens the uninstall key for one product code and
 * compares DisplayVersion with an exact version string. On a match it resolves an install folder:
 * the 7.1 check asks Installer for the component's file path and takes that file's directory,
 * while the 7.6 check reads InstallLocation. Only the 7.1 check uses the two static code fields.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Pahvant.MSI;

namespace WPALauncher
{
	/// <summary>
	/// Summary description for WPALauncherUtil.
	/// </summary>
	internal class WPALauncherUtil
	{
        /// <summary>
        /// These are the MSI product and component codes that the 7.1 check passes both to the
        /// registry lookup and to Installer.GetComponentPath.
        /// </summary>
        public static string m_mcr_product_code = "{6F96D3F2-E938-4275-82C0-F89125B3C62D}";
        public static string m_mcr_component_code = "{75F4C557-087A-E463-65A2-E0B83BEC97D2}";

        private WPALauncherUtil()
        {
        }

        /*
         * Sees if MATLAB Compiler Runtime (MCR) version 7.1 is installed.
         * 
         */
        public static string DetectIfMatlabRuntime71Present()
        {
            RegistryKey the_key = Registry.LocalMachine;
            string version_string = null;

            // OpenSubKey returns null when no uninstall entry exists for the product, which leaves
            // version_string null.
            the_key = the_key.OpenSubKey(String.Format(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\{0}", m_mcr_product_code));
            if (the_key != null)
            {
                version_string = the_key.GetValue("DisplayVersion").ToString();
            }
            // Only the exact text "7.1" passes, so a value such as "7.10" does not.
            if (version_string != null && version_string.CompareTo("7.1") == 0)
            {
                string info_string = Installer.GetComponentPath(m_mcr_product_code, m_mcr_component_code);
                // The empty-path check keeps an empty string from reaching the FileInfo
                // constructor.
                if (info_string.Length > 0)
                {
                    FileInfo fi = new FileInfo(info_string);
                    if (fi.Exists)
                    {
                        // For example, a component file at C:\MCR\v71\bin\x.dll yields
                        // C:\MCR\v71\bin.
                        version_string = fi.DirectoryName;
                    }
                }
            }

            return version_string;
        }


        /*
         * Sees if MATLAB Compiler Runtime (MCR) version 7.6 is installed.
         * 
         */
        public static string DetectIfMatlabRuntime76Present()
        {
            RegistryKey the_key = Registry.LocalMachine;
            string version_string = null;

            // The product code is written inline here rather than taken from a field.
            the_key = the_key.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\{C04BADDA-A8E5-4460-8385-88F2A9E2A305}");
            if (the_key != null)
            {
                version_string = the_key.GetValue("DisplayVersion").ToString();
                if (version_string.CompareTo("7.6") == 0)
                {
                    // The "as" cast yields null when InstallLocation is missing or is not a
                    // string.
                    version_string = the_key.GetValue("InstallLocation") as string;
                }
                else
                {
                    version_string = null;
                }
            }

            return version_string;
        }

    }
}
