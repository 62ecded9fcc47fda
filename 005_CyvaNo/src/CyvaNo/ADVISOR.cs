/*
 * Keeps a selected-assets grid, the time-series store and a binary mirror of the document in step,
 * and indexes a time-series document for lookup by frequency, date and series name.
 * HelperAssetSelection is one shared instance. It turns grid rows into time-series keys from their
 * source, frequency and series-name columns, and sets or clears the Selected flag of matching
 * summary rows. It also works out common date ranges over the selected series and pushes
 * instrument count, periodicity and return matrices into BinaryDocumentMirror, firing its change
 * events in a fixed order after a new complete returns matrix is stored. TSDocumentIndex reads
 * every matrix of a Matricies document once, at construction, into four per-frequency lookup sets,
 * while the Document part only declares row-change handler signatures.
 */
using System;
using System.Collections;
using System.Data;

using CyvaNo;


namespace CyvaNo {
  //------------------------------------------------------------------
  public partial class Document :
        System.Data.DataSet {

    /// <summary>
    /// Each handler signature pairs a sender with the row-change event type of one document table;
    /// none of them carries logic.
    /// </summary>
    public delegate void PortfolioConstraintRowChangeEventHandler ( object sender ,
									        PortfolioConstraintRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void PortfolioConstraintsRowChangeEventHandler ( object sender ,
									        PortfolioConstraintsRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void PortfolioLevelRiskAnalysisRowChangeEventHandler ( object sender ,
									        PortfolioLevelRiskAnalysisRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void ReportSectionRowChangeEventHandler ( object sender ,
									        ReportSectionRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void ReportSectionsRowChangeEventHandler ( object sender ,
									        ReportSectionsRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void ReportsAnalysisRowChangeEventHandler ( object sender ,
									        ReportsAnalysisRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void ReturnEstimationRowChangeEventHandler ( object sender ,
									        ReturnEstimationRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void ReturnEstimationsRowChangeEventHandler ( object sender ,
									        ReturnEstimationsRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void RiskEstimationRowChangeEventHandler ( object sender ,
									        RiskEstimationRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void RiskEstimationsRowChangeEventHandler ( object sender ,
									        RiskEstimationsRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void ScenarioRowChangeEventHandler ( object sender ,
									        ScenarioRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void SimulationAnalysisRowChangeEventHandler ( object sender ,
									        SimulationAnalysisRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void TaxesRowChangeEventHandler ( object sender ,
									        TaxesRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void WBConstraintRowChangeEventHandler ( object sender ,
									        WBConstraintRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void WeightsBoundsRowChangeEventHandler ( object sender ,
									        WeightsBoundsRowChangeEvent e );

    //------------------------------------------------------------------

    public delegate void WorkspaceRowChangeEventHandler ( object sender ,
									        WorkspaceRowChangeEvent e );
    }//Document

  //------------------------------------------------------------------
  //------------------------------------------------------------------






  //------------------------------------------------------------------
  public partial class HelperAssetSelection : DocumentObserver {

    //----------------------------------------------------------------
    public enum SELECTED_ASSETS_COLUMNS {
      /// <summary>
      /// Members are cast to int and used as column positions in the selected-assets DataTable, so
      /// their order must match the table's column order; inserting a member shifts every later
      /// index. COUNT comes last and equals 10, the number of members before it.
      /// </summary>
      SERIES_NAME ,
      DISPLAY_NAME ,
      COUNTRY ,
      ASSET_CLASS ,
      SOURCE ,
      VALID_DATES ,
      FREQUENCY ,
      DISPLAY_ORDER ,
      DUMMY ,
      DUPLICATE_ASSET_ID ,
      COUNT
    }

    //----------------------------------------------------------------
    protected static String m_dup_asset_id_delim = "*_*_*";

    //----------------------------------------------------------------
    private static HelperAssetSelection m_instance;

    //----------------------------------------------------------------
    private ArrayList m_asset_classes;

    //----------------------------------------------------------------
    private ArrayList m_countries;

    //----------------------------------------------------------------
    private ArrayList m_currencies;

    //----------------------------------------------------------------
    private ArrayList m_country_block;

    //----------------------------------------------------------------
    private ArrayList m_currency_block;

    //----------------------------------------------------------------
    private ArrayList m_denominated_currency;

    //----------------------------------------------------------------
    public static HelperAssetSelection Instance() {
      // Created on the first call and returned unchanged by every later call, so all callers share
      // the same filter lists and state.
      if (m_instance == null) {
        m_instance = new HelperAssetSelection();
      }
      return m_instance;
    }//Instance

    //----------------------------------------------------------------
    public bool SetSelectedAttributeByAssetIdAndFrequency( bool Selected ,
                                                           TIME_SERIES_DATA_SOURCE source ,
                                                           String asset_id ,
                                                           String frequency ) {
      bool return_value = false;
      // A frequency text that is not an enum name falls back to Monthly. A known name is turned
      // into its position in the name list, and that position is cast to the enum.
      int freq = (int)TIME_SERIES_DATA_FREQUENCY.Monthly;
      if( Enum.IsDefined( typeof( TIME_SERIES_DATA_FREQUENCY ) ,
                          frequency ) )
        freq = Array.IndexOf( Enum.GetNames( typeof( TIME_SERIES_DATA_FREQUENCY ) ) ,
                              frequency );
      HelperTimeSeries.TimeSeriesKey key = new HelperTimeSeries.TimeSeriesKey( (TIME_SERIES_DATA_FREQUENCY)freq ,
                                                                               source ,
                                                                               asset_id );
      // The key of frequency, source and asset id finds the summary row; with no match nothing
      // changes and false is returned, so the result tells whether the flag was set.
      Matricies.SummaryRow summary = HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey( key );
      if( summary != null ) {
        summary.Selected = Selected;
        return_value = true;
      }
      return return_value;
    }//SetSelectedAttributeByAssetIdAndFrequency

    //----------------------------------------------------------------
    public bool CanUpdateTimeSeriesOnly( DataTable datatable ) {
      // The grid may refresh the existing instruments in place only when it matches them one for
      // one: same non-zero row count, the same periodicity as the first row's frequency text, and
      // each row's asset at the same display order. An empty table always fails, since either the
      // counts differ or both are zero.
      bool can_update = true;

      Document.InstrumentRow[] instruments_array = DocumentNavigation.GetInstrumentRows(); 
      if( datatable.Rows.Count != instruments_array.Length ||
          instruments_array.Length == 0 ) {
        can_update = false;
      }

      //validate the frequency
      else {
        string datarow_frequency = datatable.Rows[0][(int)SELECTED_ASSETS_COLUMNS.FREQUENCY].ToString();
        // Only the first row's frequency is checked; indexing row 0 is valid here because the
        // count test above ensured at least one row.
        if( HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow().m_periodicity.CompareTo( datarow_frequency ) != 0 ) {
          can_update = false;
        }
      }

      int i, display_order, asset_display_order;
      DataRow row;
      Document.InstrumentRow instrument;
      string asset_id;
      // The loop stops at the first failing row. Names are written as each row passes, so rows
      // checked before a later failure keep the display name they were given.
      for( i = 0; can_update && i < datatable.Rows.Count; i++ ) {
        row = datatable.Rows[i];
        asset_id = GenerateAssetId( row );
        display_order = Convert.ToInt32( row[(int)SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER] );

        //get the corresponding instrument row
        asset_display_order = HelperPortfolioConstruction.Instance().GetDisplayOrderByAssetId( asset_id );
        // A result of -1 from the lookup means the asset id is not among the current instruments.
        if( asset_display_order == -1 ) {
          can_update = false;
        }
        else if( display_order != asset_display_order ) {
          can_update = false;
        }
        else {
          // The instrument is fetched again by display order; a null result also fails the check.
          instrument = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder( asset_display_order );
          if( instrument != null ) {
            instrument.m_name = row[(int)SELECTED_ASSETS_COLUMNS.DISPLAY_NAME].ToString();
          }
          else {
            can_update = false;
          }
        }
      }

      // The construction helper's hashtable is refreshed only after every row passed, never after
      // a partial pass.
      if( can_update ) {
        HelperPortfolioConstruction.Instance().RefreshHashtable();
      }

      return can_update;
    }//CanUpdateTimeSeriesOnly
  
    //----------------------------------------------------------------
    public bool DeSelectAllRows( DataTable datatable ) {

      // When there is no active instruments row nothing happens and false is returned, leaving the
      // table as it is.
      bool bProceed = false;

      if( HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow() != null )
      {  bProceed = true;

        int i;
        TIME_SERIES_DATA_SOURCE source;
        string    currdatasource;                 

        for( i = 0; i < datatable.Rows.Count; i++ ) {

          currdatasource = datatable.Rows[i][(int)SELECTED_ASSETS_COLUMNS.SOURCE].ToString();	
          // Unknown source text falls back to Custom here; RowToKey uses Zenrifen for the same
          // case. The asset id below is the raw series name column.
          source = TIME_SERIES_DATA_SOURCE.Custom;
          if( Enum.IsDefined( typeof( TIME_SERIES_DATA_SOURCE ) ,
                              currdatasource ) ) {
            source = (TIME_SERIES_DATA_SOURCE)Array.IndexOf( Enum.GetNames( typeof( TIME_SERIES_DATA_SOURCE ) ) ,
	                    currdatasource );
	          }

          string asset_id = datatable.Rows[i][(int)SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString();

          // The returned flag is ignored, so rows that have no summary row are passed over without
          // any sign.
          this.SetSelectedAttributeByAssetIdAndFrequency( false ,
            source ,
            asset_id ,
            datatable.Rows[i][(int)SELECTED_ASSETS_COLUMNS.FREQUENCY].ToString() );

        }//for

        // Rows are removed only after all summary flags are cleared, because the loop reads
        // source, name and frequency from them.
        datatable.Rows.Clear();
      }
      return bProceed;
    }
    
    //----------------------------------------------------------------
    public bool RefreshNumberOfInstruments() {
            
      // With no active instruments row the mirror is still set, to zero instruments, and false is
      // returned; otherwise it gets the instrument row count and true.
      Document.InstrumentsRow instruments = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
      int number_instruments = 0;
      bool success = false;

      if( instruments != null ) {
        number_instruments = instruments.GetInstrumentRows().Length;
        success = true;
      }

      RefreshNumberOfInstruments( number_instruments );

      return success;
    }//RefreshNumberOfInstruments

    //----------------------------------------------------------------
    public bool RefreshNumberOfInstruments(int numberOfInstruments) {
            
		// The count goes to the mirror unchanged, zero included, and the result is always true.
		BinaryDocumentMirror.Instance().SetNumInstruments( numberOfInstruments );
			
			
		return true;
	}

        
    //----------------------------------------------------------------
    public bool RefreshPeriodicity() {

      // With no active instruments row the mirror keeps its previous periodicity, yet true is
      // still returned.
      Document.InstrumentsRow instruments = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
      if( instruments != null ) {
        RefreshPeriodicity( instruments.m_periodicity );
      }

      return true;
    }//RefreshPeriodicity

    //----------------------------------------------------------------
    public bool RefreshPeriodicity(DATA_FREQUENCY periodicity)
    {
			BinaryDocumentMirror.Instance().SetDataFrequency( periodicity );
			return true;
    }//RefreshPeriodicity


    //----------------------------------------------------------------
    public bool RefreshPeriodicity(string freq)
    {
      // Unknown text defaults to Monthly, and Enum.IsDefined matches names case-sensitively. For a
      // known name the value at the same position in GetValues is taken, so the enum's real
      // numeric value is used rather than the name's position.
      DATA_FREQUENCY ddf = DATA_FREQUENCY.Monthly;

      if( Enum.IsDefined( typeof( DATA_FREQUENCY ) ,
                          freq ) ) {
        Array array = Enum.GetNames( typeof( DATA_FREQUENCY ) );
        ddf = (DATA_FREQUENCY)Convert.ToInt16( Enum.GetValues( typeof( DATA_FREQUENCY ) ).GetValue( Array.IndexOf( array ,
          freq ) ) );
      }

      this.RefreshPeriodicity( ddf );

      return true;
    }//RefreshPeriodicity

 
    //----------------------------------------------------------------
    public void PopulateSearchFilterComboBoxes() {
      // Both summary tables are read, desktop first and then prop.
      Matricies.SummaryDataTable desktop_table = TSDocumentManager.Instance().GetTimeSeriesDocument().Summary;
      Matricies.SummaryDataTable prop_table = TSDocumentManager.Instance().GetTimeSeriesPropDocument().Summary;

      // The six filter lists are emptied before both tables are processed, so each call rebuilds
      // them from the current documents instead of adding to the last result.
      m_asset_classes.Clear();
      m_countries.Clear();
      m_currencies.Clear();
      m_country_block.Clear();
      m_currency_block.Clear();
      m_denominated_currency.Clear();

      this.PopulateSearchFilterComboBoxesProcessTable( desktop_table );
      this.PopulateSearchFilterComboBoxesProcessTable( prop_table );

    }//PopulateSearchFilterComboBoxes

    //----------------------------------------------------------------
    public ArrayList GetAssetClassesList() {
      // Like the other list getters below, this returns the field itself, not a copy, so the next
      // PopulateSearchFilterComboBoxes call clears and refills the list callers already hold.
      return m_asset_classes;
    }//GetAssetClassesList

    //----------------------------------------------------------------
    public ArrayList GetCountriesList() {
      return m_countries;
    }//GetCountriesList

    //----------------------------------------------------------------
    public ArrayList GetCurrencyList() {
      return m_currencies;
    }//GetCurrencyList

    //----------------------------------------------------------------
	public ArrayList GetCountryBlockList() {
      return m_country_block;
	}

    //----------------------------------------------------------------
	public ArrayList GetCurrencyBlockList() {
      return m_currency_block;
    }//GetCurrencyBlockList

    //----------------------------------------------------------------
    public ArrayList GetDenominatedCurrencyList() {
      return m_denominated_currency;
    }//GetDenominatedCurrencyList


    //----------------------------------------------------------------
    public int ExtractDuplicateAssetId(string asset_id) {
      // Reads the duplicate number from an asset id, or 0 when it has none. An id of exactly three
      // underscore-separated parts gives its third part, e.g. "A_B_2" gives 2. An id containing
      // the delimiter gives the text after its first occurrence, e.g. "ABC*_*_*3" starts at 3 + 5
      // = 8 with length 9 - 3 - 5 = 1, giving 3. Non-numeric text in that part makes
      // Convert.ToInt32 throw.
      int return_value = 0;
      char [] delimiter = "_".ToCharArray();
      string [] tokens = asset_id.Split(delimiter);
      // The delimiter itself contains underscores, so the three-part rule is skipped for ids that
      // contain it and the two branches never both apply.
      if (tokens.Length == 3 && asset_id.IndexOf(m_dup_asset_id_delim) == -1) {
        return_value = Convert.ToInt32(tokens[2]);
      }
      int index = asset_id.IndexOf(m_dup_asset_id_delim);
      if (index != -1) {
        return_value = Convert.ToInt32(asset_id.Substring(m_dup_asset_id_delim.Length + index,
                                                          asset_id.Length - index - m_dup_asset_id_delim.Length));
      }
      return return_value;
    }//ExtractDuplicateAssetId
 
    //----------------------------------------------------------------
    protected ArrayList CreateTimeSeriesKeyList( DataTable datatable ) {
      // Builds a list ordered by display order: the key of a row with display order n lands at
      // index n - 1.
      ArrayList return_list = new ArrayList();
      int i;
      for( i = 0; i < datatable.Rows.Count; i++ ) {
        // ArrayList only allows index assignment below Count, so the list is first filled with
        // nulls up to the row count. Example: rows[0] with order 2 and rows[1] with order 1 give
        // [key of rows[1], key of rows[0]]. An order outside 1 to row count throws, and a repeated
        // order overwrites the earlier key and leaves a null slot.
        return_list.Add( null );
      }//for
      i = 0;
      for( i = 0; i < datatable.Rows.Count; i++ ) {
        int display_order = Convert.ToInt32( datatable.Rows[i][(int)SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER] );
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        return_list[display_order - 1] = key;
      }//for
      return return_list;
    }//CreateTimeSeriesKeyList

    //----------------------------------------------------------------
    protected HelperTimeSeries.TimeSeriesKey RowToKey( DataRow row ) {
      // A null row gives a null key. Unknown source text falls back to Zenrifen and unknown
      // frequency text to Monthly; known names are cast from their position in the name list.
      HelperTimeSeries.TimeSeriesKey key = null;
      if( row != null ) {
        TIME_SERIES_DATA_SOURCE tsds =
          TIME_SERIES_DATA_SOURCE.Zenrifen;
        string tsds_str = row[( int )SELECTED_ASSETS_COLUMNS.SOURCE].ToString();
        if( Enum.IsDefined( typeof( TIME_SERIES_DATA_SOURCE ) , 
                            tsds_str ) ) {
          tsds = ( TIME_SERIES_DATA_SOURCE )
                 Array.IndexOf( Enum.GetNames( typeof( TIME_SERIES_DATA_SOURCE ) ) , 
                               tsds_str );
        }

        int tsdf = ( int )TIME_SERIES_DATA_FREQUENCY.Monthly;
        string freq = row[( int )SELECTED_ASSETS_COLUMNS.FREQUENCY].ToString();
        if( Enum.IsDefined( typeof( TIME_SERIES_DATA_FREQUENCY ) ,
                            freq ) ) {
          tsdf = Array.IndexOf( Enum.GetNames( typeof( TIME_SERIES_DATA_FREQUENCY ) ) ,
                                freq );
        }

	      key = new HelperTimeSeries.TimeSeriesKey(
          ( TIME_SERIES_DATA_FREQUENCY )tsdf ,
          tsds ,
          row[( int )SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString() );
      }
      return key;
    }//RowToKey

    //----------------------------------------------------------------
    protected HelperTimeSeries.TimeSeriesDate GetMaxFirstDate( DataTable datatable ) {
      // Returns the latest first date over all rows, the start of the range every series covers.
      // It is null if some series ends before that start, if no series has a first date, or if the
      // table is empty. Series without a date are skipped in both passes. Example: series over
      // periods 3-40 and 10-25 give 10; adding one over 1-8 makes 10 later than 8, so null.
      HelperTimeSeries.TimeSeriesDate max_first_date = null;
      int i;

      for( i = 0; i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate first_date =
          HelperTimeSeries.Instance().GetFirstTimeSeriesDate( key );
        if( first_date != null ) {
          if( max_first_date == null || first_date > max_first_date ) {
            max_first_date = first_date;
          }
        }
      }

      for( i = 0; max_first_date != null && i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate last_date =
          HelperTimeSeries.Instance().GetLastTimeSeriesDate( key );
        if( last_date != null ) {
          if( max_first_date > last_date ) {
            max_first_date = null;
          }
        }
      }

      return max_first_date;
    }//GetMaxFirstDate

    //----------------------------------------------------------------
    protected HelperTimeSeries.TimeSeriesDate GetMinLastDate( DataTable datatable ) {
      // Mirror image of GetMaxFirstDate: the earliest last date, or null if some series starts
      // after it. Example: periods 3-40 and 10-25 give 25; adding a series over 30-50 gives null.
      HelperTimeSeries.TimeSeriesDate min_last_date = null;
      int i;

      for( i = 0; i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate last_date =
          HelperTimeSeries.Instance().GetLastTimeSeriesDate( key );
        if( last_date != null ) {
          if( min_last_date == null || last_date < min_last_date ) {
            min_last_date = last_date;
          }
        }
      }

      for( i = 0; min_last_date != null && i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate first_date =
          HelperTimeSeries.Instance().GetFirstTimeSeriesDate( key );
        if( first_date != null ) {
          if( min_last_date < first_date ) {
            min_last_date = null;
          }
        }
      }

      return min_last_date;
    }//GetMinLastDate

    //----------------------------------------------------------------
    protected HelperTimeSeries.TimeSeriesDate GetMLEFirstDate( DataTable datatable ) {
      // Earliest first date over all rows, the start of the widest span; the second pass nulls it
      // only if it lies after some series' last date. Example: periods 3-40 and 10-25 give 3,
      // which precedes both last dates and is kept.
      HelperTimeSeries.TimeSeriesDate mle_first_date = null;

      int i;
      for( i = 0; i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate first_date =
          HelperTimeSeries.Instance().GetFirstTimeSeriesDate( key );
        if( first_date != null ) {
          if( mle_first_date == null || first_date < mle_first_date ) {
            mle_first_date = first_date;
          }
        }
      }

      for( i = 0; mle_first_date != null && i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate last_date =
          HelperTimeSeries.Instance().GetLastTimeSeriesDate( key );
        if( last_date != null ) {
          if( mle_first_date > last_date ) {
            mle_first_date = null;
          }
        }
      }

      return mle_first_date;
    }//GetMLEFirstDate

    //----------------------------------------------------------------
    protected HelperTimeSeries.TimeSeriesDate GetMLELastDate( DataTable datatable ) {
      // Latest last date over all rows, the end of the widest span; it is nulled if it lies before
      // some series' first date. Example: periods 3-40 and 10-25 give 40.
      HelperTimeSeries.TimeSeriesDate mle_last_date = null;

      int i;
      for( i = 0; i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate last_date =
          HelperTimeSeries.Instance().GetLastTimeSeriesDate( key );
        if( last_date != null ) {
          if( mle_last_date == null || last_date > mle_last_date ) {
            mle_last_date = last_date;
          }
        }
      }

      for( i = 0; mle_last_date != null && i < datatable.Rows.Count; i++ ) {
        HelperTimeSeries.TimeSeriesKey key = this.RowToKey( datatable.Rows[i] );
        HelperTimeSeries.TimeSeriesDate first_date =
          HelperTimeSeries.Instance().GetFirstTimeSeriesDate( key );
        if( first_date != null ) {
          if( mle_last_date < first_date ) {
            mle_last_date = null;
          }
        }
      }

      return mle_last_date;
    }//GetMLELastDate

    //----------------------------------------------------------------
    protected unsafe bool UpdateHistoricalReturnMatricies( mwArray* HistoricalReturn ,
                                                    ArrayList list ) {

      // Stores the complete date list and return matrix and notifies observers before the reduced
      // date list is rebuilt and the start and end dates are validated. The date-list event fires
      // last, so its handlers run after those adjustments. The result is always true.
      BinaryDocumentMirror.Instance().SetCompleteTimeSeriesDateList( list );
      BinaryDocumentMirror.Instance().SetCompleteHistoricalReturnsMatrix( HistoricalReturn );
      FireOnCompleteHistoricalReturnsChange();

      HelperReturnConditioning.Instance().UpdateReducedTimeSeriesDateList();
      // Start and end dates not yet chosen, or outside the new dates, become the first and last.
      HelperPortfolioConstruction.Instance().ValidateStartEndDates();
      FireOnTimeSeriesDateListChange();

      return true;
    }//UpdateHistoricalReturnMatricies

    //----------------------------------------------------------------
    public override unsafe void OnNewDocOpen() {
      // Resets the mirror for a freshly opened document. Instrument count and periodicity come
      // from the active instruments row: with none, the count becomes zero and the periodicity
      // stays unchanged.
      RefreshNumberOfInstruments();
	    RefreshPeriodicity();

      // All three return matrices are set from the same m_empty value, cast to an mwArray pointer,
      // which is why the method is unsafe.
      BinaryDocumentMirror.Instance().SetCompleteHistoricalReturnsMatrix( (mwArray *)m_empty );
      BinaryDocumentMirror.Instance().SetReturnsMatrix( (mwArray *)m_empty );
      BinaryDocumentMirror.Instance().SetMLEReturnsMatrix( (mwArray *)m_empty );

      // Estimations become editable, and the common begin and end date indices are both set to -1.
      BinaryDocumentMirror.Instance().SetEstimationsReadOnly( false );
	    BinaryDocumentMirror.Instance().SetCommonBeginDateIndex( -1 );
      BinaryDocumentMirror.Instance().SetCommonEndDateIndex( -1 );
    }//OnNewDocOpen

    //----------------------------------------------------------------
    public override void OnDocClose() {
    }//OnDocClose

    //----------------------------------------------------------------
    public override void OnDisplayOrderChange() {
    }//OnDisplayOrderChange

    //----------------------------------------------------------------
    public override void OnInstrumentsChange() {
    }//OnInstrumentsChange

    //----------------------------------------------------------------
    public override void OnAssetTypeIndicatorChange() {
    }//OnAssetTypeIndicatorChange

    //----------------------------------------------------------------
    public override void OnSelectedHistoricalReturnsChange() {
    }//OnSelectedHistoricalReturnsChange

    //----------------------------------------------------------------
    public override void OnCompleteHistoricalReturnsChange() {
    }//OnCompleteHistoricalReturnsChange

    //----------------------------------------------------------------
    public override void OnTimeSeriesDateListChange() {
    }//OnTimeSeriesDateListChange

    //----------------------------------------------------------------
    public override void OnExpectedReturnsChange() {
    }//OnExpectedReturnsChange

    //----------------------------------------------------------------
    public override void OnExpectedRisksChange() {
    }//OnExpectedRisksChange

    //----------------------------------------------------------------
    public override void OnCorrelationChange() {
    }//OnCorrelationChange

    //----------------------------------------------------------------
    public override void OnCurrentWeightsChange() {
    }//OnCurrentWeightsChange

    //----------------------------------------------------------------
    public override void OnBenchmark1WeightsChange() {
    }//OnBenchmark1WeightsChange

    //----------------------------------------------------------------
    public override void OnBenchmark2WeightsChange() {
    }//OnBenchmark2WeightsChange

    //----------------------------------------------------------------
    public override void OnTransactionCostsChange() {
    }//OnTransactionCostsChange

    //----------------------------------------------------------------
    public override void OnMaxWeightsChange() {
    }//OnMaxWeightsChange

    //----------------------------------------------------------------
    public override void OnMinWeightsChange() {
    }//OnMinWeightsChange

  } // HelperAssetSelection : DocumentObserver








  //------------------------------------------------------------------
  internal class TSDocumentIndex {

    //----------------------------------------------------------------
    //structures
    //----------------------------------------------------------------
	public class IndexByFrequency {
	  /// <summary>
	  /// One lookup set per frequency. The first map takes a date string to a Hashtable of series
	  /// name to SeriesRow, and the second takes a series name to its SummaryRow. The list holds
	  /// each distinct TimeSeriesDate once and is sorted by RefreshDateIndex, while the last map
	  /// gives each date string's position in that sorted list.
	  /// </summary>
	  public Hashtable m_observation_date_to_observations;
      public Hashtable m_series_name_to_summary;
	  public ArrayList m_observation_dates;
	  public Hashtable m_observation_date_to_index;
    }

    //----------------------------------------------------------------
    //member data
    //----------------------------------------------------------------
    private Matricies m_ts_document = null;

    //----------------------------------------------------------------
    private IndexByFrequency m_daily = null;

    //----------------------------------------------------------------
    private IndexByFrequency m_monthly = null;

    //----------------------------------------------------------------
    private IndexByFrequency m_quarterly = null;

    //----------------------------------------------------------------
    private IndexByFrequency m_yearly = null;

    //----------------------------------------------------------------
    private TIME_SERIES_DATA_SOURCE m_source = TIME_SERIES_DATA_SOURCE.Zenrifen;


    //----------------------------------------------------------------
    //member functions
    //----------------------------------------------------------------
    public TSDocumentIndex( Matricies doc_to_be_indexed ,
                            TIME_SERIES_DATA_SOURCE source ) {
      // All four sets are created empty before IndexDocument runs, so the index is complete once
      // the constructor returns; IndexDocument is called only from here.
      m_ts_document = doc_to_be_indexed;
      m_source = source;

      m_daily = new IndexByFrequency();
      m_daily.m_observation_date_to_observations = new Hashtable();
      m_daily.m_series_name_to_summary = new Hashtable();      
      m_daily.m_observation_date_to_index = new Hashtable();
      m_daily.m_observation_dates = new ArrayList();

      m_monthly = new IndexByFrequency();
      m_monthly.m_observation_date_to_observations = new Hashtable();
      m_monthly.m_series_name_to_summary = new Hashtable();      
      m_monthly.m_observation_date_to_index = new Hashtable();
      m_monthly.m_observation_dates = new ArrayList();

      m_quarterly = new IndexByFrequency();
      m_quarterly.m_observation_date_to_observations = new Hashtable();
      m_quarterly.m_series_name_to_summary = new Hashtable();      
      m_quarterly.m_observation_date_to_index = new Hashtable();
      m_quarterly.m_observation_dates = new ArrayList();

      m_yearly = new IndexByFrequency();
      m_yearly.m_observation_date_to_observations = new Hashtable();
      m_yearly.m_series_name_to_summary = new Hashtable();   
      m_yearly.m_observation_date_to_index = new Hashtable();
      m_yearly.m_observation_dates = new ArrayList();

      this.IndexDocument();
    }//TSDocumentIndex

    //----------------------------------------------------------------
    public IndexByFrequency GetIndexByFrequency( TIME_SERIES_DATA_FREQUENCY freq ) {
      // Daily, Monthly, Quarterly and Yearly each have a set; any other frequency value gives
      // null.
      IndexByFrequency return_obj = null;
      switch( freq ) {
      case TIME_SERIES_DATA_FREQUENCY.Daily:
        return_obj = m_daily;
        break;
      case TIME_SERIES_DATA_FREQUENCY.Monthly:
        return_obj = m_monthly;
        break;
      case TIME_SERIES_DATA_FREQUENCY.Quarterly:
        return_obj = m_quarterly;
        break;
      case TIME_SERIES_DATA_FREQUENCY.Yearly:
        return_obj = m_yearly;
        break;
      }

      return return_obj;
    }//GetIndexByFrequency

    //----------------------------------------------------------------
    public IndexByFrequency GetIndexByFrequency( String freq ) {
      // Unknown text falls back to default(TIME_SERIES_DATA_FREQUENCY), the value zero, which
      // returns a set only if zero is one of the four handled members.
      TIME_SERIES_DATA_FREQUENCY ts_freq = default( TIME_SERIES_DATA_FREQUENCY );
      if( Enum.IsDefined( typeof( TIME_SERIES_DATA_FREQUENCY ) ,
                          freq ) ) {
        ts_freq = ( TIME_SERIES_DATA_FREQUENCY )
                  Array.IndexOf( Enum.GetNames( typeof( TIME_SERIES_DATA_FREQUENCY ) ) ,
                                freq );
      }
      return this.GetIndexByFrequency( ts_freq );
    }//GetIndexByFrequency

    //----------------------------------------------------------------
    public void RefreshDateIndex( ArrayList observation_dates ,
                                    Hashtable observation_date_to_index ) {

      // Sorts the list in place with the date comparer, then records each date string's position.
      // Example: dates d3, d1, d2 become d1, d2, d3 and map d1 to 0, d2 to 1 and d3 to 2.
      // Hashtable.Add throws on a key already present, so the map must start empty and the list
      // hold no repeated date strings; IndexDocument clears it first and adds each date once.
      observation_dates.Sort( new HelperTimeSeries.TimeSeriesDateComparer() );

	    int i;
      int time_count = observation_dates.Count;
	    HelperTimeSeries.TimeSeriesDate date = null;
	    for( i = 0; i < time_count; i++ ) {
        date = ( HelperTimeSeries.TimeSeriesDate )observation_dates[i];
        observation_date_to_index.Add( date.GetDateString() , i );
      }//for

    }//RefreshDateIndex

    //----------------------------------------------------------------
    private void IndexDocument() {
      // Indexes each matrix row under its frequency. The frequency variable is declared outside
      // the loop, so a row whose frequency text is not an enum name reuses the previous row's
      // frequency, or the default for the first row.
      Matricies.MatrixDataTable mdt = m_ts_document.Matrix;
      int i;
      TIME_SERIES_DATA_FREQUENCY ts_freq_em = default( TIME_SERIES_DATA_FREQUENCY );

      for( i = 0; i < mdt.Count; i++ ) {
        //take the matrix
        Matricies.MatrixRow matrix = mdt[i];

        //get hold of the index
        if( Enum.IsDefined( typeof( TIME_SERIES_DATA_FREQUENCY ) ,
                            matrix.Frequency ) ) {
          ts_freq_em = ( TIME_SERIES_DATA_FREQUENCY )
                  Array.IndexOf( Enum.GetNames( typeof( TIME_SERIES_DATA_FREQUENCY ) ) ,
                                matrix.Frequency );
        }
        IndexByFrequency index = this.GetIndexByFrequency( ts_freq_em );


        // put series names and summary statistics rows for each of the rows 
        // of the matrix table.
        Matricies.SummaryRow [] srows = matrix.GetSummaryStatsRows()[0].GetSummaryRows();        
        // Only the first summary-stats child row is read, and an empty array throws. A series name
        // seen again replaces the earlier summary row.
        int j;
        int c_srows = srows.Length;
        for( j = 0; j < c_srows; j++ ) {
          index.m_series_name_to_summary[srows[j].SeriesName] = srows[j];
        }

        //process each of the observations rows and index by dates property of
        //each of the observation rows of the matrix table
        Matricies.ObservationRow [] orows = matrix.GetObservationsRows()[0].GetObservationRows();
        // Likewise only the first observations child row is read.
        int c_orows = orows.Length;
        int k;
        for( k = 0; k < c_orows; k++ ) {
          //obtain the current observationrow
          Matricies.ObservationRow orow = orows[k];
          String str = orow.Time;

          //get hold of the time date
          HelperTimeSeries.TimeSeriesDate tsd = 
                  new HelperTimeSeries.TimeSeriesDate( ts_freq_em , str );

          //index by date
          // This maps each date to a table of series name to series row for that date. It is
          // created on first sight and shared by all later rows with the same date.
          Hashtable observations_by_frequency = (Hashtable)index.m_observation_date_to_observations[tsd.GetDateString()];
          // A date is appended to the list only the first time its string appears, which keeps
          // repeats out for RefreshDateIndex; dates arrive unsorted and are ordered by the rebuild
          // below.
          if( observations_by_frequency == null ) {
            index.m_observation_dates.Add( tsd );
            observations_by_frequency = new Hashtable();
            index.m_observation_date_to_observations[tsd.GetDateString()] = observations_by_frequency;
          }

          //set the series rows
          Matricies.SeriesRow [] srows_local = orow.GetSeriesRows();
          int b_count;
          int n_count = srows_local.Length;
          for( b_count = 0; b_count < n_count; b_count++ ) {
            // Series rows are keyed by name, so a later matrix with the same frequency, date and
            // series name replaces the earlier row.
            observations_by_frequency[srows_local[b_count].Name] = srows_local[b_count];
          }//for
        }//for

        //refresh the date indexes
        index.m_observation_date_to_index.Clear();
        // Matrices of the same frequency share one set, so its date list grows across rows. The
        // map is cleared and the whole list re-sorted and re-indexed after every matrix, since Add
        // would throw on positions already stored.
        this.RefreshDateIndex( index.m_observation_dates , index.m_observation_date_to_index );

      }//for

    }//IndexDocument

  } // internal class TSDocumentIndex



}
