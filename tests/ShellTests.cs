using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoBex;
using CyvaNo;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
	// The program started as Main starts it, from a test registry key that holds no licence, up
	// to the main form; the form is not shown, so its licence check is not passed.
	public class ShellFixture : IDisposable
	{
		public readonly string LogFile = Path.GetTempFileName();

		public ShellFixture()
		{
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\AlnoBexTests\Shell", false);
			WPAStartupExceptionHandler.Create(true, LogFile);
			Program.StartUp(Registry.LocalMachine.CreateSubKey(@"Software\AlnoBexTests\Shell"), Path.GetDirectoryName(typeof(Document).Assembly.Location), new string[0]);
			new FormMain();
		}

		public void Dispose()
		{
			FormSplash.CloseSplash();
			File.Delete(LogFile);
		}
	}

	// Tests that need the program started as Main starts it share one start.
	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<ShellFixture>
	{
	}

	[Collection("Program")]
	public class ShellTests
	{
		readonly ShellFixture m_shell;

		public ShellTests(ShellFixture shell)
		{
			m_shell = shell;
		}

		// Start: every stage up to the main form is logged, the main form opens on the welcome
		// step, and without an unlock code the licence stays refused.
		[Fact]
		public void StartReachesTheWelcomeStepWithTheLicenceRefused()
		{
			string[] log = File.ReadAllLines(m_shell.LogFile);
			Assert.Contains("FINISH_CHECK_OPEN_CASE_FILE", log[log.Length - 1]);
			Assert.Equal(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, FormFlowControlManager.Instance().GetCurrentForm());
			Assert.Equal(WPALicenseManager.SHOW_FORM_REASON.NO_LICENSE_AT_ALL, WPALicenseManager.CheckAll());
			Assert.False(WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.CUSTOM_REPORTS));
		}

		// Licence check: shown without a licence, the main form opens the licence dialog, and
		// Cancel there and in the message that follows closes it.
		[Fact]
		public void WithoutALicenceCancelClosesTheMainForm()
		{
			// As at start, the case holds no unsaved changes (earlier tests edited it), so closing asks nothing.
			BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
			FormMain main = new FormMain();
			List<string> cancelled = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						cancelled.Add(form.GetType().Name);
						form.DialogResult = DialogResult.Cancel;
						break;
					}
				}
			};
			timer.Start();
			try
			{
				main.Show();
			}
			finally
			{
				timer.Stop();
				new FormMain();
			}
			Assert.True(main.IsDisposed);
			Assert.Equal("FormWPALicensing", cancelled[0]);
			Assert.Equal(2, cancelled.Count);
		}

		// The main form past its licence check, as a passed check leaves it: its step forms loaded
		// and the case unchanged.
		class LicensedMain : FormMain
		{
			protected override void OnLoad(EventArgs e)
			{
				FormFlowControlManager.Instance().LoadXceedForms();
				BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
			}
		}

		// Exit: on a new case File > Exit closes the main form; under Mono closing validates every
		// step's controls, and an error there would stop the close.
		[Fact]
		public void FileExitClosesTheMainFormOnANewCase()
		{
			LicensedMain main = new LicensedMain();
			List<Exception> thrown = new List<Exception>();
			System.Threading.ThreadExceptionEventHandler handler = delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { thrown.Add(e.Exception); };
			Application.ThreadException += handler;
			try
			{
				main.Show();
				main.OnNewFileClick(null, null);
				typeof(FormMain).GetMethod("OnFileExitClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(main, new object[] { null, null });
			}
			finally
			{
				Application.ThreadException -= handler;
				new FormMain();
			}
			Assert.Empty(thrown);
			Assert.True(main.IsDisposed);
		}

		// Navigation: Next and Back pass over a step whose button is disabled.
		[Fact]
		public void NextAndBackSkipADisabledStep()
		{
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			fcm.EnableDisableForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, false, true);
			try
			{
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES);
				fcm.DoHotButton(FormFlowControlManager.FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_NEXT);
				Assert.Equal(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, fcm.GetCurrentForm());
				fcm.DoHotButton(FormFlowControlManager.FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_BACK);
				Assert.Equal(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, fcm.GetCurrentForm());
			}
			finally
			{
				fcm.EnableDisableForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, true, true);
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
			}
		}

		// Changed mark: only moving through all the steps of a new case, as a licence with all
		// features allows, leaves it unchanged.
		[Fact]
		public void MovingThroughTheStepsLeavesANewCaseUnchanged()
		{
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			DocumentManager.DoOnCreateNewClick();
			try
			{
				foreach (FormFlowControlManager.FLOW_CONTROL_MANAGER form in Enum.GetValues(typeof(FormFlowControlManager.FLOW_CONTROL_MANAGER)))
				{
					if (form == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_NONE)
						continue;
					fcm.EnableDisableForm(form, true, true);
					fcm.DoHotButtonForm(form);
					Assert.Equal(form, fcm.GetCurrentForm());
				}
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				Assert.False(BinaryDocumentMirror.Instance().GetChangesToDocFlag());
			}
			finally
			{
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				FormMain.Instance().UpdateForLicenseInformation();
			}
		}

		// Licence gating: without a licence the licensed steps cannot be opened.
		[Fact]
		public void WithoutALicenceTheCustomReportStepStaysClosed()
		{
			FormMain.Instance().UpdateForLicenseInformation();
			FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG);
			Assert.Equal(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, FormFlowControlManager.Instance().GetCurrentForm());
		}

		// Save As: the new case is written under the name given, opens again, becomes the case in
		// use (shown in the title) and the first recent file.
		[Fact]
		public void SaveAsWritesACaseThatOpensAgainAndNamesTheTitle()
		{
			string file = Path.Combine(Path.GetTempPath(), "ShellTestsCase.xml");
			try
			{
				Assert.False(DocumentManager.DoOnFileSaveClick());
				Assert.True(DocumentManager.DoOnFileSaveAsClick(file));
				FormMain.Instance().UpdateTitleBar();
				Assert.Contains("ShellTestsCase.xml", FormMain.Instance().Text);
				Assert.Equal(file, RENDALIN.FileHistory.GetRecentFile(1, true));

				DocumentManager.DoOnFileOpenClick(file);
				Assert.Equal(file, DocumentManager.GetDocumentInUse());
				Assert.False(DocumentManager.IsDocumentInMemoryOnly());
			}
			finally
			{
				DocumentManager.DoOnCreateNewClick();
				FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				File.Delete(file);
			}
		}

		// Open: a case file of another version is refused with a message, and the case in use stays,
		// unchanged.
		[Fact]
		public void ACaseFileOfAnotherVersionIsRefused()
		{
			string file = Path.Combine(Path.GetTempPath(), "ShellTestsOldCase.xml");
			System.Xml.XmlDocument old = new System.Xml.XmlDocument();
			old.Load(DocumentManager.GetDocumentTemplateFileName());
			old.DocumentElement.SetAttribute("m_schema_version_number", "0.9");
			old.Save(file);
			string in_use = DocumentManager.GetDocumentInUse();
			BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
			List<string> dismissed = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						dismissed.Add(form.Text);
						form.DialogResult = DialogResult.OK;
						break;
					}
				}
			};
			timer.Start();
			try
			{
				DocumentManager.DoOnFileOpenClick(file);
			}
			finally
			{
				timer.Stop();
				FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				File.Delete(file);
			}
			Assert.Equal(new[] { "Incorrect version of case file" }, dismissed.ToArray());
			Assert.Equal(in_use, DocumentManager.GetDocumentInUse());
			Assert.False(BinaryDocumentMirror.Instance().GetChangesToDocFlag());

			// A file that is not XML fails to load, and the asset step is shown again.
			File.WriteAllText(file, "<Document");
			try
			{
				Assert.Throws<System.Xml.XmlException>(() => DocumentManager.DoOnFileOpenClick(file));
				Assert.Equal(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS, FormFlowControlManager.Instance().GetCurrentForm());
				Assert.Equal(in_use, DocumentManager.GetDocumentInUse());
			}
			finally
			{
				FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				File.Delete(file);
			}
		}

		// Status log: a logged message is dated and kept in the log.
		[Fact]
		public void LoggedMessagesAreDatedInTheStatusLog()
		{
			RENDALIN.MessageLogger.Log_With_Date("Shell test message");
			string[] lines = RENDALIN.MessageLogger.GetMessageLog().TrimEnd().Split('\n');
			string last = lines[lines.Length - 1];
			Assert.EndsWith("Shell test message", last.TrimEnd());
			Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), last);
		}

		// Report step: the case title, client and author the step shows are kept in the case when
		// the step is left.
		[Fact]
		public void TheReportStepKeepsItsParametersInTheCase()
		{
			HelperPRA.Instance().SetReportsParameters("Shell case", "Shell client", "Shell author", false);
			FormRptPortfolioAnalysis.m_bm_form_rpt_portfolio_analysis.OnFormActivate();
			HelperPRA.Instance().SetReportsParameters("", "", "", false);
			FormRptPortfolioAnalysis.m_bm_form_rpt_portfolio_analysis.OnFormDeActivate();
			Assert.Equal("Shell case", HelperPRA.Instance().GetCaseTitle());
			Assert.Equal("Shell client", HelperPRA.Instance().GetClientName());
			Assert.Equal("Shell author", HelperPRA.Instance().GetAuthorName());
		}
	}
}
