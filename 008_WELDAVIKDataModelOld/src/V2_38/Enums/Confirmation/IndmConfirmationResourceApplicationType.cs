/*
 * Lists three kinds of confirmation resource, Person, Article and Costs, each carrying a
 * Description key string.
 */
namespace WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation
{
	/// <summary>
	/// Explicit values 0 to 2 survive member reordering; an unassigned field of this type reads as
	/// Person, which is 0.
	/// </summary>
	public enum IndmConfirmationResourceApplicationType
	{
		/// <summary>
		/// Personal
		/// </summary>
		[System.ComponentModel.Description( "IndmConfirmationResourceApplicationType_Person" )]
		Person	= 0,
		/// <summary>
		/// Artikel
		/// </summary>
		[System.ComponentModel.Description( "IndmConfirmationResourceApplicationType_Article" )]
		Article	= 1,
		/// <summary>
		/// Kosten
		/// </summary>
		[System.ComponentModel.Description( "IndmConfirmationResourceApplicationType_Costs" )]
		Costs	= 2,
	}
}
