namespace WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation
{
	/// <summary>
	/// Nutzungsart des Anhangs
	/// </summary>
	public enum IndmAttachmentUsageType
	{
		/// <summary>
		/// extern
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentUsageType_External" )]
		External = 0,
		/// <summary>
		/// intern
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentUsageType_Internal" )]
		Internal = 1,
		/// <summary>
		/// persönlich
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentUsageType_Personal" )]
		Personal = 2,
	}
}
