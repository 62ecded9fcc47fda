namespace CyvaNo {
	using System;
	using CyvaNo;
	
	
	/// <summary>
    ///This enumerator is an emuldated of the RENDALIN CWCMBOptimizer class called ASSET_CLASS. We created an analogus to the ASSET_CLASS as the use of straight enumeration such as ASSET_CLASS.Bond will not exist from the RENDALIN CWCMBOptimizer class.  Rather, you would write ASSET_CLASS.ASSET_CLASS_BOND.  We define an enumerator class that simply mimick the original ASSET_CLASS in value and name.  Specifically, since the UDT class VelroRia.CAssetUDT uses the ASSET_CLASS constants hhe CAssetUDT.Type returns a CyvaNo.ASSET_CLASS_TYPE type.
    ///</summary>
    /// <remarks>
    ///See VelroRia.CAssetUDT.Type
    /// </remarks>
	public enum ASSET_CLASS_TYPE {
		
		Other = 4,
		
		FX = 3,
		
		Stock = 2,
		
		Bond = 1,
		
		/// <summary>
		/// Cash is 0, so an unset ASSET_CLASS_TYPE value reads as Cash. Each number must equal the
		/// optimizer's ASSET_CLASS constant of the same name.
		/// </summary>
		Cash = 0,
	}
}
