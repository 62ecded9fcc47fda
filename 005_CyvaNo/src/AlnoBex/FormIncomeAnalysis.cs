/*
 * Routes activation events for the income view through a shared cash-flow analysis form: the
 * nested module control passes its activate and deactivate calls to the owning FormIncomeAnalysis,
 * which calls the cash-flow form's general handler first and then its income-specific step.
 */
using System.Windows.Forms;

namespace AlnoBex
{
public class FormIncomeAnalysis
	{
		public static BaseModuleFormIncomeAnalysis m_bm_form_income_analysis = null;

		protected static FormCashFlowAnalysis m_frm_cashflow_analysis = null;
		public FormIncomeAnalysis(FormCashFlowAnalysis form)
		{
			// Both fields are static, so each new instance replaces the form and module used by
			// every instance.
			m_frm_cashflow_analysis = form;
			m_bm_form_income_analysis = new BaseModuleFormIncomeAnalysis(this, form);
		}

		public virtual void OnFormActivate() 
		{
			m_frm_cashflow_analysis.OnFormActivate();
			m_frm_cashflow_analysis.ShowIncomeTab();
		}
		public virtual void OnFormDeActivate() 
		{
			m_frm_cashflow_analysis.OnFormDeActivate();
			m_frm_cashflow_analysis.IncomeDeActivate();
		}

		public class BaseModuleFormIncomeAnalysis : CyvaNo.BaseModuleControl
		{
			public FormIncomeAnalysis m_form_income_analysis = null;
			
			public BaseModuleFormIncomeAnalysis(FormIncomeAnalysis form, FormCashFlowAnalysis old_form):base(old_form)
			{
				m_form_income_analysis = form;
			}

			public override void OnFormActivate()
			{
				m_form_income_analysis.OnFormActivate();
			}
			public override void OnFormDeActivate()
			{
				m_form_income_analysis.OnFormDeActivate();
			}
		}
	}
}
