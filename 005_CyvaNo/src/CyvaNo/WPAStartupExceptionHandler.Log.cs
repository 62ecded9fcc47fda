using System;

namespace CyvaNo
{
	public partial class WPAStartupExceptionHandler
	{
		/// <summary>
		/// Creates the tracker and starts an empty log. With a log file, every stage reached is
		/// appended to it at once and the file closed again, so after a crash its last line names
		/// the last stage and the file can be read (and sent with a bug report) at any time.
		/// </summary>
		public static void Create(bool create_log_file, string log_file_name)
		{
			m_instance = new WPAStartupExceptionHandler();
			m_create_log_file = create_log_file;
			m_log_file_name = log_file_name;
			if (m_create_log_file)
			{
				System.IO.File.WriteAllText(m_log_file_name, "");
			}
		}

		public static void SetStartupState(START_UP_STATES state)
		{
			m_start_up_states = state;
			if (m_create_log_file)
			{
				using (m_stream_writer = new System.IO.StreamWriter(m_log_file_name, true))
				{
					m_stream_writer.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} ({2})", DateTime.Now, state, (int)state));
				}
			}
		}

		public static string GetLogFileName()
		{
			return m_log_file_name;
		}
	}
}
