using System.Data;

using System.Xml;
using System.Xml.XPath;


using RENDALIN;

namespace CyvaNo
{
    partial class DocumentManager
    {

        /// <summary>
        /// Path of the current case file. For an unsaved document built from the template, this
        /// holds the generated new-document name.
        /// </summary>
        protected static string m_document_in_use = null;
        /// <summary>
        /// True while the document exists only in memory, as when it was created from the template
        /// by Instance().
        /// </summary>
        protected static bool m_document_in_memory_only = false;

        protected static string m_base_dir = null;

        protected static string m_template_document = null;

        protected static string m_xsd_document = null;
        protected static string m_xsd_document_version = null;


        protected static Document m_data = null;
        protected static XmlDataDocument m_data_doc = null;
        protected static XPathNavigator m_navigator = null;
        protected static XmlDocument m_xml_template_document = null;

        protected static bool m_loaded_case_file_on_startup = false;

        /// <summary>
        /// Acts only when a document is already loaded. The current form is deactivated before
        /// loading. Asset selection is reactivated even if the load fails, so the previous document
        /// stays shown.
        /// </summary>
        public static void DoOnFileOpenClick(string file)
        {
            if (m_data_doc != null)
            {
                FormFlowControlManager.FLOW_CONTROL_MANAGER old_form = FormFlowControlManager.Instance().GetCurrentForm();
                FormFlowControlManager.Instance().DeActivateForm(old_form);

                // The file history, the document path and the clean flag change only on a
                // successful load.
                try
                {
                    if (DocumentManager.InitNewDocument(file) == true)
                    {
                        RENDALIN.FileHistory.PushRecentFile(file);

                        m_document_in_memory_only = false;
                        m_document_in_use = file;

                        // As at start, the steps that fill in their defaults do so before the mark is cleared.
                        FormFlowControlManager.Instance().LoadXceedForms();
                        BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
                    }
                }
                finally
                {
                    FormFlowControlManager.Instance().ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                    FormFlowControlManager.Instance().MoveNavigationToSelectAssets();
                }
            }
        }
        /// <summary>
        /// Used at startup, before any form is active, so no form switching is done here.
        /// </summary>
        public static void DoOnLoadStartupFile(string file)
        {
            if (DocumentManager.InitNewDocument(file) == true)
            {
                RENDALIN.FileHistory.PushRecentFile(file);

                m_document_in_memory_only = false;
                m_document_in_use = file;

                BinaryDocumentMirror.Instance().ClearChangesToDocFlag();

                m_loaded_case_file_on_startup = true;
            }
        }
        public static bool GetLoadedCaseFileOnStartup()
        {
            return m_loaded_case_file_on_startup;
        }


        public static bool IsDocumentInMemoryOnly()
        {
            return m_document_in_memory_only;
        }

        public static string GetDocumentTemplateFileName()
        {
            return m_template_document;
        }

        public static void DeleteAllRows(DataRowCollection rows)
        {
            for (int i_count = rows.Count - 1; i_count >= 0; i_count--)
            {
                rows[i_count].Delete();
            }
        }
        public static void DeleteAllRows(DataRow[] rows)
        {
            for (int i_count = 0; i_count < rows.Length; i_count++)
            {
                rows[i_count].Delete();
            }
        }

        /// <summary>
        /// Loads the template lazily on first access. If the template does not pass the version
        /// check, this returns null, and later callers retry the load.
        /// </summary>
        public static Document Instance()
        {
            if (DocumentManager.m_data == null)
            {
                if (DocumentManager.InitNewDocument(DocumentManager.m_template_document) == true)
                {
                    DocumentManager.m_document_in_use = DocumentManager.GetNewDocumentFilename();
                    DocumentManager.m_document_in_memory_only = true;
                    BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
                }
                else
                {
                    DocumentManager.m_data = null;
                }
            }

            return DocumentManager.m_data;
        }
        public static XmlDataDocument XmlInstance()
        {
            if (DocumentManager.m_data_doc == null)
            {
                DocumentManager.Instance();
            }
            return DocumentManager.m_data_doc;
        }
        /// <summary>
        /// The navigator is cached per document. InitNewDocument clears it so that it is never left
        /// pointing at the previous document.
        /// </summary>
        public static XPathNavigator XmlNavigator()
        {
            if (DocumentManager.m_data_doc == null)
            {
                DocumentManager.Instance();
            }

            if ((DocumentManager.m_navigator == null) && (DocumentManager.m_data_doc != null))
            {
                DocumentManager.m_navigator = DocumentManager.m_data_doc.CreateNavigator();
            }

            return DocumentManager.m_navigator;
        }

        public static string GetDocumentInUse()
        {
            return DocumentManager.m_document_in_use;
        }



        /// <summary>
        /// Parses the file and checks its version before anything shared changes. If the check
        /// fails, the current document, navigator and observers stay untouched and this returns
        /// false.
        /// </summary>
        static private bool InitNewDocument(string file)
        {
            bool return_value = false;

            XmlTextReader file_reader = new XmlTextReader(file);
            // With no resolver, external entities and DTD references in the case file are not
            // fetched.
            file_reader.XmlResolver = null;
            XmlDocument reading_doc = new XmlDocument();
            reading_doc.Load(file_reader);

            if (CyvaNo.DocumentManager.XMLFileVersionOK(reading_doc, file))
            {
                Document tmp_data = new Document();
                XmlDataDocument tmp_doc = new XmlDataDocument(tmp_data);
                // Only the root element is copied into the data-bound document. Content outside
                // the root is not carried over.
                tmp_doc.LoadXml(reading_doc.DocumentElement.OuterXml);


                // All three fields are swapped together so that the accessors never mix the old
                // and new documents.
                DocumentManager.m_navigator = null;
                DocumentManager.m_data = tmp_data;
                DocumentManager.m_data_doc = tmp_doc;

                return_value = true;

                
                // Helpers are refreshed before observers are notified, so handlers see the updated
                // instrument count.
                HelperAssetSelection.Instance().RefreshNumberOfInstruments();
                HelperPortfolioConstruction.Instance();

                DocumentObserver.FireOnNewDocOpen();

            }

            file_reader.Close();

            return return_value;
        }

        /// <summary>
        /// Sets the folder the program runs from. The case template and the schema whose version
        /// every case file must carry are kept in its Document folder.
        /// </summary>
        public static void SetBaseDirectory(string dir)
        {
            string document_dir = System.IO.Path.Combine(dir, "Document");

            m_base_dir = dir;
            m_template_document = System.IO.Path.Combine(document_dir, "template.xml");
            m_xsd_document = System.IO.Path.Combine(document_dir, "document.xsd");
            m_xsd_document_version = null;
        }

        /// <summary>
        /// A case file is accepted only if its root carries the version written in the schema's
        /// version attribute, compared as plain strings. The schema is read once.
        /// </summary>
        public static bool XMLFileVersionOK(XmlDocument doc, string file)
        {
            bool success = false;

            if (m_xsd_document_version == null)
            {
                XmlTextReader xsd_reader = new XmlTextReader(m_xsd_document);
                xsd_reader.XmlResolver = null;
                XmlDocument xsd_doc = new XmlDocument();
                xsd_doc.Load(xsd_reader);
                xsd_reader.Close();
                m_xsd_document_version = xsd_doc.DocumentElement.GetAttribute("version");
            }

            if (doc.DocumentElement.HasAttribute("m_schema_version_number"))
            {
                string version = doc.DocumentElement.GetAttribute("m_schema_version_number");
                if (version.CompareTo(m_xsd_document_version) == 0)
                {
                    success = true;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("The case file {0} is version {1}, while this program expects case files of version {2}.", file, version, m_xsd_document_version), "Incorrect version of case file");
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The case file {0} has no version and cannot be used by this program.", file), "Incorrect version of case file");
            }

            return success;
        }

        /// <summary>
        /// The name a case built from the template goes by until it is saved under a name of its
        /// own.
        /// </summary>
        public static string GetNewDocumentFilename()
        {
            return "Untitled";
        }

        /// <summary>
        /// Replaces the open case with a new one built from the template, in the same way as
        /// DoOnFileOpenClick opens a file. The new case exists only in memory until it is saved.
        /// </summary>
        public static void DoOnCreateNewClick()
        {
            if (m_data_doc != null)
            {
                FormFlowControlManager.FLOW_CONTROL_MANAGER old_form = FormFlowControlManager.Instance().GetCurrentForm();
                FormFlowControlManager.Instance().DeActivateForm(old_form);

                if (DocumentManager.InitNewDocument(m_template_document) == true)
                {
                    m_document_in_memory_only = true;
                    m_document_in_use = DocumentManager.GetNewDocumentFilename();

                    FormFlowControlManager.Instance().LoadXceedForms();
                    BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
                }

                FormFlowControlManager.Instance().ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                FormFlowControlManager.Instance().MoveNavigationToSelectAssets();
            }
        }

        /// <summary>
        /// Saves the case to the file it was opened from. A case that exists only in memory has no
        /// file yet, so nothing is written and false is returned; the caller asks for a name and
        /// uses DoOnFileSaveAsClick.
        /// </summary>
        public static bool DoOnFileSaveClick()
        {
            bool return_value = false;

            if (!m_document_in_memory_only)
            {
                return_value = DocumentManager.DoOnFileSaveAsClick(m_document_in_use);
            }

            return return_value;
        }

        /// <summary>
        /// The open step first hands its edits to the case, as when it is left, and the helpers
        /// write the mirror's state back into the document, which is then saved with the version
        /// attribute it was loaded with; the step stays open. The file becomes the case in use.
        /// </summary>
        public static bool DoOnFileSaveAsClick(string file)
        {
            bool return_value = false;

            if (m_data_doc != null)
            {
                FormFlowControlManager.FLOW_CONTROL_MANAGER open_form = FormFlowControlManager.Instance().GetCurrentForm();
                FormFlowControlManager.Instance().NotifyDeActivateForm(open_form);
                DocumentObserver.FireOnDocClose();
                m_data_doc.Save(file);
                FormFlowControlManager.Instance().NotifyActivateForm(open_form);

                RENDALIN.FileHistory.PushRecentFile(file);

                m_document_in_memory_only = false;
                m_document_in_use = file;

                BinaryDocumentMirror.Instance().ClearChangesToDocFlag();

                return_value = true;
            }

            return return_value;
        }
    }

}
