namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_35.Generic;

    /// <summary>
    /// Represents the Initiator Data Model Service Request process.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestHeader : GedmProcess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndmServiceRequestHeader"/> class.
        /// </summary>
        protected IndmServiceRequestHeader()
        {
        }
    }
}
