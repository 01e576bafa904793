namespace WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation
{
	/// <summary>
	/// Priorität
	/// </summary>
    public enum IndmPriority
	{
		/// <summary>
		/// nicht definiert
		/// </summary>
		[System.ComponentModel.Description( "IndmPriority_NotSet" )]
		NotSet	= 0,
		/// <summary>
		/// hoch
		/// </summary>
		[System.ComponentModel.Description( "IndmPriority_High" )]
		High	= 1,
		/// <summary>
		/// mittel
		/// </summary>
		[System.ComponentModel.Description( "IndmPriority_Medium" )]
		Medium	= 2,
		/// <summary>
		/// niedrig
		/// </summary>
		[System.ComponentModel.Description( "IndmPriority_Low" )]
		Low		= 3,
	}
}
