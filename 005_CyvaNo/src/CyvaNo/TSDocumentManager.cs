using System;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;
using RENDALIN;

namespace CyvaNo
{
	internal partial class TSDocumentManager
	{
		public TSDocumentManager()
		{

		}

		public Matricies GetTimeSeriesDocument()
		{
			return m_ts_document;
		}

		public TSDocumentIndex GetTimeSeriesDocumentIndex()
		{
			return m_ts_document_index;
		}

		public Matricies GetTimeSeriesPropDocument()
		{
			return m_ts_document_prop;
		}

		public TSDocumentIndex GetTimeSeriesPropDocumentIndex()
		{
			return m_ts_document_prop_index;
		}

		public TimeSeriesInfo GetZenrifenTimeSeriesInfo()
		{
			return m_zenrifen_ts_info;
		}

		public TimeSeriesInfo GetCustomTimeSeriesInfo()
		{
			return m_custom_ts_info;
		}

			// document 
		protected static Matricies m_ts_document = null; // begin main reason for making this singleton
		protected static Matricies m_ts_document_prop = null;
	
			// indicies for fast retreival of time series from both documents
		protected static TSDocumentIndex m_ts_document_index = null;
		protected static TSDocumentIndex m_ts_document_prop_index = null;

		public class TimeSeriesInfo
		{
			public string m_transformation_id;
			public string m_schema_version_number;
			public string m_time_date_stamp;
			public string m_path;
		}

			// static instance of a singleton
		private static TSDocumentManager m_instance = null;

			// makes path for access to transformation cache and caches independent of install dir
		private static string m_base_dir = null;
		/// <summary>
		/// Static like the other paths, so every instance shares one configuration.
		/// </summary>
		private static string m_xsd_document_version = null; // DocumentVersion used as filename
			// time series commonly used document info
		private static TimeSeriesInfo m_zenrifen_ts_info = null;
		private static TimeSeriesInfo m_custom_ts_info = null;
		private static string m_zenrifen_file_name = null;
		private static string m_full_zenrifen_file_name = null;
		private static string m_prop_file_name = null;
		private static string m_full_prop_file_name = null;
		private static bool m_use_local_custom_time_series  = false;
		private static string m_alternate_custom_time_series = null;

		// Returns the singleton instance.
		public static TSDocumentManager Instance()
		{
			if (m_instance == null) {
				m_instance = new TSDocumentManager();
			}
			return m_instance;
		}

		// sets the base directory used to store transformation cache files
		public void SetBaseDirectory(string dir)
		{
			m_base_dir = dir;
		}

		public string GetBaseDirectory()
		{
			return m_base_dir;
		}

		public void SetNameOfZenrifenFilename(string file)
		{
			m_zenrifen_file_name = file;
		}

		public void SetNameOfPropFilename(string file)
		{
			m_prop_file_name = file;
		}

		// gets prop file path from registry and loads it
		public bool LoadLocalPropFile()
		{
			// A missing CustomLocal value is written back as "True", so a first run uses the local
			// file and later runs read it from the registry.
			string useLocalPropString = RegistryHelper.GetValueAsString("CustomLocal", null);
			if (useLocalPropString == null) {
				RegistryHelper.SetValueAsString("CustomLocal", "True", null);
				m_use_local_custom_time_series = true;
			}
			else {
				// Only a case-insensitive "false" turns local use off; any other text, including
				// garbage, keeps the local file.
				m_use_local_custom_time_series = ((string.Compare(useLocalPropString.ToLower(), "false") == 0) ? false : true);
			}

			m_alternate_custom_time_series = RegistryHelper.GetValueAsString("CustomAlternate", null);
			// A missing CustomAlternate value is stored as an empty string and forces the local
			// file, even if CustomLocal said otherwise.
			if (m_alternate_custom_time_series == null) {
				RegistryHelper.SetValueAsString("CustomAlternate", "", null);
				m_use_local_custom_time_series = true;
			}
			else if (!m_use_local_custom_time_series) {
				// A configured alternate path that no longer exists falls back to the local file
				// rather than failing the load.
				if (!File.Exists(m_alternate_custom_time_series)) {
					m_use_local_custom_time_series = true;
				}
				else if (!m_use_local_custom_time_series) {
					return LoadAlternatePropFile(m_alternate_custom_time_series);
				}
			}

			// Reached when local use is on or the alternate could not be used; both paths load
			// through LoadAlternatePropFile.
			string local_custom_ts = GetLocalCustomTimeSeries();
			return LoadAlternatePropFile(local_custom_ts);
		}

		// Returns true if user wants to use local custom time series
		public bool UseLocalCustomTimeSeries()
		{
			return m_use_local_custom_time_series;
		}

		public string GetAlternativeCustomTimeSeries()
		{
			return m_alternate_custom_time_series;
		}

		public void SetAlternativeCustomTimeSeries(string s, bool b)
		{
			if (s != null && m_alternate_custom_time_series != null) {
				s.CompareTo(m_alternate_custom_time_series);
			}

			// Both settings are persisted before reloading, so the registry and the in-memory
			// flags stay in step.
			m_alternate_custom_time_series = s;
			RegistryHelper.SetValueAsString("CustomAlternate", s, null);
			m_use_local_custom_time_series = b;
			RegistryHelper.SetValueAsString("CustomLocal", b.ToString(), null);
			// Reloading reruns the fallback rules, so passing false with a missing file still ends
			// with local use on.
			LoadLocalPropFile();
		}

		// Checks whether a transformation cache file exists
		protected bool TransformCacheFileExists(string _path)
		{
			return File.Exists(_path);
		}
	}
}
