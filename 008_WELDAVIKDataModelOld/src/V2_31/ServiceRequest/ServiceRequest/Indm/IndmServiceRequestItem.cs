using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm
{
	/// <summary>
	/// Abstract base for line items. It adds a note and a double volume, and the volume starts at
	/// zero.
	/// </summary>
	[Schema("ServiceRequest")]
	[CreateUpdate]
	public abstract class IndmServiceRequestItem : Generic.GedmResource
	{
		//<span class="entity-guid" hidden="hidden">0217170837294C568B195BE1CDCCB3DB</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">Individual ServiceRequest Item</span>
		protected IndmServiceRequestItem()
		{
			// Zero is also the default for a double. Assigning it here only makes the starting
			// quantity explicit.
			IndmVolume = 0;
		}

		/// <summary>
		/// Gets or sets the indm note.
		/// </summary>
		/// <value>
		/// The indm note.
		/// </value>
		//<span class="property-guid" hidden="hidden">6FBDECB8FC9043EA885A513F521ACD25</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:29:02</span>
		//<span class="property-description" hidden="hidden">Note</span>
		public string IndmNote { get; set; }

		/// <summary>
		/// Gets or sets the indm volume.
		/// </summary>
		/// <value>
		/// The indm volume.
		/// </value>
		//<span class="property-guid" hidden="hidden">2D7DEDE9EB0F474C9E5313E41F1C062A</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:29:14</span>
		//<span class="property-description" hidden="hidden">Volume</span>
		public double IndmVolume { get; set; }
	}
}
