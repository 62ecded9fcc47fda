/*
 * Rewrites the cell references of a formula token array in place by adding a fixed row and column
 * offset to the operands whose flag bits are set, then renumbers those token bytes.
 * ArrangeSharedFormulas builds a throwaway instance and runs the base token walk. That walk calls
 * back into ArrangeTokenOperand for each operand. Any other operand kind falls through to the base
 * handling, where FormulaIsInInsertingSheet always answers false.
 */
namespace FlexCel.XlsAdapter
{
    internal class TXlsSharedFmlaTokenArray : TXlsTokenArray
    {
        #region Variables
        /// <summary>
        /// SharedRow is added to a row word when bit 0x8000 of its flag word is set, and SharedCol
        /// is added to a column word when bit 0x4000 is set.
        /// </summary>
        private int SharedRow;
        private int SharedCol;
        #endregion

        #region Constructor
        private TXlsSharedFmlaTokenArray(byte[] aData, int aatPos, int aafPos, int aSharedRow, int aSharedCol): base (aData, aatPos, aafPos)
        {
            SharedRow = aSharedRow;
            SharedCol = aSharedCol;
        }
        #endregion

        #region Methods
        public static void ArrangeSharedFormulas(byte[] aData, int aatPos, int aafPos, int aSharedRow, int aSharedCol)
        {
            new TXlsSharedFmlaTokenArray(aData, aatPos, aafPos, aSharedRow, aSharedCol).ArrangeTokenArray();
        }


        protected override bool FormulaIsInInsertingSheet()
        {
            return false;
        }

        protected override void ArrangeTokenOperand(byte Token, ref int tPos)
        {
            int tkPos = tPos;
            bool allRel = false;
            if (XlsTokens.Is_tk_RefN(Token))
            {
                tPos ++;
                // The flag word is read before any increment, so the checks use the stored bits
                // even after IncW changes the column word that holds them.
                int RelFlag = GetWord(Data, tPos + 2);
                bool v = !((RelFlag & 0x8000)  == 0x8000);
                if (!v) IncW(Data, tPos, SharedRow);
                bool v1 = !((RelFlag & 0x4000) == 0x4000);
                if (!v1) IncW(Data, tPos + 2, SharedCol);

                tPos += 4;
                allRel = true;
               
            }
            else if (XlsTokens.Is_tk_AreaN(Token))
            {
                tPos ++;
                // Layout assumed here: first row at tPos, second row at tPos+2, then the two
                // column words at tPos+4 and tPos+6, which also carry the flags for the first and
                // second corner.
                int RelFlag1 = GetWord(Data, tPos + 4);
                int RelFlag2 = GetWord(Data, tPos + 6);

                bool v2 = !((RelFlag1 & 0x8000) == 0x8000);
                if (!v2) IncW(Data, tPos, SharedRow);
                bool v3 = !((RelFlag1 & 0x4000) == 0x4000);
                if (!v3) IncW(Data, tPos + 4, SharedCol);
                v2 = !((RelFlag2 & 0x8000) == 0x8000);
                if (!v2) IncW(Data, tPos + 2, SharedRow);
                v3 = !((RelFlag2 & 0x4000) == 0x4000);
                if (!v3) IncW(Data, tPos + 6, SharedCol);

                tPos += 8;
                allRel = true;
           }
            else base.ArrangeTokenOperand(Token, ref tPos);
            
            // Subtracts 8 from the token byte, so 0x2C becomes 0x24. This runs only for the two
            // kinds handled above and never after the base call.
            if (allRel) Data[tkPos] = (byte)(Data[tkPos] + 0x24 - 0x2C); 
        }


        #endregion
    }
}
