namespace WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation
{
	/// <summary>
	/// Art des Einsatzes
	/// </summary>
	public enum IndmKindOfWork
	{
		/// <summary>
		/// Einsatz
		/// </summary>
		[System.ComponentModel.Description( "IndmKindOfWork_Worktime" )]
		Worktime	= 0,
		/// <summary>
		/// Abfahrt
		/// </summary>
		[System.ComponentModel.Description( "IndmKindOfWork_Departure" )]
		Departure	= 1,
		/// <summary>
		/// Pause
		/// </summary>
		[System.ComponentModel.Description( "IndmKindOfWork_Break" )]
		Break		= 2,
		/// <summary>
		/// Anreise
		/// </summary>
		[System.ComponentModel.Description( "IndmKindOfWork_Arrival" )]
		Arrival		= 3,
	}
}
