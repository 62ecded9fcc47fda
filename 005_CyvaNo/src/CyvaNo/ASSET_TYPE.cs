namespace CyvaNo {
	using CyvaNo;
	
	
	/// <summary>
    ///This enumerator is an emuldated of the RENDALIN CWCMBOptimizer class called ASSET_TYPE. We created an analogus to the ASSET_TYPE as the use of straight enumeration such as ASSET_TYPE.Reference will not exist from the RENDALIN CWCMBOptimizer class.  Rather, you would write ASSET_TYPE.ASSET_TYPE_REFERENCE.  We define an enumerator class that simply mimick the original ASSET_TYPE in value and name.  Specifically, since the UDT class VelroRia.CAssetUDT uses the ASSET_TYPE constants hhe CAssetUDT.IsOverlay property returns a CyvaNo.ASSET_TYPE type.
    ///</summary>
    /// <remarks>
    ///See VelroRia.CAssetUDT.IsOverlay
    /// </remarks>
	public enum ASSET_TYPE {
		
		/// <summary>
		/// This is not an asset type. It equals the count of the types 0 to 2, so it must be raised
		/// if a type is added.
		/// </summary>
		AssetTypeCount = 3,
		
		Reference = 2,
		
		Asset = 1,
		
		Overlay = 0,
	}
}
