using System;
using System.Data;
using CyvaNo;
using WPAReports;

namespace AlnoBex
{
	/// <summary>
	/// The "Generate Reports" step: the case title, client and author the portfolio analysis report
	/// carries, whether it includes the wealth and income analysis, and the button that builds it
	/// and opens it in the report viewer.
	/// </summary>
	public class FormRptPortfolioAnalysis : System.Windows.Forms.Form
	{
		public static BaseModuleFormRptPortfolioAnalysis m_bm_form_rpt_portfolio_analysis = null;

		private System.Windows.Forms.Label m_lbl_casetitle;
		private System.Windows.Forms.Label m_lbl_clientname;
		private System.Windows.Forms.Label m_lbl_authorname;
		private System.Windows.Forms.TextBox m_txt_casetitle;
		private System.Windows.Forms.TextBox m_txt_clientname;
		private System.Windows.Forms.TextBox m_txt_authorname;
		private System.Windows.Forms.CheckBox m_chk_include_wealthincome;
		private Janus.Windows.EditControls.UIButton m_btn_generate;

		public FormRptPortfolioAnalysis()
		{
			InitializeComponent();
			// This static field is overwritten by each new instance, so it refers to the most
			// recently constructed form.
			m_bm_form_rpt_portfolio_analysis = new BaseModuleFormRptPortfolioAnalysis(this);
		}

		private void InitializeComponent()
		{
			m_lbl_casetitle = new System.Windows.Forms.Label();
			m_lbl_clientname = new System.Windows.Forms.Label();
			m_lbl_authorname = new System.Windows.Forms.Label();
			m_txt_casetitle = new System.Windows.Forms.TextBox();
			m_txt_clientname = new System.Windows.Forms.TextBox();
			m_txt_authorname = new System.Windows.Forms.TextBox();
			m_chk_include_wealthincome = new System.Windows.Forms.CheckBox();
			m_btn_generate = new Janus.Windows.EditControls.UIButton();
			SuspendLayout();
			m_lbl_casetitle.Location = new System.Drawing.Point(16, 19);
			m_lbl_casetitle.Size = new System.Drawing.Size(96, 16);
			m_lbl_casetitle.Text = "Case title:";
			m_txt_casetitle.Location = new System.Drawing.Point(120, 16);
			m_txt_casetitle.Size = new System.Drawing.Size(280, 20);
			m_lbl_clientname.Location = new System.Drawing.Point(16, 47);
			m_lbl_clientname.Size = new System.Drawing.Size(96, 16);
			m_lbl_clientname.Text = "Client name:";
			m_txt_clientname.Location = new System.Drawing.Point(120, 44);
			m_txt_clientname.Size = new System.Drawing.Size(280, 20);
			m_lbl_authorname.Location = new System.Drawing.Point(16, 75);
			m_lbl_authorname.Size = new System.Drawing.Size(96, 16);
			m_lbl_authorname.Text = "Author name:";
			m_txt_authorname.Location = new System.Drawing.Point(120, 72);
			m_txt_authorname.Size = new System.Drawing.Size(280, 20);
			m_chk_include_wealthincome.Location = new System.Drawing.Point(120, 100);
			m_chk_include_wealthincome.Size = new System.Drawing.Size(280, 20);
			m_chk_include_wealthincome.Text = "Include the wealth and income analysis";
			m_btn_generate.Location = new System.Drawing.Point(120, 132);
			m_btn_generate.Size = new System.Drawing.Size(120, 24);
			m_btn_generate.Text = "Generate Report";
			m_btn_generate.Click += new EventHandler(OnGenerateClick);
			Controls.Add(m_lbl_casetitle);
			Controls.Add(m_txt_casetitle);
			Controls.Add(m_lbl_clientname);
			Controls.Add(m_txt_clientname);
			Controls.Add(m_lbl_authorname);
			Controls.Add(m_txt_authorname);
			Controls.Add(m_chk_include_wealthincome);
			Controls.Add(m_btn_generate);
			Name = "FormRptPortfolioAnalysis";
			Text = "Generate Reports";
			ResumeLayout(false);
		}

		/// <summary>
		/// The wealth and income analysis can be asked for only with a licence that offers it, as
		/// the report builder includes it only then.
		/// </summary>
		public void OnFormActivate()
		{
			string s;
			m_txt_casetitle.Text = (s = HelperPRA.Instance().GetCaseTitle()) != null ? s : "";
			m_txt_clientname.Text = (s = HelperPRA.Instance().GetClientName()) != null ? s : "";
			m_txt_authorname.Text = (s = HelperPRA.Instance().GetAuthorName()) != null ? s : "";
			m_chk_include_wealthincome.Checked = HelperPRA.Instance().GetIncludeWealthAndIncomeAnalysisInReport();
			m_chk_include_wealthincome.Enabled = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.WEALTH_AND_INCOME_ANALYSIS)
				|| WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER);
		}

		public void OnFormDeActivate()
		{
			SaveParametersToDocument();
		}

		protected void SaveParametersToDocument()
		{
			HelperPRA.Instance().SetReportsParameters(m_txt_casetitle.Text, m_txt_clientname.Text, m_txt_authorname.Text, m_chk_include_wealthincome.Checked);
		}

		/// <summary>
		/// The steps whose data the report reads are told to bring their state up to date before the
		/// report is built; the cash-flow steps only when the wealth and income analysis is included.
		/// </summary>
		protected void DoOnGenerateClick()
		{
			SaveParametersToDocument();

			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES);
			if (m_chk_include_wealthincome.Checked)
			{
				FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP);
				FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
			}

			// No viewer is opened when the builder returns null.
			WPAReports.WPAReportsBaseClass rpt = new WPAReportBuilder().GenPRAReport();
			if (rpt != null)
			{
				CynoVan.FormFlexCelReportViewer frm_flex_report_viewer = new CynoVan.FormFlexCelReportViewer(rpt.GetReportOutputPath());
				frm_flex_report_viewer.SetCaseTitle(m_txt_casetitle.Text);
				frm_flex_report_viewer.Show();
				frm_flex_report_viewer.UpdateZoom(100);
			}
		}

		private void OnGenerateClick(object sender, EventArgs e)
		{
			DoOnGenerateClick();
		}

		/// <summary>
		/// The sections the report builder sends to this step. The risk budgets are the asset risk
		/// step's; the others get their figures here.
		/// </summary>
		public void DoOnGenerateReport(WPAReportsBaseClass rpt)
		{
			if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.PRA_RISK_BUDGETS)
				FormFlowControlManager.Instance().GenerateReport(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, rpt);
			else
				rpt.SetOnDataInitializeHandler(new WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler));
		}

		static readonly PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] Portfolios = {
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1,
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal };

		/// <summary>
		/// The introduction names the case, client and author; the efficient portfolios introduction
		/// the objective; the efficient portfolios give the weights of the current, benchmark and
		/// optimal portfolios ("tbl", a column each) and their expected return and risk ("tbl2") as
		/// the portfolio analysis step shows them; the exposure to loss gives each portfolio's value
		/// at risk and probability of loss at the end of and within the horizon, as the portfolio
		/// risk step computes them at its settings.
		/// </summary>
		protected unsafe void OnReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			rpt.SetFieldValue("Case Title", HelperPRA.Instance().GetCaseTitle());
			rpt.SetFieldValue("Client Name", HelperPRA.Instance().GetClientName());
			rpt.SetFieldValue("Author Name", HelperPRA.Instance().GetAuthorName());
			rpt.SetFieldValue("ObjectiveFunction", HelperOptimization.Instance().ConvertOptimizationTypeToDisplayString(HelperOptimization.Instance().GetOptimizationType()));
			double horizon = HelperPortfolioLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument();
			double value = HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioValueFromDocument();
			double confidence = HelperPortfolioLevelRiskAnalysis.Instance().GetVaRThresholdFromDocument();
			double loss = HelperPortfolioLevelRiskAnalysis.Instance().GetAbsLossThresholdFromDocument();
			rpt.SetFieldValue("Horizon", horizon);
			rpt.SetFieldValue("PortfolioValue", value);
			rpt.SetFieldValue("Confidence", confidence);
			rpt.SetFieldValue("LossThreshold", loss);

			string[] names = DocumentNavigation.GetInstrumentNames();
			DataTable weights = new DataTable("tbl");
			weights.Columns.Add("NAME");
			foreach (string name in names)
				weights.Rows.Add(name);
			DataTable portfolios = new DataTable("tbl2");
			portfolios.Columns.Add("NAME");
			portfolios.Columns.Add("RETURN", typeof(double));
			portfolios.Columns.Add("RISK", typeof(double));
			DataTable exposure = new DataTable("tbl");
			exposure.Columns.Add("NAME");
			foreach (string column in new string[] { "VAR", "VAR_WITHIN", "POL", "POL_WITHIN" })
				exposure.Columns.Add(column, typeof(double));
			mwArray* matrix = mwCommon.CreatePointer();
			foreach (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio in Portfolios)
			{
				HelperPortfolioAnalysis.PortfolioAnalytics analytics = new HelperPortfolioAnalysis.PortfolioAnalytics();
				double[] w = HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(matrix, portfolio, 0) ? HelperPortfolioAnalysis.ReadVector(matrix) : null;
				if (w == null || !HelperPortfolioAnalysis.Instance().GetPortfolioAnalytics(&analytics, portfolio, 0))
					continue;
				string name = HelperCustomReportConfig.Instance().GetPortfolioNameFromEnumType(portfolio, 0);
				weights.Columns.Add(portfolio.ToString().ToUpper(), typeof(double));
				for (int i = 0; i < names.Length && i < w.Length; i++)
					weights.Rows[i][weights.Columns.Count - 1] = w[i];
				portfolios.Rows.Add(name, analytics.m_return, analytics.m_risk);
				exposure.Rows.Add(name,
					value * HelperPortfolioLevelRiskAnalysis.NormalVaR(analytics.m_return, analytics.m_risk, horizon, confidence),
					value * HelperPortfolioLevelRiskAnalysis.ContinuousVaR(analytics.m_return, analytics.m_risk, horizon, confidence),
					HelperPortfolioLevelRiskAnalysis.NormalPOL(analytics.m_return, analytics.m_risk, horizon, loss),
					HelperPortfolioLevelRiskAnalysis.ContinuousPOL(analytics.m_return, analytics.m_risk, horizon, loss));
			}
			Library.NativeMethods.ref_count_obj_release(matrix->m_pr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)matrix);
			rpt.AddDataTable("tbl", rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.PRA_EXPOSURE_TO_LOSS ? exposure : weights);
			rpt.AddDataTable("tbl2", portfolios);
		}

		// this class is provided to scope the events
		public class BaseModuleFormRptPortfolioAnalysis : BaseModuleControl
		{
			public FormRptPortfolioAnalysis m_form_rpt_portfolio_analysis;

			public BaseModuleFormRptPortfolioAnalysis(FormRptPortfolioAnalysis form) : base(form)
			{
				m_form_rpt_portfolio_analysis = form;
			}

			public override void OnFormActivate()
			{
				m_form_rpt_portfolio_analysis.OnFormActivate();
			}

			public override void OnFormDeActivate()
			{
				m_form_rpt_portfolio_analysis.OnFormDeActivate();
			}

			public override void OnGenerateReport(WPAReportsBaseClass rpt)
			{
				m_form_rpt_portfolio_analysis.DoOnGenerateReport(rpt);
			}
		}
	}
}
