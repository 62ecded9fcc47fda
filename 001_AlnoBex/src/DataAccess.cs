using System;
using System.Threading;

namespace AlnoBex
{
	/// <summary>
	/// This is the core of the Time Series Unit. It is the midleware aplication that
	/// is responsable for opening the xml file and exposing the elements to the 
	/// GUI classes. This is a static class and only has static methods.
	/// </summary>
	public class DataAccess
	{
		protected static string _Filename;
		protected static string _SchemaFile;
		protected static TSDocument _ds = null;
		protected static string _CurrentDirectory;
		protected static System.Data.DataTable dt;
		
		/// <summary>
		/// Class Scope variables for the UpdateDataSetThread - I'd rather make these temporary, but
		/// the multi-threading model prevents this
		/// </summary>
		protected static System.Data.DataTable m_update_dataset_dt = null;
		protected static FreqType m_update_dataset_flt;
		
		/// <summary>
		/// Whether the table has been modified since the last save.
		/// </summary>
		protected static bool modified;
		protected static string old_id;
		protected static string m_base_dir;

		/// <summary>
		/// Gets and sets the filename (.XML) of this TU instance.
		/// </summary>
		public static string Filename
		{
			get
			{
				return _Filename;
			}
			set
			{
				if ((System.IO.Path.GetDirectoryName(_Filename)).Length == 0)
				{
					_Filename = _CurrentDirectory + System.Windows.Forms.Application.ExecutablePath;
				}
				else
				{
					_Filename = value;
				}
			}
		}
		/// <summary>
		/// Frequency Types
		/// </summary>
		protected static string[] Frequency = {"Quarterly", "Monthly", "Daily"};
		public enum FreqType
		{
			Daily = 2,
			Monthly = 1,
			Quarterly = 0,
			Unknown = -1
		}
		private enum DataType
		{
			Cell,
			CellsWithDate,
			CellsWithoutDate,
			Unknown
		}
		/// <summary>
		/// States all the series frequency types.
		/// </summary>
		public static string[] Freqs
		{
			get	{ return Frequency; }
		}

		/// <summary>
		/// Return the internal TSDocument
		/// </summary>
		/// <returns></returns>
		public static TSDocument GetData()
		{
			if (_ds == null)
			{
				string cacheFile = string.Format("{0}\\Document\\TimeSeries\\{1}", m_base_dir, "tsdocument-prop.xml");
				
				try
				{
					// "999.99" is the marker for "no version read". It stays in place if the XSD
					// is missing or has no version attribute. The value read here is stamped into
					// saved files.
					m_schema_version = "999.99";
					System.Xml.XmlTextReader reader1 = new System.Xml.XmlTextReader(_SchemaFile);
					System.Xml.XmlDocument xmlDoc1 = new System.Xml.XmlDocument();
					xmlDoc1.Load(reader1);
					if (xmlDoc1.DocumentElement.HasAttribute("version"))
					{
						System.Xml.XmlAttribute xmlAtt1 = xmlDoc1.DocumentElement.GetAttributeNode("version");
						m_schema_version = xmlAtt1.Value.ToString();
					}
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show(string.Format("The XSD schema file was not found at the location {0}.  "
																		+ "Reinstall the Zenrifen Portfolio Advisor from the CD.", _SchemaFile), "Error");
				}

				LoadFromCommandFile(cacheFile, _SchemaFile);
			}
			return _ds;
		}
		
		/// <summary>
		/// Converts a Dat Time to a String that is formatted according to the passing frequency.
		/// </summary>
		/// <param name="d">The date that must be converted</param>
		/// <param name="flt">The frequency in which it must be converted</param>
		/// <returns></returns>
		public static string ConvertToString(System.DateTime d, FreqType flt)
		{
			string ret;
			switch (flt)
			{
				case FreqType.Daily:
					ret = (string)d.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
					break;
				case FreqType.Monthly:
					ret = (string)d.ToString("MM/yyyy", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
					break;
				case FreqType.Quarterly:
					// For example, month 8 gives (8 - 1) / 3 + 1 = 3, so the text is "Q3/"
					// followed by the year. ConvertToDateTime reads this back as month 7, not
					// month 8.
					ret = (string)string.Format("Q{0}/{1}", ((d.Month - 1) / 3 + 1), d.Year);
					break;
				default:
					ret = d.ToString();
					break;
			}
			return ret;
		}
		
		/// <summary>
		/// Converts the passing string into a DateTime data type.
		/// </summary>
		/// <param name="s">The string that stores the date.</param>
		/// <param name="flt">The type of frequency in which the string is stored</param>
		/// <returns></returns>
		public static System.DateTime ConvertToDateTime(string s, FreqType flt)
		{
			System.DateTime ret = System.DateTime.MinValue;
			if (s != null && s.Length > 0)
			{
				switch (flt)
				{
					case FreqType.Daily:
						// Parsed with the invariant culture so that the "MM/dd/yyyy" text written
						// by ConvertToString reads back the same on any machine.
						ret = System.DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
					break;

					case FreqType.Monthly:
						string[] tmp1 = s.Split('-', '/');
						if (tmp1.Length == 2)
						{
							// The month comes first, as in "MM/yyyy" or "MM-yyyy", which is the
							// same order that ConvertToString writes.
							ret = new System.DateTime(Int32.Parse(tmp1[1]), Int32.Parse(tmp1[0]), 1);
						}
					break;

					case FreqType.Quarterly:
						string[] dateAr = s.Split('-', '/');
						if (dateAr.Length == 2)
						{
							if (dateAr[0].Length == 2)
							{
								if(dateAr[0][0] == 'q' || dateAr[0][0] == 'Q')
								{
									// Turns the quarter digit into the first month of that
									// quarter. For example, "Q3" gives (3 - 1) * 3 + 1 = 7. Only
									// the first two characters of the left part are read, so it
									// must be exactly "Q" plus one digit.
									int m = (dateAr[0][1] - '0' - 1) * 3 + 1;
									int y = Int32.Parse(dateAr[1]);
									ret = new System.DateTime(y, m, 1);
								}
							}
						}
					break;
				}
			}
			// MinValue doubles as the "not parsed" marker. Null, empty, a wrong part count and any
			// unknown frequency all end here and throw instead of returning a date.
			if (ret == System.DateTime.MinValue)
			{
				throw new System.Exception(string.Format("Error when processing the xml file! The date is not in the correct format ({0}).", s));
			}
			return ret;
		}
		
		protected static bool m_in_change_event = false;
		protected static string m_schema_version = null;
		protected static System.Data.DataRowChangeEventHandler m_row_changed_event_handler = 
			new System.Data.DataRowChangeEventHandler(dt_RowChanged);

		/// <summary>
		/// This event handler is fired when a change occurs in the data table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <see cref="m_row_changed_event_handler"/>
		
		public static void dt_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// Setting ItemArray below raises RowChanged again. The flag, together with detaching
			// the handler, stops the normalisation from recursing into itself.
			if (m_in_change_event == false)
			{
				m_in_change_event = true;

				dt.RowChanged -= m_row_changed_event_handler;

				object[] arr = e.Row.ItemArray;
				
				// Index 0 is the Date column and is left as typed. Only the series columns are
				// normalised.
				for (int i = 1; i < arr.Length; i++)
				{
					if(arr[i].ToString().Length > 0)
					{
						decimal r = 0m;
						CellToDecimal(ref r, arr[i].ToString());
						// Every non-empty cell is rewritten in one fixed 7-decimal form. For
						// example, "5%" becomes "0.0500000". Text that does not parse becomes
						// "0.0000000" because r stays 0.
						arr[i] = r.ToString("F7");
					}
				}
				e.Row.ItemArray = arr;
				modified = true;

				// Re-attached only after ItemArray has been written, so the write above does not
				// re-enter this handler.
				dt.RowChanged += m_row_changed_event_handler;

				m_in_change_event = false;
			}
		}
		
		/// <summary>
		/// This event handler is fired when a change occurs in the data table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <see cref="m_row_changed_event_handler"/>
		
		public static void dt_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
		{
			modified = true;
		}
		
		private static void UpdateDataSetThread()
		{
			//using the class level variables (dt & flt)

			string s_freq = DataAccess.m_update_dataset_flt.ToString("G");
			// Column 0 of the edited table is the date, so series columns start at 1. This relies
			// on _ds.Series being walked in the same order, with the same frequency filter, as
			// PopulateTable used to build the columns.
			int row = 1;
			
			//Go trough all rows
			foreach (TSDocument.SeriesRow r in _ds.Series.Rows)
			{
				//filter rows by frequency and process them
				if (r.Frequency.Equals(s_freq))
				{
					TSDocument.ObservationsRow[] obs = r.GetObservationsRows();
					
					//If the observations row array has data, delete observations for that data range
					if (obs.Length > 0)
					{
						// Only the first Observations row of a series is used. Both the
						// replacement below and PopulateTable read and write obs[0] only.
						TSDocument.ObservationRow[] mos = obs[0].GetObservationRows();
						
						if (mos.Length > 0)
						{
							System.DateTime miDate = ConvertToDateTime(mos[0].Time, DataAccess.m_update_dataset_flt);
							System.DateTime maDate = ConvertToDateTime(mos[mos.Length-1].Time, DataAccess.m_update_dataset_flt);

							foreach (TSDocument.ObservationRow o in mos)
							{
								o.Delete();
							}
							// Commits the deletes so the old observation rows leave the table
							// before the new ones are added.
							_ds.Observation.AcceptChanges();
						}
					}
					else
					{
						//No observations for this series row... add observation data
						TSDocument.ObservationsRow no = _ds.Observations.NewObservationsRow();
						no.SetParentRow(r);
						_ds.Observations.AddObservationsRow(no);
						
						// Re-read so that obs[0] is the Observations row just attached to this
						// series.
						obs = r.GetObservationsRows();
					}
					
					for (int i = 0; i < DataAccess.m_update_dataset_dt.Rows.Count; i++)
					{
						//get data from DataAccess.m_update_dataset_dt (class variable datatable)
						string data = DataAccess.m_update_dataset_dt.Rows[i][row].ToString();
						
						if (data.Length > 0)
						{
							//error handling: Check if the data table holds a decimal.  If the
							//parse fails, no row is created
							decimal val = (decimal)0;
							// Cells that fail to parse are dropped, so a bad cell removes that
							// observation rather than storing 0.
							if (CellToDecimal(ref val, data))
							{
								TSDocument.ObservationRow o = _ds.Observation.NewObservationRow();
								// The row's date text is stored unchanged as Time, so it must be
								// in the frequency's ConvertToString format.
								o.Time = (string)DataAccess.m_update_dataset_dt.Rows[i][0];
								o.Value = val;
								o.ObservationsRow = obs[0];
								_ds.Observation.AddObservationRow(o);
							}
						}
					}

					row++;
				}
			}
			
			//Save and close old Series and Observation data (SaveToFileThread closes the status dialog)
			SaveToFileThread();
			
			// Cleared after the save, because the grid now matches the file.
			DataAccess.modified = false;
		}
		
		public static System.Windows.Forms.DialogResult UpdateDataSet(System.Data.DataTable dt , FreqType flt)
		{
			// No is returned when nothing was modified, so callers see the same result as when the
			// user declines.
			System.Windows.Forms.DialogResult ret = System.Windows.Forms.DialogResult.No;

			if (DataAccess.modified == true)
			{
				ret = System.Windows.Forms.MessageBox.Show("Do you want to save the changes?" 
														   , "Question"
														   , System.Windows.Forms.MessageBoxButtons.YesNo);
				if (ret == System.Windows.Forms.DialogResult.Yes)
				{
					//Here is where the dt data table gets processed and 
					//old _ds dataset gets overwritten 
					DataAccess.m_update_dataset_dt = dt;
					DataAccess.m_update_dataset_flt = flt;

					System.Threading.ThreadStart ts = new System.Threading.ThreadStart(DataAccess.UpdateDataSetThread);
					System.Threading.Thread th = new System.Threading.Thread(ts);
					VelroRia.FormStatus.Instance().ShowStatusTimer(th, "Please wait, processing...");
				}
			}
			return ret;
		}
		
		/// <summary>
		/// method will return the totle columns for a certain frequency.
		/// this is use by PopulateTable
		/// </summary>
		/// <param name="Filter">Frequency we are trying to get a total for</param>
		/// <returns>Number of collums for this frequency</returns>
		/// <see cref="PopulateTable"/>
		private static int GetCols(string Filter)
		{
			int retCol = 0;
			
			foreach (TSDocument.SeriesRow r in _ds.Series.Rows)
			{
				if (r.Frequency.Equals(Filter))
				{
					retCol++;
				}
			}
			return retCol;
		}
		
		/// <summary>
		/// This method converts a TSDocument dataset into a DataTable object which can then
		/// be used to populate the sheet present in the visual areas.
		/// </summary>
		/// <param name="ds">The dataset that we must convert</param>
		/// <param name="flt">the frequency of the data</param>
		private static void PopulateTable(TSDocument ds, FreqType flt)
		{
			string n = flt.ToString("G");
			string[,] sArray;
		    int c=0;
			
			//Get total number of series rows that has the specified frequency
			c = GetCols(n);
			
		    //The actual dataset that will hold the data in tabular form
			dt = new System.Data.DataTable("Filtered");

			//Adding an the first Non-editable column that will hold the date of the tuple
			dt.Columns.Add("Date", typeof(string));
			
			//Add columns that will hold observations (tuple.Series)
			foreach (TSDocument.SeriesRow r in ds.Series.Rows)
			{
				if (r.Frequency.Equals(n))
				{
					System.Data.DataColumn dc = dt.Columns.Add(r.SeriesName, typeof(string));
					dc.DefaultValue = "";
				}
			}
			
			//Populate Datatable with data
			try
			{
				dt.BeginLoadData();
				// Handlers come off while the table is filled, so the loaded rows are neither
				// reformatted nor counted as edits.
				dt.RowChanged -= m_row_changed_event_handler;
				// Removing a fresh delegate works because delegates for the same static method
				// compare equal.
				dt.RowDeleting -= new System.Data.DataRowChangeEventHandler(dt_RowDeleting);

				dt.Rows.Clear();

                System.DateTime pocetnidatum = System.DateTime.MaxValue;
                System.DateTime zavrsnidatum = System.DateTime.MinValue;

				//get the min and max date from all series for this frequency (days dont count)
				foreach (TSDocument.SeriesRow r in ds.Series.Rows)
				{
					if (r.Frequency.Equals(n))
					{
						TSDocument.ObservationsRow[] obs = r.GetObservationsRows();
						if (obs.Length > 0)
						{
							TSDocument.ObservationRow[] data = obs[0].GetObservationRows();
							foreach (TSDocument.ObservationRow o in data)
							{
								System.DateTime moye_vreme;
								moye_vreme = ConvertToDateTime((string)o[0],flt);
								if (moye_vreme < pocetnidatum)
									pocetnidatum = moye_vreme;
								if (moye_vreme > zavrsnidatum)
									zavrsnidatum = moye_vreme;
							}
						}
					}
				}
				
				//if there is something in the dataset
				if (pocetnidatum != System.DateTime.MaxValue)
				{
					switch (flt)
					{
						case FreqType.Daily:
							// A start date that falls on a weekend is moved forward to Monday. The
							// end date is shifted by the same number of days, and is then pushed
							// off any weekend, so the grid starts and ends on weekdays.
							while (pocetnidatum.DayOfWeek == System.DayOfWeek.Saturday ||
								   pocetnidatum.DayOfWeek == System.DayOfWeek.Sunday)
							{
								pocetnidatum = pocetnidatum.AddDays(1);
								zavrsnidatum = zavrsnidatum.AddDays(1);
							}
							while (zavrsnidatum.DayOfWeek == System.DayOfWeek.Saturday ||
								   zavrsnidatum.DayOfWeek == System.DayOfWeek.Sunday)
							{
								zavrsnidatum = zavrsnidatum.AddDays(1);
							}
							// Row count is the weekday distance plus one, so both end dates are
							// included.
							int ii = GetIndexFromDate(pocetnidatum , zavrsnidatum, flt) + 1;
							sArray = new string[ii, c];

							int k = 0;
							foreach (TSDocument.SeriesRow r in ds.Series.Rows)
							{
								if (r.Frequency.Equals(n))
								{
									TSDocument.ObservationsRow[] obs = r.GetObservationsRows();
									if (obs.Length > 0)
									{
										TSDocument.ObservationRow[] data = obs[0].GetObservationRows();
										for (int j = 0; j < data.Length; j++)
										{
											System.DateTime tmp = ConvertToDateTime((string)data[j][0],flt);
											decimal value = 0;
											CellToDecimal(ref value, data[j][1].ToString());
											// The row slot comes from the weekday index, so a
											// stored observation dated on a weekend would fall
											// into the slot of a nearby weekday.
											sArray[GetIndexFromDate(pocetnidatum ,tmp , flt), k] = value.ToString("F7");
										}
									}
									k++;
								}
							}
							
							System.DateTime dt2 = pocetnidatum;
							for (int j = 0; j < ii; j++)
							{
								System.Data.DataRow dr = dt.NewRow();
								dr[0] = ConvertToString(dt2, flt);
								for (k = 0; k < c; k++)
								{
									dr[k+1] = sArray[j, k];
								}
								dt.Rows.Add(dr);
								
								//Increments the datetime to reflect the startup date issue
								do
								{
									// Steps the same way GetIndexFromDate counts, skipping
									// Saturday and Sunday, so row j holds date index j.
									dt2 = dt2.AddDays(1);	
								}
								while(dt2.DayOfWeek == System.DayOfWeek.Saturday ||
									  dt2.DayOfWeek == System.DayOfWeek.Sunday );
							}
						break;
						
						case FreqType.Monthly:
							int i = GetIndexFromDate(pocetnidatum, zavrsnidatum, flt) + 1;
							sArray = new string[i, c];
							
							int k2 = 0;
							foreach (TSDocument.SeriesRow r in ds.Series.Rows)
							{
								if (r.Frequency.Equals(n))
								{
									TSDocument.ObservationsRow[] obs = r.GetObservationsRows();
									if (obs.Length > 0)
									{
										TSDocument.ObservationRow[] data = obs[0].GetObservationRows();
										for (int j = 0; j < data.Length; j++)
										{
											System.DateTime tmp = ConvertToDateTime((string)data[j][0], flt);
											decimal value = 0;
											CellToDecimal(ref value, data[j][1].ToString());
											sArray[GetIndexFromDate(pocetnidatum, tmp, flt), k2] = value.ToString("F7");
										}
									}
									k2++;
								}
							}
							
							System.DateTime dt3 = pocetnidatum;
							for (int j = 0; j < i; j++)
							{
								System.Data.DataRow dr = dt.NewRow();
								dr[0] = ConvertToString(dt3, flt);
								for (k2 = 0; k2 < c; k2++)
								{
									dr[k2+1] = sArray[j, k2];
								}
								dt.Rows.Add(dr);
								dt3 = dt3.AddMonths(1);
							}
						break;
						
						case FreqType.Quarterly:
							int m = GetIndexFromDate(pocetnidatum, zavrsnidatum, flt) + 1;
							sArray = new string[m, c];

							int k3 = 0;
							foreach (TSDocument.SeriesRow r in ds.Series.Rows)
							{
								if (r.Frequency.Equals(n))
								{
									TSDocument.ObservationsRow[] obs = r.GetObservationsRows();
									if (obs.Length > 0)
									{
										TSDocument.ObservationRow[] data = obs[0].GetObservationRows();
										for (int j = 0; j < data.Length; j++)
										{
											System.DateTime tmp = ConvertToDateTime((string)data[j][0], flt);
											decimal value = 0;
											CellToDecimal(ref value, data[j][1].ToString());
											sArray[GetIndexFromDate(pocetnidatum, tmp, flt), k3] = value.ToString("F7");
										}
									}
									k3++;
								}
							}

							System.DateTime dt4 = pocetnidatum;
							for (int j = 0; j < m; j++)
							{
								System.Data.DataRow dr = dt.NewRow();
								dr[0] = ConvertToString(dt4, flt);
								for (k3 = 0; k3 < c; k3++)
								{
									dr[k3+1] = sArray[j, k3];
								}
								dt.Rows.Add(dr);
								dt4 = dt4.AddMonths(3);
							}
						break;
					}	
				}
			}
			finally
			{
				// Handlers go back on in finally so edits after the load are tracked even if
				// filling throws. modified is cleared because loading is not a user change.
				dt.RowChanged += m_row_changed_event_handler;
				dt.RowDeleting += new System.Data.DataRowChangeEventHandler(dt_RowDeleting);

				//Not modified after copying rows to data table
				DataAccess.modified = false;
				dt.EndLoadData();
			}
			
			return;
		}
		
		/// <summary>
		/// Gets the difference in amount of days,months,quarters between two dates.
		/// </summary>
		/// <param name="min">The first date</param>
		/// <param name="dt">The second date</param>
		/// <param name="flt">The type of comparison that once to make.</param>
		/// <returns></returns>
		public static int GetIndexFromDate(System.DateTime min, System.DateTime dt, FreqType flt)
		{
			int ret = 0;
			switch (flt)
			{
				case FreqType.Daily:
					int dias = dt.Subtract(min).Days;
					if (dias != 0)
					{
						// Counts weekdays only. Whole weeks add 5 each, then the leftover days are
						// walked back from dt, counting the ones that are not Saturday or Sunday.
						// For example, with min on a Monday and dt on the Wednesday nine days
						// later: 5 * (9 / 7) = 5, and the two leftover days (Wednesday, Tuesday)
						// add 2, giving 7. This matches the grid rows Mon 0 to Fri 4, Mon 5, Tue
						// 6, Wed 7.
						ret = (int)(5 * (dias / 7));
						for (int i = 0; i < (dias % 7); i++)
						{
							if (dt.DayOfWeek != System.DayOfWeek.Saturday && 
								dt.DayOfWeek != System.DayOfWeek.Sunday)
							{
								ret++;
							}
							dt = dt.AddDays(-1);
						}
					}
					else
					{
						ret = 0;
					}
				break;
				
				case FreqType.Monthly:
					// Month distance ignores the day. For example, from March of one year to
					// February of the next gives 12 * 1 + (2 - 3) = 11.
					ret = (dt.Year - min.Year) * 12 + (dt.Month - min.Month);
				break;
				
				case FreqType.Quarterly:
					// Maps months 1-3 to 0, 4-6 to 1, 7-9 to 2 and 10-12 to 3. For example, from
					// May (a = 1) to February of the next year (b = 0) gives 4 * 1 + (0 - 1) = 3.
					int b = (dt.Month - 1) / 3;
					int a = (min.Month - 1) / 3;
					ret  = (dt.Year - min.Year) * 4 + (b - a);
				break;
			}
			return ret;
		}
		
		/// <summary>
		/// Will open a TSDocument stored in disk and process it to convert it into a datatable that the UI can handle.
		/// </summary>
		/// <returns>Dataset representation of the xml file</returns>
		public static System.Data.DataTable GetData(FreqType freq)
		{
			TSDocument tmp = DataAccess.GetData();
			if (tmp == null || tmp.Tables.Count == 0)
			{
				return null;
			}
			PopulateTable(tmp, freq);
			return dt;
		}

		public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
		{
			System.Windows.Forms.MessageBox.Show(string.Format("The following error has occured "
																+"(the application will shut down):\n{0}"
																, t.Exception.Message));
			System.Windows.Forms.Application.Exit();
		}
		
		// Static Constructor
		static DataAccess()
		{
			string path;
			string x;
			
			m_base_dir = System.Windows.Forms.Application.StartupPath;
			// When run from a \debug or \release build folder, the base directory is taken one
			// level up so that Document\TimeSeries resolves beside it. The \release check runs
			// only when StartupPath has at least 8 characters.
			if (System.Windows.Forms.Application.StartupPath.Length >= 6)
			{
				x = System.Windows.Forms.Application.StartupPath.Substring(
					System.Windows.Forms.Application.StartupPath.Length - 6, 6);
				if (x.ToLower().CompareTo("\\debug") == 0)
				{
					m_base_dir = System.Windows.Forms.Application.StartupPath.Substring(
						0, System.Windows.Forms.Application.StartupPath.Length - 6);
				}
				else if (System.Windows.Forms.Application.StartupPath.Length >= 8)
				{
					x = System.Windows.Forms.Application.StartupPath.Substring(
						System.Windows.Forms.Application.StartupPath.Length - 8, 8);
					if (x.ToLower().CompareTo("\\release") == 0)
					{
						m_base_dir = System.Windows.Forms.Application.StartupPath.Substring(
							0, System.Windows.Forms.Application.StartupPath.Length - 8);
					}
				}
			}

			_CurrentDirectory =
				System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\";
			_Filename = _CurrentDirectory + "\\document.xml";
			_SchemaFile = string.Format("{0}\\Document\\TimeSeries\\{1}", m_base_dir, "tsdocument.xsd");

			_ds = null;
			DataAccess.m_update_dataset_dt = null;

			m_base_dir = System.Windows.Forms.Application.StartupPath;
			if (System.Windows.Forms.Application.StartupPath.Length >= 6)
			{
				path = System.Windows.Forms.Application.StartupPath.Substring(System.Windows.Forms.Application.StartupPath.Length - 6, 6);
				if (path.ToLower().CompareTo("\\debug") == 0)
				{
					m_base_dir = System.Windows.Forms.Application.StartupPath.Substring(0, System.Windows.Forms.Application.StartupPath.Length - 6);
				}
				else if (System.Windows.Forms.Application.StartupPath.Length >= 8)
				{
					path = System.Windows.Forms.Application.StartupPath.Substring(System.Windows.Forms.Application.StartupPath.Length - 8, 8);
					if (path.ToLower().CompareTo("\\release") == 0)
					{
						m_base_dir = System.Windows.Forms.Application.StartupPath.Substring(0, System.Windows.Forms.Application.StartupPath.Length - 8);
					}
				}
			}
			
			// Registered once here, so any unhandled UI-thread exception shows its message and
			// closes the application.
			System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(DataAccess.Application_ThreadException);
		}
		
		protected static bool m_retFromCommand;
		protected static string m_fileToLoad;
		protected static string m_xsdToLoad;

		/// <summary>
		/// Loads the time series file, asking the user for one if the given file does not exist.
		/// </summary>
		/// <param name="filename">the timeseries filename</param>
		/// <param name="xsdpath">path to the XSD used to load the document</param>
		/// <returns></returns>
		public static bool LoadFromCommandFile(string filename, string xsdpath)
		{
			bool ret = true;

			if (!System.IO.File.Exists(filename))
			{
				System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
				dialog.Title = "Select XML time series file";
				dialog.InitialDirectory = _CurrentDirectory;
				dialog.Filter = "XML Files (*.xml)|*.xml";
				dialog.FilterIndex = 0;
				dialog.ValidateNames = true;
				dialog.CheckFileExists = true;
				dialog.CheckPathExists = true;
				// Overrides the InitialDirectory set a few lines above.
				dialog.InitialDirectory = string.Format("{0}\\Document\\TimeSeries", m_base_dir);

				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					_CurrentDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);

					filename = dialog.FileName;

					// When the user picks a cache file, the matching data file is loaded instead.
					// Removing the 6 characters of "-cache" turns "x-cache.xml" into "x.xml". If
					// that file is missing, nothing is loaded.
					int i = filename.ToLower().IndexOf("-cache.xml");
					if (i >= 0)
						filename = filename.Remove(i, 6);

					if (!System.IO.File.Exists(filename))
					{
						ret = false;
					}
				}
				else
				{
					ret = false;
				}
			}
			
			//Spin a new thread because file import can take several seconds
			//A status bar is shown to inform user current activity............
			DataAccess.m_fileToLoad = filename;
			DataAccess.m_xsdToLoad = xsdpath;
			DataAccess.m_retFromCommand = ret;
			if (ret)
			{
				ThreadStart ts = new ThreadStart(LoadFromCommandFileThread);
				Thread th = new Thread(ts);
				if (VelroRia.FormStatus.Instance().Parent == null)
				{
					System.Drawing.Point tmpPoint = System.Drawing.Point.Empty;
					VelroRia.FormStatus.Instance().Location = tmpPoint;
				}
				VelroRia.FormStatus.Instance().ShowStatusTimer(th, "Please wait, opening database... this may take awhile.");
			}
			return m_retFromCommand;
		}

		public static void LoadFromCommandFileThread()
		{
			string filename = DataAccess.m_fileToLoad;
			string xsdpath = DataAccess.m_xsdToLoad;
			bool ret = false;
			
			bool shouldContinue = true;
			if (shouldContinue && !System.IO.File.Exists(xsdpath))
			{
				xsdpath = DataAccess._SchemaFile;
				if (!System.IO.File.Exists(DataAccess._SchemaFile))
				{
					ret = false;
					shouldContinue = false;
				}
			}
			
			if (shouldContinue)
			{
				try
				{
					// An exception in the version check is shown but does not stop the load. Only
					// a false result does.
					if (!DataAccess.XMLFileVersionOK(filename))
					{
						shouldContinue = false;
						ret = false;
					}
				}
				catch(System.Exception ex)
				{
					DataAccess.ShowDialog(string.Format("{0} \n {1}", ex.Message, ex.StackTrace));
				}
			}
			
			if (shouldContinue)
			{
				TSDocument tmp = new TSDocument();

				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(filename);
				reader.XmlResolver = null;
				reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
				try
				{
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.Load(reader);
				reader.Close();
				// The data file is saved with xmlns set to "" (see SaveToFileThread). The
				// namespace is put back here so that ReadXml matches the elements to the
				// TSDocument schema.
				System.Xml.XmlAttribute xmlAtt = xmlDoc.DocumentElement.GetAttributeNode("xmlns");
				if (xmlAtt != null)
				{
					xmlAtt.Value = "http://tempuri.org/TSDocument.xsd";
				}
				else
				{
					xmlDoc.DocumentElement.SetAttribute("xmlns", "http://tempuri.org/TSDocument.xsd");
				}
				
				System.IO.StringWriter stringWriter = new System.IO.StringWriter();
				System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
				xmlDoc.WriteTo(xmlWriter);
				System.IO.StringReader stringReader = new System.IO.StringReader(stringWriter.ToString());
				System.Xml.XmlTextReader reader2 = new System.Xml.XmlTextReader(stringReader);

				tmp.ReadXmlSchema(xsdpath);
				// IgnoreSchema keeps the structure from the XSD read above. Elements that the
				// schema does not define are dropped rather than added as new tables.
				tmp.ReadXml(reader2, System.Data.XmlReadMode.IgnoreSchema);
				ret = true;

				DataAccess._Filename = filename;
				DataAccess._ds = tmp;
				}
				catch (System.Exception ex)
				{
					ret = false;
					DataAccess.ShowDialog(string.Format("{0} \n {1}", ex.Message, ex.StackTrace));
				}
				finally
				{
					reader.Close();
				}
			}
			
			// Overwrites the value LoadFromCommandFile returned, so callers need to read _ds or
			// m_retFromCommand after the thread ends to know the real outcome.
			DataAccess.m_retFromCommand = ret;
			VelroRia.FormStatus.Instance().CloseStatus();
		}

		public static bool IsSeries(FreqType flt)
		{
			string st = flt.ToString();
			int cc = 0;

			foreach (TSDocument.SeriesRow r in DataAccess._ds.Series)
			{
				if (r.Frequency.Equals(st)) cc++;
			}
			return !(cc == 0);
		}

		public static void SaveToFile()
		{
			//Spin a new thread because file saving can take several seconds
			//A status bar is shown to inform user current activity............
			ThreadStart ts = new ThreadStart(SaveToFileThread);
			Thread th = new Thread(ts);
			VelroRia.FormStatus.Instance().ShowStatusTimer(th, "Please wait, processing...");
			Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Zenrifen Capital Management, LLC\Zenrifen Portfolio Advisor\TimeSeriesUT\Recent Files", true);
			
			if (rk == null)
			{
				rk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zenrifen Capital Management, LLC\Zenrifen Portfolio Advisor\TimeSeriesUT\Recent Files");
			}
			rk.SetValue("", Filename);
		}

		private static void SaveToFileThread()
		{
			try
			{
				if (_ds != null)
				{
					if (_Filename != null && _Filename.Length > 0)
					{
						//Should not write Schema when saving because the Schema is 
						//written into the XML document as outer tags are not wanted when
						//copying into the SQL SErver DB.
						_ds.WriteXml(_Filename, System.Data.XmlWriteMode.IgnoreSchema);

						System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(_Filename);
						reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
						System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
						xmlDoc.Load(reader);
						reader.Close();
						// The schema version and the zeroed id are stamped on after WriteXml,
						// which cannot add root attributes. The empty xmlns keeps the saved file
						// outside the dataset namespace.
						xmlDoc.DocumentElement.SetAttribute("m_transformation_id", "0");
						xmlDoc.DocumentElement.SetAttribute("m_schema_version_number", m_schema_version);
						xmlDoc.DocumentElement.SetAttribute("xmlns", "");
						xmlDoc.Save(_Filename);

						string cacheFile = string.Format("{0}-cache.xml", _Filename.Remove(_Filename.Length - 4, 4));
						DataAccess.CreateTimeSeriesXml(_Filename);
						VelroRia.FormStatus.Instance().CloseStatus();
					}
				}
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(string.Format("Could not save database to {0}\n{1}", Filename, e.Message));
				VelroRia.FormStatus.Instance().CloseStatus();
			}
		}

		private static void CreateTimeSeriesXml(string filename)
		{
			//create XML document and root element
			System.Xml.XmlDocument cacheDoc = new System.Xml.XmlDocument();
			System.Xml.XmlElement matriciesElement = cacheDoc.CreateElement("out:Matricies", "http://tempuri.org/TSDocument-transformed.xsd");
			matriciesElement.SetAttribute("m_schema_version_number", "1.10");
			matriciesElement.SetAttribute("m_time_series_file_date", System.DateTime.Now.ToString());

			//create the observation matrix elements for all frequencies
			System.Xml.XmlElement monthlyMatrixElement = cacheDoc.CreateElement("out:Matrix", "http://tempuri.org/TSDocument-transformed.xsd");
			System.Xml.XmlElement dailyMatrixElement = cacheDoc.CreateElement("out:Matrix", "http://tempuri.org/TSDocument-transformed.xsd");
			System.Xml.XmlElement quarterlyMatrixElement = cacheDoc.CreateElement("out:Matrix", "http://tempuri.org/TSDocument-transformed.xsd");

			//create the series summary elements for all frequencies
			System.Xml.XmlElement monthlySummariesElement = cacheDoc.CreateElement("out:SummaryStats", "http://tempuri.org/TSDocument-transformed.xsd");
			System.Xml.XmlElement dailySummariesElement = cacheDoc.CreateElement("out:SummaryStats", "http://tempuri.org/TSDocument-transformed.xsd");
			System.Xml.XmlElement quarterlySummariesElement = cacheDoc.CreateElement("out:SummaryStats", "http://tempuri.org/TSDocument-transformed.xsd");

			//append all child elements to parents
			cacheDoc.AppendChild(matriciesElement);
			matriciesElement.AppendChild(monthlyMatrixElement);
			matriciesElement.AppendChild(dailyMatrixElement);
			matriciesElement.AppendChild(quarterlyMatrixElement);

			monthlyMatrixElement.SetAttribute("Frequency", "Monthly");
			monthlyMatrixElement.AppendChild(monthlySummariesElement);

			dailyMatrixElement.SetAttribute("Frequency", "Daily");
			dailyMatrixElement.AppendChild(dailySummariesElement);

			quarterlyMatrixElement.SetAttribute("Frequency", "Quarterly");
			quarterlyMatrixElement.AppendChild(quarterlySummariesElement);

			//create summary nodes for all series, filling in the attributes, and build up a hashtable
			//containing series names as the key, and the xml node as the value.  We'll iterate back through the
			//hashtable in the functions below to add observations and count the number of observations.
			System.Collections.Hashtable summaries = new System.Collections.Hashtable();
			foreach (System.Data.DataRow dr in DataAccess._ds.Series)
			{
				System.Xml.XmlElement summaryElement = cacheDoc.CreateElement("out:Summary", "http://tempuri.org/TSDocument-transformed.xsd");
				summaryElement.SetAttribute("SeriesName", dr["SeriesName"].ToString());
				summaryElement.SetAttribute("AssetClass", dr["AssetClass"].ToString());
				summaryElement.SetAttribute("Country", dr["Country"].ToString());
				summaryElement.SetAttribute("Currency", dr["Currency"].ToString());
				summaryElement.SetAttribute("DenominatedCurrency", dr["DenominatedCurrency"].ToString());
				summaryElement.SetAttribute("CountryBlock", dr["CountryBlock"].ToString());
				summaryElement.SetAttribute("CurrencyBlock", dr["CurrencyBlock"].ToString());
				summaryElement.SetAttribute("Frequency", dr["Frequency"].ToString());
				summaryElement.SetAttribute("SeriesShortName", dr["SeriesShortName"].ToString());
				summaryElement.SetAttribute("ZenrifenSupplied", dr["ZenrifenSupplied"].ToString().ToLower());
				// Starts the count at "0". MakeObservationsNode increments it for each non-empty
				// cell.
				summaryElement.SetAttribute("NumObservations", new int().ToString());
				summaryElement.SetAttribute("Selected", "false");

				// The key joins the name and the frequency. Hashtable.Add throws if two series
				// share both, which aborts the cache build.
				summaries.Add(string.Format("{0}, {1}", dr["SeriesName"].ToString(), dr["Frequency"].ToString()), summaryElement);

				// A series with any other frequency text gets a summary in the hashtable but is
				// not placed in the document.
				switch (dr["Frequency"].ToString())
				{
					case "Monthly":
						monthlySummariesElement.AppendChild(summaryElement);
						break;
					case "Daily":
						dailySummariesElement.AppendChild(summaryElement);
						break;
					case "Quarterly":
						quarterlySummariesElement.AppendChild(summaryElement);
						break;
				}					
			}

			//Get columnar tables of data for each frequency type
			System.Data.DataTable monthlyObs = DataAccess.GetData(DataAccess.FreqType.Monthly);
			System.Data.DataTable dailyObs = DataAccess.GetData(DataAccess.FreqType.Daily);
			System.Data.DataTable quarterlyObs = DataAccess.GetData(DataAccess.FreqType.Quarterly);

			//create observation elements from the datatables
			monthlyMatrixElement.AppendChild(MakeObservationsNode(monthlyObs, "Monthly", cacheDoc, ref summaries));
			dailyMatrixElement.AppendChild(MakeObservationsNode(dailyObs, "Daily", cacheDoc, ref summaries));
			quarterlyMatrixElement.AppendChild(MakeObservationsNode(quarterlyObs, "Quarterly", cacheDoc, ref summaries));

			//save the xml document with an -cache.xml extension
			string transformFilename = filename.Substring(0, filename.Length - 4);
			transformFilename += "-cache.xml";
			cacheDoc.Save(transformFilename);
		}

		private static System.Xml.XmlElement MakeObservationsNode(System.Data.DataTable table, string freq,
													System.Xml.XmlDocument cacheDoc, ref System.Collections.Hashtable summaries)
		{
			
			System.Xml.XmlElement observationsElement = cacheDoc.CreateElement("out:Observations", "http://tempuri.org/TSDocument-transformed.xsd");

			foreach (System.Data.DataRow dr in table.Rows)
			{
				//each observation is represented by a unique date, with multiple series Name, Value pairs
				//that correspond to that observation.  We'll create an observation element for the date,
				//and then create series/value obs child elements.  We need to track the number of series
				//attached to the observation in the SeriesCount attribute.  Additionally, we'll increment
				//the summary observation count that corresponds to each non-null value we run into on our
				//iteration through the system data table
				System.Xml.XmlElement observationElement = cacheDoc.CreateElement("out:Observation", "http://tempuri.org/TSDocument-transformed.xsd");
				observationElement.SetAttribute("Time", dr["Date"].ToString());
				int seriesCount = 0;
				foreach (System.Data.DataColumn col in table.Columns)
				{
					//ignore the date column, and any columns w/o mvmt, and increment our series count if we have data
					if (col.ColumnName != "Date" && !dr[col.ColumnName].ToString().Equals(""))
					{
						System.Xml.XmlElement seriesObsElement = cacheDoc.CreateElement("out:Series", "http://tempuri.org/TSDocument-transformed.xsd");
						seriesObsElement.SetAttribute("Value", dr[col.ColumnName].ToString());
						seriesObsElement.SetAttribute("Name", col.ColumnName.ToString());
						observationElement.AppendChild(seriesObsElement);

						// The lookup is by column name plus frequency, which matches the key built
						// in CreateTimeSeriesXml. Columns with no summary still get a Series
						// element but no count.
						System.Xml.XmlElement summaryElement = (System.Xml.XmlElement)summaries[string.Format("{0}, {1}", col.ColumnName, freq)];
						if (summaryElement != null)
						{
							int curNumObs = int.Parse(summaryElement.GetAttribute("NumObservations")) + 1;
							summaryElement.SetAttribute("NumObservations", curNumObs.ToString());
							// GetAttribute returns "" for a missing attribute, so the first
							// non-empty row sets FirstTime. The rows are in date order, so
							// LastTime ends on the latest row.
							if (summaryElement.GetAttribute("FirstTime").Equals(""))
							{
								summaryElement.SetAttribute("FirstTime", dr["Date"].ToString());
							}
							summaryElement.SetAttribute("LastTime", dr["Date"].ToString());
						}
						seriesCount++;
					}
				}

				observationElement.SetAttribute("SeriesCount", seriesCount.ToString());		//number of series attached to this observation
				observationsElement.AppendChild(observationElement);
			}

			return observationsElement;
		}

		public static bool IsModified()
		{
			return modified;
		}

		private static System.DateTime RegulateDate(System.DateTime date, FreqType flt)
		{
			switch (flt)
			{
				case FreqType.Daily:
				if (date.DayOfWeek == System.DayOfWeek.Saturday)
				{
					// Saturday steps back to Friday and Sunday steps forward to Monday, so a
					// weekend date lands on the closest weekday.
					date = date.AddDays(-1);	//Going back for Saturday
				}
				else if (date.DayOfWeek == System.DayOfWeek.Sunday)
				{
					date = date.AddDays(1);		//Going forward for Sunday
				}
				break;

				case FreqType.Monthly:
				date = new System.DateTime(date.Year, date.Month, 1);
				break;

				case FreqType.Quarterly:
				date = new System.DateTime(date.Year, (((date.Month - 1) / 3) * 3) + 1, 1);
				break;
			}

			return date;
		}

		public static System.Data.DataTable UpdateDataTable(System.Data.DataTable dt, FreqType flt, System.DateTime date, out int index)
		{
			//The resulting datatable is minimally the original datatable with rows added depending on the parameters
			dt.BeginLoadData();
			
			// Moves the target onto a row date: weekends go to the nearest weekday, months to day
			// 1, and quarters to their first month. For example, August becomes July 1.
			date = RegulateDate(date, flt);
			// Clone copies only the columns. Rows are added to dtx only when new rows go before
			// the existing ones.
			System.Data.DataTable dtx = dt.Clone();		//Transfer data to here and exchange the old with new
			string freq = flt.ToString("G");
			DateTime beginDate, endDate;
			if (dt.Rows.Count > 0)
			{
				beginDate = ConvertToDateTime((string)dt.Rows[0][0], flt);
				endDate = ConvertToDateTime((string)dt.Rows[dt.Rows.Count - 1][0], flt);
			}
			else
			{
				// For an empty table, both bounds sit one day before date, so date counts as after
				// the range and rows are appended.
				beginDate = endDate = date.AddDays(-1);
			}
			
			DateTime x;
			DateTime k;
			
			bool IsBefore;
			
			//Total Amount of Columns in DataTable - 1
			int totField = dt.Columns.Count - 1;

			if (date < beginDate)
			{
				IsBefore = true;
			}
			else if (date > endDate)
			{
				IsBefore = false;
			}
			else
			{
				//date is inclosed in the daterange...  no need to add rows
				index = GetIndexFromDate(beginDate, date, flt);
				return dt;
			}

			//added rows either before or after
			//figure out how many rows to add
			//fill the columns with blank strings
			switch (flt)
			{
				case FreqType.Daily:
					if (IsBefore)
					{
						x = date;
						// Before the range: new rows run from date up to, but not including, the
						// first existing row. The existing rows are copied after them further
						// down.
						endDate = beginDate;
					}
					else
					{
						x = endDate;
						do
						{
							x = x.AddDays(1);		
						}
						while (x.DayOfWeek == System.DayOfWeek.Saturday || x.DayOfWeek == System.DayOfWeek.Sunday);
						// After the range: the loop bound is the weekday after date, so date
						// itself gets a row.
						endDate = date;
						do
						{
							endDate = endDate.AddDays(1);		
						}
						while (endDate.DayOfWeek == System.DayOfWeek.Saturday || endDate.DayOfWeek == System.DayOfWeek.Sunday);
						
					}
					k = x;
					while (k.Date < endDate.Date)
					{
						System.Data.DataRow dr;
						if (IsBefore == true)
						{
							dr = dtx.NewRow();
							dtx.Rows.Add(dr);
						}
						else
						{
							dr = dt.NewRow();
							dt.Rows.Add(dr);
						}
						dr[0] = ConvertToString(k, flt);		//convert the date to a string
						for (int i = 0; i < totField; i++)		//fill in the blanks
						{
							dr[1+i] = "";
						}
						do
						{
							k = k.AddDays(1);		
						}
						while (k.DayOfWeek == System.DayOfWeek.Saturday || k.DayOfWeek == System.DayOfWeek.Sunday);
					}
				break;
				
				case FreqType.Monthly:
					if (IsBefore)
					{
						x = date;
						endDate = beginDate;
					}
					else
					{
						// Monthly and quarterly rows start one step past the last row and stop
						// after reaching date.
						x = endDate.AddMonths(1);
						endDate = date.AddMonths(1);
					}
					
					for (k = x; k.Date < endDate.Date; k = k.AddMonths(1))
					{
						System.Data.DataRow dr;
						if (IsBefore == true)
						{
							dr = dtx.NewRow();
							dtx.Rows.Add(dr);
						}
						else
						{
							dr = dt.NewRow();
							dt.Rows.Add(dr);
						}
						dr[0] = ConvertToString(k, flt);
						for (int i = 0; i < totField; i++)
						{
							dr[1+i] = "";
						}
					}
				break;
				
				case FreqType.Quarterly:
					if (IsBefore)
					{
						x = date;
						endDate = beginDate;
					}
					else
					{
						x = endDate.AddMonths(3);
						endDate = date.AddMonths(3);
					}

					for (k = x; k.Date < endDate.Date; k = k.AddMonths(3))
					{
						System.Data.DataRow dr;
						if (IsBefore == true)
						{
							dr = dtx.NewRow();
							dtx.Rows.Add(dr);
						}
						else
						{
							dr = dt.NewRow();
							dt.Rows.Add(dr);
						}
						dr[0] = ConvertToString(k, flt);
						for (int i = 0; i < totField; i++)
						{
							dr[1+i] = "";
						}
					}
				break;
			}
			
			//Copying actual rows
			if (IsBefore)
			{
				index = 0;
				// The old rows are copied behind the new leading rows, then copied back into dt.
				// The caller's table object is kept, and the target ends up at index 0.
				foreach (System.Data.DataRow dr in dt.Rows)
				{
					System.Data.DataRow dr2 = dtx.NewRow();
					dr2.ItemArray = dr.ItemArray;
					dtx.Rows.Add(dr2);
				}

				dt.Rows.Clear();
				foreach (System.Data.DataRow dr in dtx.Rows)
				{
					System.Data.DataRow dr2 = dt.NewRow();
					dr2.ItemArray = dr.ItemArray;
					dt.Rows.Add(dr2);
				}
			}
			else
			{
				dtx = dt;
				// When appending, date is the last row added, so its index is the final row.
				index = dt.Rows.Count - 1;
			}
			dt.EndLoadData();
			
			return dt;
		}

		/// <summary>
		/// Returns the series table of the internal TSDocument to the caller for programatic manipulation
		/// </summary>
		/// <returns>TSDocument.SeriesDataTable</returns>
		public static TSDocument.SeriesDataTable GetSeries()
		{
			TSDocument tmp = DataAccess.GetData();
			if (tmp == null || tmp.Tables.Count == 0)
			{
				return null;
			}
			return _ds.Series;
		}

		public static void SetSeries(TSDocument.SeriesDataTable dt)
		{
			_ds.Series = dt;
		}

		// Dialog Boxes from the DataAccess method call
		public static System.Windows.Forms.DialogResult ShowDialog(string s, System.Windows.Forms.MessageBoxButtons buts)
		{
			return System.Windows.Forms.MessageBox.Show(s, "TimeSeriesUT", buts);
		}
		public static System.Windows.Forms.DialogResult ShowDialog(string s)
		{
			return System.Windows.Forms.MessageBox.Show(s, "TimeSeriesUT");
		}
		public static System.Windows.Forms.DialogResult ShowDialog(string message, string title)
		{
			return System.Windows.Forms.MessageBox.Show(message, title);
		}

		// Method for logging info for debug
		public static void Log(string s, object[] ar)
		{			
			System.IO.StreamWriter w = System.IO.File.AppendText("c:\\log.txt");
			w.WriteLine(s);
			foreach (object o in ar)
			{
				w.WriteLine(o.ToString());
			}
			w.Flush();
			w.Close();
		}
		
		// Method for logging info for debug
		public static void Log(System.Data.DataRow row)
		{			
			System.IO.StreamWriter w = System.IO.File.AppendText("c:\\log.txt");
			foreach (object o in row.ItemArray)
			{
				w.Write(o.ToString() + "\t");
			}
			w.WriteLine();
			w.Flush();
			w.Close();
		}

		public static void MoveUp(TSDocument.SeriesDataTable dt, int idx)
		{
			// Copies every row first, because the table is cleared below.
			TSDocument.SeriesDataTable tmpDataTable = (TSDocument.SeriesDataTable)dt.Clone();

			int i = 0;
			foreach(System.Data.DataRow r in dt.Rows)
			{
				tmpDataTable.ImportRow(r);
			}
			
			dt.BeginLoadData();
			dt.Rows.Clear();
			
			// Rebuilds the rows with idx and idx - 1 swapped. idx must be between 1 and the row
			// count minus 1, or the indexer throws.
			for (i = 0; i < idx -1; i++)
			{
				dt.ImportRow((System.Data.DataRow)tmpDataTable[i]);
			}
			dt.ImportRow((System.Data.DataRow)tmpDataTable[idx]);
			dt.ImportRow((System.Data.DataRow)tmpDataTable[idx - 1]);
			
			for (i = idx + 1; i < tmpDataTable.Rows.Count; i++)
			{
				dt.ImportRow((System.Data.DataRow)tmpDataTable[i]);
			}
			
			dt.EndLoadData();
		}
		
		public static void MoveDown(TSDocument.SeriesDataTable dt, int idx)
		{
			TSDocument.SeriesDataTable tmpDataTable = (TSDocument.SeriesDataTable)dt.Clone();

			int i = 0;
			foreach(System.Data.DataRow r in dt.Rows)
			{
				tmpDataTable.ImportRow(r);
			}
			
			dt.BeginLoadData();
			dt.Rows.Clear();
			
			// Rebuilds the rows with idx and idx + 1 swapped. idx + 1 must be less than the row
			// count.
			for (i = 0; i < idx; i++)
			{
				dt.ImportRow((System.Data.DataRow)tmpDataTable[i]);
			}
			dt.ImportRow((System.Data.DataRow)tmpDataTable[idx + 1]);
			dt.ImportRow((System.Data.DataRow)tmpDataTable[idx]);
			
			for (i = idx + 2; i < tmpDataTable.Rows.Count; i++)
			{
				dt.ImportRow((System.Data.DataRow)tmpDataTable[i]);
			}
			
			dt.EndLoadData();
		}

		public static string GetNextDate(string s, FreqType flt)
		{
			if (s == null || s.Length == 0)
			{				
				// An empty date starts from today's date in this frequency's format.
				s = DataAccess.ConvertToString(System.DateTime.Now, flt);
			}
			System.DateTime d = DataAccess.ConvertToDateTime(s, flt);
			switch (flt)
			{
				case FreqType.Daily:
					do
					{
						d = d.AddDays(1);
					}
					// Daily steps skip Saturday and Sunday, so Friday is followed by Monday.
					while (d.DayOfWeek == System.DayOfWeek.Saturday ||
						   d.DayOfWeek == System.DayOfWeek.Sunday);
				break;
				
				case FreqType.Monthly:
					d = d.AddMonths(1);
				break;
				
				case FreqType.Quarterly:
					d = d.AddMonths(3);
				break;
			}
			return DataAccess.ConvertToString(d, flt);
		}

		public static System.DateTime GetNextDate(System.DateTime d, FreqType flt)
		{
			switch (flt)
			{
				case FreqType.Daily:
					do
					{
						d = d.AddDays(1);
					}
					while (d.DayOfWeek == System.DayOfWeek.Saturday ||
						d.DayOfWeek == System.DayOfWeek.Sunday);
					break;

				case FreqType.Monthly:
					d = d.AddMonths(1);
					break;

				case FreqType.Quarterly:
					d = d.AddMonths(3);
					break;
			}
			return d;
		}

		/// <summary>
		/// A quick integrity check to ensure the database is not full of bad/empty data
		/// </summary>
		public static bool IsTableOK()
		{
			if (DataAccess._ds.Tables[0].Rows.Count > 0)
			{
				return true;
			}
			return false;
		}

		private static bool CellToDecimal(ref decimal out_value, string s)
		{
			bool success = false;
			
			// Empty input returns false and leaves out_value unchanged.
			if (s.Length > 0)
			{
				string tmp = s;
				bool isPercent = false;

				// A trailing percent sign divides the value by 100. For example, "12.5%" becomes
				// 0.125.
				if (s.Substring(s.Length - 1, 1).CompareTo("%") == 0)
				{
					tmp = s.Substring(0, s.Length - 1);
					isPercent = true;
				}
				
				try
				{
					// Numbers use the current culture here, while dates use the invariant culture,
					// so decimal separators in pasted text follow the user's settings. On failure
					// out_value keeps whatever value it held before.
					out_value = decimal.Parse(tmp, System.Globalization.NumberStyles.Any
													, System.Globalization.NumberFormatInfo.CurrentInfo);
					
					if (isPercent == true)
					{
						out_value = out_value / 100;
					}
					success = true;
				}
				catch
				{
				}
			}
			
			return success;
		}

		private static bool isDecimal(string s)
		{
			decimal tmp = (decimal)0;
			return CellToDecimal(ref tmp, s);
		}
		
		private static bool isNumber(string s)
		{
			try
			{
				System.Int32.Parse(s);
				return true;
			}
			catch (System.FormatException)
			{
				return false;
			}
		}
		
		/// <summary>
		/// Tests quarterly first, then monthly, then daily. Text that is a plain number is rejected
		/// before DateTime.Parse, so values are not mistaken for dates. Unlike ConvertToDateTime,
		/// this parse uses the current culture.
		/// </summary>
		private static FreqType IsDate(string s)
		{
			if (s == null || s.Length == 0)
			{
				return FreqType.Unknown;
			}
			
			//Quarterly
			if (s.Length >= 5)
			{
				if (s[0] == 'Q' || s[0] == 'q')
				{
					if (s[1] >= '1' && s[1] <= '4')
					{
						if (s[2] == '/' || s[2] == '-')
						{
							if (DataAccess.isNumber(s.Substring(3, s.Length - 3)))
							{
								return FreqType.Quarterly;
							}
						}
					}
				}
			}
			//Monthly
			if (s.Length == 7)
			{
				if (DataAccess.isNumber(s.Substring(0, 2)))
				{
					if (s[2] == '/' || s[2] == '-')
					{
						if (DataAccess.isNumber(s.Substring(3, 4)))
						{
							return FreqType.Monthly;
						}
					}
				}
			}
			//Daily
			try
			{
				System.DateTime d;
				if (DataAccess.isDecimal(s))
				{
					return FreqType.Unknown;
				}
				d = System.DateTime.Parse(s, System.Globalization.DateTimeFormatInfo.CurrentInfo);
				return FreqType.Daily;
			}
			catch (System.Exception)
			{
				return FreqType.Unknown;
			}
		}
		
		private static DataType GetDataType(string s, out System.Collections.ArrayList a , out int rows, out int cols)
		{
			int i = 0;
			rows = 0;
			cols = 0;
			a = new System.Collections.ArrayList();

			// A single number, including a percentage, is one cell.
			if (DataAccess.isDecimal(s))
			{
				return DataType.Cell;
			}

			// Without tabs, each CRLF-terminated line becomes a one-column row. Text after the
			// last CRLF is ignored, and any non-numeric line makes the whole paste Unknown.
			int i2 = s.IndexOf("\t");
			if (i2 == -1)
			{
				i2 = s.IndexOf("\r\n");
				if (i2 == -1)
				{
					return DataType.Unknown;
				}
				while (i2 != -1)
				{
					string tmp = s.Substring(i, i2 - i);
					a.Add(new string[] {tmp});
					if (tmp.Length > 0 && !DataAccess.isDecimal(tmp))
					{
						return DataType.Unknown;
					}
					// Skips the two characters of CRLF.
					i = i2 + 2;
					i2 = s.IndexOf("\r\n", i);
					rows++;
				}
				cols = 1;
				return DataType.CellsWithoutDate;
			}
			
			i = 0;
			
			// With tabs, empty lines are skipped and every row must have the same column count as
			// the first. This method never returns CellsWithDate.
			i2 = s.IndexOf("\r\n");
			cols = 0;
			while (i2 != -1)
			{
				string tmp = s.Substring(i, i2 - i);
				if (tmp.Length > 0)
				{
					string[] ar = tmp.Split('\t');

					a.Add(ar);

					if (cols == 0)
					{
						cols = ar.Length;
					}
					else if (cols != ar.Length)
					{
						return DataType.Unknown;
					}
					
					rows++;
				}
				i = i2 + 2;
				i2 = s.IndexOf("\r\n", i);
			}
			return DataType.CellsWithoutDate;
		}
		
		/// <summary>
		/// Called by paste command (Ctrl-V) on keyboard, or called
		/// when one data sheet tab is deselected 
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static System.Data.DataTable Paste(System.Data.DataTable dt, FreqType flt, System.DateTime start, int row, int col, int maxrows)
		{
			System.Windows.Forms.DataObject o = (System.Windows.Forms.DataObject)System.Windows.Forms.Clipboard.GetDataObject();

			try
			{
				dt.BeginLoadData();
				
				if (o.GetDataPresent("Text"))
				{
					// The normalising handler is detached during the paste, because values are
					// already written in F7 form.
					dt.RowChanged -= m_row_changed_event_handler;

					string s = (string)o.GetData("Text");
					System.Collections.ArrayList a;

					int rows, cols;
					DataType tp = DataAccess.GetDataType(s, out a, out rows, out cols);

					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					switch (tp)
					{
						case DataType.Cell:
							// Column 0 holds the date, so a single value is written only into a
							// series column.
							if (col > 0)
							{
								decimal tmp = (decimal)0;
								DataAccess.CellToDecimal(ref tmp, s.Trim('\r', '\n'));
								dt.Rows[row][col] = tmp.ToString("F7");
							}
						break;
						
						case DataType.CellsWithoutDate:
							System.DateTime date = start;

							if (row != -1)
							{
								// When maxrows equals the row count, the paste starts on the date
								// after the selected row; otherwise it starts on the selected
								// row's own date.
								if (maxrows == dt.Rows.Count)
								{
									date = DataAccess.ConvertToDateTime(GetNextDate((string)dt.Rows[row][0], flt), flt);
								}
								else
								{
									date = DataAccess.ConvertToDateTime((string)dt.Rows[row][0], flt);
								}
								maxrows = dt.Rows.Count;
							}

							int i2;
							int i;
							
							for (i = 0; i < a.Count; i++)
							{
								// Each pasted line first makes sure its date has a row, adding
								// rows before or after as needed, and then writes into the index
								// returned.
								dt = DataAccess.UpdateDataTable(dt, flt, date, out i2);
								if (i2 >= 0 && i2 < dt.Rows.Count)
								{
									string[] ar = (string[])a[i];							
									// Values beyond the last column are dropped. Empty cells clear
									// the target.
									for (int j = System.Math.Max(col, 1); j < System.Math.Min(col + ar.Length, dt.Columns.Count); j++)
									{
										if (ar[j - col].Length > 0)
										{
											decimal tmp = (decimal)0;
											DataAccess.CellToDecimal(ref tmp, ar[j - col]);
											dt.Rows[i2][j] = tmp.ToString("F7");
										}
										else
										{
											dt.Rows[i2][j] = "";
										}
									}
								}
								// The date moves forward for every pasted line, so the lines fill
								// consecutive periods.
								date = GetNextDate(date, flt);
							}
						break;
						
						case DataType.CellsWithDate:
							System.Windows.Forms.MessageBox.Show("A date has been found on the first column! "
																 + "This type of paste is not implemented!");
						break;
						
						default:
							ShowDialog("Although there is data in the clipboard, it couldn't be entered in the database "
									   + "because it was in an unrecognized format!");
						break;
					}
					
					DataAccess.modified = true;
				}
				
				dt.RowChanged += m_row_changed_event_handler;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				dt.EndLoadData();
			}
			DataAccess.modified = true;
			return dt;
		}

		// old functions - unused

		private static void CreateTimeSeriesCacheFile(string input_file, string transform_cache_file)
		{
			string transformSortByDateFileName = string.Format("{0}\\Document\\TimeSeries\\{1}", m_base_dir, "SortTSByDate.xsl");
			string transformTimeSeriesFileName = string.Format("{0}\\Document\\TimeSeries\\{1}", m_base_dir, "TimeSeriesTransformation.xsl");
			
			System.Xml.Xsl.XslTransform timeSeriesSortTransform = new System.Xml.Xsl.XslTransform();
			timeSeriesSortTransform.Load(transformSortByDateFileName);
			System.Xml.Xsl.XslTransform timeSeriesTransform = new System.Xml.Xsl.XslTransform(); 
			timeSeriesTransform.Load(transformTimeSeriesFileName);

			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			timeSeriesSortTransform.Transform(new System.Xml.XPath.XPathDocument(input_file), null, stream, null);
			stream.Position = 0;	//fix a potential loading error...
			System.IO.StringReader stringReader_Document = new System.IO.StringReader(stream.ToString());
			
			System.Xml.XmlReader Reader = timeSeriesTransform.Transform(
				new System.Xml.XPath.XPathDocument(input_file), null, (System.Xml.XmlResolver)null);

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(Reader);
			doc.Save(transform_cache_file);
		}

		private static void SynchronizeTransformFiles(string input_file, string cache_file)
		{
			System.Random ran = new System.Random();
			string id_string = ran.Next().ToString();
			System.Xml.XmlTextReader reader1 = new System.Xml.XmlTextReader(input_file);
			System.Xml.XmlDocument xmlDoc1 = new System.Xml.XmlDocument();
			xmlDoc1.Load(reader1);
			reader1.Close();
			System.Xml.XmlAttribute xmlAtt1;
			if (xmlDoc1.DocumentElement.HasAttribute("m_transformation_id"))
			{
				xmlAtt1 = xmlDoc1.DocumentElement.GetAttributeNode("m_transformation_id");
				xmlAtt1.Value = id_string;
			}
			else
			{
				xmlDoc1.DocumentElement.SetAttribute("m_transformation_id", id_string);
			}
			xmlDoc1.Save(input_file);

			System.DateTime file_mod_date = System.IO.File.GetLastWriteTime(input_file);			
			
			System.Xml.XmlTextReader reader2 = new System.Xml.XmlTextReader(cache_file);
			System.Xml.XmlDocument xmlDoc2 = new System.Xml.XmlDocument();
			xmlDoc2.Load(reader2);
			reader2.Close();
			System.Xml.XmlAttribute xmlAtt2;
			if (xmlDoc2.DocumentElement.HasAttribute("m_transformation_id"))
			{
				xmlAtt2 = xmlDoc2.DocumentElement.GetAttributeNode("m_transformation_id");
				xmlAtt2.Value = id_string;
			}
			else
			{
				xmlDoc2.DocumentElement.SetAttribute("m_transformation_id", id_string);
			}

			System.Xml.XmlAttribute xmlAtt3;
			if (xmlDoc2.DocumentElement.HasAttribute("m_time_series_file_date"))
			{
				xmlAtt3 = xmlDoc2.DocumentElement.GetAttributeNode("m_time_series_file_date");
				xmlAtt3.Value = file_mod_date.ToString("G");
			}
			else
			{
				xmlDoc2.DocumentElement.SetAttribute("m_time_series_file_date", file_mod_date.ToString("G"));
			}
			xmlDoc2.Save(cache_file);
		}

		public static System.Data.DataTable SortByDate(System.Data.DataTable dt, FreqType fl)
		{
			dt.Columns.Add("dateTime", typeof(System.DateTime));

			foreach (System.Data.DataRow dr in dt.Rows)
			{
				dr["dateTime"] = ConvertToDateTime(dr["Date"].ToString(), fl);
			}
			dt.DefaultView.Sort = "dateTime ASC";
			dt.Columns.Remove("dateTime");
			return dt;
		}

		/// <summary>
		/// Checks that the data file carries the schema version expected by the XSD schema file.
		/// </summary>
		/// <param name="file">data file used to check the version</param>
		/// <returns>true if the data file is the correct version</returns>
		private static bool XMLFileVersionOK(string file)
		{
			bool success = false;
			
			if (m_schema_version == null)
			{
				m_schema_version = "999.99";
				System.Xml.XmlTextReader reader1 = new System.Xml.XmlTextReader(DataAccess._SchemaFile);
				System.Xml.XmlDocument xmlDoc1 = new System.Xml.XmlDocument();
				xmlDoc1.Load(reader1);
				if (xmlDoc1.DocumentElement.HasAttribute("version"))
				{
					System.Xml.XmlAttribute xmlAtt1 = xmlDoc1.DocumentElement.GetAttributeNode("version");
					m_schema_version = xmlAtt1.Value.ToString();
				}
			}
			// With the marker still in place, the file is not checked at all and success stays
			// false, so the load stops.
			if (m_schema_version.CompareTo("999.99") != 0)
			{
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(file);
				reader.XmlResolver = null;
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				try
				{
					xmlDoc.Load(reader);
				}
				finally
				{
					reader.Close();
				}
				if (xmlDoc.DocumentElement.HasAttribute("m_schema_version_number"))
				{
					System.Xml.XmlAttribute xmlAtt = xmlDoc.DocumentElement.GetAttributeNode("m_schema_version_number");
					// Plain string comparison, so "1.1" and "1.10" count as different versions.
					if (xmlAtt.Value.ToString().CompareTo(m_schema_version) == 0)
					{
						//success
						success = true;
					}
					else
					{
						System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
						System.Text.StringBuilder msg = new System.Text.StringBuilder(string.Format("The data file {0} is version {1}, while ", file, xmlAtt.Value));
						string tool_version = ver.FileVersion.Replace(",", ".");
						msg.AppendFormat("the Time Series Utility version {0} is expecting data files of version {1}", tool_version, m_schema_version);
						System.Windows.Forms.MessageBox.Show(msg.ToString(), "Incorrect version of data file");
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(string.Format("The data file {0} is out of date and cannot be used by this version of TimeSeriesUT.exe. "
																		+ "Please contact support.", file), "Incorrect version of data file");
				}
			}
			return success;
		}
	}
}
