/*
 * Helpers for reading OLE property sets: id/offset pairs that sort by offset, property names and
 * strings held as raw bytes until a code page is known, and a hashtable lookup that reports
 * whether a key was found.
 */
using System;
using System.Collections;
using System.Text;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal struct TPropIdOffset: IComparable
	{
		internal uint Id;
		internal uint Offset;
		#region IComparable Members

		public int CompareTo(object obj)
		{
			// Ordering uses only Offset, so pairs sort by position in the stream and Id is
			// ignored.
			return Offset.CompareTo(((TPropIdOffset)obj).Offset);
		}

		#endregion
	}

	class TUnconvertedOlePropertyName
	{
		internal uint Id;
		internal TUnconvertedString Name;

		internal TOlePropertyName ConvertToPropertyName(Encoding CodePage)
		{
			return new TOlePropertyName(Id, Name.ConvertToString(CodePage));
		}
	}

	class TUnconvertedString
	{
		internal byte[] Value;
		internal bool UseUnicode;

		internal TUnconvertedString(byte[] aValue, bool aUseUnicode)
		{
			Value = aValue;
			UseUnicode = aUseUnicode;
		}

		internal string ConvertToString(Encoding CodePage)
		{
			int Ch = Value.Length;
			while (Ch > 0 && Value[Ch-1] == 0) Ch--;
			if (Ch == 0) return string.Empty;
			// For Unicode, an odd trimmed length is rounded up so a last char with a zero high
			// byte is kept: bytes 41 00 00 00 trim to 1, then 2, giving "A".
			if (UseUnicode && (Ch % 2) == 1) Ch++;
			if (UseUnicode) return Encoding.Unicode.GetString(Value, 0, Ch);

			return CodePage.GetString(Value, 0, Ch);
		}
	}

	internal sealed class TPropertyList : Hashtable
	{
		public bool TryGetValue(uint key, out object Result)
		{
			// The Hashtable indexer yields null for a missing key, so a key stored with a null
			// value also returns false.
			Result = this[key];
			if (Result == null) return false;
			return true;
		}
	}

}
