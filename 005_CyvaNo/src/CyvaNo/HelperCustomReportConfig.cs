/*
 * Keeps a document's custom report settings in two forms: rows of the XML-backed typed dataset
 * reached through GetCustomReportSettingsRow, and a CustomReportSettingsRowStruct held by the
 * BinaryDocumentMirror singleton. When a document opens,
 * LoadCustomReportSettingsToBinaryDocumentMirror copies the settings row's columns, its report
 * section rows and its variable rows into that struct. The getters and setters here then read and
 * change only the struct. When the document closes,
 * SaveCustomReportSettingsFromBinaryDocumentMirror deletes the section and variable rows and
 * rebuilds them from the struct. Section order is kept as list position in the struct and as a
 * 1-based order index in the rows.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using WPAReports;

namespace CyvaNo
{
	public partial class HelperCustomReportConfig : DocumentObserver
	{
		/// <summary>
		/// Shared instance, created on the first call to Instance and returned by every later call.
		/// </summary>
		private static HelperCustomReportConfig m_instance;
		private static XPathExpression m_get_custom_report_settings_config;
		/// <summary>
		/// Maps CUSTOM_REPORT_SECTIONS values to section text; read only by
		/// GetReportSectionStringFromEnum.
		/// </summary>
		private Hashtable m_hsh_report_sections_from_enum;
		/// <summary>
		/// Maps section text to values passed through Convert.ToInt32; read only by
		/// GetReportSectionTypeFromString.
		/// </summary>
		private Hashtable m_hsh_report_sections_to_enum;
		/// <summary>
		/// Maps PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO values to name text; read only by
		/// GetPortfolioNameFromEnumType.
		/// </summary>
		private Hashtable m_hsh_portfolio_name_from_enum;

		//----------------------------------------------------------------------------------------------------
		public static HelperCustomReportConfig Instance() {
			// Created lazily, so the observer callbacks below and outside callers reach the same
			// object and the same lookup tables.
			if (m_instance == null)
				m_instance = new HelperCustomReportConfig();
			return m_instance;
		}
		//----------------------------------------------------------------------------------------------------
		public bool ClearCustomReportVariablesInXmlDocument()
		{
			// A missing settings row means there is nothing to clear, and that counts as success;
			// every path that reaches a return gives true.
			Document.CustomReportSettingsRow r = GetCustomReportSettingsRow();
			if (r == null)
			{
				return true;
			}
			Document.CustomReportVariablesRow [] rows_custom_report_variables = r.GetCustomReportVariablesRows();
			if (rows_custom_report_variables == null)
				return true;
			// Only the first CustomReportVariables container under the settings row is cleared.
			Document.CustomReportVariableRow [] rows_custom_report_variable = rows_custom_report_variables[0].GetCustomReportVariableRows();

			if (rows_custom_report_variable != null)
			{
				// Walks from last to first over the array fetched before the loop and deletes each
				// variable row in it.
				for(int ii=rows_custom_report_variable.Length-1; ii >= 0 ; ii--)
				{
					rows_custom_report_variable[ii].Delete();
				}
			}

			return true;
		}
		//----------------------------------------------------------------------------------------------------
		public bool ClearCustomReportSectionsInXmlDocument()
		{
			Document.CustomReportSettingsRow r = GetCustomReportSettingsRow();
			if (r == null)
			{
				return true;
			}
			Document.ReportSectionsRow [] rows_report_sections = r.GetReportSectionsRows();
			if (rows_report_sections == null)
				return true;
			// Only the first ReportSections container is cleared, using the same last-to-first
			// walk as the variables.
			Document.ReportSectionRow [] rows_report_section = rows_report_sections[0].GetReportSectionRows();

			if (rows_report_section != null)
			{
				for(int ii=rows_report_section.Length-1; ii >= 0 ; ii--)
				{
					rows_report_section[ii].Delete();
				}
			}

			return true;
		}
		//----------------------------------------------------------------------------------------------------
		public bool AddCustomReportVariableXmlNode(string field_name, string value)
		{
			Document.CustomReportSettingsRow r =null;
			bool allcool=  false; 
			r = GetCustomReportSettingsRow();
			if (r != null)
			{
				Document.CustomReportVariablesRow [] rows = r.GetCustomReportVariablesRows();
				if (rows != null)
				{
					// Builds a row from the CustomReportVariable table of DocumentManager,
					// attaches it to the first container and adds it. Nothing checks for an
					// existing row with the same field, so repeated calls add further rows.
					// Returns false when there is no settings row or no container array.
					Document.CustomReportVariableRow rdes = DocumentManager.Instance().CustomReportVariable.NewCustomReportVariableRow() as Document.CustomReportVariableRow;
					rdes.m_field = field_name;
					rdes.m_value = value;

					rdes.CustomReportVariablesRow = rows[0];
					DocumentManager.Instance().CustomReportVariable.AddCustomReportVariableRow(rdes);
					allcool = true;
				}
			}
			return allcool;
		}

		//----------------------------------------------------------------------------------------------------
		public bool AddReportSectionXmlNode(string section_name, int order_index)
		{
			Document.CustomReportSettingsRow r =null;
			bool allcool=  false; 
			r = GetCustomReportSettingsRow();
			if (r != null)
			{
				Document.ReportSectionsRow [] rows = r.GetReportSectionsRows();
				if (rows != null)
				{
					Document.ReportSectionRow [] rows_report_section = rows[0].GetReportSectionRows();

					// Follows the same pattern for sections. The order index is stored as given
					// and is not checked against other rows; returns false without a settings row.
					Document.ReportSectionRow rdes = DocumentManager.Instance().ReportSection.NewReportSectionRow() as Document.ReportSectionRow;
					rdes.m_name = section_name;
					rdes.m_order_index = order_index;

					rdes.ReportSectionsRow = rows[0];
					DocumentManager.Instance().ReportSection.AddReportSectionRow(rdes);
					allcool = true;
				}
			}
			return allcool;
		}

		//----------------------------------------------------------------------------------------------------
		public bool LoadCustomReportSettingsToBinaryDocumentMirror()
		{
			bool allcool =  false; 
			Document.CustomReportSettingsRow r = GetCustomReportSettingsRow();
			if (r == null)
				return false;

			BinaryDocumentMirror.CustomReportSettingsRowStruct loader = 
				BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			// Resets the struct before filling it, so a column that is null in the row keeps
			// whatever Clear leaves and not a value from an earlier document.
			loader.Clear();
			// Each column is copied only when the row holds a value; display orders are cast to
			// int on the way.
			if (r.Ism_template_nameNull()==false)
			{
				loader.m_template_name = r.m_template_name;
			}
			if (r.Ism_customLogoPathNull()==false)
			{
				loader.m_customLogoPath = r.m_customLogoPath;
			}
			if (r.Ism_showPageNumbersNull()==false)
			{
				loader.m_showPageNumbers = r.m_showPageNumbers;
			}
			if (r.Ism_pageSizeNull() == false)
			{
				loader.m_pageSize = r.m_pageSize;
			}
			if (r.Ism_selected_portfolio1Null()==false)
			{
				loader.m_selected_portfolio1 = r.m_selected_portfolio1;
			}
			if (r.Ism_selected_portfolio1_display_orderNull()==false)
			{
				loader.m_selected_portfolio1_display_order = (int)r.m_selected_portfolio1_display_order;
			}
			if (r.Ism_selected_portfolio1_display_nameNull()==false)
			{
				loader.m_selected_portfolio1_display_name = r.m_selected_portfolio1_display_name;
			}
			if (r.Ism_selected_portfolio2Null()==false)
			{
				loader.m_selected_portfolio2 = r.m_selected_portfolio2;
			}
			if (r.Ism_selected_portfolio2_display_orderNull()==false)
			{
				loader.m_selected_portfolio2_display_order = (int)r.m_selected_portfolio2_display_order;
			}
			if (r.Ism_selected_portfolio2_display_nameNull()==false)
			{
				loader.m_selected_portfolio2_display_name = r.m_selected_portfolio2_display_name;
			}
			if (r.Ism_selected_portfolio3Null()==false)
			{
				loader.m_selected_portfolio3 = r.m_selected_portfolio3;
			}
			if (r.Ism_selected_portfolio3_display_orderNull()==false)
			{
				loader.m_selected_portfolio3_display_order = (int)r.m_selected_portfolio3_display_order;
			}
			if (r.Ism_selected_portfolio3_display_nameNull()==false)
			{
				loader.m_selected_portfolio3_display_name = r.m_selected_portfolio3_display_name;
			}
			//
			// load up report sections...
			Document.ReportSectionsRow [] rows_report_sections = r.GetReportSectionsRows();
			if (rows_report_sections != null)
			{
				Document.ReportSectionRow [] rows_report_section = rows_report_sections[0].GetReportSectionRows();
				if (rows_report_section != null)
				{
					int num_sections = rows_report_section.Length;
					// Fills one " " placeholder per section row, so that any order index from 1 up
					// to the row count can be written by position, whatever order the rows come
					// back in.
					loader.m_list_sections = new System.Collections.ArrayList();
					for (uint iitem=0; iitem < num_sections; iitem++)
					{
						loader.m_list_sections.Add(" ");
					}
					for (int iitem=0; iitem < num_sections; iitem++)
					{
						// get order index, use it as the array index to place report sections
						// in the correct spot in the collection.
						int item_order = -1;
						if (rows_report_section[iitem].Ism_order_indexNull()==false)
						{
							item_order = (int)rows_report_section[iitem].m_order_index;
						}
						// The order index is 1-based, so index 1 lands in slot 0. For example,
						// rows (B, 2) then (A, 1) give [A, B]. A row with no name, no index, or an
						// index of 0 or below is skipped, and its slot stays " ". When two rows
						// share an index the later one wins and another slot stays " ".
						if ((rows_report_section[iitem].Ism_nameNull()==false) && (item_order > 0))
						{
							loader.m_list_sections[item_order-1] = rows_report_section[iitem].m_name;
						}
					}
				}
			} // end reading report sections

			//
			// load custom report variables...
			Document.CustomReportVariablesRow [] rows_custom_report_variables = r.GetCustomReportVariablesRows();
			if (rows_custom_report_variables != null)
			{
				Document.CustomReportVariableRow [] rows_custom_report_variable = rows_custom_report_variables[0].GetCustomReportVariableRows();
				if (rows_custom_report_variable != null)
				{
					// Variables are added in row order; a missing field or value is passed on as
					// null.
					for(int ii=0; ii < rows_custom_report_variable.Length ; ii++)
					{
						string field=null, value=null;
						if (rows_custom_report_variable[ii].Ism_fieldNull()==false)
							field = rows_custom_report_variable[ii].m_field;
						if (rows_custom_report_variable[ii].Ism_valueNull()==false)
							value = rows_custom_report_variable[ii].m_value;
						loader.AddCustomVariable(field, value);
					}
				}
			}
			// Returns true whenever a settings row exists, whether or not any sections or
			// variables were found.
			allcool = true;
			return allcool;
		}

		//----------------------------------------------------------------------------------------------------
		public bool SaveCustomReportSettingsFromBinaryDocumentMirror()
		{
			// Like the load path, returns false when no settings row exists.
			Document.CustomReportSettingsRow r = Instance().GetCustomReportSettingsRow();
			if (r == null)
				return false;
			// Removes the existing section and variable rows first, so the re-adds below replace
			// them instead of adding to them; the settings row itself is reused.
			ClearCustomReportSectionsInXmlDocument();
			ClearCustomReportVariablesInXmlDocument();

			BinaryDocumentMirror.CustomReportSettingsRowStruct loader = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			// Template name and logo path keep their stored values when the struct holds null;
			// page numbers and page size are always written.
			if (loader.m_template_name != null)
			{
				r.m_template_name = loader.m_template_name;
			}
			if (loader.m_customLogoPath != null)
			{
				r.m_customLogoPath = loader.m_customLogoPath;
			}
			r.m_showPageNumbers = loader.m_showPageNumbers;
			r.m_pageSize = loader.m_pageSize;
			// A portfolio's name, display order and display name are written together, and only
			// when the struct has a name for that slot.
			if (loader.m_selected_portfolio1 != null)
			{
				r.m_selected_portfolio1 = loader.m_selected_portfolio1;
				r.m_selected_portfolio1_display_order = loader.m_selected_portfolio1_display_order;
				r.m_selected_portfolio1_display_name = loader.m_selected_portfolio1_display_name;
			}
			if (loader.m_selected_portfolio2 != null)
			{
				r.m_selected_portfolio2 = loader.m_selected_portfolio2;
				r.m_selected_portfolio2_display_order = loader.m_selected_portfolio2_display_order;
				r.m_selected_portfolio2_display_name = loader.m_selected_portfolio2_display_name;
			}
			if (loader.m_selected_portfolio3 != null)
			{
				r.m_selected_portfolio3 = loader.m_selected_portfolio3;
				r.m_selected_portfolio3_display_order = loader.m_selected_portfolio3_display_order;
				r.m_selected_portfolio3_display_name = loader.m_selected_portfolio3_display_name;
			}
			// List position becomes the stored order: slot 0 is written with order index 1, which
			// matches the index-1 placement on load, so a save followed by a load keeps the order.
			// Placeholder " " entries are written as sections too.
			for (int ii=0; ii < loader.m_list_sections.Count; ii++)
			{
				int index_order = ii + 1;
				AddReportSectionXmlNode(loader.m_list_sections[ii].ToString(), index_order);
			}
			for (int ii=0; ii < loader.m_list_report_variables.Count; ii++)
			{
				BinaryDocumentMirror.CustomReportVariableStruct crvs = loader.m_list_report_variables[ii] as BinaryDocumentMirror.CustomReportVariableStruct;
				// Every value is stored as its ToString() text, so after a reload
				// GetCustomReportVariable returns a string, not the original type. A null value
				// is stored as null.
				AddCustomReportVariableXmlNode(crvs.m_field_name, crvs.m_value == null ? null : crvs.m_value.ToString());
			}
			return true;
		}

		// helper functions to support variables
		public object GetCustomReportVariable(string field_name)
		{
			bool done=false;
			object return_value=null;
			// Searches the struct's variables in order for the first entry whose field name
			// compares equal through String.CompareTo. Returns null both when nothing matches and
			// when the match holds null.
			for(int ii=0; ii < BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables.Count && (done==false); ii++)
			{
				BinaryDocumentMirror.CustomReportVariableStruct crvs = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables[ii] as BinaryDocumentMirror.CustomReportVariableStruct;
				if ((crvs != null) && (crvs.m_field_name.CompareTo(field_name)==0))
				{
					return_value = crvs.m_value;
					done = true;
				}
			}
			return return_value;
		}
		public void SetCustomReportVariable(string fieldName, object value)
		{
			bool done = false;
			// Updates the first matching entry in place, and appends a new entry only when none
			// matches, so a name is added once however often it is set. The change stays in the
			// struct until SaveCustomReportSettingsFromBinaryDocumentMirror writes it back.
			for(int ii=0; ii < BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables.Count && (done==false); ii++)
			{
				BinaryDocumentMirror.CustomReportVariableStruct crvs = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables[ii] as BinaryDocumentMirror.CustomReportVariableStruct;
				if ((crvs != null) && (crvs.m_field_name.CompareTo(fieldName)==0))
				{
					crvs.m_value = value;
					done = true;
				}
			}
			if (!done)
			{
				BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().AddCustomVariable(fieldName, value);
			}
		}

		// helper functions to support report sections
		public int CountSelectedReportSections()
		{
			int return_value = 0;
			BinaryDocumentMirror.CustomReportSettingsRowStruct loader = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			if (loader != null)
			{
				// The count includes " " placeholders left for sections that had no usable order
				// index.
				return_value = loader.m_list_sections.Count;
			}
			return return_value;
		}
		public CUSTOM_REPORT_SECTIONS GetSelectedReportSection(int index_order)
		{
			// The index is a 0-based list position, and an index at or past the count returns
			// COUNT. Entries are parsed as enum member names, so a " " placeholder comes back as
			// the fallback value of GetReportSectionTypeFromTypeString.
			CUSTOM_REPORT_SECTIONS return_value = CUSTOM_REPORT_SECTIONS.COUNT;
			BinaryDocumentMirror.CustomReportSettingsRowStruct loader = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			if (loader != null)
			{
				if (index_order < loader.m_list_sections.Count)
				{
					return_value = GetReportSectionTypeFromTypeString(loader.m_list_sections[index_order].ToString());
				}
			}
			return return_value;
		}
		public string GetReportSectionStringFromEnum(CUSTOM_REPORT_SECTIONS section)
		{
			string return_value = null;
			// Returns null when the section has no entry in the table.
			if (m_hsh_report_sections_from_enum.ContainsKey(section))
			{
				return_value = m_hsh_report_sections_from_enum[section].ToString();
			}
			return return_value;
		}
		public CUSTOM_REPORT_SECTIONS GetReportSectionTypeFromString(string section)
		{
			int type = 24;
			// Text that is not in the table returns the value 24 cast to the enum.
			if (m_hsh_report_sections_to_enum.ContainsKey(section))
			{
				type = System.Convert.ToInt32(m_hsh_report_sections_to_enum[section]);
			}
			return (CUSTOM_REPORT_SECTIONS)type;
		}
		public CUSTOM_REPORT_SECTIONS GetReportSectionTypeFromTypeString(string type)
		{
			int return_value = 24;
			// Enum.IsDefined with a string matches member names exactly, case included. The result
			// is the name's position in Enum.GetNames, which lists names in ascending order of
			// value, and that position is cast back to the enum.
			if (System.Enum.IsDefined(typeof(CUSTOM_REPORT_SECTIONS), type))
			{
				return_value = System.Array.IndexOf(System.Enum.GetNames(typeof(CUSTOM_REPORT_SECTIONS)),type);
			}
			return (CUSTOM_REPORT_SECTIONS)return_value;
		}

		// helper functions to support portfolio things
		public string GetPortfolioNameFromEnumType(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_order)
		{
			string portfolio_name = null;
			// Only portfolios present in the table get a name; the rest return null. Current and
			// the two benchmarks then take their names from the mirror's portfolios 1, 2 and 3.
			// OptimalAlternative gets its display order appended after a space, so mapped text T
			// with order 3 gives "T 3". Any other member keeps the mapped text.
			if (m_hsh_portfolio_name_from_enum.Contains(portfolio))
			{
				portfolio_name = m_hsh_portfolio_name_from_enum[portfolio].ToString();
				if (portfolio == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current)
				{
					portfolio_name = BinaryDocumentMirror.Instance().GetPortfolioName(1);
				}
				else if (portfolio == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1)
				{
					portfolio_name = BinaryDocumentMirror.Instance().GetPortfolioName(2);
				}
				else if (portfolio == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2)
				{
					portfolio_name = BinaryDocumentMirror.Instance().GetPortfolioName(3);
				}
				else if (portfolio == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative)
				{
					portfolio_name = String.Format("{0} {1}",portfolio_name, display_order);
				}
			}
			return portfolio_name;
		}
		public string GetSelectedPortfolioDisplayName(int selected_portfolio_number)
		{
			string return_value = null;
			// Slots 1 to 3 read the stored display name. A null name, or any other number, falls
			// back to "Portfolio n"; for example, 4 gives "Portfolio 4".
			switch(selected_portfolio_number)
			{
				case 1:
				{
					return_value = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_selected_portfolio1_display_name;
					break;
				}
				case 2:
				{
					return_value = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_selected_portfolio2_display_name;
					break;
				}
				case 3:
				{
					return_value = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_selected_portfolio3_display_name;
					break;
				}
				default:
				{
					return_value = String.Format("Portfolio {0}", selected_portfolio_number);
					break;
				}
			}
			if (return_value == null)
			{
				return_value = String.Format("Portfolio {0}", selected_portfolio_number);
			}
			return return_value;
		}
		public void SetSelectedPortfolioDisplayName(int portfolio_number, string display_name)
		{
			// Numbers outside 1 to 3 are ignored. Only the struct changes here; the XML row is
			// updated on save.
			switch(portfolio_number)
			{
				case 1:
				{
					BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_selected_portfolio1_display_name = display_name;
					break;
				}
				case 2:
				{
					BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_selected_portfolio2_display_name = display_name;
					break;
				}
				case 3:
				{
					BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_selected_portfolio3_display_name = display_name;
					break;
				}
			}
		}
		public unsafe bool GetSelectedPortfolioAsMatrix(mwArray* output, int portfolio_number)
		{
			bool success = false;
			BinaryDocumentMirror.CustomReportSettingsRowStruct loader = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			if (loader != null)
			{
				// HelperPortfolioAnalysis turns the slot's stored portfolio string into a
				// portfolio type, which is passed with the slot's display order. That helper fills
				// output, and its result is returned. Numbers other than 1 to 3 return false and
				// leave output untouched.
				if (portfolio_number == 1)
				{
					success = HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(
																		output, 
																		HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(loader.m_selected_portfolio1),
																		loader.m_selected_portfolio1_display_order);
				}
				else if (portfolio_number == 2)
				{
					success = HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(
																		output, 
																		HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(loader.m_selected_portfolio2),
																		loader.m_selected_portfolio2_display_order);
				}
				else if (portfolio_number == 3)
				{
					success = HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(
																		output, 
																		HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(loader.m_selected_portfolio3),
																		loader.m_selected_portfolio3_display_order);
				}
			}
			return success;
		}

		public bool IsSelectedPortfolioNone(int portfolioNumber)
		{
			// Starts at true, so a number outside 1 to 3 counts as having no portfolio selected.
			bool bIsNone = true;
			BinaryDocumentMirror.CustomReportSettingsRowStruct loader = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			if (loader != null)
			{
				if (portfolioNumber == 1)
				{
					bIsNone = HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(loader.m_selected_portfolio1) == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
				}
				else if (portfolioNumber == 2)
				{
					bIsNone = HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(loader.m_selected_portfolio2) == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
				}
				else if (portfolioNumber == 3)
				{
					bIsNone = HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(loader.m_selected_portfolio3) == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
				}
			}
			return bIsNone;
		}
		public string GetPageSize()
		{
			// Falls back to "Letter" when the struct holds no page size.
			string return_value = "Letter";
			if (BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_pageSize != null)
			{
				return_value = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_pageSize;
			}
			return return_value;
		}
		
		// our observer implementation...
		public override void OnNewDocOpen()
		{
			// Opening a document fills the struct from the XML rows and OnDocClose writes it back,
			// so setters called between the two affect only the struct.
			LoadCustomReportSettingsToBinaryDocumentMirror();
		}
		public override void OnDocClose()
		{
			HelperCustomReportConfig.Instance().SaveCustomReportSettingsFromBinaryDocumentMirror();
		}
		/// <summary>
		/// The remaining notifications are left empty; report settings do not react to them.
		/// </summary>
		public override void OnDisplayOrderChange()
		{
		}
		public override void OnInstrumentsChange()
		{
		}
		public override void OnAssetTypeIndicatorChange()
		{
		}
		public override void OnSelectedHistoricalReturnsChange()
		{
		}
		public override void OnCompleteHistoricalReturnsChange()
		{
		}
		public override void OnTimeSeriesDateListChange()
		{
		}
		public override void OnExpectedReturnsChange()
		{
		}
		public override void OnExpectedRisksChange()
		{
		}
		public override void OnCorrelationChange()
		{
		}
		public override void OnCurrentWeightsChange()
		{
		}
		public override void OnBenchmark1WeightsChange()
		{
		}
		public override void OnBenchmark2WeightsChange()
		{
		}
		public override void OnTransactionCostsChange()
		{
		}
		public override void OnMaxWeightsChange()
		{
		}
		public override void OnMinWeightsChange()
		{
		}
	} // end of HelperCustomReportConfig
} // end of CyvaNo
