using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace FlexCel.Pdf 
{
    /// <summary>
    /// This is just an arraylist holding the keys of the used characters.
    /// </summary>
    internal class TWKeyList : ArrayList
    {
        /// <summary>
        /// Copies the current keys so they can be sorted without touching the hashtable.
        /// </summary>
        internal TWKeyList(ICollection c): base(c)
        {
        }
    }

    /// <summary>
    /// Keeps a ordered list of used chars in a CID font.
    /// <para>
    /// Basically this uses a hashtable of <c>char -> char width </c>
    /// then calculates the width tables so that the smaller possible amount
    /// of bytes is used.
    /// </para>
    /// <para>
    /// Runs of two or more consecutive characters with the same width are written
    /// as a range, and ranges with the default width are left out.
    /// Single characters are written inside arrays.
    /// </para>
    /// </summary>
    internal class TUsedCharList
    {
        private System.Collections.Hashtable FList;
        private int FDW = 1000;

        public TUsedCharList()
        {
            FList = new Hashtable();
        }

        /// <summary>
        /// Adds a new character. A character that is already in the list is ignored.
        /// </summary>
        public void Add(char newc, float GlyphWidth)
        {
            if (FList.ContainsKey(newc)) return;
            
            // Widths are stored as float; W() rounds them to int with Convert.ToInt32 when
            // writing.
            FList[newc] = GlyphWidth;
        }

        public int DW()
        {
            return FDW;
        }

        public string W()
        {
            StringBuilder s = new StringBuilder();
            s.Append(TPdfTokens.GetString(TPdfToken.OpenArray));
            TWKeyList l = new TWKeyList(FList.Keys);
            l.Sort();

            // An empty list still yields a valid empty array.
            if (l.Count <= 0)
            {
                s.Append(TPdfTokens.GetString(TPdfToken.CloseArray));
                return s.ToString();
            }

            int CurrWidth = Convert.ToInt32(FList[l[0]], CultureInfo.InvariantCulture);
            int CurrRun = 0;

            int Last = Convert.ToInt32(l[0]);
            bool SameAsLast = false;
            bool ArrayOpen = false;

            // The loop runs one past the last key so the final run or single character is flushed
            // inside the loop.
            for (int i = 1; i <= l.Count; i++)
            {
                //We add a fake character at the end to make the running length count work.
                char Curr = i == l.Count? (char)l[i - 1]: (char)l[i];
                int NewWidth = Convert.ToInt32(FList[Curr]);
                if (NewWidth != CurrWidth || i == l.Count)
                {
                    // True when two or more consecutive sorted keys share CurrWidth, so they are
                    // written as a range instead of an array entry.
                    if (CurrRun + 1 < i)
                    {
                        if (ArrayOpen) s.Append(TPdfTokens.GetString(TPdfToken.CloseArray) + TPdfTokens.NewLine);
                        ArrayOpen = false;
                        //We don't add the mode to the array - it will be set by default using DW.
                        if (CurrWidth != FDW)
                        {
                            int Offset = 1;
                            // Normally Curr is the first character of the next run, so the range
                            // ends one before it; on the final pass Curr repeats the last key, so
                            // no offset is subtracted.
                            if (i == l.Count) Offset = 0;
                            s.Append(FlexCel.Core.FlxConvert.ToString(Convert.ToInt32(Last)) + " " + FlexCel.Core.FlxConvert.ToString(Convert.ToInt32(Curr) - Offset + " "));
                            s.Append(CurrWidth + TPdfTokens.NewLine);
                        }
                    }
                    else
                    {
                        // A single character directly following the previous one is appended to
                        // the open array; otherwise a new "start [" array is begun.
                        if (!SameAsLast)
                        {
                            if (ArrayOpen) s.Append(TPdfTokens.GetString(TPdfToken.CloseArray) + TPdfTokens.NewLine);
                            ArrayOpen = false;
                            s.Append(Convert.ToInt32(Last) + " " + TPdfTokens.GetString(TPdfToken.OpenArray));
                            ArrayOpen = true;
                        }
                        else s.Append(" ");
                        
                        s.Append(CurrWidth);
                    }

                    // Computed before Last moves, so the next single character knows whether it
                    // can continue this array.
                    SameAsLast = Last + 1 == Curr;
                    Last = Curr;
                    CurrRun = i;
                    CurrWidth = NewWidth;
                }
            }

            if (ArrayOpen) s.Append(TPdfTokens.GetString(TPdfToken.CloseArray) + TPdfTokens.NewLine);
            s.Append(TPdfTokens.GetString(TPdfToken.CloseArray));
            return s.ToString();
        }
    }
}
