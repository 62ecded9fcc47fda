using System;

namespace FlexCel.Core
{
	/// <summary>
	/// Delegate used to report non fatal errors.
	/// </summary>
	public delegate void FlexCelErrorEventHandler(TFlexCelErrorInfo e);

	/// <summary>
	/// Delegate used to customize the fonts written to html files.
	/// </summary>
	public delegate void HtmlFontEventHandler(object sender, HtmlFontEventArgs e);

	/// <summary>
	/// Delegate used to load files linked from the current workbook.
	/// </summary>
	public delegate void LoadLinkedFileEventHandler(object sender, LoadLinkedFileEventArgs e);

	/// <summary>
	/// Delegate used to ask for the password of an encrypted file.
	/// </summary>
	public delegate void OnPasswordEventHandler(OnPasswordEventArgs e);
}
