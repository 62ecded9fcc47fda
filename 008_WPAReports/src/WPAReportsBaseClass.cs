/*
 * Drives FlexCel template reports. Each subclass passes a report type and fills in its template,
 * working-copy and output paths, and callers push values and DataTables into the shared
 * FlexCelReport before calling RunFlexCelReport. A run copies the template into the Working folder
 * with the chosen paper size, unless a working copy already exists, renders it to the output path
 * and then deletes the working copy. For a combined workbook, ProcessSubReportToMaster saves a
 * working copy holding an include sheet per subreport, which the next run uses in place of the
 * template. ProcessKeepRowsTogether turns keepStart/keepEnd markers into named ranges, and two
 * optional callbacks can be hooked in.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class WPAReportsBaseClass
	{
        /// <summary>
        /// Each subclass passes one of these to the constructor; ProcessSubReportToMaster branches
        /// on COVER_PAGE, CORRELATION and PRA_CORRELATIONS.
        /// </summary>
        public enum WPATemplateReportType
        {
            RISK,
            RETURN,
            CORRELATION,
            CURRENT_AND_BENCHMARK,
            HIGHER_MOMENTS,
            OPTIMIZATION_CONFIG,
            PORTFOLIO_ANALYSIS,
            PRA_OPTIMAL_PORTFOLIOS_A,
            PRA_PROB_LOSS,
            ABS_REL_TRADEOFF,
            EFFICIENT_SURFACE_CHART,
            RISK_BUDGET_6,
            RISK_BUDGET_9,
            WEALTH_ASSUMPTIONS,
            INCOME_ASSUMPTIONS,
            WEALTH_AND_INCOME_ANALYSIS_SECTION,
            RISK_BUDGETS_SECTION,
            BLANK_DUMMY,
            COVER_PAGE,                 
            LEGAL_DISCLAIMER,			
            INVESTMENT_POLICY,			
            ASSET_ALLOCATION,			
            ASSET_ALLOCATION_DOLLAR,	
            EFFICIENT_FRONTIER,			
            VALUE_AT_RISK,				
            PROBABILITY_OF_LOSS,		
            CUMULATIVE_GROWTH,			
            MAXIMUM_DRAWDOWN,			
            TRAILING_RETURNS,			
            TURBULENT_RISK_ANALYSIS,	
            WEALTH_DISTRIBUTION,		
            WEALTH_PROBABILITY,			
            WEALTH_POTENTIAL,			
            INCOME_DISTRIBUTION,		
            INCOME_PROBABILITY,			
            INCOME_POTENTIAL,			
            EXPECTED_RETURNS_AND_RISK,	
            EFFECTIVE_TAX_RATES,		
            CASH_FLOWS,					
            THEORETICAL_FOUNDATIONS,	
            PORTFOLIO_THEORY,			
			WFP_CUSTOM_REPORT,
	    
            //Portfolio review Additions
            PRA_INTRODUCTION,
            PRA_CORRELATIONS,
            PRA_EFFICIENT_PORTFOLIOS_INTRODUCTION,
            PRA_EFFICIENT_PORTFOLIOS,
            PRA_EXPECTED_RETURNS,
            PRA_EXPECTED_RISK,
            PRA_EXPOSURE_TO_LOSS,
            PRA_RISK_BUDGETS,

	        DEFINE_PORTFOLIOS,
	        EXPECTED_RISK,
	        EXPECTED_RETURNS,
	        PORTFOLIO_ALLOCATIONS,
	        RELATIVE_PORTFOLIO_ALLOCATIONS,
	        DISTRIBUTION_METRICS,
	        PORTFOLIO_HIGHER_MOMENTS,
	        JPOL, //Joint probability of Loss
	        RISK_BUDGETS,
	        CONTINUOUS_RISK_BUDGETS,
	        VAR_SENSITIVITIES
        };
        
        /// <summary>
        /// Both callbacks receive the report object, so a handler can push values and tables into
        /// it; OnDataInitialize and OnReportStart invoke them.
        /// </summary>
        public delegate void OnDataInitializeHandler(WPAReportsBaseClass rpt);
        public delegate void OnReportStartHandler(WPAReportsBaseClass rpt);

		protected OnDataInitializeHandler  m_on_data_initialize_handler;
		protected OnReportStartHandler m_on_report_start_handler;

        protected WPATemplateReportType m_template_report_type;
		protected FlexCelReport m_report;
		protected XlsFile m_xls_template;
		protected XlsFile m_xls_working_template;
		protected string m_xls_template_name;
		protected string m_xls_template_path;
		protected string m_xls_working_template_path;
        protected string m_xls_report_output_path;
		/// <summary>
		/// Left at 0 by the constructor; the chart reports set it to 2.
		/// </summary>
		protected int	m_xls_chartdata_sheet_index;
		protected string	m_xls_chartdata_sheet_name;
		protected string m_xls_page_name;
		/// <summary>
		/// Holds the name of a TPaperSize member; null means Letter.
		/// </summary>
		protected string m_printingSize;

		public WPAReportsBaseClass( WPATemplateReportType type )
		{
			m_template_report_type = type;
			// The true arguments let FlexCel overwrite existing files when running or saving.
			m_report = new FlexCelReport( true );
			m_xls_template = new XlsFile();
			m_xls_working_template = new XlsFile( true );
			m_xls_chartdata_sheet_index = 0;
		}

		public void SetFieldValue(string name, object obj)
		{
			m_report.SetValue( name, obj );
		}

		// if check_nan is true, this turns a nan into a string so it will appear in the report, because flexcel
		// will skip any that are NaN's
		public void SetFieldValue(string name, object obj, bool check_nan )
		{
			if ( check_nan )
			{
				double nan = Double.NaN;
				try { nan = Convert.ToDouble( obj ); }
				catch { }
				if ( Double.IsNaN( nan ) )
				{
					obj = "NaN";
				}
			}
			this.SetFieldValue( name, obj );
		}

		public void AddDataTable(string tableName, DataTable table)
		{
			m_report.AddTable( tableName, table );
		}

		//sets the paper size for report.
		public void SetPrintingSize(string printSize)
		{
			m_printingSize = printSize;
		}

		//gets the paper size for report.
		public TPaperSize GetPrintingSize()
		{
			// Falls back to Letter when no size was set or when the name does not exactly match a
			// TPaperSize member, since Enum.IsDefined compares names case-sensitively.
			TPaperSize size = TPaperSize.Letter;
			if( m_printingSize != null )
			{
				if(Enum.IsDefined(typeof(TPaperSize), m_printingSize ))
				{
					// The name's position in Enum.GetNames, which lists names in order of their
					// underlying values, is cast back to TPaperSize.
					Array itemValues = Enum.GetNames(typeof(TPaperSize));
					size = (TPaperSize)(Array.IndexOf(itemValues, m_printingSize));
				}
			}
			else{
				size = TPaperSize.Letter;
			}
			return size;
		}

		public void ClearWorkingTemplateFolder()
		{
			// This is the same folder the subclasses use for working copies. Only files directly
			// inside it are deleted, and a missing folder is a no-op.
			String path = System.Windows.Forms.Application.StartupPath + "\\ReportTemplates\\Working";
			if(Directory.Exists(path))
			{
				String[] fileNames = Directory.GetFiles(path);
				foreach(String fileName in fileNames)
				{
					File.Delete(fileName);
				}
			}
		}

		public virtual void RunFlexCelReport()
		{
			XlsFile xls = new XlsFile( true );
			// A working copy that already exists, such as one saved by ProcessSubReportToMaster,
			// is kept as is; otherwise the template is copied with the current paper size applied.
			// If neither file exists, nothing runs.
			if ( File.Exists( m_xls_template_path ) && !File.Exists( m_xls_working_template_path ) )
			{
				xls.Open( m_xls_template_path );
				xls.PrintPaperSize = this.GetPrintingSize();
				xls.Save( m_xls_working_template_path );
			}

			if ( File.Exists( m_xls_working_template_path ) )
			{
				// Fields and tables must already be set on m_report, since Run merges them into
				// the working copy and writes the result to the output path.
				m_report.Run( m_xls_working_template_path, m_xls_report_output_path );
			}
			// The working copy is removed after each run, so the next run starts again from the
			// template.
			if ( File.Exists( m_xls_working_template_path ) )
			{
				File.Delete( m_xls_working_template_path );
			}
		}

		public void ProcessKeepRowsTogether( XlsFile masterFile )
			{
   			// cmtIx is not reset per sheet, so names run keeprows_0, keeprows_1 and so on across
   			// the whole workbook and stay distinct.
   			int cmtIx =0;
    		string keepRowsRange = "0";

			for (int xx = 1; xx <= masterFile.SheetCount ; xx++)
				{
	        	keepRowsRange = "keeprows_" + cmtIx.ToString();
				masterFile.ActiveSheet = xx;
				int rowEnd = 1;
				// Only column A is scanned, over rows 1 to 65535 of each sheet.
				for (int Row = 1; Row < 65536 ; Row++)
					{
					if (masterFile.GetCellValue (Row , 1) != null)
						{
						// Marker cells are cleared so the text does not print. rowEnd remembers
						// the start row and stays 1 if a sheet has a keepEnd before any keepStart.
						if (masterFile.GetCellValue(Row, 1).ToString().CompareTo("keepStart") == 0)
							{
							rowEnd = Row;
							masterFile.SetCellValue (Row,1, "");
							}

						if (masterFile.GetCellValue(Row, 1).ToString().CompareTo("keepEnd") == 0)
							{
							masterFile.SetCellValue(Row, 1, "");
							keepRowsRange = "keeprows_" + cmtIx.ToString();
							// The range spans columns A to J from the last start row to this end
							// row; for example, keepStart in row 5 and keepEnd in row 12 give
							// A5:J12.
							TXlsNamedRange def = new TXlsNamedRange( keepRowsRange, 0, xx, rowEnd, 1, Row, 10, 0, "");
							masterFile.SetNamedRange (def);
							cmtIx++;
							}
						}
					}
				}
			}

		/// <summary>
		/// Adds a visible sheet, copied from the hidden template sheet, that pulls the subreport's
		/// output file in through an include tag. listSubReports[k] must be a WPAReportsBaseClass
		/// that already has its output path set.
		/// </summary>
		public void ProcessSubReportToMaster( XlsFile xls_working_copy, WPATemplateReportType type, ArrayList listSubReports, int k, string includeName )
		{
			// The Report sheet is hidden first. Cover pages and correlation reports then switch to
			// their own template sheet, which is hidden too, and the active sheet is the one that
			// gets copied.
			xls_working_copy.ActiveSheetByName = "Report";
			xls_working_copy.SheetVisible = TXlsSheetVisible.Hidden;
			if( type == WPATemplateReportType.COVER_PAGE )
			{
				xls_working_copy.ActiveSheetByName = "ReportCover";
				xls_working_copy.SheetVisible = TXlsSheetVisible.Hidden;
			}
			else if( type == WPATemplateReportType.PRA_CORRELATIONS || 
					type == WPATemplateReportType.CORRELATION )
			{
				xls_working_copy.ActiveSheetByName = "CorrelationTmp";
				xls_working_copy.SheetVisible = TXlsSheetVisible.Hidden;
			}
			// The active template sheet is copied, and the copy is then found by the name "Sheet"
			// plus the new sheet count, e.g. "Sheet4" once the workbook holds 4 sheets.
			xls_working_copy.InsertAndCopySheets( xls_working_copy.ActiveSheet, 1, 1 );
			xls_working_copy.ActiveSheetByName = "Sheet" + xls_working_copy.SheetCount;
			string tempPageName = ((WPAReportsBaseClass)listSubReports[k]).GetPageName();
			try
			{
				xls_working_copy.SheetName = tempPageName;
			}
			catch
			{
                // If the page name cannot be set, for example because another sheet already uses
                // it, the suffixes (1) to (9) are tried in turn; if all fail, the copy keeps its
                // default name.
                bool bSuc = false;
				int i = 1;
				while( !bSuc && i < 10 )
				{
					try 
					{
						xls_working_copy.SheetName = String.Format("{0} ({1})", tempPageName, i );
						bSuc = true;
					}
					catch
					{
						i++;
					}
				}
			}
			xls_working_copy.SheetVisible = FlexCel.Core.TXlsSheetVisible.Visible;
			// The path is relative to the working template in the Working folder and points at the
			// subreport's file in the Output folder, so that file needs to exist when the master
			// report runs.
			String tempStr = "<#include(..\\Output\\" + 
				((WPAReportsBaseClass)listSubReports[k]).GetReportOutputFileName() + ";" + 
				includeName + ";__;static)>";
			xls_working_copy.SetCellValue( 1, 1, tempStr );
			xls_working_copy.SetCellValue( 2, 1, "<#delete range(a11:a65536;__)>" );
			xls_working_copy.PrintPaperSize = this.GetPrintingSize();
			// Saving to this object's working path is what lets the following RunFlexCelReport
			// render this workbook instead of recopying the template.
			xls_working_copy.Save(m_xls_working_template_path);
		}

		public string GetTemplatePath()
		{
			return m_xls_template_path;
		}

		public string GetWorkingTemplatePath()
		{
			return m_xls_working_template_path;
		}

		public string GetReportOutputPath()
		{
			return m_xls_report_output_path;
		}

		public string GetReportOutputFileName()
		{
			char[] separator = {'\\'};
			// Returns the text after the last backslash, e.g. "CoverPageTemplateOutput.xls" for
			// the cover page's output path; a path with no backslash comes back whole.
			string[] split = m_xls_report_output_path.Split( separator );
			return split[split.Length-1];
		}

		public int GetChartDataSheetIndex()
		{
			return m_xls_chartdata_sheet_index;
		}

		public string GetPageName()
		{
			return m_xls_page_name;
		}

		/// <summary>
		/// Replaces any handler set earlier rather than adding to it; passing null clears it.
		/// </summary>
		public void SetOnDataInitializeHandler(OnDataInitializeHandler handler)
		{
			m_on_data_initialize_handler = handler;
		}

		public void SetOnReportStartHandler(OnReportStartHandler handler)
		{
			m_on_report_start_handler = handler;
		}

		/// <summary>
		/// Does nothing when no handler has been set.
		/// </summary>
		public void OnDataInitialize()
		{
			if(m_on_data_initialize_handler != null )
			{
				m_on_data_initialize_handler( this );
			}
		}

		public void OnReportStart()
		{
			if( m_on_report_start_handler != null )
			{
				m_on_report_start_handler( this );
			}	
		}

        public WPATemplateReportType GetWPATemplateReportType()
        {
            return m_template_report_type;
        }

		public void CallDocumentDispose()
		{
		}
	}
}
