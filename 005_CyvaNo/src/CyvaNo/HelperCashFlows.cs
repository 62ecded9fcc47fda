/*
 * Copies the document's cash flow analysis settings into a structure held by BinaryDocumentMirror,
 * then answers date, period and portfolio questions from that structure. The date and portfolio
 * getters dereference the mirror's structure pointer without a null check, so the structure must
 * exist before they run; LoadCashFlowAttributesFromDocument creates it when the document has a
 * cash flow row. Dates are counted in whole months from the stored start date, at 12 / frequency
 * months per period. Portfolio calls either read the three selection slots stored in the structure
 * or pass through to HelperPortfolioAnalysis. As a DocumentObserver it loads attributes and both
 * cash flow sets when a document opens and saves them when it closes.
 */
using System;
using System.Xml.XPath;
using H = CyvaNo;

namespace CyvaNo
{
   public unsafe partial class HelperCashFlows : DocumentObserver
   {
      #region Properties
      //**************************** Strict singleton *******************************//
      // Strict singleton with lazy evaluation
      // It will create the singleton when Instance method is called the first time
      private static HelperCashFlows m_instance = null;
      #region Data members
      private static XPathExpression m_get_cashflow_analysis_config = null;
      #endregion
      /// <summary>
      /// Every static helper call in this class goes through this method, so all of them share one
      /// instance and one mirror structure.
      /// </summary>
      public static HelperCashFlows Instance()
      {
         if (m_instance == null)
         {
            m_instance = new HelperCashFlows();
         }
         return m_instance;
      }
      #endregion

      #region Load methods
      // Load cash flow analysis attributes from document
      public bool LoadCashFlowAttributesFromDocument()
      {
         bool result = false;
         // With no cash flow row the method returns false and leaves any existing mirror structure
         // as it was.
         Document.CashFlowAnalysisRow row = this.GetCashFlowAnalysisRow();
         if (row != null)
         {
            BinaryDocumentMirror.CashFlowAnalysisRowStruct* cashflow_analysis_row_struct = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
            // The structure is created only when missing. After that, only non-null columns
            // overwrite its fields, so values from an earlier load stay in place for columns that
            // are null now.
            if (cashflow_analysis_row_struct == null)
            { // create the structure
               BinaryDocumentMirror.Instance().SetCashFlowAnalysisRowStruct(new BinaryDocumentMirror.CashFlowAnalysisRowStruct());
               // The pointer is read again after the set so that the writes below go to the
               // structure the mirror now holds.
               cashflow_analysis_row_struct = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
            }
            if (!row.Ism_cashflow_frequencyNull())
            {
               // The frequency is narrowed to int because the date helpers use it as periods per
               // year in 12 / frequency.
               cashflow_analysis_row_struct->cashflow_frequency = (int)row.m_cashflow_frequency;
            }
            if (!row.Ism_confidenceNull())
            {
               cashflow_analysis_row_struct->target_date_confidence = row.m_confidence;
            }
            if (!row.Ism_disperse_rateNull())
            {
               cashflow_analysis_row_struct->disperse_rate = row.m_disperse_rate;
            }
            if (!row.Ism_growth_rateNull())
            {
               cashflow_analysis_row_struct->growth_rate = row.m_growth_rate;
            }
            if (!row.Ism_horizonNull())
            {
               cashflow_analysis_row_struct->annuity_horizon = row.m_target_horizon;
            }
            if (!row.Ism_inflation_rateNull())
            {
               cashflow_analysis_row_struct->the_inflation_rate = row.m_inflation_rate;
            }
            if (!row.Ism_effective_tax_rateNull())
            {
               cashflow_analysis_row_struct->effective_total_tax_rate = row.m_effective_tax_rate;
            }
            if (!row.Ism_interest_rateNull())
            {
               cashflow_analysis_row_struct->target_date_interest_rate = row.m_interest_rate;
            }
            if (!row.Ism_is_cashflow_beginmonthNull())
            {
               cashflow_analysis_row_struct->is_cashflow_beginmonth = row.m_is_cashflow_beginmonth;
            }
            if (!row.Ism_is_cashflow_constantgrowthNull())
            {
               cashflow_analysis_row_struct->is_cashflow_constantgrowth = row.m_is_cashflow_constantgrowth;
            }
            if (!row.Ism_is_cashflow_realNull())
            {
               cashflow_analysis_row_struct->is_cashflow_real = row.m_is_cashflow_real;
            }
            if (!row.Ism_remainderNull())
            {
               cashflow_analysis_row_struct->target_date_wealth_remainder = row.m_remainder;
            }
            if (!row.Ism_horizonNull())
            {
               cashflow_analysis_row_struct->investment_horizon = row.m_horizon;
            }
            if (!row.Ism_target_horizonNull())
            {
               cashflow_analysis_row_struct->annuity_horizon = row.m_target_horizon;
            }
            if (!row.Ism_target_wealthNull())
            {
               cashflow_analysis_row_struct->target_date_wealth = row.m_target_wealth;
            }
            if (!row.Ism_target_incomeNull())
            {
               cashflow_analysis_row_struct->target_annuity_wealth = row.m_target_income;
            }
            if (!row.Ism_start_dateNull())
            {
               cashflow_analysis_row_struct->start_date = row.m_start_date;
            }
            if (!row.Ism_end_dateNull())
            {
               cashflow_analysis_row_struct->end_date = row.m_end_date;
            }
            // Take the portfolio value from the document.
            cashflow_analysis_row_struct->initial_wealth = H.HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioValueFromDocument();
            if (!row.Ism_annuity_tax_rateNull())
            {
               cashflow_analysis_row_struct->target_annuity_tax_rate = row.m_annuity_tax_rate;
            }
            if (!row.Ism_transition_tax_rateNull())
            {
               cashflow_analysis_row_struct->transition_tax_rate = row.m_transition_tax_rate;
            }
            if (!row.Ism_selected_portfolioNull())
            {
               // Names that are not members of the enum become None, so an unrecognised string
               // still gives a valid index.
               cashflow_analysis_row_struct->selected_portfolio1_index = (int)this.GetSelectedPortfolioTypeFromString(row.m_selected_portfolio);
            }
            if (!row.Ism_selected_portfolio2Null())
            {
               cashflow_analysis_row_struct->selected_portfolio2_index = (int)this.GetSelectedPortfolioTypeFromString(row.m_selected_portfolio2);
            }
            if (!row.Ism_selected_portfolio3Null())
            {
               cashflow_analysis_row_struct->selected_portfolio3_index = (int)this.GetSelectedPortfolioTypeFromString(row.m_selected_portfolio3);
            }
            if (!row.Ism_display_orderNull())
            {
               cashflow_analysis_row_struct->selected_portfolio1_display_order = (int)row.m_display_order;
            }
            if (!row.Ism_display_order2Null())
            {
               cashflow_analysis_row_struct->selected_portfolio2_display_order = (int)row.m_display_order2;
            }
            if (!row.Ism_display_order3Null())
            {
               cashflow_analysis_row_struct->selected_portfolio3_display_order = (int)row.m_display_order3;
            }
            // The result is true whenever a row exists, even if every column is null.
            result = true;
         }
         return result;
      }
      #endregion

      #region Get methods
      /// <summary>
      /// The result is periods per year times years, e.g. frequency 12 and horizon 2.5 give 30
      /// periods.
      /// </summary>
      public double CalculateNumberOfPeriods(double horizon, int cashflow_frequency)
      {
         return Convert.ToDouble(cashflow_frequency) * horizon;
      }
      public double CalculateNumberOfPeriods(ref DateTime start_date, 
                                             ref DateTime end_date, 
                                             int cashflow_frequency)
      {
         // When end_date is before start_date the result is negative.
         TimeSpan ts = end_date.Subtract(start_date);
         double days = ts.TotalDays;
         // Years are taken as 365 days, e.g. 730 days at frequency 4 give 4 * 730 / 365 = 8
         // periods. A span that includes a leap day comes out slightly above a whole number.
         return Convert.ToDouble(cashflow_frequency) * days / 365;
      }
      public double CalculateNumberOfYears(ref DateTime start_date,
                                           ref DateTime end_date,
                                           int cashflow_frequency)
      {
         TimeSpan ts = end_date.Subtract(start_date);
         // This uses 365-day years, so 366 days give about 1.0027 years.
         return ts.TotalDays / 365;
      }
      public DateTime GetDateFromStartDate(ref DateTime start_date, 
                                           object num_period,
                                           int cashflow_frequency)
      {
         double num_period_double = 0.0;
         try
         {
            // num_period arrives as an object (callers pass decimals). A value that cannot be
            // converted leaves 0, so the start date comes back unchanged.
            num_period_double = Convert.ToDouble(num_period);
         }
         catch (Exception)
         {
         }

         // Months per period come from integer division, so frequency 4 gives 3 months and
         // frequency 5 gives 2. Frequency 0 throws DivideByZeroException here. Convert.ToInt32
         // rounds to even, so 3 * 2.5 = 7.5 months becomes 8. Example: frequency 4 and period 2
         // give start plus 6 months.
         return start_date.AddMonths(Convert.ToInt32(Math.Floor((double)(12 / cashflow_frequency)) * num_period_double));
      }
      public String GetDateStringFromStartDate(ref DateTime start_date,
                                               Object num_period,
                                               int cashflow_frequency,
                                               int format_frequency)
      {
         String result = null;
         DateTime cur_date = GetDateFromStartDate(ref start_date, num_period, cashflow_frequency);
         // The format frequency picks yearly, quarterly or monthly formatting. Any other value
         // returns null.
         switch (format_frequency)
         {
            case 1:
               result = FormatDateString(ref cur_date, 1, "yyyy");
               break;
            case 4:
               result = FormatDateString(ref cur_date, 4, "");
               break;
            case 12:
               result = FormatDateString(ref cur_date, 12, "MMMM yyyy");
               break;
         }
         return result;
      }
      public String GetInvestmentEndDateStringFromInvestmentHorizon(decimal horizon, int format_frequency)
      {
         int cashflow_frequency = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->cashflow_frequency;
         // Subtracting one gives the date at which the last period begins. Example: horizon 2 at
         // frequency 4 gives 7 periods, which is 21 months after the start.
         decimal num_period = horizon *
                              new decimal(cashflow_frequency) -
                              new decimal(1);
         // The start date is stored as an OLE Automation date double, so it is turned back into a
         // DateTime here.
         DateTime start_date = DateTime.FromOADate(BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->start_date);
         // The cash flow frequency is also used as the format frequency, so a frequency other than
         // 1, 4 or 12 yields null.
         return Instance().GetDateStringFromStartDate(ref start_date,
                                                      num_period,
                                                      cashflow_frequency,
                                                      cashflow_frequency);
      }
      public String GetInvestmentEndDateStringFromInvestmentHorizon(decimal horizon)
      {
         return GetInvestmentEndDateStringFromInvestmentHorizon(horizon,
                                                                BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->cashflow_frequency);
      }
      public String GetAnnuityEndDateStringFromHorizons(decimal investment_horizon,
                                                        decimal annuity_horizon)
      {
         int cashflow_frequency = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->cashflow_frequency;
         // The annuity begins a full investment horizon after the start, with no subtraction of
         // one period.
         decimal date_horizon = investment_horizon *
                                new decimal(cashflow_frequency);
         DateTime start_date = DateTime.FromOADate(BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->start_date);
         DateTime annuity_start_date = GetDateFromStartDate(ref start_date,
                                                            date_horizon,
                                                            cashflow_frequency);
         // Example: frequency 12, investment horizon 10 and annuity horizon 5 give an annuity
         // start 120 months after the start date. The end then falls 59 more months later, 179
         // months after the start date.
         decimal num_period = annuity_horizon *
                              new decimal(cashflow_frequency) -
                              new decimal(1);
         DateTime annuity_end_date = GetDateFromStartDate(ref annuity_start_date,
                                                          num_period,
                                                          cashflow_frequency);
         // Unlike the investment date helpers, this one passes the cash flow frequency straight to
         // FormatDateString with a null pattern.
         return FormatDateString(ref annuity_end_date,
                                 cashflow_frequency,
                                 null);
      }
      #endregion

      #region Wealth calculation methods
      public void SetCommonWealthInputs(CashFlowsInput input, mwArray weights)
      {
      }
      public bool CalculateWealthMatrix(mwArray weights) 
      {
         // The two passes run in this order and stop early: if the true pass fails, the false pass
         // is skipped and the result is false.
         return CalculateWealthMatrix(weights, true) && CalculateWealthMatrix(weights, false);
      }
      #endregion

      #region Portfolio data access methods
      public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio(int number)
      {
         PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO result = PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
         // Slot numbers other than 1, 2 or 3 return None.
         switch (number)
         {
            case 1:
               // The stored int is cast straight back to the enum, matching the cast done on load.
               result = (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_index;
               break;
            case 2:
               result = (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_index;
               break;
            case 3:
               result = (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_index;
               break;
         }
         return result;
      }
      /// <summary>
      /// With no slot number, this reads the portfolio analysis selection, not the cash flow slots.
      /// </summary>
      public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio()
      {
         return H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolio();
      }
      public int GetSelectedPortfolioDisplayOrder(int number)
      {
         int result = 0;
         // Slot numbers other than 1, 2 or 3 return 0.
         switch (number)
         {
            case 1:
               result = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_display_order;
               break;
            case 2:
               result = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_display_order;
               break;
            case 3:
               result = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_display_order;
               break;
         }
         return result;
      }
      public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolioTypeFromString(String type)
      {
         PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO result = PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
         // Enum.IsDefined compares the string with member names exactly, including letter case, so
         // "none" would not match a member named None.
         if (type != null && Enum.IsDefined(typeof(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO), type))
         {
            // The value is the name's position in GetNames, which sorts by value. It equals the
            // member's value only when members are numbered 0, 1, 2 and so on in order.
            result = (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)Array.IndexOf(Enum.GetNames(typeof(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)), type);
         }
         return result;
      }
	  public int GetOptimalPortfolioDisplayOrder()
      {
		 return H.HelperPortfolioAnalysis.Instance().GetOptimalPortfolioDisplayOrder();
      }
	  public bool SetOptimalPortfolioDisplayOrder(int display_order)
      {
		 return H.HelperPortfolioAnalysis.Instance().SetOptimalPortfolioDisplayOrder(display_order);
      }
      public bool SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio)
      {
         return H.HelperPortfolioAnalysis.Instance().SetSelectedPortfolio(portfolio);
      }

      public unsafe bool GetSelectedPortfolioAsMatrix(mwArray* output, int number)
      {
         // Each slot passes its stored portfolio index and display order to
         // HelperPortfolioAnalysis, which writes the matrix into output. Slot numbers other than
         // 1, 2 or 3 leave output untouched.
         switch (number)
         {
            case 1:
               H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_index, BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_display_order);
               break;
            case 2:
               H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_index, BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_display_order);
               break;
            case 3:
               H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_index, BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_display_order);
               break;
         }
         return false;
      }

      public unsafe bool GetSelectedPortfolioAsMatrix(mwArray* output)
      {
         // This uses the portfolio analysis selection and the optimal display order, not any of
         // the three cash flow slots.
         return H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, GetSelectedPortfolio(), GetOptimalPortfolioDisplayOrder());
      }

      public CASH_FLOW_ANALYSIS_TYPE GetCashFlowAnalysisType(bool is_income_analysis)
      {
         Document.CashFlowAnalysisRow row = this.GetCashFlowAnalysisRow();
         CASH_FLOW_ANALYSIS_TYPE result = CASH_FLOW_ANALYSIS_TYPE.None;
         if (row != null)
         {
            String type = null;
            // The flag picks the column: analysis_method when false and income_analysis_method
            // when true. Both are decoded in the same way.
            if (!is_income_analysis)
            {
               if (!row.Ism_analysis_methodNull())
               {
                  type = row.m_analysis_method;
                  // The null check above keeps a null string out of Enum.IsDefined, which would
                  // throw on null. An unknown name leaves None.
                  if (Enum.IsDefined(typeof(CASH_FLOW_ANALYSIS_TYPE), type))
                  {
                     result = (CASH_FLOW_ANALYSIS_TYPE)Array.IndexOf(Enum.GetNames(typeof(CASH_FLOW_ANALYSIS_TYPE)), type);
                  }
               }
            }
            else
            {
               if (!row.Ism_income_analysis_methodNull())
               {
                  type = row.m_income_analysis_method;
                  if (Enum.IsDefined(typeof(CASH_FLOW_ANALYSIS_TYPE), type))
                  {
                     result = (CASH_FLOW_ANALYSIS_TYPE)Array.IndexOf(Enum.GetNames(typeof(CASH_FLOW_ANALYSIS_TYPE)), type);
                  }
               }
            }
         }
         return result;
      }
      #endregion

      #region Virtual methods from DocumentObserver
      public override void OnNewDocOpen()
      {
         // Attributes load before the two cash flow sets, so the mirror structure exists before
         // they are read.
         LoadCashFlowAttributesFromDocument();
         LoadCashFlowsFromDocument(false);
         LoadCashFlowsFromDocument(true);
      }

      public override void OnDocClose()
      {
         SaveCashFlowAttributesToDocument();
         SaveCashFlowsToDocument(false);
         SaveCashFlowsToDocument(true);
      }

      public override void OnDisplayOrderChange(){}
      public override void OnInstrumentsChange()
      {
         // Reloading on an instrument change also recomputes initial_wealth from the current
         // portfolio value.
         LoadCashFlowAttributesFromDocument();
      }
      public override void OnAssetTypeIndicatorChange(){}
      public override void OnSelectedHistoricalReturnsChange(){}
      public override void OnCompleteHistoricalReturnsChange(){}
      public override void OnTimeSeriesDateListChange(){}
      public override void OnExpectedReturnsChange(){}
      public override void OnExpectedRisksChange(){}
      public override void OnCorrelationChange(){}
      public override void OnCurrentWeightsChange(){}
      public override void OnBenchmark1WeightsChange(){}
      public override void OnBenchmark2WeightsChange(){}
      public override void OnTransactionCostsChange(){}
      public override void OnMaxWeightsChange(){}
      public override void OnMinWeightsChange(){}
      #endregion
   }
}
