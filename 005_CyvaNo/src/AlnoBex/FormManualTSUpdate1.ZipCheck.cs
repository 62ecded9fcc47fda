namespace AlnoBex
{
	using System;
	using CyvaNo;
	using ICSharpCode.SharpZipLib.Zip;

	public partial class FormManualTSUpdate1
	{
		/// <summary>
		/// Extracts the time-series file (the zip's .xml entry) to a temporary file and returns its
		/// path, or null when the zip cannot be read or its .xml entry is no time-series file.
		/// </summary>
		private string VerifyZipFile(string filename)
		{
			string xml_file = null;
			try
			{
				using (ZipFile zip = new ZipFile(filename))
				{
					foreach (ZipEntry entry in zip)
					{
						if (entry.IsFile && entry.Name.ToLower().EndsWith(".xml"))
						{
							xml_file = System.IO.Path.GetTempFileName();
							using (System.IO.Stream input = zip.GetInputStream(entry))
							using (System.IO.FileStream output = System.IO.File.Create(xml_file))
							{
								input.CopyTo(output);
							}
							break;
						}
					}
				}
				if (xml_file != null)
				{
					// The file must read as the Matricies document the program loads, with a Matrix.
					Matricies doc = new Matricies();
					doc.ReadXml(xml_file);
					if (doc.Matrix.Count == 0)
						throw new System.IO.InvalidDataException(xml_file);
				}
			}
			catch (Exception)
			{
				if (xml_file != null && System.IO.File.Exists(xml_file))
					System.IO.File.Delete(xml_file);
				xml_file = null;
			}
			return xml_file;
		}
	}
}
