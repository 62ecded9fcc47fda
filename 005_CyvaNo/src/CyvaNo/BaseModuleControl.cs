/*
 * Base for module controls that each wrap a Form. Construction fixes the form's client size and
 * adds it to a static list that all instances share. Virtual hooks with empty bodies let
 * subclasses react to activation and report generation.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using WPAReports;

namespace CyvaNo
{
	public partial class BaseModuleControl
	{
		protected static ArrayList m_frm_collection = null;

		public BaseModuleControl(System.Windows.Forms.Form windows_form)
		{
			m_windows_form = windows_form;
			m_windows_form.ClientSize = new System.Drawing.Size(224, 208);
			// The list is created by the first construction, and every later form is appended to
			// it.
			if (m_frm_collection == null)
			{
				m_frm_collection = new ArrayList();
			}
			m_frm_collection.Add(m_windows_form);
		}

		public virtual void OnFormActivate()
		{
		}

		public virtual void OnFormDeActivate()
		{
		}
		

		/// <summary>
		/// Empty by default, so modules that do not override it add nothing to the report.
		/// </summary>
		public virtual void OnGenerateReport(WPAReportsBaseClass report_generator)
		{
		}

		public System.Windows.Forms.Form GetFormPointer()
		{
			return m_windows_form;
		}

		protected delegate void VoidDelegate();

		protected System.Windows.Forms.Form m_windows_form = null;
		protected VoidDelegate m_on_activate_delegate = null;
		protected VoidDelegate m_on_deactivate_delegate = null;

	}
}
