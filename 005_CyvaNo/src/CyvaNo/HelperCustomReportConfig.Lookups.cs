/*
 * Builds the hashtables that map each report section enum value to its display title and back, and
 * each selected-portfolio enum value to its display name. Section titles are paired with enum
 * values by position in the array.
 */
using System.Collections;

namespace CyvaNo
{
	public partial class HelperCustomReportConfig
	{
		/// <summary>
		/// Fills the lookups between the report sections, their display strings and the portfolio
		/// names the report configuration shows.
		/// </summary>
		protected HelperCustomReportConfig()
		{
			string[] sections = {
				"Cover Page", "Legal Disclaimer", "Asset Allocation", "Asset Allocation (Dollars)",
				"Efficient Frontier", "Probability of Loss", "Value at Risk", "Cumulative Growth",
				"Maximum Drawdown", "Trailing Returns", "Turbulent Risk Analysis", "Distribution of Wealth",
				"Target Wealth Probability", "Wealth Potential", "Distribution of Income",
				"Target Income Probability", "Income Potential", "Appendix: Return Assumptions",
				"Appendix: Correlation Matrix", "Appendix: Effective Tax Rates", "Appendix: Cash Flows",
				"Appendix: Optimization Configuration", "Appendix: Mean-Variance Theory", "Appendix: References" };
			m_hsh_report_sections_from_enum = new Hashtable();
			m_hsh_report_sections_to_enum = new Hashtable();
			// Title i goes with enum value i, so the array order must follow
			// CUSTOM_REPORT_SECTIONS and hold at least COUNT titles. Otherwise indexing throws,
			// and Hashtable.Add throws on a duplicate title.
			for (int i = 0; i < (int)CUSTOM_REPORT_SECTIONS.COUNT; ++i)
			{
				m_hsh_report_sections_from_enum.Add((CUSTOM_REPORT_SECTIONS)i, sections[i]);
				// The reverse table stores the int index rather than the enum value, so a lookup
				// yields a boxed int.
				m_hsh_report_sections_to_enum.Add(sections[i], i);
			}

			m_hsh_portfolio_name_from_enum = new Hashtable();
			// Portfolio names get no reverse table, only the enum-to-name direction.
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None, "None");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, "Current");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, "Benchmark 1");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, "Benchmark 2");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, "Optimal");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, "Optimal Alternative");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale, "Full-Scale Optimal");
			m_hsh_portfolio_name_from_enum.Add(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance, "Full-Scale Mean-Variance");
		}
	}
}
