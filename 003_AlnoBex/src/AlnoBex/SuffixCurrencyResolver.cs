using System;
using System.Collections;

namespace AlnoBex
{

	internal class SuffixCurrencyResolver
	{
		#region Variables
		private Hashtable suffixMap; 	// Holds the name - suffix map.
		public ArrayList currencies; 	// contains all the currency suffixes
		#endregion Variables

		/// <summary>
		/// The suffix is upper-cased before lookup, so case is ignored. An unknown suffix returns
		/// null.
		/// </summary>
		public string Search(string suffix)
		{
			string currency = null;

			if (suffixMap.ContainsKey(suffix.ToUpper()))
				currency = suffixMap[suffix.ToUpper()].ToString();

			return currency ;
		}

	}
}
