/*
 * Shows and edits the instruments' annual risks and correlations for the active risk estimation
 * type. Activation recalculates dirty estimates and then repopulates the controls and both tables
 * from HelperRisk. Control events write parameters back and recalculate, and typed risks are
 * stored for the view types. m_loading is raised while the form is being filled, so the change
 * events that filling fires do not feed back into HelperRisk.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using RENDALIN;
using WPAReports;

namespace CyvaNo
{
	/// <summary>
	/// The risk estimation step: the choice of RISK_ESTIMATION_TYPES and its parameters, the
	/// instruments' annual risks (standard deviations) and their correlations. Views and
	/// PreTaxViews risks are typed into the risk column and keep the historical correlations.
	/// The estimates are stored through HelperRisk and HelperCorrelation.
	/// </summary>
	public class FormRiskEstimation : Form
	{
		/// <summary>
		/// Forwards the module's activation and report events to the form it was built with.
		/// </summary>
		public class BaseModuleFormRiskEstimation : BaseModuleControl
		{
			public FormRiskEstimation m_form_risk_estimation;

			public BaseModuleFormRiskEstimation(FormRiskEstimation form) : base(form)
			{
				m_form_risk_estimation = form;
			}

			/// <summary>
			/// Deactivation does nothing, so the tables keep their last contents until the next
			/// activation.
			/// </summary>
			public override void OnFormActivate() { m_form_risk_estimation.DoOnActivate(); }
			public override void OnFormDeActivate() { }
			public override void OnGenerateReport(WPAReportsBaseClass rpt) { m_form_risk_estimation.DoOnGenerateReport(rpt); }
		}

		/// <summary>
		/// Columns of the risk table and grid.
		/// </summary>
		public enum COLUMNS
		{
			/// <summary>
			/// The ordinals match the order in which the risk table's columns are added, so rows
			/// can be indexed by (int)COLUMNS.
			/// </summary>
			NAME = 0,
			RISK = 1,
			AFTER_TAX = 2,
			/// <summary>
			/// COUNT is not a column of the table.
			/// </summary>
			COUNT = 3
		}

		/// <summary>
		/// Reassigned by every constructor call, so it refers to the most recently built form.
		/// </summary>
		static public BaseModuleFormRiskEstimation m_bm_form_risk_estimation = null;

		private ComboBox m_cbx_risk_type;
		private NumericUpDown m_nmr_decay_factor;
		private NumericUpDown m_nmr_outlier_threshold;
		private NumericUpDown m_nmr_outlier_forecast;
		private ComboBox m_cbx_threshold_instrument;
		private ComboBox m_cbx_threshold_operator;
		private NumericUpDown m_nmr_threshold_value;
		private CheckBox m_chk_mle;
		private GridEX m_grd_risk;
		private GridEX m_grd_correlation;
		private DataSet m_dts_risk;
		private DataTable m_tbl_risk;
		private DataTable m_tbl_correlation;
		/// <summary>
		/// True while RepopulateForm sets control values; every handler returns early when it is
		/// set.
		/// </summary>
		private bool m_loading = false;

		public FormRiskEstimation()
		{
			InitializeComponent();
			m_bm_form_risk_estimation = new BaseModuleFormRiskEstimation(this);
		}

		private void InitializeComponent()
		{
			m_dts_risk = new DataSet("RiskEstimation");
			m_tbl_risk = new DataTable("Risk");
			m_tbl_risk.Columns.Add(COLUMNS.NAME.ToString(), typeof(string));
			m_tbl_risk.Columns.Add(COLUMNS.RISK.ToString(), typeof(double));
			m_tbl_risk.Columns.Add(COLUMNS.AFTER_TAX.ToString(), typeof(double));
			m_tbl_correlation = new DataTable("Correlation");
			m_dts_risk.Tables.Add(m_tbl_risk);
			m_dts_risk.Tables.Add(m_tbl_correlation);

			Panel top = new Panel();
			top.Dock = DockStyle.Top;
			top.Height = 110;
			m_cbx_risk_type = new ComboBox();
			m_cbx_risk_type.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cbx_risk_type.Bounds = new Rectangle(110, 8, 150, 21);
			for (int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
				m_cbx_risk_type.Items.Add(((RISK_ESTIMATION_TYPES)i).ToString());
			m_cbx_risk_type.SelectedIndexChanged += new EventHandler(OnRiskTypeChanged);
			m_chk_mle = new CheckBox();
			m_chk_mle.Text = "Fill in missing data";
			m_chk_mle.Bounds = new Rectangle(280, 8, 160, 20);
			m_chk_mle.CheckedChanged += new EventHandler(OnParametersChanged);
			m_nmr_decay_factor = NewNumeric(110, 36, 0, 1, 0.94M);
			m_nmr_outlier_threshold = NewNumeric(110, 60, 0.01M, 0.99M, 0.75M);
			m_nmr_outlier_forecast = NewNumeric(110, 84, 0, 1, 0.5M);
			m_cbx_threshold_instrument = new ComboBox();
			m_cbx_threshold_instrument.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cbx_threshold_instrument.Bounds = new Rectangle(400, 36, 150, 21);
			m_cbx_threshold_instrument.SelectedIndexChanged += new EventHandler(OnParametersChanged);
			m_cbx_threshold_operator = new ComboBox();
			m_cbx_threshold_operator.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cbx_threshold_operator.Bounds = new Rectangle(400, 60, 60, 21);
			m_cbx_threshold_operator.Items.AddRange(new object[] { "<", "<=", ">", ">=" });
			m_cbx_threshold_operator.SelectedIndexChanged += new EventHandler(OnParametersChanged);
			m_nmr_threshold_value = NewNumeric(400, 84, -1, 1, 0);
			top.Controls.AddRange(new Control[] { NewLabel("Risk estimation", 8, 8), m_cbx_risk_type, m_chk_mle,
				NewLabel("Decay factor", 8, 36), m_nmr_decay_factor, NewLabel("Outlier quantile", 8, 60), m_nmr_outlier_threshold,
				NewLabel("Outlier probability", 8, 84), m_nmr_outlier_forecast, NewLabel("Threshold instrument", 290, 36), m_cbx_threshold_instrument,
				NewLabel("Threshold", 290, 60), m_cbx_threshold_operator, NewLabel("Threshold return", 290, 84), m_nmr_threshold_value });

			m_grd_risk = new GridEX();
			m_grd_risk.Dock = DockStyle.Left;
			m_grd_risk.Width = 300;
			m_grd_risk.CellUpdated += new ColumnActionEventHandler(OnRiskCellUpdated);
			m_grd_correlation = new GridEX();
			m_grd_correlation.Dock = DockStyle.Fill;
			m_grd_correlation.EditMode = EditMode.EditOff;

			Controls.Add(m_grd_correlation);
			Controls.Add(m_grd_risk);
			Controls.Add(top);
			// Bound once the grid is on the form, whose binding context generates its columns.
			m_grd_risk.DataSource = m_tbl_risk;
			m_grd_risk.RetrieveStructure();
			ClientSize = new Size(800, 520);
			Text = "Risk Estimation";
		}

		/// <summary>
		/// Each box shows 4 decimals, steps by 0.01 and sends any change to OnParametersChanged.
		/// </summary>
		private NumericUpDown NewNumeric(int left, int top, decimal minimum, decimal maximum, decimal value)
		{
			NumericUpDown numeric = new NumericUpDown();
			numeric.Bounds = new Rectangle(left, top, 80, 20);
			numeric.DecimalPlaces = 4;
			numeric.Increment = 0.01M;
			numeric.Minimum = minimum;
			numeric.Maximum = maximum;
			numeric.Value = value;
			numeric.ValueChanged += new EventHandler(OnParametersChanged);
			return numeric;
		}

		private static Label NewLabel(string text, int left, int top)
		{
			Label label = new Label();
			label.Text = text;
			label.Bounds = new Rectangle(left, top, 100, 20);
			return label;
		}

		/// <summary>
		/// Dirty estimates (the returns, dates or instruments changed) are estimated again for every
		/// type that is estimated, unless the case's estimates are read-only. Without an active type
		/// Historical becomes the active one.
		/// </summary>
		protected void DoOnActivate()
		{
			// When estimations are read-only the dirty flag is not cleared, so recalculation
			// happens on a later activation that allows it.
			if (BinaryDocumentMirror.Instance().GetRiskEstimatesDirty() && !BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
			{
				for (int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
				{
					if (IsEstimated((RISK_ESTIMATION_TYPES)i))
						HelperRisk.Instance().CalculateRiskEstimates((RISK_ESTIMATION_TYPES)i);
				}
				BinaryDocumentMirror.Instance().SetRiskEstimatesDirty(false);
			}
			// Only a None type is replaced; an existing active type just has its matrix refreshed.
			if (HelperRisk.Instance().GetActiveRiskEstimationType() == RISK_ESTIMATION_TYPES.None)
				HelperRisk.Instance().SetActiveRiskEstimationType(RISK_ESTIMATION_TYPES.Historical);
			else
				HelperRisk.Instance().RefreshActiveRiskMatrix();
			RepopulateForm();
		}

		/// <summary>
		/// None also counts as estimated here, so callers that must exclude it test for None
		/// separately.
		/// </summary>
		private static bool IsEstimated(RISK_ESTIMATION_TYPES type)
		{
			return type != RISK_ESTIMATION_TYPES.Views && type != RISK_ESTIMATION_TYPES.PreTaxViews;
		}

		/// <summary>
		/// Fills the controls from HelperRisk's parameters and the tables from the active type's
		/// risks and correlations.
		/// </summary>
		protected unsafe void RepopulateForm()
		{
			m_loading = true;
			HelperRisk helper = HelperRisk.Instance();
			RISK_ESTIMATION_TYPES type = helper.GetActiveRiskEstimationType();
			int n = DocumentNavigation.GetNumInstruments();
			// The combo was filled in enum order from 0, so the enum value is also the item index.
			m_cbx_risk_type.SelectedIndex = (type == RISK_ESTIMATION_TYPES.None) ? -1 : (int)type;
			m_chk_mle.Checked = helper.m_is_risk_mle_checked;
			// Clamp keeps stored values inside the box's range; assigning Value outside Minimum
			// and Maximum throws.
			m_nmr_decay_factor.Value = Clamp(m_nmr_decay_factor, helper.m_decay_factor);
			m_nmr_outlier_threshold.Value = Clamp(m_nmr_outlier_threshold, helper.m_outlier_threshold);
			m_nmr_outlier_forecast.Value = Clamp(m_nmr_outlier_forecast, helper.m_outlier_forecast);
			m_nmr_threshold_value.Value = Clamp(m_nmr_threshold_value, helper.m_threshold_value);
			m_cbx_threshold_operator.SelectedItem = helper.m_threshold_operator;

			string[] names = new string[n];
			m_cbx_threshold_instrument.Items.Clear();
			for (int i = 0; i < n; i++)
			{
				names[i] = HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1));
				m_cbx_threshold_instrument.Items.Add(names[i]);
			}
			// The stored index is 1-based and the combo is 0-based: an index of 3 selects item 2.
			// An index outside 1..n leaves nothing selected.
			if (helper.m_threshold_index >= 1 && helper.m_threshold_index <= n)
				m_cbx_threshold_instrument.SelectedIndex = helper.m_threshold_index - 1;

			// The arrays start empty and are filled by the helper; their values are read out
			// before they are released.
			mwArray risk = new mwArray(), correlation = new mwArray();
			risk.m_pr = Library.NativeMethods.mclGetEmptyArray();
			correlation.m_pr = Library.NativeMethods.mclGetEmptyArray();
			helper.GetPreTaxRiskAndCorrelation(&risk, &correlation, type);
			double[] risks = HelperReturns.ReadValues(&risk);
			double[] correlations = HelperReturns.ReadValues(&correlation);
			Library.NativeMethods.ref_count_obj_release(risk.m_pr);
			Library.NativeMethods.ref_count_obj_release(correlation.m_pr);
			// With a tax rate of 0.3, a risk of 0.2 shows 0.14 after tax.
			double after_tax = 1 - HelperRisk.GetIncomeTaxRate();

			m_tbl_risk.Rows.Clear();
			for (int i = 0; i < n; i++)
			{
				DataRow row = m_tbl_risk.NewRow();
				row[(int)COLUMNS.NAME] = names[i];
				// If fewer risks than instruments come back, the remaining rows keep only their
				// names.
				if (i < risks.Length)
				{
					row[(int)COLUMNS.RISK] = risks[i];
					row[(int)COLUMNS.AFTER_TAX] = risks[i] * after_tax;
				}
				m_tbl_risk.Rows.Add(row);
			}
			m_tbl_correlation.Rows.Clear();
			// Columns are rebuilt each time because the number of instruments can change between
			// activations.
			m_tbl_correlation.Columns.Clear();
			m_tbl_correlation.Columns.Add(COLUMNS.NAME.ToString(), typeof(string));
			for (int j = 0; j < n; j++)
				m_tbl_correlation.Columns.Add(HelperCorrelation.Instance().ConvertInstrumentIndexToAlpha(j + 1), typeof(double));
			for (int i = 0; i < n; i++)
			{
				DataRow row = m_tbl_correlation.NewRow();
				row[0] = HelperCorrelation.Instance().ConvertInstrumentNameToAlphaLegend(names[i], i + 1);
				// The values are column-major, so element (i, j) sits at j*n+i; with n = 3, row 1
				// column 2 is index 7. If the count is not n*n, the cells stay empty.
				for (int j = 0; j < n && correlations.Length == n * n; j++)
					row[j + 1] = correlations[j * n + i];
				m_tbl_correlation.Rows.Add(row);
			}
			// Clearing the source first makes the grid take up the rebuilt columns when
			// RetrieveStructure runs.
			m_grd_correlation.DataSource = null;
			m_grd_correlation.DataSource = m_tbl_correlation;
			m_grd_correlation.RetrieveStructure();
			m_grd_risk.Refetch();
			// The risk column can be edited only for the view types, and only while estimations
			// are not read-only.
			if (m_grd_risk.RootTable.Columns.Count > (int)COLUMNS.RISK)
				m_grd_risk.RootTable.Columns[(int)COLUMNS.RISK].EditType = IsEstimated(type) || BinaryDocumentMirror.Instance().IsEstimationsReadOnly() ? EditType.NoEdit : EditType.TextBox;
			m_loading = false;
		}

		/// <summary>
		/// Example: a decay factor of 1.2 on a 0..1 box becomes 1.
		/// </summary>
		private static decimal Clamp(NumericUpDown numeric, double value)
		{
			return Math.Min(numeric.Maximum, Math.Max(numeric.Minimum, (decimal)value));
		}

		private void OnRiskTypeChanged(object sender, EventArgs e)
		{
			if (m_loading || m_cbx_risk_type.SelectedIndex < 0)
				return;
			RISK_ESTIMATION_TYPES type = (RISK_ESTIMATION_TYPES)m_cbx_risk_type.SelectedIndex;
			mwArray risk = new mwArray();
			risk.m_pr = Library.NativeMethods.mclGetEmptyArray();
			bool has_risk;
			// GetRisk is used only to learn whether estimates exist; the array it fills is
			// released right away.
			unsafe { has_risk = HelperRisk.Instance().GetRisk(type, &risk); }
			Library.NativeMethods.ref_count_obj_release(risk.m_pr);
			// An estimated type with no stored risks is calculated once before it becomes active.
			if (!has_risk && IsEstimated(type) && !BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
				HelperRisk.Instance().CalculateRiskEstimates(type);
			HelperRisk.Instance().SetActiveRiskEstimationType(type);
			RepopulateForm();
		}

		private void OnParametersChanged(object sender, EventArgs e)
		{
			if (m_loading || BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
				return;
			HelperRisk helper = HelperRisk.Instance();
			helper.m_is_risk_mle_checked = m_chk_mle.Checked;
			helper.m_decay_factor = (double)m_nmr_decay_factor.Value;
			helper.m_outlier_threshold = (double)m_nmr_outlier_threshold.Value;
			helper.m_outlier_forecast = (double)m_nmr_outlier_forecast.Value;
			// With no instrument selected, SelectedIndex -1 is stored as index 0.
			helper.m_threshold_index = m_cbx_threshold_instrument.SelectedIndex + 1;
			helper.m_threshold_operator = (m_cbx_threshold_operator.SelectedItem == null) ? "<" : m_cbx_threshold_operator.SelectedItem.ToString();
			helper.m_threshold_value = (double)m_nmr_threshold_value.Value;
			RISK_ESTIMATION_TYPES type = helper.GetActiveRiskEstimationType();
			// A false result from CalculateRiskEstimates is logged and the form is still
			// repopulated.
			if (type != RISK_ESTIMATION_TYPES.None && IsEstimated(type) && !helper.CalculateRiskEstimates(type))
				MessageLogger.LogMessage("Too few dates to estimate " + type + " risk", true);
			RepopulateForm();
		}

		/// <summary>
		/// Typed risks of Views (or PreTaxViews) are stored with the historical correlations; a
		/// blank or non-numeric cell leaves the instrument's historical risk.
		/// </summary>
		private unsafe void OnRiskCellUpdated(object sender, ColumnActionEventArgs e)
		{
			RISK_ESTIMATION_TYPES type = HelperRisk.Instance().GetActiveRiskEstimationType();
			if (m_loading || IsEstimated(type) || type == RISK_ESTIMATION_TYPES.None)
				return;
			// Commits the grid's pending edit to m_tbl_risk before its rows are read.
			m_grd_risk.UpdateData();
			mwArray risk = new mwArray(), correlation = new mwArray();
			risk.m_pr = Library.NativeMethods.mclGetEmptyArray();
			correlation.m_pr = Library.NativeMethods.mclGetEmptyArray();
			HelperRisk.Instance().GetPreTaxRiskAndCorrelation(&risk, &correlation, RISK_ESTIMATION_TYPES.Historical);
			double[] historical = HelperReturns.ReadValues(&risk);
			double[] values = HelperReturns.ReadValues(&correlation);
			Library.NativeMethods.ref_count_obj_release(risk.m_pr);
			Library.NativeMethods.ref_count_obj_release(correlation.m_pr);
			int n = m_tbl_risk.Rows.Count;
			// The historical matrix must be n by n for the current instruments, or nothing is
			// stored.
			if (values.Length != n * n)
			{
				MessageLogger.LogMessage("Views need the historical correlations", true);
				return;
			}
			double[] risks = new double[n];
			double[,] correlations = new double[n, n];
			for (int i = 0; i < n; i++)
			{
				if (!double.TryParse(m_tbl_risk.Rows[i][(int)COLUMNS.RISK].ToString(), out risks[i]))
					risks[i] = (i < historical.Length) ? historical[i] : double.NaN;
				for (int j = 0; j < n; j++)
					correlations[i, j] = values[j * n + i];
			}
			HelperRisk.Instance().StoreRiskAndCorrelation(type, risks, correlations);
			RepopulateForm();
		}

		protected void DoOnGenerateReport(WPAReportsBaseClass rpt)
		{
			// The handler runs later, when the report fills its data, so it reads the tables as
			// they are then.
			rpt.SetOnDataInitializeHandler(new WPAReportsBaseClass.OnDataInitializeHandler(OnRiskDataInitializeHandler));
		}

		private void OnRiskDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			rpt.SetFieldValue("RiskEstimationMethod", HelperRisk.Instance().GetActiveRiskEstimationType().ToString());
			rpt.AddDataTable("Risk", m_tbl_risk);
			rpt.AddDataTable("Correlation", m_tbl_correlation);
		}
	}
}
