/*
 * Static helpers for a Janus GridEX grid and the clipboard, with static fields shared across
 * calls; the private constructor prevents instances.
 */
using System.Security.Cryptography;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;


namespace RENDALIN
{
	/// <summary>
	/// Summary description for JanusUtils.
	/// </summary>
	internal partial class JanusUtils
	{
		public static object m_copy_obj = null;
		public static System.Windows.Forms.DataObject m_data_obj= null;
		public static string m_data_str= null;

		private JanusUtils()
		{

		}
		/// <summary>
		/// Forwards to the two-argument overload with false.
		/// </summary>
		public static bool HandleCopyTableClick(Janus.Windows.GridEX.GridEX grd)
		{
			return HandleCopyTableClick(grd, false);
		}
		#region CopyTableToExcel
		public static DataObject GetDataObject()
		{
			return m_data_obj;
		}
		/// <summary>
		/// Passes true, so the data stays on the clipboard after the application exits; m_copy_obj
		/// must already be set.
		/// </summary>
		public static void SetDataObjectToClipboard()
		{
			Clipboard.SetDataObject(m_copy_obj,true);
		}
		#endregion
	}
}
