// Stand-in for Pahvant.MSI, the Windows Installer query library: this machine has no Windows
// Installer database, so a component query finds nothing.
namespace Pahvant.MSI
{
	public static class Installer
	{
		/// <summary>
		/// Returns the key path of an installed component; empty, as when the product or
		/// component is not installed.
		/// </summary>
		public static string GetComponentPath(string productCode, string componentCode)
		{
			return "";
		}
	}
}
