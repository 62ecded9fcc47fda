/*
 * Files an exception report as an issue through a MantisConnect session. The issue is added first
 * so that its id is known, then the log file, if it exists, is zipped and attached to that id. No
 * log name, or a missing file, gives an issue with no attachment.
 */
using System;
using System.IO;
using Futureware.MantisConnect;
using ICSharpCode.SharpZipLib.Zip;

namespace AlnoBex
{
	public partial class FormExceptionHandler
	{
        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Files the user's message and the exception details as one issue, with the log file
        /// zipped beside it (as name.zip) and attached when there is one.
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void SubmitMantisBugReport(string log_file_name)
        {
            Issue issue = new Issue();
            issue.Summary = String.Format("AlnoBex {0} exception report", m_version_string);
            // The user's text and the exception detail are separated by a blank line.
            issue.Description = m_rtb_user_message.Text + Environment.NewLine + Environment.NewLine + m_txt_exception_detail.Text;

            Session session = new Session();
            int issue_id = session.IssueAdd(issue);

            if (!String.IsNullOrEmpty(log_file_name) && File.Exists(log_file_name))
            {
                // The archive sits beside the log: app.log gives app.zip, and File.Create replaces
                // any existing one.
                string zip_file_name = Path.ChangeExtension(log_file_name, ".zip");
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(zip_file_name)))
                {
                    ZipEntry entry = new ZipEntry(Path.GetFileName(log_file_name));
                    // The entry keeps the log's last-write time rather than the time it was
                    // zipped.
                    entry.DateTime = File.GetLastWriteTime(log_file_name);
                    zip.PutNextEntry(entry);
                    using (FileStream log = File.OpenRead(log_file_name))
                    {
                        log.CopyTo(zip);
                    }
                    // The entry and stream are closed before the upload, so the archive it reads
                    // is complete.
                    zip.CloseEntry();
                }
                session.IssueAttachmentAdd(issue_id, zip_file_name);
            }
        }
	}
}
