using System;
using System.Xml.XPath;

namespace CyvaNo
{
	internal partial class TSDocumentManager
	{
		// Loads the Zenrifen series from <base>/Document/TimeSeries/<Zenrifen file name>, the file
		// the manual update replaces.
		public bool LoadZenrifenTimeSeries()
		{
			m_full_zenrifen_file_name = String.Format("{0}/Document/TimeSeries/{1}", m_base_dir, m_zenrifen_file_name);
			Matricies doc;
			bool success = LoadTimeSeriesFile(m_full_zenrifen_file_name, out doc);
			m_ts_document = doc;
			m_ts_document_index = new TSDocumentIndex(doc, TIME_SERIES_DATA_SOURCE.Zenrifen);
			m_zenrifen_ts_info = success ? PopulateTimeSeriesInfo(m_full_zenrifen_file_name) : new TimeSeriesInfo();
			return success;
		}

		// The custom series file kept with the program: <base>/Document/TimeSeries/<prop file name>.
		public string GetLocalCustomTimeSeries()
		{
			m_full_prop_file_name = String.Format("{0}/Document/TimeSeries/{1}", m_base_dir, m_prop_file_name);
			return m_full_prop_file_name;
		}

		// Loads the custom series from the given "-cache.xml" file.
		public bool LoadAlternatePropFile(string path)
		{
			Matricies doc;
			bool success = LoadTimeSeriesFile(path, out doc);
			m_ts_document_prop = doc;
			m_ts_document_prop_index = new TSDocumentIndex(doc, TIME_SERIES_DATA_SOURCE.Custom);
			m_custom_ts_info = success ? PopulateTimeSeriesInfo(path) : new TimeSeriesInfo();
			return success;
		}

		// Reads the stamp a time-series file carries on its root element.
		public TimeSeriesInfo PopulateTimeSeriesInfo(string xml_file)
		{
			TimeSeriesInfo info = new TimeSeriesInfo();
			XPathNavigator root = new XPathDocument(xml_file).CreateNavigator();
			root.MoveToFirstChild();
			info.m_transformation_id = root.GetAttribute("m_transformation_id", "");
			info.m_schema_version_number = root.GetAttribute("m_schema_version_number", "");
			info.m_time_date_stamp = root.GetAttribute("m_time_series_file_date", "");
			info.m_path = xml_file;
			return info;
		}

		// A missing or unreadable file leaves an empty document, so the lists show no series.
		private bool LoadTimeSeriesFile(string path, out Matricies doc)
		{
			doc = new Matricies();
			if (path == null || !TransformCacheFileExists(path)) {
				return false;
			}
			try {
				doc.ReadXml(path);
			}
			catch (Exception) {
				doc = new Matricies();
				return false;
			}
			return true;
		}
	}
}
