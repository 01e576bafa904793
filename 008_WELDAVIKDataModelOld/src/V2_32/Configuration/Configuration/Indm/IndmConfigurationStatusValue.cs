/*
 * Abstract status value resource with no members beyond GedmResource. Derived types attach it to a
 * status.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_32.Generic;

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationStatusValue : GedmResource
    {
    }
}
