namespace RENDALIN
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal partial class JanusUtils
	{
		public static Object m_copy_obj;
		public static System.Windows.Forms.DataObject m_data_obj;
		public static String m_data_str;

		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private JanusUtils()
		{
		}

		public static bool HandleCopyTableClick(Janus.Windows.GridEX.GridEX grd)
		{
			return(HandleCopyTableClick(grd, false));
		}

		public static System.Windows.Forms.DataObject GetDataObject()
		{
			return(m_data_obj);
		}

		public static void SetDataObjectToClipboard()
		{
			// Passing true keeps the data on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(m_copy_obj, true);
		}
	}
}
