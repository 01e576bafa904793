namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_35.Generic;

    /// <summary>
    /// Represents the Initiator Data Model Service Request Item.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestItem : GedmResource
    {
        /// <summary>
        /// Gets or sets the note of the service request item.
        /// </summary>
        public string IndmNote { get; set; }
        
        /// <summary>
        /// Gets or sets the volume of the service request item.
        /// </summary>
        public double IndmVolume { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndmServiceRequestItem"/> class.
        /// </summary>
        protected IndmServiceRequestItem() : base()
        {
            // Volume is a non-nullable double, so zero cannot be told apart from "not sent". An
            // item deserialized without a volume keeps 0.
            IndmVolume = 0;
        }
    }
}
