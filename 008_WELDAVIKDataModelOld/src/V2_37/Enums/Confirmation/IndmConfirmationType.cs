namespace WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation
{
	/// <summary>
	/// Erfassungsarten der Ausführung (Produktiv / Unproduktiv)
	/// </summary>
	public enum IndmConfirmationType
	{
		/// <summary>
		/// Produktiv = 0
		/// </summary>
		[System.ComponentModel.Description( "IndmConfirmationType_Productive" )]
		Productive		= 0,
		/// <summary>
		/// Unproduktiv = 1
		/// </summary>
		[System.ComponentModel.Description( "IndmConfirmationType_NonProductive" )]
		NonProductive	= 1,
	}
}
