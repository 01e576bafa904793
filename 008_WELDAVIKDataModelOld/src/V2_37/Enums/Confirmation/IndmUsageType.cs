namespace WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation
{
	/// <summary>
	/// Nutzungsart des Templates
	/// </summary>
    public enum IndmUsageType
	{
		/// <summary>
		/// extern
		/// </summary>
		[System.ComponentModel.Description( "IndmUsageType_External" )]
		External = 0,

		/// <summary>
		/// intern
		/// </summary>
		[System.ComponentModel.Description( "IndmUsageType_Internal" )]
		Internal = 1,

		/// <summary>
		/// persönlich
		/// </summary>
		[System.ComponentModel.Description( "IndmUsageType_Personal" )]
		Personal = 2,
	}
}
