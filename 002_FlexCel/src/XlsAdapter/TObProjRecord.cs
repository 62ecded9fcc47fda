/*
 * Holds an ObProj record's id and raw bytes, adding nothing else.
 */
namespace FlexCel.XlsAdapter
{
	 /// <summary>
	 /// ObProj Record.
	 /// </summary>
	 internal class TObProjRecord : TxBaseRecord
	 {
        internal TObProjRecord(int aId, byte[] aData) :
            base(aId, aData)
        {
        }
    }
}
