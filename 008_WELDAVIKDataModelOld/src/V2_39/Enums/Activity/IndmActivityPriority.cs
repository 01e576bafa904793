using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_39.Enums.Activity
{
	/// <summary>
	/// Values rise with urgency, Low 0 to High 2, the reverse of IndmPriority, where High is 1.
	/// </summary>
	public enum IndmActivityPriority
	{
		/// <summary>
		/// Niedrige Priorität
		/// </summary>
		[Description("IndmActivityPriority_Low")]
		Low = 0,
		/// <summary>
		/// Medium Priorität
		/// </summary>
		[Description("IndmActivityPriority_Medium")]
		Medium = 1,
		/// <summary>
		/// Hohe Priorität
		/// </summary>
		[Description("IndmActivityPriority_High")]
		High = 2,
	}
}
