using System.Collections;

namespace FlexCel.Pdf
{
#region TGlifMap
    /// <summary>
    /// A Hashtable that maps old glyph indexes to new glyph indexes, with a typed TryGetValue.
    /// </summary>
    internal class TGlyphMap : Hashtable
    {
        /// <summary>
        /// Returns the new glyph for an old glyph, if it is in the map.
        /// </summary>
        internal bool TryGetValue(int OldGlyph, out int NewGlyph)
        {
            object ig = this[OldGlyph];
            
            // A missing key and a null value both report false with NewGlyph set to 0.
            if (ig == null)
            {
                NewGlyph = 0;
                return false;
            }

            NewGlyph = (int)ig;
            return true;
        }

        /// <summary>
        /// Returns a zero based list of used glyphs if the key was the old glyph, and the value was the new glyph.
        /// </summary>
        internal int[] ToList()
        {
            // Assumes the new glyphs are exactly 0..Count-1 with no gaps or duplicates; any other
            // value would index outside the array or overwrite an entry.
            int[] ret = new int[Count];
            foreach (int i in this.Keys)
            {
                ret[(int)this[i]] = i;
            }

            return ret;
        }
    }

#endregion
}
