// Stands in for Janus.Windows.UI, the shared enums of the Janus WinForms controls.
namespace Janus.Windows.UI
{
	public enum Appearance { Normal, FlatBorderless }
	public enum InheritableBoolean { False, True }
	public enum VisualStyle { Office2003, Office2007 }
}

// Stands in for Janus.Windows.UI.Tab, the tab control of the Janus WinForms controls.
namespace Janus.Windows.UI.Tab
{
	public class UITab : System.Windows.Forms.TabControl
	{
	}

	public class UITabPage : System.Windows.Forms.TabPage
	{
	}
}
