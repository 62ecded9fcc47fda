/*
 * Keeps process-wide startup tracking in static fields: the last recorded stage from
 * START_UP_STATES, a log-file flag, a file name, a writer, and one shared instance. The private
 * constructor resets the stage to UNDEFINED, so building an instance discards any stage already
 * held. GetStartupState reads the static stage directly and needs no instance.
 */
using System.Windows.Forms;
using System.IO;
using RENDALIN;

namespace CyvaNo
{
	public partial class WPAStartupExceptionHandler
	{
		/// <summary>
		/// Values increase down the list, mostly in steps of ten, with in-between codes such as 25
		/// and 26. UNDEFINED is 1, not the highest value, so in numeric comparisons it falls
		/// between WIN_MAIN (0) and EXPIRY_CHECKED (10).
		/// </summary>
		public enum START_UP_STATES
		{
			WIN_MAIN = 0,
			EXPIRY_CHECKED = 10,
			REGISTRY_FOUND_FILE_HISTORY_INIT = 20,
			REGISTRY_FOUND_REGISTRY_HELPER_INIT = 25,
			APP_VERSION_SET = 26,
			REGISTRY_CHECKED = 30,
			LICENSE_MANAGER_INIT = 35,
			SPLASH_CREATED = 40,
			SPLASH_SHOW = 50,
			DO_EVENTS = 60,
			XCEED_LICENSE_KEY_SET = 70,
			MATLAB_MANAGER_CREATED = 80,
			QP_OPTIMIZER_MANAGER_CREATED = 90,
			FREE_GLOBAL = 100,
			DOCUMENT_MANAGER_CREATED = 110,
			DOCUMENT_MANAGER_XML_INSTANCE_SUCCESS = 120,
			/// <summary>
			/// Each failure code is its success code plus one (120 to 121, 126 to 127), so an
			/// outcome is told by exact value, not by range.
			/// </summary>
			DOCUMENT_MANAGER_XML_INSTANCE_FAIL = 121,
			TS_DOCUMENT_CREATED = 125,
			TS_DOCUMENT_INIT_SUCCESS = 126,
			TS_DOCUMENT_INIT_FAIL = 127,
			HELPER_TIME_SERIES_INSTANCE = 130,
			HELPER_RETURN_CONDITIONING_INSTANCE = 140,
			HELPER_ASSET_SELECTION_INSTANCE = 150,
			HELPER_ALRA_INSTANCE = 160,
			HELPER_CONSTRAINTS_INSTANCE = 170,
			HELPER_CORRELATION_INSTANCE = 180,
			HELPER_OPTIMIZATION_INSTANCE = 190,
			HELPER_PORTFOLIO_ANALYSIS_INSTANCE = 200,
			HELPER_PORTFOLIO_CONSTRUCTION_INSTANCE = 210,
			HELPER_PLRA_INSTANCE = 220,
			HELPER_RETURNS_INSTANCE = 230,
			HELPER_RISK_INSTANCE = 240,
			HELPER_PRA_INSTANCE = 245,
			HELPER_CASHFLOWS_INSTANCE = 246,
			HELPER_TAXES_INSTANCE = 247,
			HELPER_CUSTOM_REPORT_CONFIG = 248,
			REFRESH_NUM_INSTRUMENTS = 250,
			FIRE_ON_NEW_DOC_OPEN = 260,
			SPLASH_CLOSE = 270,
			CLEAR_DOC_CHANGES = 275,
			OPENED_CASE_FILE = 277,
			FINISH_CHECK_OPEN_CASE_FILE = 279,
			FORM_MAIN_CREATED = 280,
			FORM_EXCEPTION_HANDLER_CREATED = 290,
			THREAD_EXCEPTION_CREATED = 300,
			POST_APPLICATION_RUN = 310,
			POST_CHECK_IF_NEED_RESTART = 320,
			PRIOR_TO_DELETE_DOCUMENT_MANAGER = 330,
			FINAL_LINE_BEFORE_APP_EXIT = 340,
			UNDEFINED = 1
		};

		/// <summary>
		/// Logging starts off: the flag is false and the name and writer are null until assigned.
		/// </summary>
		static bool m_create_log_file = false;
		static string m_log_file_name= null;
		static WPAStartupExceptionHandler m_instance = null;
		/// <summary>
		/// The last stage SetStartupState recorded; UNDEFINED (1) from Create until the first stage.
		/// </summary>
		static START_UP_STATES m_start_up_states; // track last stage before crash
		static private System.IO.StreamWriter m_stream_writer = null;

		/// <summary>
		/// Because the field is static, this reset changes the stage every caller sees, not just
		/// this object's.
		/// </summary>
		private WPAStartupExceptionHandler()
		{
			m_start_up_states = START_UP_STATES.UNDEFINED; // default	  
		}

		public static WPAStartupExceptionHandler Instance()
		{
			// Returns null until Create has run.
			return m_instance;
		}
         
		public static START_UP_STATES GetStartupState()
		{
			return m_start_up_states;	  
		}
	}

}
