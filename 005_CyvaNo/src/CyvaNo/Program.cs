using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlnoBex;
using Microsoft.Win32;
using STATE = CyvaNo.WPAStartupExceptionHandler.START_UP_STATES;

namespace CyvaNo
{
	/// <summary>
	/// The start of AlnoBex, in the order of the start-up states; each state is recorded as it is
	/// reached, so the start-up log names the last one after a crash.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// The product's key under HKEY_LOCAL_MACHINE: the licence, the time-series settings and,
		/// in its sub-key, the recent files.
		/// </summary>
		private const string PRODUCT_REGISTRY_KEY = @"Software\AlnoBex";
		private const string FILE_HISTORY_REGISTRY_KEY = "RecentFiles";
		private const int MAX_RECENT_FILES = 4;

		private static string m_version_string;
		private static bool m_restart_main_form;

		[STAThread]
		public static void Main(string[] args)
		{
			WPAStartupExceptionHandler.Create(true, Path.Combine(Path.GetTempPath(), "AlnoBex-startup.log"));
			WPAStartupExceptionHandler.SetStartupState(STATE.WIN_MAIN);

			// The data files are in the Document folder next to the program.
			StartUp(Registry.LocalMachine.CreateSubKey(PRODUCT_REGISTRY_KEY), Application.StartupPath, args);

			// A main form closed by the exception dialog's relaunch is made again; the case in
			// memory is kept, so its unsaved changes are back in the new form.
			do
			{
				m_restart_main_form = false;
				FormMain form_main = new FormMain();
				WPAStartupExceptionHandler.SetStartupState(STATE.FORM_MAIN_CREATED);
				WPAStartupExceptionHandler.SetStartupState(STATE.FORM_EXCEPTION_HANDLER_CREATED);
				Application.ThreadException -= new ThreadExceptionEventHandler(OnThreadException);
				Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
				WPAStartupExceptionHandler.SetStartupState(STATE.THREAD_EXCEPTION_CREATED);

				Application.Run(form_main);
				WPAStartupExceptionHandler.SetStartupState(STATE.POST_APPLICATION_RUN);
				WPAStartupExceptionHandler.SetStartupState(STATE.POST_CHECK_IF_NEED_RESTART);
			}
			while (m_restart_main_form);

			WPAStartupExceptionHandler.SetStartupState(STATE.PRIOR_TO_DELETE_DOCUMENT_MANAGER);
			WPAStartupExceptionHandler.SetStartupState(STATE.FINAL_LINE_BEFORE_APP_EXIT);
		}

		/// <summary>
		/// Everything the main form needs, from the registry to the case: the registry must be set
		/// up before anything reads the licence or the time series, and the licence read before any
		/// form is made. The case template and the time series are found under base_dir.
		/// </summary>
		internal static void StartUp(RegistryKey product_key, string base_dir, string[] args)
		{
			RENDALIN.FileHistory.Init(product_key.CreateSubKey(FILE_HISTORY_REGISTRY_KEY), MAX_RECENT_FILES);
			WPAStartupExceptionHandler.SetStartupState(STATE.REGISTRY_FOUND_FILE_HISTORY_INIT);
			RENDALIN.RegistryHelper.Init(product_key);
			WPAStartupExceptionHandler.SetStartupState(STATE.REGISTRY_FOUND_REGISTRY_HELPER_INIT);

			m_version_string = "Version " + FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
			WPAStartupExceptionHandler.SetStartupState(STATE.APP_VERSION_SET);

			WPALicenseManager.InitFromRegistry();
			WPAStartupExceptionHandler.SetStartupState(STATE.LICENSE_MANAGER_INIT);

			// The splash must exist before the main form loads: the form closes it.
			FormSplash splash = new FormSplash(m_version_string);
			WPAStartupExceptionHandler.SetStartupState(STATE.SPLASH_CREATED);
			if (WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER))
			{
				splash.SetWFPSplash();
			}
			else
			{
				splash.SetWPASplash();
			}
			splash.Show();
			WPAStartupExceptionHandler.SetStartupState(STATE.SPLASH_SHOW);
			Application.DoEvents();
			WPAStartupExceptionHandler.SetStartupState(STATE.DO_EVENTS);

			DocumentManager.SetBaseDirectory(base_dir);
			WPAStartupExceptionHandler.SetStartupState(STATE.DOCUMENT_MANAGER_CREATED);
			WPAStartupExceptionHandler.SetStartupState(DocumentManager.XmlInstance() != null ? STATE.DOCUMENT_MANAGER_XML_INSTANCE_SUCCESS : STATE.DOCUMENT_MANAGER_XML_INSTANCE_FAIL);

			TSDocumentManager ts_manager = TSDocumentManager.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.TS_DOCUMENT_CREATED);
			ts_manager.SetBaseDirectory(base_dir);
			ts_manager.SetNameOfZenrifenFilename("tsdocument-cache.xml");
			ts_manager.SetNameOfPropFilename("tsdocument-prop-cache.xml");
			bool ts_loaded = ts_manager.LoadZenrifenTimeSeries();
			ts_loaded = ts_manager.LoadLocalPropFile() && ts_loaded;
			WPAStartupExceptionHandler.SetStartupState(ts_loaded ? STATE.TS_DOCUMENT_INIT_SUCCESS : STATE.TS_DOCUMENT_INIT_FAIL);

			// Each helper registers as a document observer when it is first made.
			HelperTimeSeries.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_TIME_SERIES_INSTANCE);
			HelperReturnConditioning.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_RETURN_CONDITIONING_INSTANCE);
			HelperAssetSelection.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_ASSET_SELECTION_INSTANCE);
			HelperAssetLevelRiskAnalysis.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_ALRA_INSTANCE);
			HelperConstraints.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_CONSTRAINTS_INSTANCE);
			HelperCorrelation.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_CORRELATION_INSTANCE);
			HelperOptimization.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_OPTIMIZATION_INSTANCE);
			HelperPortfolioAnalysis.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_PORTFOLIO_ANALYSIS_INSTANCE);
			HelperPortfolioConstruction.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_PORTFOLIO_CONSTRUCTION_INSTANCE);
			HelperPortfolioLevelRiskAnalysis.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_PLRA_INSTANCE);
			HelperReturns.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_RETURNS_INSTANCE);
			HelperRisk.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_RISK_INSTANCE);
			HelperPRA.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_PRA_INSTANCE);
			HelperCashFlows.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_CASHFLOWS_INSTANCE);
			HelperTaxes.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_TAXES_INSTANCE);
			HelperCustomReportConfig.Instance();
			WPAStartupExceptionHandler.SetStartupState(STATE.HELPER_CUSTOM_REPORT_CONFIG);

			// Now that every helper observes the document, the case is announced to all of them.
			HelperAssetSelection.Instance().RefreshNumberOfInstruments();
			WPAStartupExceptionHandler.SetStartupState(STATE.REFRESH_NUM_INSTRUMENTS);
			DocumentObserver.FireOnNewDocOpen();
			WPAStartupExceptionHandler.SetStartupState(STATE.FIRE_ON_NEW_DOC_OPEN);
			BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
			WPAStartupExceptionHandler.SetStartupState(STATE.CLEAR_DOC_CHANGES);

			// A case file named on the command line is opened in place of the new case.
			if (args.Length > 0 && File.Exists(args[0]))
			{
				DocumentManager.DoOnLoadStartupFile(args[0]);
				WPAStartupExceptionHandler.SetStartupState(STATE.OPENED_CASE_FILE);
			}
			WPAStartupExceptionHandler.SetStartupState(STATE.FINISH_CHECK_OPEN_CASE_FILE);
		}

		/// <summary>
		/// An exception on the UI thread opens the exception dialog, which can send a bug report
		/// with the start-up log and relaunch the main form (unless that form has closed already).
		/// </summary>
		private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			FormExceptionHandler handler = new FormExceptionHandler(FormMain.Instance(), e.Exception, m_version_string, WPAStartupExceptionHandler.GetLogFileName());
			handler.ShowDialog();
			if (handler.GetRestartMainForm() && !FormMain.Instance().IsDisposed)
			{
				m_restart_main_form = true;
				FormMain.Instance().Close();
			}
		}
	}
}
