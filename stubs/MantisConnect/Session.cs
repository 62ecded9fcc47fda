// Stand-in for Futureware.MantisConnect, the client of the Mantis bug tracker's web service. There
// is no tracker here: a session files each submitted issue, and the files attached to it, in a
// local folder named by the environment variable ALNOBEX_BUG_REPORT_DIR (by default the folder
// AlnoBexBugReports in the user's temporary folder).
using System;
using System.IO;

namespace Futureware.MantisConnect
{
	public class Issue
	{
		private string m_summary = "";
		private string m_description = "";

		public string Summary
		{
			get { return m_summary; }
			set { m_summary = value ?? ""; }
		}

		public string Description
		{
			get { return m_description; }
			set { m_description = value ?? ""; }
		}
	}

	public class Session
	{
		public const string ReportFolderVariable = "ALNOBEX_BUG_REPORT_DIR";

		private readonly string m_folder;

		public Session()
		{
			m_folder = Environment.GetEnvironmentVariable(ReportFolderVariable);
			if (String.IsNullOrEmpty(m_folder))
			{
				m_folder = Path.Combine(Path.GetTempPath(), "AlnoBexBugReports");
			}
		}

		/// <summary>
		/// Files the issue as issue-N.txt, N one more than the highest number already filed, and
		/// returns N.
		/// </summary>
		public int IssueAdd(Issue issue)
		{
			Directory.CreateDirectory(m_folder);
			int id = 0;
			foreach (string file in Directory.GetFiles(m_folder, "issue-*.txt"))
			{
				int n;
				if (Int32.TryParse(Path.GetFileNameWithoutExtension(file).Substring(6), out n))
				{
					id = Math.Max(id, n);
				}
			}
			id++;
			File.WriteAllText(Path.Combine(m_folder, "issue-" + id + ".txt"),
				"Summary: " + issue.Summary + Environment.NewLine + Environment.NewLine + issue.Description + Environment.NewLine);
			return id;
		}

		/// <summary>Files a copy of the file as issue-N-name beside the issue.</summary>
		public void IssueAttachmentAdd(int issue_id, string file_name)
		{
			File.Copy(file_name, Path.Combine(m_folder, "issue-" + issue_id + "-" + Path.GetFileName(file_name)), true);
		}
	}
}
