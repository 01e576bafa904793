namespace WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation
{
	/// <summary>
	/// CodeType des ServiceCodes
	/// </summary>
	public enum IndmServiceCodeType
	{
		/// <summary>
		/// ConditionCode
		/// </summary>
		[System.ComponentModel.Description( "IndmServiceCodeType_ConditionCode" )]
		ConditionCode			= 0,

		/// <summary>
		/// ConditionCodeExtended
		/// </summary>
		[System.ComponentModel.Description( "IndmServiceCodeType_ConditionCodeExtended" )]
		ConditionCodeExtended	= 1,

		/// <summary>
		/// ErrorCode
		/// </summary>
		[System.ComponentModel.Description( "IndmServiceCodeType_ErrorCode" )]
		ErrorCode				= 2,

		/// <summary>
		/// RepairCode
		/// </summary>
		[System.ComponentModel.Description( "IndmServiceCodeType_RepairCode" )]
		RepairCode				= 3,

		/// <summary>
		/// SymptomCode
		/// </summary>
		[System.ComponentModel.Description( "IndmServiceCodeType_SymptomCode" )]
		SymptomCode				= 4,
	}
}
