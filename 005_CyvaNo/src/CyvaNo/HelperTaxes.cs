/*
 * Loads tax rates and the effective tax mode from the document's taxes row into a structure held
 * by BinaryDocumentMirror, and passes portfolio selection calls through to
 * HelperPortfolioAnalysis. One lazily created instance reacts to document events: opening a
 * document loads attributes and then tax vectors, and closing saves them in the same order. The
 * other notifications do nothing.
 */
using System;
using System.Xml.XPath;
using H = CyvaNo;

namespace CyvaNo
{
   public unsafe partial class HelperTaxes : DocumentObserver
   {
      #region Properties
      //**************************** Strict singleton *******************************//
      // Strict singleton with lazy evaluation
      // It will create the singleton when Instance method is called the first time
      private static HelperTaxes m_instance = null;
      #region Data members
      private static XPathExpression m_get_tax_analysis_config = null;
      private static XPathExpression m_get_asset_tax_config = null;
      #endregion
      /// <summary>
      /// All shared state sits in the mirror, so every caller of this one instance sees the same
      /// tax structure.
      /// </summary>
      public static HelperTaxes Instance()
      {
         if (m_instance == null)
         {
            m_instance = new HelperTaxes();
         }
         return m_instance;
      }
      #endregion

      #region Load methods
      public bool LoadTaxAttributesFromDocument()
      {
         bool result = false;
         // With no taxes row the method returns false and leaves the mirror structure unchanged,
         // possibly holding an earlier document's values.
         Document.TaxesRow row = this.GetTaxesRow();
         if (row != null)
         {
            // Each case starts from the default rates and mode, not from the previous case's.
            BinaryDocumentMirror.Instance().SetTaxAnalysisRowStruct(new BinaryDocumentMirror.TaxAnalysisRowStruct());
            // The structure is read back after its creation so that updates go to the instance the
            // mirror holds. Null columns keep the defaults.
            BinaryDocumentMirror.TaxAnalysisRowStruct* tax_analysis_row_struct = BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct();
            if (!row.Ism_capital_gains_tax_rateNull())
            {
               tax_analysis_row_struct->m_capital_gains_tax_rate = row.m_capital_gains_tax_rate;
            }
            if (!row.Ism_federal_tax_rateNull())
            {
               tax_analysis_row_struct->m_federal_tax_rate = row.m_federal_tax_rate;
            }
            if (!row.Ism_qualified_dividend_federal_tax_rateNull())
            {
               tax_analysis_row_struct->m_qualified_dividend_federal_tax_rate = row.m_qualified_dividend_federal_tax_rate;
            }
            if (!row.Ism_state_tax_rateNull())
            {
               tax_analysis_row_struct->m_state_tax_rate = row.m_state_tax_rate;
            }
			if (!row.Ism_effective_tax_modeNull())
			{
			   // The mode string is mapped to its enum position and stored as an int. Unknown
			   // names map to position 0.
			   tax_analysis_row_struct->m_effective_tax_method = (int)GetEffectiveTaxModeTypeFromString(row.m_effective_tax_mode);
			}
            // True means only that a row existed, even if every column was null and all defaults
            // were kept.
            result = true;
         }
         return result;
      }
      #endregion

      #region Get methods
      public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio()
      {
         return H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolio();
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
      /// <summary>
      /// Uses the portfolio analysis selection and its optimal display order, so this gives the
      /// same matrix as the cash flow helper's overload without a slot number.
      /// </summary>
      public unsafe bool GetSelectedPortfolioAsMatrix(mwArray* output)
      {
         return H.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, GetSelectedPortfolio(), GetOptimalPortfolioDisplayOrder());
      }

      public EFFECTIVE_TAX_MODE GetEffectiveTaxModeTypeFromString(String type)
      {
		 int result = 0;
         // A null string makes Enum.IsDefined throw. The load path avoids this by checking the
         // null flag first. The match is exact and case-sensitive.
         if (Enum.IsDefined(typeof(EFFECTIVE_TAX_MODE), type))
         {
			 // The result is the name's position among the names sorted by value, and it equals
			 // the member's value only when members are numbered from 0 in order.
			 result = Array.IndexOf(Enum.GetNames(typeof(EFFECTIVE_TAX_MODE)), type);
         }
         return (EFFECTIVE_TAX_MODE)result;
      }
      #endregion
      #region Virtual methods from DocumentObserver
      public override void OnNewDocOpen()
      {
         LoadTaxAttributesFromDocument();
		 // Attributes load before the vectors, so the structure is reset to defaults before vector
		 // data is read.
		 LoadTaxVectorsFromDocument();
      }

      public override void OnDocClose()
      {
         SaveTaxAttributesToDocument();
		 SaveTaxVectorsToDocument();
      }

      public override void OnDisplayOrderChange(){}
      public override void OnInstrumentsChange(){}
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
