namespace WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation
{
	/// <summary>
	/// ConfirmationStatus
	/// </summary>
	public enum IndmConfirmationStatus
	{
		/// <summary>
		/// created
		/// </summary>
		[System.ComponentModel.Description("IndmConfirmationStatus_Created")]
		Created = 0,

		/// <summary>
		/// started
		/// </summary>
		[System.ComponentModel.Description("IndmConfirmationStatus_Started")]
		Started = 1,

		/// <summary>
		/// finished
		/// </summary>
		[System.ComponentModel.Description("IndmConfirmationStatus_Finished")]
		Finished = 2,

		/// <summary>
		/// rejected
		/// </summary>
		[System.ComponentModel.Description("IndmConfirmationStatus_Rejected")]
		Rejected = 3,

		/// <summary>
		/// impediment
		/// </summary>
		[System.ComponentModel.Description("IndmConfirmationStatus_Impediment")]
		Impediment = 4,
	}
}
