namespace CyvaNo
{
	public partial class BaseModuleControl
	{
		/// <summary>
		/// Set while a form writes its own currency combo or date combos, so the change events these
		/// writes raise are turned away instead of being handled again.
		/// </summary>
		public static bool m_currency_initializing = false;
		public static bool m_date_initializing = false;
	}
}
